/*
 * Reads exam register rows and summary reports by calling SQL table-valued functions through the
 * shared unit of work. Each public method runs one query and turns its result into a list. The
 * positional placeholders {0}, {1}, … in the SQL text take the arguments in the order they are
 * passed. The register-metadata properties that the base register class requires are not
 * implemented, so this class serves only these dedicated queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data.Domain.Exam;
using IS.DaldeNia.Core.Data.Domain.Exam.Views;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Exam
{
    public class ExamRegisterDAO : AbstractRegisterDAO<ExamRegisterData>
    {
        public ExamRegisterDAO(UnitOfWorkBase context) : base(context) {}
        
        /// <summary>
        /// The function receives the arguments in a different order from this method's parameters:
        /// inspectorate, start date, end date, protocol number, examinee name, exam type, result.
        /// So protocolNumber binds to {3}, not {1}.
        /// </summary>
        public List<ExamRegisterData> GetForExamsRegister(long? inspectorateId, string protocolNumber,
            DateTime? startDate, DateTime? endDate, string examineeFIO, long? typeExamId, string result)
        {
            return
                _unitOfWork.ExecuteQuery<ExamRegisterData>(
                        "SELECT * FROM fnGetExamRegisterData({0},{1},{2},{3},{4},{5},{6})", inspectorateId, startDate,
                        endDate, protocolNumber, examineeFIO, typeExamId, result).ToList();
        }

        /// <summary>
        /// Reading registerName, viewName or orderBy throws NotSupportedException, so any inherited
        /// member that depends on them fails on this class.
        /// </summary>
        protected override string registerName
        {
            get { throw new NotSupportedException(); }
        }

        protected override string viewName
        {
            get { throw new NotSupportedException(); }
        }

        protected override string orderBy
        {
            get { throw new NotSupportedException(); }
        }

        public List<ExamsReport1View> ExamsReport1(DateTime startDate, DateTime endDate)
        {
            return
                _unitOfWork.ExecuteQuery<ExamsReport1View>("SELECT * FROM fnExamReport1({0},{1}) " +
                    "ORDER BY InspectorateCode",startDate,endDate).ToList();
        }

         public List<ExamsReport2View> ExamsReport2(long typeExamId, DateTime startDate, DateTime endDate)
        {
            return
                _unitOfWork.ExecuteQuery<ExamsReport2View>(
                        "SELECT * FROM fnExamReport2({0},{1},{2}) " +
                        "ORDER BY InspectorateCode",typeExamId,startDate,endDate).ToList();
        }

         public List<ExamsReport2View> ExamsReport2ByCategoryName(string categoryName, DateTime startDate, DateTime endDate)
         {
             return
                 _unitOfWork.ExecuteQuery<ExamsReport2View>(
                         "SELECT * FROM fnExamReport2ByCategory({0},{1},{2}) " +
                         "ORDER BY InspectorateCode", categoryName, startDate, endDate).ToList();
         }

          public List<ExamsReport3View> ExamsReport3(long EducationalInstitutionTypeId, int Year)
        {
            return
                _unitOfWork.ExecuteQuery<ExamsReport3View>(
                        "SELECT * FROM fnExamReport3({0},{1}) " +
                        "ORDER BY InspectorateCode",EducationalInstitutionTypeId,Year).ToList();
        }

        /// <summary>
        /// Unlike the other reports, this one has no ORDER BY, so rows come back in whatever order
        /// the function yields them.
        /// </summary>
        public List<ExamsReport4View> ExamsReport4(DateTime startDate, DateTime endDate)
        {
            return
                _unitOfWork.ExecuteQuery<ExamsReport4View>("SELECT * FROM fnExamReport4({0},{1})", startDate, endDate)
                    .ToList();
        }
    }

}
