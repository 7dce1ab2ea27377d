/*
 * Handles exam users with a login check that spans users, inspectors and exam client names, and
 * with a delete that only marks the user inactive.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using System.Linq;

namespace IS.DaldeNia.DAL.Exam
{
    public class Exam_UserDAO : AbstractDAO<Exam_User>
    {
        public Exam_UserDAO(UnitOfWorkBase context) : base(context) { }

        protected override IQueryable<Exam_User> DbSetView { get { return _unitOfWork.DbSet<Exam_User>(); } }

        /// <summary>
        /// Mirrors the client name check. The user's own login passes, a login held by another user
        /// fails, and any inspector login or exam client name with that value also fails.
        /// </summary>
        public new bool IsNameAllowed(long id, string name)
        {
            var user =
                _unitOfWork.DbSet<Exam_User>()
                .Where(x => x.Login == name)
                .FirstOrDefault();
            if (user != null)
            {
                if (user.Id == id)
                    return true;
                else
                    return false;
            }

            // проверка - нет ли этого userName в системе InspectionSupervision
            var inspectionClient =
                _unitOfWork.DbSet<Inspector>()
                .Where(x => x.Login == name)
                .FirstOrDefault();
            if (inspectionClient != null)
                return false;

            // проверка - нет ли этого userName в другом ЭГ
            var exam =
                _unitOfWork.DbSet<Exam_ExamClient>()
                .Where(x => x.Name == name)
                .FirstOrDefault();
            if (exam != null)
                return false;



            return true;
        }

        public override void DeleteAndCommit(Exam_User item)
        {
            // Soft delete: the row stays and is only flagged inactive, so the u.IsActive=1 filters
            // in the user view queries then leave it out.
            item.IsActive = false;
            _unitOfWork.SaveChanges();
        }
    }
}
