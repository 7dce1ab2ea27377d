// Stands in for SQL Server: the table functions that the library's SQL calls, written as SQLite queries over the
// schema. {0}, {1}… are the call's arguments in their order; a NULL filter means no filter.
using System.Collections.Generic;

namespace SqlServerStandIn
{
    public static class TableFunctions
    {
        // Each active sitting of an active protocol, with its protocol and its examinee: the examinee's own, or the
        // one its institution registered under the same key.
        private const string Sittings = @"(SELECT ee.TypeExam_Id, ee.Allowed, IFNULL(ee.HandMadePassed, ee.Passed) AS Passed,
    e.Id AS Exam_Id, e.ProtocolNumber, e.ProtocolDate, e.Inspectorate_Id, x.Id AS Examinee_Id,
    x.FirstName || ' ' || x.Name || IFNULL(' ' || x.LastName, '') AS ExamineeFIO
FROM ExamineeExamSet ee
JOIN ExamSet e ON e.IsActive = 1 AND (e.Id = ee.Exam_Id
    OR (ee.Exam_Id IS NULL AND e.Institution_Id = ee.InstitutionExam_Id AND e.Institution_Guid = ee.Institution_Guid))
LEFT JOIN ExamineeSet x ON x.Id = ee.Examinee_Id
    OR (ee.Examinee_Id IS NULL AND x.Institution_Id = ee.InstitutionExaminee_Id AND x.Institution_Guid = ee.Institution_Guid)
WHERE ee.IsActive = 1) s";

        private const string Result = "CASE WHEN s.Passed = 1 THEN 'сдан' ELSE 'не сдан' END";

        // Per inspectorate: the protocols, the examinees and the passed sittings.
        private const string ReportColumns = @"SELECT i.Code AS InspectorateCode, i.Name AS InspectorateName, COUNT(DISTINCT s.Exam_Id) AS ProtocolCount,
    COUNT(DISTINCT s.Examinee_Id) AS ExamineeCount, COUNT(CASE WHEN s.Passed = 1 THEN 1 END) AS PassedCount ";

        private const string OfInspectorate = ReportColumns + "FROM " + Sittings + " JOIN InspectorateSet i ON i.Id = s.Inspectorate_Id WHERE ";

        private const string ByInspectorate = " GROUP BY i.Id, i.Code, i.Name";

        public static readonly Dictionary<string, string> Bodies = new Dictionary<string, string>
        {
            {
                "fnGetExamRegisterData",
                "SELECT * FROM (SELECT s.Exam_Id AS ExamId, s.ProtocolNumber, s.ProtocolDate, s.ExamineeFIO, t.Name AS TypeExamName, " + Result +
                " AS Result FROM " + Sittings + " LEFT JOIN TypeExamSet t ON t.Id = s.TypeExam_Id" +
                " WHERE ({0} IS NULL OR s.Inspectorate_Id = {0}) AND ({1} IS NULL OR s.ProtocolDate >= {1}) AND ({2} IS NULL OR s.ProtocolDate <= {2})" +
                " AND ({3} IS NULL OR s.ProtocolNumber LIKE '%' || {3} || '%') AND ({4} IS NULL OR s.ExamineeFIO LIKE '%' || {4} || '%')" +
                " AND ({5} IS NULL OR s.TypeExam_Id = {5})) r WHERE {6} IS NULL OR r.Result = {6}"
            },
            {
                "fnExamReport1",
                OfInspectorate +
                "s.ProtocolDate >= {0} AND s.ProtocolDate <= {1}" + ByInspectorate
            },
            {
                "fnExamReport2",
                OfInspectorate +
                "s.TypeExam_Id = {0} AND s.ProtocolDate >= {1} AND s.ProtocolDate <= {2}" + ByInspectorate
            },
            {
                "fnExamReport2ByCategory",
                OfInspectorate +
                "s.TypeExam_Id IN (SELECT Id FROM TypeExamSet WHERE Name = {0}) AND s.ProtocolDate >= {1} AND s.ProtocolDate <= {2}" + ByInspectorate
            },
            {
                // Examinees with an active education document of an institution of the type, by the protocol's year: their
                // own documents or those their institution registered, as ExamineeEducationDocumentDAO.Get takes them.
                "fnExamReport3",
                OfInspectorate +
                "s.Examinee_Id IN (SELECT x.Id FROM ExamineeSet x JOIN ExamineeEducationDocumentSet d ON (d.Examinee_Id = x.Id" +
                " OR (d.InstitutionExaminee_Id = x.Institution_Id AND d.Institution_Guid = x.Institution_Guid))" +
                " JOIN EducationalInstitutionSet ei ON ei.Id = d.EducationalInstitution_Id" +
                " WHERE IFNULL(d.IsActive, 1) = 1 AND ei.EducationalInstitutionType_Id = {0})" +
                " AND CAST(strftime('%Y', s.ProtocolDate) AS INTEGER) = {1}" + ByInspectorate
            },
            {
                // Every inspectorate, those without protocols in the period too, by name.
                "fnExamReport4",
                ReportColumns + "FROM InspectorateSet i LEFT JOIN " + Sittings + " ON s.Inspectorate_Id = i.Id" +
                " AND s.ProtocolDate >= {0} AND s.ProtocolDate <= {1}" + ByInspectorate + " ORDER BY i.Name"
            },
            { "fnGetExamineeExamByInspectorate", Diagram("s.Inspectorate_Id") },
            { "fnGetExamineeExamByMonth", Diagram("strftime('%Y-%m-01', s.ProtocolDate) AS CurrentMonth") },
            { "fnGetExamineeExamByYear", Diagram("strftime('%Y-01-01', s.ProtocolDate) AS CurrentYear") },
        };

        // The sittings of the period (inspectorate {0}, from {1} to {2}) by key: their count and the percentages of the
        // passed and the allowed ones.
        private static string Diagram(string key)
        {
            return "SELECT " + key + ", COUNT(*) AS ExamineeCount, 100.0 * COUNT(CASE WHEN s.Passed = 1 THEN 1 END) / COUNT(*) AS PassedPercent," +
                   " 100.0 * COUNT(CASE WHEN s.Allowed = 1 THEN 1 END) / COUNT(*) AS AllowedPercent FROM " + Sittings +
                   " WHERE ({0} IS NULL OR s.Inspectorate_Id = {0}) AND ({1} IS NULL OR s.ProtocolDate >= {1}) AND ({2} IS NULL OR s.ProtocolDate <= {2})" +
                   " GROUP BY 1";
        }
    }
}
