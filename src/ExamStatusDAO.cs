/*
 * Gives data access to ExamStatus entities through the inherited generic DAO.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Exam
{
    public class ExamStatusDAO : AbstractDAO<ExamStatus>
    {
        public ExamStatusDAO(UnitOfWorkBase context) : base(context) { }
    }
}
