/*
 * Reads inspector-to-exam-client view rows. Its only custom lookup returns the full names of exam
 * clients linked to one inspector. A client counts when it is active and its EndDate is empty or
 * later than the current local time.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Domain.Exam.Views;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Exam
{
    public class ExamClientInspectorViewDAO : AbstractDAO<ExamClientInspectorView>
    {
        #region .ctor

        public ExamClientInspectorViewDAO(UnitOfWorkBase context)
            : base(context)
        { }

        #endregion

        /// <summary>
        /// Only FullName is selected, so other properties of the returned view objects are left
        /// unfilled.
        /// </summary>
        public List<ExamClientInspectorView> GetByInspecorId(long inspector_id)
        {
            return _unitOfWork.ExecuteQuery<ExamClientInspectorView>("select " +
                        "FullName " +
                    "from examclientinspectorset i " +
                    "join Exam_ExamClientSet e on e.Id = i.ExamClient_Id " +
                    " where Inspector_Id = {0} and (EndDate is null or EndDate > {1}) and IsActive = {2}", inspector_id, System.DateTime.Now, true).ToList();
        }
    }
}
