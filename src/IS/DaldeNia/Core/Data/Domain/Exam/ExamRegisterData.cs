using System;

namespace IS.DaldeNia.Core.Data.Domain.Exam
{
    /// <summary>
    /// A row of the exam register: one examinee's sitting of a protocol.
    /// </summary>
    public class ExamRegisterData
    {
        public long ExamId { get; set; }
        public string ProtocolNumber { get; set; }
        public DateTime? ProtocolDate { get; set; }
        public string ExamineeFIO { get; set; }
        public string TypeExamName { get; set; }
        public string Result { get; set; }
    }
}
