namespace IS.DaldeNia.Core.Data.Domain.Exam.Views
{
    /// <summary>
    /// Report 1's counts for examinees of one educational-institution type in a year.
    /// </summary>
    public class ExamsReport3View : ExamsReport1View
    {
    }
}
