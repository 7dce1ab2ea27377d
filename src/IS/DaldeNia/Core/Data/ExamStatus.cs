namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A state of an exam.
    /// </summary>
    public class ExamStatus
    {
        public long Id { get; set; }
        public string Name { get; set; }
    }
}
