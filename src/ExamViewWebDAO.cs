/*
 * Fetches one page of active rows from the vwExam view, plus the total number of matching rows.
 * The region code and the isMain flag decide which filter applies. Each branch builds SQL with {n}
 * placeholders and appends the caller's search text. It then counts the rows by wrapping that text
 * as a derived table, and fetches the rows through the inherited GetPaging with page, limit and
 * sort. The same arguments, in the same order, go to both queries, so the placeholders in the two
 * queries always get the same values.
 */
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Exam
{
    public class ExamViewWebDAO : ExamViewDAO
    {
        public ExamViewWebDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        /// <summary>
        /// The count output is set on every path before the page is returned, so callers can show
        /// the total alongside the page.
        /// </summary>
        public List<ExamView> GetWithPaging(long? inspectorate_Id, long? selectedExamClient_Id, byte currentRegionCode, long? inspector_Id,
                                            int page, int limit, string sort, string search, bool isMain, long zeroInspectorateId, out int count)
        {
            var sql = string.Empty;

            switch (currentRegionCode)
            {
                // These three region codes share the client-based filtering; every other code
                // falls to the inspectorate-based filter in the default branch.
                case 50:
                case 71:
                case 77:
                    // A main user with no client selected gets every active exam, with no client
                    // or inspector restriction.
                    if (isMain && !selectedExamClient_Id.HasValue)
                    {
                        sql = "SELECT v.* FROM vwExam v where IsActive=1";

                        if (!string.IsNullOrWhiteSpace(search))
                        {
                            // The search text is appended verbatim right after the existing
                            // condition, so it must begin with its own connective such as " AND".
                            sql += search;
                        }

                        // Counting over the same text used for the page keeps the total consistent
                        // with the filters and the search.
                        count = this._unitOfWork.ExecuteQuery<int>(string.Format("SELECT COUNT(Id) FROM ({0}) t", sql)).First();

                        return this._unitOfWork.ExecuteQuery<ExamView>(GetPaging(sql, page, limit, sort)).ToList();
                    }

                    if (isMain && selectedExamClient_Id.HasValue)
                    {
                        // Here {0} is bound to selectedExamClient_Id, which is the only argument
                        // passed to both queries.
                        sql = "SELECT v.* FROM vwExam v WHERE IsActive=1 AND ExamClient_Id= {0}";

                        if (!string.IsNullOrWhiteSpace(search))
                        {
                            sql += search;
                        }

                        count = this._unitOfWork.ExecuteQuery<int>(string.Format("SELECT COUNT(Id) FROM ({0}) t", sql), selectedExamClient_Id).First();

                        return this._unitOfWork.ExecuteQuery<ExamView>(GetPaging(sql, page, limit, sort), selectedExamClient_Id).ToList();
                    }

                    // Non-main users see only exams of clients they are linked to in
                    // ExamClientInspectorSet; {0} is inspector_Id.
                    sql =
                        "SELECT v.* FROM vwExam v LEFT JOIN ExamClientInspectorSet cl ON cl.ExamClient_Id = v.ExamClient_Id where IsActive=1 AND cl.Inspector_Id = {0}";

                    if (selectedExamClient_Id.HasValue)
                    {
                        // selectedExamClient_Id is passed as the second argument in both cases,
                        // but {1} appears in the text only when a client is selected.
                        sql += " AND cl.ExamClient_Id = {1}";
                    }

                    if (!string.IsNullOrWhiteSpace(search))
                    {
                        sql += search;
                    }

                    count = this._unitOfWork.ExecuteQuery<int>(string.Format("SELECT COUNT(Id) FROM ({0}) t", sql), inspector_Id,
                                                               selectedExamClient_Id).First();

                    return this._unitOfWork.ExecuteQuery<ExamView>(GetPaging(sql, page, limit, sort), inspector_Id,
                                                                   selectedExamClient_Id).ToList();



                default:

                    // ISNULL lets a null inspectorate_Id match any row with a non-null
                    // inspectorate. For example, inspectorate_Id 5 keeps rows whose
                    // Inspectorate_Id or Inspectorate_Id2 is 5, or whose Inspector_Id equals
                    // inspector_Id.
                    sql = "SELECT v.* FROM vwExam v WHERE(Inspectorate_Id = ISNULL({0}, Inspectorate_Id) OR Inspector_Id = {1} OR Inspectorate_Id2 = ISNULL({0}, Inspectorate_Id2)) AND IsActive = 1";

                    if (!string.IsNullOrWhiteSpace(search))
                    {
                        sql += search;
                    }

                    //COUNT
                    count = this._unitOfWork.ExecuteQuery<int>(string.Format("SELECT COUNT(Id) FROM ({0}) t", sql), inspectorate_Id, inspector_Id, zeroInspectorateId).First();

                    return this._unitOfWork.ExecuteQuery<ExamView>(GetPaging(sql, page, limit, sort), inspectorate_Id, inspector_Id, zeroInspectorateId).ToList();
            }
        }
    }
}
