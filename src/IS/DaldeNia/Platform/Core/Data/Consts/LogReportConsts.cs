/*
 * Holds one string constant whose value equals its name.
 */
namespace IS.DaldeNia.Platform.Core.Data.Consts
{
    public static class LogReportConsts
    {
        public const string RegisterExam = "RegisterExam";
    }
}
