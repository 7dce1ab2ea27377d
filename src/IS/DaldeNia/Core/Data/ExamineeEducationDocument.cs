/*
 * Ties one education document to an examinee, either through the EF-linked Examinee_Id or through
 * an institution's own examinee id and Guid.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// An examinee's education document.
    /// </summary>
    public class ExamineeEducationDocument
    {
        public long Id { get; set; }
        public long? Examinee_Id { get; set; }
        [ForeignKey("Examinee_Id")]
        public Examinee Examinee { get; set; }
        public long? InstitutionExaminee_Id { get; set; }
        public Guid? Institution_Guid { get; set; }
        public long? EducationalInstitution_Id { get; set; }
        /// <summary>
        /// IsActive is nullable here, unlike on Examinee.
        /// </summary>
        public bool? IsActive { get; set; }
    }
}
