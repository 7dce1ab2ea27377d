using System.ComponentModel.DataAnnotations.Schema;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// An inspector's assignment to an exam body.
    /// </summary>
    public class ExamClientInspector
    {
        public long Id { get; set; }
        public long? ExamClient_Id { get; set; }
        [ForeignKey("ExamClient_Id")]
        public Exam_ExamClient Exam_ExamClient { get; set; }
        public long Inspector_Id { get; set; }
    }
}
