/*
 * Maps an educational organisation to its inspectorate and its type; both links are nullable, so
 * an organisation can be stored without either.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Образовательная организация
    /// </summary>
    public class EducationalInstitution
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public long? Inspectorate_Id { get; set; }
        /// <summary>
        /// The attribute makes Inspectorate_Id the key column of this link, so setting the id alone
        /// links the row.
        /// </summary>
        [ForeignKey("Inspectorate_Id")]
        public Inspectorate Inspectorate { get; set; }
        public long? EducationalInstitutionType_Id { get; set; }
        [ForeignKey("EducationalInstitutionType_Id")]
        public EducationalInstitutionType EducationalInstitutionType { get; set; }
    }
}
