/*
 * Builds the SQL text and parameter array for selecting inspectors linked to an exam client.
 */
namespace IS.DaldeNia.DAL.Exam.Infrastructure
{
    public class SqlQueryCreater
    {
        public static string BuildSelectInspectorToProtocolSqlQuery(long? examclient_Id, out object[] parameters)
        {
            // The returned text uses the {0} placeholder, and this array carries its one value, so
            // callers must pass both together to the query.
            parameters = new object[] { examclient_Id };
            return @"SELECT insps.* FROM vwInspector insps JOIN ExamClientInspectorSet exc ON exc.Inspector_Id = insps.Id WHERE exc.ExamClient_Id = {0}";
        }  
    }
}
