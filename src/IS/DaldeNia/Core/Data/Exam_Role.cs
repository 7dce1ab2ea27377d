namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A role of an exam body's users.
    /// </summary>
    public class Exam_Role
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public long? ExamClient_Id { get; set; }
        public bool IsBase { get; set; }
    }
}
