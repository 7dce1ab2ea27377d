/*
 * Queries the vwExaminee view for active examinees by inspectorate, exam client, inspector or
 * institution identifier, and builds a text history of an examinee's protocols and exam outcomes.
 * Most methods sort by Number in memory after the query, while the inspector query sorts in SQL.
 * The overridden properties give the base register class its view name, register name and sort
 * column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Exam.Interface;
using IS.DaldeNia.Platform.Core.Data.Consts;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Exam
{
    public class ExamineeViewDAO:AbstractRegisterDAO<ExamineeView>, IExamineeViewDAO
    {
        public ExamineeViewDAO(UnitOfWorkBase context)
            : base(context) { }

        protected override string registerName
        {
            get { return LogReportConsts.RegisterExam; }
        }

        protected override string viewName
        {
            get { return "vwExaminee"; }
        }

        protected override string orderBy
        {
            get { return "Number"; }
        }

        /// <summary>
        /// Deletion goes to a new ExamineeDAO that shares this unit of work; that DAO performs both
        /// the delete and the commit.
        /// </summary>
        public override void DeleteAndCommit(long id)
        {
            new ExamineeDAO(_unitOfWork).DeleteAndCommit(id);
        }

         /// <summary>
         /// There are four cases. onlyFromInspection adds Institution_Guid IS NULL, keeping only
         /// rows without an institution GUID, and a non-null inspectorate_Id adds an
         /// Inspectorate_Id filter. With false and null, every active examinee is returned.
         /// </summary>
         public List<ExamineeView> Get(long? inspectorate_Id, bool onlyFromInspection)
        {
            if (onlyFromInspection)
            {
                if (inspectorate_Id != null)
                    return _unitOfWork.ExecuteQuery<ExamineeView>("SELECT * FROM vwExaminee WHERE Inspectorate_Id = {0} AND IsActive=1 AND Institution_Guid IS NULL", inspectorate_Id)
                        .OrderBy(x => x.Number).ToList();
                else
                    return
                        _unitOfWork.ExecuteQuery<ExamineeView>("SELECT * FROM vwExaminee WHERE IsActive=1 AND Institution_Guid IS NULL")
                            .OrderBy(x => x.Number).ToList();
            }
            else
            {
                if (inspectorate_Id != null)
                    return _unitOfWork.ExecuteQuery<ExamineeView>("SELECT * FROM vwExaminee WHERE Inspectorate_Id = {0} AND IsActive=1", inspectorate_Id)
                        .OrderBy(x => x.Number).ToList();
                else
                    return
                        _unitOfWork.ExecuteQuery<ExamineeView>("SELECT * FROM vwExaminee WHERE IsActive=1")
                            .OrderBy(x => x.Number).ToList();
            }
        }

        /// <summary>
        /// This runs one query per exam client and appends each client's rows in list order. Rows
        /// are sorted by Number only within each client, not across the combined list. An empty
        /// list returns an empty result without querying, and a client listed twice yields its rows
        /// twice.
        /// </summary>
        public List<ExamineeView> Get(List<Exam_ExamClient> list)
        {
            List<ExamineeView> tmp = new List<ExamineeView>();
            foreach (var excl in list)
            {
                var result = _unitOfWork.ExecuteQuery<ExamineeView>("SELECT * FROM vwExaminee WHERE IsActive=1 AND ExamClient_Id={0}",excl.Id).OrderBy(x => x.Number).ToList();
                tmp.AddRange(result);
            }
            return tmp;
        }

        public List<ExamineeView> GetByExamClientsForInspector(long inspector_Id)
        {
            // Only examinees whose exam client has an ExamClientInspectorSet row for this
            // inspector come back, because the WHERE test on cl.Inspector_Id rejects rows that the
            // LEFT JOIN left unmatched.
            string q = "SELECT v.* FROM vwExaminee v LEFT JOIN ExamClientInspectorSet cl ON cl.ExamClient_Id = v.ExamClient_Id where IsActive=1 AND cl.Inspector_Id = {0} ORDER BY NUMBER";
            return _unitOfWork.ExecuteQuery<ExamineeView>(q, inspector_Id).ToList();
        }

        public List<ExamineeView> Get(Exam_ExamClient excl)
        {
            return _unitOfWork.ExecuteQuery<ExamineeView>("SELECT * FROM vwExaminee WHERE IsActive=1 AND ExamClient_Id={0}", excl.Id).OrderBy(x => x.Number).ToList();
        }

        public override List<ExamineeView> GetAll()
        {
            return _unitOfWork.ExecuteQuery<ExamineeView>("SELECT * FROM vwExaminee WHERE IsActive=1").OrderBy(x => x.Number).ToList();
        }

        /// <summary>
        /// The GUID is passed as its string form. A row matches when its Institution_Guid is NULL
        /// or equal to that value, and the first match is returned, or null when there is none.
        /// </summary>
        public ExamineeView GetByInstitutionId(long id, Guid? institution_Guid)
        {
            return
                _unitOfWork.ExecuteQuery<ExamineeView>(
                    "SELECT * FROM vwExaminee WHERE Institution_Id={0} AND (Institution_Guid IS NULL OR Institution_Guid={1})",
                    id, 
                    institution_Guid.HasValue ? 
                        institution_Guid.ToString() : null)
                        .FirstOrDefault();
        }

        public string GetHistory(long? idExaminee, long? idInstitutionExaminee)
        {
            // Each row is one line per exam: 'Протокол №', the protocol number and its date in SQL
            // Server style 104 (dd.mm.yyyy), then lists of exam type names marked ' - сдан' and '
            // - не сдан'. HandMadePassed decides the outcome when it is set; otherwise Passed
            // decides, and a type with both NULL counts as not passed. STUFF removes nothing here,
            // so each list keeps its leading ', '.
            var result =
                _unitOfWork.ExecuteQuery<string>(
                    @"Select DISTINCT('Протокол №'+exam.ProtocolNumber + ' от '+ convert(nvarchar(MAX), exam.ProtocolDate, 104) + 
	                ISNULL(STUFF(
			                 (SELECT DISTINCT ', ' + Name + ' - сдан'
			                  FROM TypeExamSet
			                  WHERE Id in (Select TypeExam_Id from ExamineeExamSet Where ExamineePassword=examineeexam.ExamineePassword AND IsActive=1 AND ((HandMadePassed = 1)OR(HandMadePassed IS NULL AND Passed = 1)))
			                  FOR XML PATH (''))
			                  , 1, 0, ''),'')
	                + 
	                ISNULL(STUFF(
			                 (SELECT DISTINCT ', ' + Name + ' - не сдан'
			                  FROM TypeExamSet
			                  WHERE Id in (Select TypeExam_Id from ExamineeExamSet Where ExamineePassword=examineeexam.ExamineePassword AND IsActive=1 AND ((HandMadePassed = 0)OR(HandMadePassed IS NULL AND Passed = 0)OR(Passed is NULL and HandMadePassed IS NULL)) )
			                  FOR XML PATH (''))
			                  , 1, 0, ''),''))         

	                FROM ExamineeExamSet examineeexam 
	                JOIN ExamSet exam on examineeexam.Exam_Id=exam.Id or examineeexam.InstitutionExam_Id = exam.Institution_Id and examineeexam.Institution_Guid = exam.Institution_Guid
	                Join ExamineeSet examinee on (examinee.Id = examineeexam.Examinee_Id) or 
								 (examinee.Institution_Id = examineeexam.InstitutionExaminee_Id and examinee.Institution_Guid = examineeexam.Institution_Guid)
                    where exam.IsActive=1 AND (examinee.Id={0} OR examinee.Institution_Id={1})", idExaminee, idInstitutionExaminee).ToList();
            // A line is kept only if it contains 'сдан', which 'не сдан' also contains, so a
            // protocol with no outcomes is dropped. Each kept line ends with a newline.
            string s = "";
            foreach(var item in result)
                if(item.IndexOf("сдан") != -1 || item.IndexOf("не сдан") != -1)
                   s += item + "\n";

            if (s == "")
                return null;

            // This shortens the two long type suffixes and drops the space before them, so 'X
            // (Эксплуатация машин) - сдан' becomes 'X(ЭМ) - сдан'.
            return s.Replace(" (Безопасная эксплуатация)", "(БЭ)").Replace(" (Эксплуатация машин)", "(ЭМ)");
        }
    }
}
