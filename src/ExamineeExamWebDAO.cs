/*
 * Looks up examinee-exam links, mostly through DbSetView, by password, ids, examinee, exam or
 * institution keys, and switches them off by password.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Exam
{
    public class ExamineeExamWebDAO : ExamineeExamDAO, IExamineeExamWebDAO
    {
        public ExamineeExamWebDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        public List<ExamineeExam> GetExamineeExamByExamId(long? institutionExam_Id, Guid? InstitutionGuid, string examineePassword)
        {
           // A null InstitutionExam_Id or Institution_Guid on a row acts as a wildcard, so such
           // rows match whatever id or guid is passed; only active rows are returned.
           return DbSetView.Where(x => x.ExamineePassword == examineePassword
                && (x.InstitutionExam_Id == null || x.InstitutionExam_Id == institutionExam_Id)
                && (x.Institution_Guid == null || x.Institution_Guid == InstitutionGuid)
                && x.IsActive).ToList();
        }

        public override List<string> GetAllActivePasswords()
        {
            // Reads DbSet rather than DbSetView; Distinct collapses a password shared by several
            // active links into one entry.
            return DbSet.Where(x => x.IsActive == true).Select(ee => ee.ExamineePassword).Distinct().ToList();
        }

        public List<ExamineeExam> GetByListIds(List<long> ids)
        {
            // An empty ids list matches no row and gives an empty result.
            return DbSet.Where(x => ids.Contains(x.Id)).ToList();
        }

        public List<ExamineeExam> GetByExamineeAndExam(long examId, long examinee_Id)
        {
            // Unlike the other exam lookups, inactive links are included here.
            return DbSetView.Where(x => x.Exam_Id == examId && x.Examinee_Id == examinee_Id).ToList();
        }

        public List<ExamineeExam> GetByInstitution(long? institutionExam_Id, long? institutionExaminee_Id, Guid? InstitutionGuid)
        {
            // All three values must match exactly, with no wildcard for null columns and no
            // IsActive filter.
            return DbSetView.Where(
                    x => x.InstitutionExam_Id == institutionExam_Id
                         && x.InstitutionExaminee_Id == institutionExaminee_Id
                         && x.Institution_Guid == InstitutionGuid).ToList();
        }

        public List<ExamineeExam> GetByExamOrIntitution(long? examId, long? institutionExam_Id, Guid? InstitutionGuid) 
        {
            return DbSetView.Where(x => x.IsActive &&
                                        (x.Exam_Id == examId || (x.InstitutionExam_Id == institutionExam_Id &&
                                                                 x.Institution_Guid == InstitutionGuid))).ToList();
        }

        public void DeactivateByExamineePassword(string pass)
        {
            // Every link with this password is affected, active or not; only the loaded objects'
            // IsActive flag changes, and this method calls no save itself.
            var examineeExams = DbSetView.Where(x => x.ExamineePassword == pass).ToList();
            foreach (var examineeExam in examineeExams)
            {
                examineeExam.IsActive = false;
            }
        }
    }
}
