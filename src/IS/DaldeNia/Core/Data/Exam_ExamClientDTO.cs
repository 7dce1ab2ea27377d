namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// The exam body as a DTO controller passes it.
    /// </summary>
    public class Exam_ExamClientDTO
    {
    }
}
