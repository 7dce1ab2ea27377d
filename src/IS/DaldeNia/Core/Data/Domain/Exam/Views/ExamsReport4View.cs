namespace IS.DaldeNia.Core.Data.Domain.Exam.Views
{
    /// <summary>
    /// Report 1's counts for every inspectorate, none left out.
    /// </summary>
    public class ExamsReport4View : ExamsReport1View
    {
    }
}
