/*
 * Holds an exam body's user account: the login and password beside the person's names. Role_Id and
 * ExamClient_Id refer to an Exam_Role and a body by id only, with no navigation property.
 */
namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A user of an exam body.
    /// </summary>
    public class Exam_User
    {
        public long Id { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public string Lastname { get; set; }
        public string Post { get; set; }
        public long? Role_Id { get; set; }
        public long? ExamClient_Id { get; set; }
        public bool IsActive { get; set; }
    }
}
