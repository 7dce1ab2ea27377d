/*
 * Holds a person who sits exams. The row is linked to an inspectorate through EF and to an exam
 * body and an institution by plain ids.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A person who sits exams; one registered through an institution carries its id and Guid.
    /// </summary>
    public class Examinee
    {
        public long Id { get; set; }
        /// <summary>
        /// Program fills this from ExamineeDAO.GetExamineeNumber before adding the examinee.
        /// </summary>
        public long? Number { get; set; }
        public string FirstName { get; set; }
        public string Name { get; set; }
        public string LastName { get; set; }
        public DateTime? BirthDate { get; set; }
        public string Password { get; set; }
        public long? Inspectorate_Id { get; set; }
        [ForeignKey("Inspectorate_Id")]
        public Inspectorate Inspectorate { get; set; }
        public long? ExamClient_Id { get; set; }
        public long? Institution_Id { get; set; }
        public Guid? Institution_Guid { get; set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// EF does not store this list; documents are saved as separate ExamineeEducationDocument
        /// rows through Examinee_Id, and the list stays null unless code fills it.
        /// </summary>
        [NotMapped]
        public List<ExamineeEducationDocument> EducationDocuments { get; set; }
    }
}
