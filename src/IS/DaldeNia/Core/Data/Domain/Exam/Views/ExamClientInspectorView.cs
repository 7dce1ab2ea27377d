namespace IS.DaldeNia.Core.Data.Domain.Exam.Views
{
    /// <summary>
    /// An exam body assigned to an inspector.
    /// </summary>
    public class ExamClientInspectorView
    {
        public string FullName { get; set; }
    }
}
