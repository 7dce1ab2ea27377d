/*
 * Declares one method mapping a year, inspectorate id, inspectorate code and region code to a
 * string.
 */
namespace IS.DaldeNia.DAL.Exam
{
    public interface IExamDAO
    {
        string GetExamNumber(int year, long? currentInspectorate_Id, int currentInspectorateCode, byte currentRegionCode);
    }
}
