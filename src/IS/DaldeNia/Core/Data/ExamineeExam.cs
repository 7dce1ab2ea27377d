/*
 * Links one examinee to one protocol and one exam type through three EF-mapped foreign keys. The
 * institution's ids and Guid are kept beside them as plain values. The examinee's password for
 * this sitting is stored on the row itself.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// One examinee's sitting of one exam type in a protocol.
    /// </summary>
    public class ExamineeExam
    {
        public long Id { get; set; }
        public long? Exam_Id { get; set; }
        [ForeignKey("Exam_Id")]
        public Exam Exam { get; set; }
        public long? Examinee_Id { get; set; }
        [ForeignKey("Examinee_Id")]
        public Examinee Examinee { get; set; }
        public long? TypeExam_Id { get; set; }
        [ForeignKey("TypeExam_Id")]
        public TypeExam TypeExam { get; set; }
        public long? InstitutionExam_Id { get; set; }
        public long? InstitutionExaminee_Id { get; set; }
        public long? Institution_Id { get; set; }
        public Guid? Institution_Guid { get; set; }
        public string ExamineePassword { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// These three flags are nullable, so a sitting can be saved before any outcome is known;
        /// Program saves one with all three left null.
        /// </summary>
        public bool? Passed { get; set; }
        public bool? HandMadePassed { get; set; }
        public bool? Allowed { get; set; }
        public string GISGMPCharges { get; set; }
        public string PguId { get; set; }
        public long? Operation_Id { get; set; }
    }
}
