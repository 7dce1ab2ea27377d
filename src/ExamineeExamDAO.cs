/*
 * Reads and updates exam sittings, each tying an examinee (local or from an institution) to an
 * exam under a password. DbSetView eager-loads Examinee, Exam and TypeExam for every query built
 * on it. The list methods replace or complete the attached examinee and its education documents
 * using ExamineeDAO and ExamineeEducationDocumentDAO on the same unit of work. Password-based
 * methods deactivate sittings or append payment charge notes. Raw SQL commands write protocol data
 * into operation and statement tables and strip charge notes.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Exam
{
    public class ExamineeExamDAO : AbstractDAO<ExamineeExam>, IExamineeExamDAO
    {
        public ExamineeExamDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        protected override IQueryable<ExamineeExam> DbSetView
        {
            get
            {
                return DbSet
                    .Include(x => x.Examinee)
                    .Include(x => x.Exam)
                    .Include(x => x.TypeExam);
            }
        }

        public virtual List<String> GetAllActivePasswords()
        {
            // Several sittings can share one password, so Distinct returns each active password
            // once.
            return DbSetView.Where(x => x.IsActive == true).Select(ee => ee.ExamineePassword).Distinct().ToList();
        }

        public List<ExamineeExam> GetExamineeExamByExamId(long examId)
        {
            var examineeExamList = DbSetView.Where(x => x.Exam.Id == examId && x.IsActive).ToList();
            foreach (var examineeExam in examineeExamList)
            {
                // A sitting taken from an institution gets its examinee swapped for the
                // institution's record with documents; the (Guid) cast requires Institution_Guid
                // to be set whenever InstitutionExaminee_Id is. If no examinee matches, Examinee
                // becomes null.
                if (examineeExam.InstitutionExaminee_Id != null)
                {
                    var examineeDao = new ExamineeDAO(_unitOfWork);
                    examineeExam.Examinee = examineeDao.GetByInstitutionIdWithDocs((long)examineeExam.InstitutionExaminee_Id, (Guid)examineeExam.Institution_Guid);
                }
                else
                {
                    // For a local examinee, the eager-loaded Examinee keeps its identity, and only
                    // its education documents are filled in.
                    examineeExam.Examinee.EducationDocuments = new ExamineeEducationDocumentDAO(_unitOfWork).Get(examineeExam.Examinee?.Id, examineeExam.Examinee?.Institution_Id, examineeExam.Examinee?.Institution_Guid);
                }
            }
            return examineeExamList;
        }

        public List<ExamineeExam> GetExamineeExamByInstitutionId(long? institutionId, Guid? institutionGuid)
        {
            // Both institution keys are required; if either is missing, an empty list is returned
            // without querying.
            if (institutionId != null && institutionGuid != null)
            {
                // Matches on InstitutionExam_Id, the institution's exam key, not on the examinee
                // key.
                var examineeExamList = DbSetView.Where(x => x.InstitutionExam_Id == institutionId && x.Institution_Guid == institutionGuid && x.IsActive).ToList();
                foreach (var examineeExam in examineeExamList)
                {
                    if (examineeExam.InstitutionExaminee_Id != null)
                    {
                        var examineeDao = new ExamineeDAO(_unitOfWork);
                        examineeExam.Examinee = examineeDao.GetByInstitutionIdWithDocs((long)examineeExam.InstitutionExaminee_Id, (Guid)examineeExam.Institution_Guid);
                    }
                    else
                    {
                        examineeExam.Examinee.EducationDocuments = new ExamineeEducationDocumentDAO(_unitOfWork).Get(examineeExam.Examinee?.Id, examineeExam.Examinee?.Institution_Id, examineeExam.Examinee?.Institution_Guid);
                    }
                }
                return examineeExamList;
            }
            else
            {
                return new List<ExamineeExam>();
            }
        }

        public List<ExamineeExam> GetExamineeExamByExamIdOnlyTheory(long examId)
        {
            return DbSetView.Where(x => x.Exam.Id == examId && x.IsActive && x.TypeExam.Groupp != "3").Include(e => e.TypeExam).ToList();
        }

        public void Deactivate(string pass)
        {
            // Every sitting with this password is cleared, including ones already inactive. One
            // SaveChanges commits them all.
            var list = DbSetView.Where(x => x.ExamineePassword == pass);
            foreach (var item in list)
            {
                item.IsActive = false;
            }
            _unitOfWork.SaveChanges();
        }

        public List<ExamineeExam> GetByPassword(string examineePassword, long? institutionExam_Id, Guid? institution_Guid)
        {
            // If either institution key is missing, the password alone decides, across all
            // institutions.
            if (institutionExam_Id == null || institution_Guid == null)
            {
                return DbSetView.Where(x => x.ExamineePassword == examineePassword && x.IsActive).ToList();
            }

            return DbSetView.Where(x => x.ExamineePassword == examineePassword && x.IsActive && x.InstitutionExam_Id == institutionExam_Id && x.Institution_Guid == institution_Guid).ToList();
        }


        public List<ExamineeExam> GetByPasswordOfExaminee(string examineePassword)
        {
            // Matches the password stored on the examinee, not the one stored on the sitting.
            return DbSetView.Where(x => x.Examinee.Password == examineePassword && x.IsActive).ToList();
        }

        public void AddChargeNoteByPassword(string examineePassword, string UIN)
        {
            // Not limited to active sittings.
            var list = DbSetView.Where(x => x.ExamineePassword == examineePassword);
            foreach (var item in list)
            {
                // Notes accumulate as "UIN, " entries; C# concatenation treats a null field as
                // empty, so null becomes "X, " and then "X, Y, ".
                item.GISGMPCharges += (UIN + ", ");
            }
            _unitOfWork.SaveChanges();
        }

        public List<ExamineeExam> FindByPassword(string examineePassword)
        {
            return DbSetView.Where(x => x.ExamineePassword == examineePassword && x.IsActive).ToList();
        }

        public string GetPguId(long? examineeId, long? institutionExamineeId, Guid? institutionGuid)
        {
            string pgu_id = null;
            // A local examinee id takes precedence; the institution keys are used only when it is
            // null. The result is null when no matching row has a PguId.
            if (examineeId != null)
            {
                var examineeExam = DbSetView.FirstOrDefault(x => x.Examinee_Id == examineeId && x.PguId != null);
                if (examineeExam != null)
                {
                    pgu_id = examineeExam.PguId;
                }
            }
            else
            {
                var examineeExam = DbSetView.FirstOrDefault(x => x.InstitutionExaminee_Id == institutionExamineeId && x.Institution_Guid == institutionGuid && x.PguId != null);
                if (examineeExam != null && pgu_id == null)
                {
                    pgu_id = examineeExam.PguId;
                }
            }
            return pgu_id;
        }

        public List<ExamineeExam> GetExamineeExamByOperationId(long operationId)
        {
            return DbSetView.Where(x => x.Operation_Id == operationId && x.IsActive).ToList();
        }

        public void UpdateOperationAndPguByIds(long? operationId, long? epguId, DateTime protocolDate, string protocolNumber)
        {
            // The two updates are independent, so either, both or neither table is written. Values
            // are passed as arguments to the {n} placeholders.
            if (operationId != null)
            {
                _unitOfWork.ExecuteCommand("UPDATE OperationSet_CommonCertificateOperation SET ExamProtocolNumber={0}, ExamProtocolDate={1} WHERE Id = {2}",
                                            protocolNumber, protocolDate, operationId);
            }
            if (epguId != null)
            {
                _unitOfWork.ExecuteCommand("UPDATE EPGUCertificateIssueStatementSet SET ExamProtocolNumber={0}, ExamProtocolDate={1} WHERE Id = {2}",
                                            protocolNumber, protocolDate, epguId);
            }
        }

        public List<ExamineeExam> GetExamineeExamWithOtherExamineePassword(long examId, string examineePassword, long examinee_Id)
        {
            // Finds the examinee's other active sittings in the same exam under a password
            // different from the given one.
            return DbSetView.Where(x => x.Exam.Id == examId && x.IsActive && x.Examinee_Id == examinee_Id && x.ExamineePassword != examineePassword).ToList();

        }

        public void UpdateGISGMPCharges(string uin)
        {
            // Removes the "uin, " entry from every row that has charge notes, matching the format
            // written by AddChargeNoteByPassword; for example "A, B, " with uin B becomes "A, ".
            _unitOfWork.ExecuteCommand("UPDATE ExamineeExamSet Set GISGMPCharges = REPLACE(GISGMPCharges, {0}, '') WHERE GISGMPCharges IS NOT NULL", uin + ", ");
        }

        /// <summary>
        /// Only clears IsActive, and saves.
        /// </summary>
        public override void DeleteAndCommit(long id)
        {
            var ee = DbSetView.FirstOrDefault(x => x.Id == id);
            // An unknown id is not an error; SaveChanges still runs and saves nothing for it.
            if (ee != null)
                ee.IsActive = false;
            _unitOfWork.SaveChanges();
        }
    }
}
