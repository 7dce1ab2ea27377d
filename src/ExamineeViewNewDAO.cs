/*
 * Builds the main SELECT over vwExaminee for the base view DAO from an ExamineeQueryParam, using
 * one of three filter modes. Outside the custom exam module, only active rows with no institution
 * GUID are taken, optionally for one inspectorate. Inside the custom module, the main mode filters
 * by exam client, and the other mode limits rows to one inspector's clients.
 */
using System;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Infrastructure.ParamQuery.Exam;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common.DAL.Abstract;

namespace IS.DaldeNia.DAL.Exam
{
    public class ExamineeViewNewDAO : AbstractViewDAO<ExamineeView>
    {
        public ExamineeViewNewDAO(UnitOfWorkBase unitOfWork) 
            : base(unitOfWork)
        { }
        
        protected override string GetMainQueryString(BaseQueryParam param)
        {
            if (!(param is ExamineeQueryParam))
                throw new Exception("Тип параметров не является ExamineeQueryParam.");

            var p = (ExamineeQueryParam) param;
            // собираем первый main запрос
            var strQuery = "SELECT v.* FROM vwExaminee v ";

            if (!p.IsCustomExamModule)
            {
                strQuery += "WHERE IsActive=1 AND Institution_Guid IS NULL";
                // Filter values are formatted straight into the SQL text; for inspectorate 5 the
                // query ends '... Institution_Guid IS NULL AND Inspectorate_Id = 5'.
                if (p.inspectorate_Id != null)
                    strQuery += string.Format(" AND Inspectorate_Id = {0}", p.inspectorate_Id);
            }
            else
            {
                if (p.IsMain)
                {
                    strQuery += "WHERE IsActive=1";
                    if (p.ExamClient_Id != null)
                        strQuery += string.Format(" AND ExamClient_Id = {0}", p.ExamClient_Id);
                }
                else
                {
                    // The inspector mode cannot build its join condition without an inspector, so
                    // it throws rather than return a query with no inspector filter.
                    if (p.Inspector_Id == null)
                        throw new Exception("Отсутствует инспектор.");

                    strQuery += string.Format("LEFT JOIN ExamClientInspectorSet cl ON cl.ExamClient_Id = v.ExamClient_Id " + 
                        "WHERE IsActive=1 AND cl.Inspector_Id = {0}", p.Inspector_Id);

                    if (p.ExamClient_Id != null)
                        strQuery += string.Format(" AND cl.ExamClient_Id = {0}", p.ExamClient_Id);
                }
            }

            return strQuery;
        }
    }
}
