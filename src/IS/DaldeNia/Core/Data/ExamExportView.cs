/*
 * Carries one exported protocol; its categories come as a single string, beside a non-null long
 * UpdateTimestamp.
 */
using System;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A row of vwExamExport.
    /// </summary>
    public class ExamExportView
    {
        public long Id { get; set; }
        public string ProtocolNumber { get; set; }
        public DateTime? ProtocolDate { get; set; }
        public string Categories { get; set; }
        public long UpdateTimestamp { get; set; }
    }
}
