/*
 * Holds a read-only protocol row with the ids that place it under an exam body, an inspector and
 * an inspectorate; Inspectorate_Id2 sits alongside Inspectorate_Id.
 */
using System;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A row of vwExam.
    /// </summary>
    public class ExamView
    {
        public long Id { get; set; }
        public string ProtocolNumber { get; set; }
        public DateTime? ProtocolDate { get; set; }
        public long? ExamClient_Id { get; set; }
        public long? Inspectorate_Id { get; set; }
        public long? Inspector_Id { get; set; }
        public long? Inspectorate_Id2 { get; set; }
        public bool IsActive { get; set; }
    }
}
