/*
 * Numeric permission codes for exam operations, numbered consecutively from 1 to 9 so that each
 * operation has its own distinct value.
 */
namespace IS.DaldeNia.DAL.Exam
{
    public class Exam_PermissionConsts
    {
        public const int EditProtocols = 1;
        public const int EditStudents = 2;
        public const int EditGroups = 3;
        public const int EditResults = 4;
        public const int SpendingExam = 5;
        public const int DeleteWithResults = 6;
        public const int FinishingExam = 7;
        public const int AdminPermissions = 8;
        public const int AccessToForeignExams = 9;
    }
}
