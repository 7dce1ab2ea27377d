/*
 * Holds a read-only row of a sitting with names already joined in, such as ExamineeFirstName and
 * TypeExamName. A list can show it without loading Examinee or TypeExam.
 */
using System;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A row of vwExamineeExam (vwExamineeExam50 in regions 50, 71 and 77).
    /// </summary>
    public class ExamineeExamView
    {
        public long Id { get; set; }
        public long? Exam_Id { get; set; }
        public long? InstitutionExam_Id { get; set; }
        public Guid? Institution_Guid { get; set; }
        public bool IsActive { get; set; }
        public string ExamineePassword { get; set; }
        public long? Operation_Id { get; set; }
        public string PguId { get; set; }
        public string ExamineeFirstName { get; set; }
        public string TypeExamName { get; set; }
    }
}
