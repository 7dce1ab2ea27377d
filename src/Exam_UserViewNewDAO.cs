/*
 * Exposes the inherited AbstractDAO operations for Exam_UserView rows and adds nothing of its own.
 */
using IS.DaldeNia.Core.Data.Domain.Exam.Views;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Exam
{
    public class Exam_UserViewNewDAO : AbstractDAO<Exam_UserView>
    {
        public Exam_UserViewNewDAO(UnitOfWorkBase context) : base(context)
        {
        }
    }
}
