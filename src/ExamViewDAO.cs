/*
 * Reads active exam protocol rows from the vwExam view under several filters and sorts them by
 * ProtocolDate, while deletion goes through ExamDAO. Each query method starts from a base SQL
 * string, appends optional date bounds and passes all arguments by position. A placeholder's index
 * is therefore the argument's position, whichever filters were added.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Consts;
using IS.DaldeNia.Platform.DAL.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IS.DaldeNia.DAL.Exam
{
    public class ExamViewDAO : AbstractRegisterDAO<ExamView>
    {
        public ExamViewDAO(UnitOfWorkBase context) : base(context) { }

        #region Names

        protected override string registerName { get { return LogReportConsts.RegisterExam; } }
        /// <summary>
        /// These overrides give the base register class its register name, view and order column,
        /// but the query methods below name vwExam and ProtocolDate directly.
        /// </summary>
        protected override string viewName { get { return "vwExam"; } }
        protected override string orderBy { get { return "ProtocolDate"; } }

        #endregion

        /// <summary>
        /// Deletes the underlying Exam, not the view row: ExamDAO loads it by id and then deletes
        /// and commits it.
        /// </summary>
        public override void DeleteAndCommit(long id)
        {
            ExamDAO dao = new ExamDAO(_unitOfWork);
            dao.DeleteAndCommit(dao.GetById(id));
        }

        public List<ExamView> Get(long? inspectorate_Id, long? inspector_Id, bool isMain, long zeroInspectorateId, DateTime? beginDate, DateTime? endDate)
        {
            // A null inspectorate_Id makes ISNULL fall back to the column itself, so that test
            // matches any row whose Inspectorate_Id or Inspectorate_Id2 is not NULL. A row also
            // matches when its Inspector_Id equals inspector_Id.
            var sqlstring = @"SELECT * FROM vwExam WHERE (Inspectorate_Id = ISNULL({0}, Inspectorate_Id) OR Inspector_Id = {1} OR Inspectorate_Id2 = ISNULL({0}, Inspectorate_Id2)) AND IsActive=1";

            // Date >= value AND Date <= value
            if (beginDate != null)
            {
                // {3} and {4} are the fourth and fifth arguments, beginDate and endDate, because
                // slot {2} is taken by zeroInspectorateId.
                sqlstring += " AND ProtocolDate >= {3}";
            }
            if (endDate != null)
            {
                sqlstring += " AND ProtocolDate <= {4}";
            }


            // The SQL has no ORDER BY, so rows are sorted newest first in memory.
            return _unitOfWork.ExecuteQuery<ExamView>(sqlstring, inspectorate_Id, inspector_Id, zeroInspectorateId, beginDate, endDate).OrderByDescending(x => x.ProtocolDate).ToList();
        }

        public override List<ExamView> GetAll()
        {
            // Materializes every active row and then sorts it newest first in memory.
            return (
                from el in _unitOfWork.ExecuteQuery<ExamView>("SELECT * FROM vwExam where IsActive = 1").ToList()
                orderby el.ProtocolDate descending
                select el).ToList();
        }
        public List<ExamView> GetAllByDateTime(DateTime? beginDate, DateTime? endDate)
        {
            var sqlstring = "SELECT * FROM vwExam where IsActive = 1";
            
            // Date >= value AND Date <= value
            if (beginDate != null)
            {
                sqlstring += " AND ProtocolDate >= {0}";
            }
            if (endDate != null)
            {
                // Indices stay tied to argument position: with only endDate set, the string holds
                // {1} alone and beginDate still fills slot {0}.
                sqlstring += " AND ProtocolDate <= {1}";
            }

            return (from el in
                        _unitOfWork.ExecuteQuery<ExamView>(sqlstring
                        , beginDate, endDate)
                    orderby el.ProtocolDate descending
                    select el).ToList();
        }
        public List<ExamView> Get(List<Exam_ExamClient> list, DateTime? beginDate, DateTime? endDate)
        {
            var sqlstring = "SELECT * FROM vwExam WHERE IsActive = 1";
            string filter = string.Empty;
            // Builds the ExamClient_Id test by hand. For ids 3 and 7 the loop yields "3 OR
            // ExamClient_Id = 7", which the prefix below turns into (ExamClient_Id = 3 OR
            // ExamClient_Id = 7). The ids go into the SQL text, while the dates stay parameters.
            foreach (var item in list)
            {
                if (string.IsNullOrEmpty(filter))
                    filter = item.Id.ToString();
                else
                    filter += " OR ExamClient_Id = " + item.Id;
            }
            // An empty list names no exam body, so no protocol is returned, as in the other Get(List) methods.
            if (string.IsNullOrEmpty(filter))
                return new List<ExamView>();
            sqlstring += " AND (ExamClient_Id = " + filter + ")";

            // Date >= value AND Date <= value
            if (beginDate != null)
            {
                sqlstring += " AND ProtocolDate >= {0}";
            }
            if (endDate != null)
            {
                sqlstring += " AND ProtocolDate <= {1}";
            }

            // Unlike the other queries, this one and the single-client overload sort oldest first.
            return (from el in
                    _unitOfWork.ExecuteQuery<ExamView>(sqlstring
              , beginDate, endDate
             )
                    orderby el.ProtocolDate
                    select el).ToList();
        }
        public List<ExamView> Get(Exam_ExamClient excl, DateTime? beginDate, DateTime? endDate)
        {
            // excl must not be null, since its Id fills slot {0}; the dates then take {1} and {2}.
            var sqlstring = "SELECT * FROM vwExam WHERE IsActive = 1 AND ExamClient_Id = {0}";
            // Date >= value AND Date <= value
            if (beginDate != null)
            {
                sqlstring += " AND ProtocolDate >= {1}";
            }
            if (endDate != null)
            {
                sqlstring += " AND ProtocolDate <= {2}";
            }

            return (from el in
                    _unitOfWork.ExecuteQuery<ExamView>(sqlstring, excl.Id, beginDate, endDate
             )
                    orderby el.ProtocolDate
                    select el).ToList();
        }
    }
}
