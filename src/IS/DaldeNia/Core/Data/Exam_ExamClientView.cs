namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A row of vwExam_ExamClientSet.
    /// </summary>
    public class Exam_ExamClientView
    {
        public long Id { get; set; }
        public string EducationalInstitutionName { get; set; }
    }
}
