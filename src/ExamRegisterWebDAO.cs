/*
 * Reads exam register rows from the fnGetExamRegisterData table function, either as one page plus
 * a total count or as a full sorted list for printing. Both public queries fill the function's
 * placeholders through BuildQueryString, append the caller's search text and run the finished SQL
 * with ExecuteQueryWithoutBuildQuery. Every path falls back to ProtocolDate when no sort is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data.Domain.Exam;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Exam
{
    public class ExamRegisterWebDAO : ExamRegisterDAO
    {
        public ExamRegisterWebDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        /// <summary>
        /// Default sort column for the print query and the paging wrapper when the caller's sort is
        /// blank.
        /// </summary>
        protected override string orderBy
        {
            get
            {
                return "ProtocolDate";
            }
        }

        public List<ExamRegisterData> GetWithPaging(long? inspectorate_Id, string examineeFIO, 
            DateTime? startDate, DateTime? endDate, string protocolNumber, int? page, int? limit, string sort, 
            string search, out int count)
        {
            count = 0;
            
            // WHERE 1=1 lets the appended search text be empty or begin with a connective such as
            // AND; the last two function arguments are always passed as null.
            const string queryString = @"SELECT * FROM fnGetExamRegisterData({0},{1},{2},{3},{4},{5},{6}) WHERE 1=1 ";

            string query = _unitOfWork.BuildQueryString(
                queryString,
                inspectorate_Id,
                startDate, endDate, protocolNumber,
                examineeFIO, null, null);

            query += search;

            // The total is counted over the filtered query before paging, by wrapping it as a
            // derived table.
            count =
                _unitOfWork.ExecuteQueryWithoutBuildQuery<int>("SELECT COUNT(*) FROM (" + query + ") t").First();

            // page is passed on as a zero-based row offset, not a page number: page 40 and limit
            // 40 select rows 41 to 80, and nulls become offset 0 and 40 rows.
            return
                _unitOfWork.ExecuteQueryWithoutBuildQuery<ExamRegisterData>(GetPagingWithIndex(query, page ?? 0, limit ?? 40,
                    sort)).ToList();
        }


        public List<ExamRegisterData> GetRegisterForPrint(long? inspectorate_Id, string examineeFIO, 
            DateTime? startDate, DateTime? endDate, string protocolNumber, string sort, string search)
        {
            const string viewString = "SELECT * FROM fnGetExamRegisterData({0},{1},{2},{3},{4},{5},{6}) WHERE 1=1 ";
            string queryString = _unitOfWork.BuildQueryString(
                viewString, inspectorate_Id,
                startDate, endDate, protocolNumber,
                examineeFIO, null, null);

            queryString += search + " ORDER BY " + (string.IsNullOrWhiteSpace(sort) ? orderBy : sort);

            return _unitOfWork.ExecuteQueryWithoutBuildQuery<ExamRegisterData>(queryString).ToList();
        }

        public override string GetPagingWithIndex(string s, int start, int limit, string sort)
        {
            if (string.IsNullOrWhiteSpace(sort))
            {
                sort = orderBy;
            }
            return GetQueryWithPaging(s, start, limit, sort);
        }

        private string GetQueryWithPaging(string s, int start, int limit, string sort)
        {
            // ExamId follows the sort columns so rows with equal sort values still get a fixed
            // numbering; BETWEEN is inclusive, so start 0 and limit 40 keep _pagenumber 1 to 40.
            return String.Format(@"select * from (select row_number() over(order by " + sort + ", ExamId) as _pagenumber, t.* from ({0}) t) q where _pagenumber between {1} and {2} order by " + sort, s, start + 1, start + limit, sort);
        }
    }
}
