namespace IS.DaldeNia.Core.Data.Domain.Exam.Views
{
    /// <summary>
    /// Report 1's counts for one exam type or category.
    /// </summary>
    public class ExamsReport2View : ExamsReport1View
    {
    }
}
