namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// The same row as ExamineeExamView, for the web list.
    /// </summary>
    public class ExamineeExamViewWeb : ExamineeExamView
    {
    }
}
