/*
 * Looks up one exam client's educational institution name in vwExam_ExamClientSet. The long id is
 * formatted into the SQL text, and FirstOrDefault gives null when no row matches.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common;
using System.Linq;

namespace IS.DaldeNia.DAL.Exam
{
    public class Exam_ExamClientViewDAO : AbstractDAO<Exam_ExamClientView>
    {
        public Exam_ExamClientViewDAO(UnitOfWork unitOfWork) : base(unitOfWork) { }

        public string GetEducationalInstitutionNameById(long id)
        {
            return _unitOfWork.ExecuteQueryWithoutBuildQuery<string>(string.Format("SELECT EducationalInstitutionName FROM vwExam_ExamClientSet WHERE Id = {0}", id)).FirstOrDefault();
        }
    }
}
