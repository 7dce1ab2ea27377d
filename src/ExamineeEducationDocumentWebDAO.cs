/*
 * Collects the education documents of every examinee linked to an exam, where the link is made
 * either by the central exam id or by an institution's own exam id and guid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.Exam
{
    public class ExamineeEducationDocumentWebDAO : ExamineeEducationDocumentDAO
    {
        public ExamineeEducationDocumentWebDAO(UnitOfWorkBase context)
            : base(context)
        {
        }

        public List<ExamineeEducationDocument> GetByExam(long? exam_Id, long? exam_InstitutionId, Guid? exam_InstitutionGuid)
        {
            // A link matches on Exam_Id, or on InstitutionExam_Id and Institution_Guid together.
            var examExaminees = _unitOfWork.DbSet<ExamineeExam>().Where(ee => ee.Exam_Id==exam_Id || (ee.InstitutionExam_Id == exam_InstitutionId && ee.Institution_Guid == exam_InstitutionGuid));
                // An examinee counts if its Id equals a link's Examinee_Id, or if its non-null
                // Institution_Id and Institution_Guid equal a link's InstitutionExaminee_Id and
                // Institution_Guid; grouping on Id leaves one group per examinee found by either
                // route.
                var examinees =
                    _unitOfWork.DbSet<Examinee>().Join(examExaminees, e => e.Id, ee => ee.Examinee_Id, (e, ee) => e)
                        .Union(_unitOfWork.DbSet<Examinee>()
                            .Where(e => e.Institution_Id != null && e.Institution_Guid != null)
                            .Join(examExaminees, 
                            e=>new {e.Institution_Id,e.Institution_Guid},
                            ee=>new {Institution_Id=ee.InstitutionExaminee_Id,ee.Institution_Guid},
                            (e,ee)=> new {e,ee})
                            .Where(h=>h.ee.InstitutionExaminee_Id!=null  && h.ee.Institution_Guid!=null)
                            .Select(h=>h.e))
                        .GroupBy(x=>x.Id);
                
                // Because the group keys are unique, each document is joined to at most one
                // examinee and appears once in the result.
                return
                    _unitOfWork.DbSet<ExamineeEducationDocument>()
                    .Join(examinees, ed => ed.Examinee_Id, ee => (long?)ee.Key,
                        (ed, ee) => ed).ToList();
        }

       
    }
}
