/*
 * Holds one protocol row for EF. Only the inspectorate is linked as a navigation property; the
 * inspector, the exam body and the institution are plain nullable ids.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A protocol: one exam of examinees, numbered within its inspectorate and year.
    /// </summary>
    public class Exam
    {
        public long Id { get; set; }
        public string ProtocolNumber { get; set; }
        public DateTime? ProtocolDate { get; set; }
        public DateTime? ExamDate { get; set; }
        public long? Inspectorate_Id { get; set; }
        /// <summary>
        /// The attribute ties Inspectorate to the Inspectorate_Id column, so setting
        /// Inspectorate_Id is enough to link an inspectorate.
        /// </summary>
        [ForeignKey("Inspectorate_Id")]
        public Inspectorate Inspectorate { get; set; }
        public long? Inspector_Id { get; set; }
        public long? ExamClient_Id { get; set; }
        public long? Institution_Id { get; set; }
        public Guid? Institution_Guid { get; set; }
        public bool IsActive { get; set; }
    }
}
