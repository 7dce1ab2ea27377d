/*
 * Reads links between inspectors and exam clients, each loaded together with its exam client. Most
 * lookups keep only links whose exam client is active and whose EndDate is empty or later than the
 * current local time. They differ in what they return: whole link rows, the exam client ids of one
 * inspector, or the full names of an inspector's clients through raw SQL. A separate lookup
 * fetches links by a list of client ids for one inspector.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Domain.Exam.Views;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Exam
{
    public class ExamClientInspectorDAO : AbstractDAO<ExamClientInspector>
    {
        #region .ctor

        public ExamClientInspectorDAO(UnitOfWorkBase context)
            : base(context)
        { }

        #endregion

        protected override IQueryable<ExamClientInspector> DbSetView
        {
            get
            {
                // The exam client is loaded eagerly because the filters below read its EndDate and
                // IsActive.
                return _unitOfWork.DbSet<ExamClientInspector>().Include(x => x.Exam_ExamClient);
            }
        }

        public override List<ExamClientInspector> GetAll()
        {
            // A client with a null EndDate counts as open-ended; System.DateTime.Now is read once,
            // when the query is built.
            return DbSetView.Where(x => (x.Exam_ExamClient.EndDate > System.DateTime.Now || x.Exam_ExamClient.EndDate == null)
                && x.Exam_ExamClient.IsActive == true).ToList();
        }

        public ExamClientInspector GetByExamClientId(long examClient_Id)
        {
            return DbSetView.Where(x => x.Exam_ExamClient.Id == examClient_Id)
                            .FirstOrDefault();
        }

        public List<ExamClientInspectorView> GetByInspecorId(long inspector_id)
        {
            // Applies the same active-and-unexpired rule in SQL and returns only the FullName
            // column; the query text matches ExamClientInspectorViewDAO.GetByInspecorId.
            return _unitOfWork.ExecuteQuery<ExamClientInspectorView>("select " +
                        "FullName " +
                    "from examclientinspectorset i " +
                    "join Exam_ExamClientSet e on e.Id = i.ExamClient_Id " +
                    " where Inspector_Id = {0} and (EndDate is null or EndDate > {1}) and IsActive = {2}", inspector_id, System.DateTime.Now, true).ToList();
        }

        public List<long?> GetExamClientIdsByInspectorId(long inspectorid)
        {
            // The ids are returned as nullable longs because ExamClient_Id is selected as stored.
            return DbSetView.Where(x => x.Inspector_Id == inspectorid
                && (x.Exam_ExamClient.EndDate > System.DateTime.Now || x.Exam_ExamClient.EndDate == null)
                && x.Exam_ExamClient.IsActive == true).Select(x => x.ExamClient_Id).ToList();
        }

        public List<ExamClientInspector> GetByListExamClientIds(List<long> ids, long inspector_Id)
        {
            // An empty ids list yields an empty result; the cast makes the nullable ExamClient_Id
            // comparable with the long list.
            return DbSetView.Where(x => ids.Contains((long)x.ExamClient_Id) && x.Inspector_Id == inspector_Id).ToList();
        }
    }
}
