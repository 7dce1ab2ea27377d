namespace IS.DaldeNia.Core.Data.Domain.Exam.Views
{
    /// <summary>
    /// An exam body's user with the names of its role and body.
    /// </summary>
    public class Exam_UserView
    {
        public long Id { get; set; }
        public string Post { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public string Lastname { get; set; }
        public long? Role_Id { get; set; }
        public long? ExamClient_Id { get; set; }
        public bool IsActive { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public string RoleName { get; set; }
        public string ExamClientFullName { get; set; }
    }
}
