using System;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// An exam body: the organisation whose examinees sit the exams.
    /// </summary>
    public class Exam_ExamClient
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string FullName { get; set; }
        public DateTime? EndDate { get; set; }
        public bool IsActive { get; set; }
        public string CodeEPGU { get; set; }
        public long? EducationalInstitution_Id { get; set; }
    }
}
