/*
 * Adds flags and exam-body and inspector ids to the inherited inspectorate_Id; the two ids stay
 * null when unused.
 */
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;

namespace IS.DaldeNia.Core.Data.Infrastructure.ParamQuery.Exam
{
    /// <summary>
    /// Which examinees a list shows.
    /// </summary>
    public class ExamineeQueryParam : BaseQueryParam
    {
        public bool IsCustomExamModule { get; set; }
        public bool IsMain { get; set; }
        public long? ExamClient_Id { get; set; }
        public long? Inspector_Id { get; set; }
    }
}
