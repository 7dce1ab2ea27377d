/*
 * Declares one method returning a string history for an examinee or institution examinee.
 */
namespace IS.DaldeNia.DAL.Exam.Interface
{
    public interface IExamineeViewDAO
    {
        string GetHistory(long? idExaminee, long? idInstitutionExaminee);
    }
}
