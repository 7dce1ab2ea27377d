/*
 * Packs location codes and a sequence into one decimal number.
 */
namespace IS.DaldeNia.Platform.Core.Data
{
    public class DomainObject
    {
        /// <summary>
        /// The number region·10^13 + inspectorate·10^10 + workplace·10^9 + sequence.
        /// </summary>
        public static long GetNumber(byte regionCode, int inspectorateCode, int workplaceCode, long sequence)
        {
            // Region 35, inspectorate 5, workplace 1 and sequence 7 give 350051000000007; a
            // sequence of 10^9 or more would carry into the workplace digit.
            return regionCode * 10000000000000L + inspectorateCode * 10000000000L + workplaceCode * 1000000000L + sequence;
        }
    }
}
