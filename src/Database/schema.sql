-- The exam-registration database: the tables of the model and of the library's SQL, and the views it reads.
-- Ids are INTEGER PRIMARY KEY (numbered by the database); Guids are stored as text.

CREATE TABLE InspectorateSet (Id INTEGER PRIMARY KEY, Code int NOT NULL, Name nvarchar);
CREATE TABLE InspectorSet (Id INTEGER PRIMARY KEY, Login nvarchar, Name nvarchar, Inspectorate_Id bigint);
CREATE TABLE EducationalInstitutionTypeSet (Id INTEGER PRIMARY KEY, Name nvarchar);
CREATE TABLE EducationalInstitutionSet (Id INTEGER PRIMARY KEY, Name nvarchar, Inspectorate_Id bigint, EducationalInstitutionType_Id bigint);
CREATE TABLE Exam_ExamClientSet (Id INTEGER PRIMARY KEY, Name nvarchar, FullName nvarchar, EndDate datetime, IsActive bit NOT NULL,
    CodeEPGU nvarchar, EducationalInstitution_Id bigint);
CREATE TABLE ExamClientInspectorSet (Id INTEGER PRIMARY KEY, ExamClient_Id bigint, Inspector_Id bigint NOT NULL);
CREATE TABLE Exam_RoleSet (Id INTEGER PRIMARY KEY, Name nvarchar, ExamClient_Id bigint, IsBase bit NOT NULL);
CREATE TABLE Exam_RolePermissionSet (Id INTEGER PRIMARY KEY, Role_Id bigint NOT NULL, Permission_Id int NOT NULL);
CREATE TABLE Exam_GroupSet (Id INTEGER PRIMARY KEY, Name nvarchar, StartDate datetime, EndDate datetime, IsActive bit NOT NULL, ExamClient_Id bigint);
CREATE TABLE Exam_UserSet (Id INTEGER PRIMARY KEY, Login nvarchar, Password nvarchar, Name nvarchar, Surname nvarchar, Lastname nvarchar,
    Post nvarchar, Role_Id bigint, ExamClient_Id bigint, IsActive bit NOT NULL);
CREATE TABLE TypeExamSet (Id INTEGER PRIMARY KEY, Name nvarchar, Groupp nvarchar);
CREATE TABLE ExamStatusSet (Id INTEGER PRIMARY KEY, Name nvarchar);
CREATE TABLE ExamSet (Id INTEGER PRIMARY KEY, ProtocolNumber nvarchar, ProtocolDate datetime, ExamDate datetime, Inspectorate_Id bigint,
    Inspector_Id bigint, ExamClient_Id bigint, Institution_Id bigint, Institution_Guid uniqueidentifier, IsActive bit NOT NULL,
    UpdateTimestamp bigint);
CREATE TABLE ExamineeSet (Id INTEGER PRIMARY KEY, Number bigint, FirstName nvarchar, Name nvarchar, LastName nvarchar, BirthDate datetime,
    Password nvarchar, Inspectorate_Id bigint, ExamClient_Id bigint, Institution_Id bigint, Institution_Guid uniqueidentifier,
    IsActive bit NOT NULL);
CREATE TABLE ExamineeExamSet (Id INTEGER PRIMARY KEY, Exam_Id bigint, Examinee_Id bigint, TypeExam_Id bigint, InstitutionExam_Id bigint,
    InstitutionExaminee_Id bigint, Institution_Id bigint, Institution_Guid uniqueidentifier, ExamineePassword nvarchar,
    IsActive bit NOT NULL, Passed bit, HandMadePassed bit, Allowed bit, GISGMPCharges nvarchar, PguId nvarchar, Operation_Id bigint);
CREATE TABLE ExamineeEducationDocumentSet (Id INTEGER PRIMARY KEY, Examinee_Id bigint, InstitutionExaminee_Id bigint,
    Institution_Guid uniqueidentifier, EducationalInstitution_Id bigint, IsActive bit);
CREATE TABLE OperationSet_CommonCertificateOperation (Id INTEGER PRIMARY KEY, ExamProtocolNumber nvarchar, ExamProtocolDate datetime);
CREATE TABLE EPGUCertificateIssueStatementSet (Id INTEGER PRIMARY KEY, ExamProtocolNumber nvarchar, ExamProtocolDate datetime);

-- UpdateTimestamp grows with every change of a protocol, as a rowversion does.
CREATE TRIGGER ExamSet_Inserted AFTER INSERT ON ExamSet
BEGIN
    UPDATE ExamSet SET UpdateTimestamp = (SELECT IFNULL(MAX(UpdateTimestamp), 0) + 1 FROM ExamSet) WHERE Id = NEW.Id;
END;
CREATE TRIGGER ExamSet_Updated AFTER UPDATE ON ExamSet WHEN NEW.UpdateTimestamp IS OLD.UpdateTimestamp
BEGIN
    UPDATE ExamSet SET UpdateTimestamp = (SELECT IFNULL(MAX(UpdateTimestamp), 0) + 1 FROM ExamSet) WHERE Id = NEW.Id;
END;

-- Inspectorate_Id2 is the inspectorate of the protocol's inspector.
CREATE VIEW vwExam AS
SELECT e.Id, e.ProtocolNumber, e.ProtocolDate, e.ExamClient_Id, e.Inspectorate_Id, e.Inspector_Id, i.Inspectorate_Id AS Inspectorate_Id2, e.IsActive
FROM ExamSet e LEFT JOIN InspectorSet i ON i.Id = e.Inspector_Id;

CREATE VIEW vwInspector AS
SELECT i.Id, i.Name, s.Name AS InspectorateName
FROM InspectorSet i LEFT JOIN InspectorateSet s ON s.Id = i.Inspectorate_Id;

CREATE VIEW vwExaminee AS
SELECT Id, Number, FirstName, Name, LastName, BirthDate, Inspectorate_Id, ExamClient_Id, Institution_Id, Institution_Guid, IsActive
FROM ExamineeSet;

-- A sitting's examinee is its own, or the one its institution registered under the same key.
CREATE VIEW vwExamineeExam AS
SELECT ee.Id, ee.Exam_Id, ee.InstitutionExam_Id, ee.Institution_Guid, ee.IsActive, ee.ExamineePassword, ee.Operation_Id, ee.PguId,
    x.FirstName AS ExamineeFirstName, t.Name AS TypeExamName
FROM ExamineeExamSet ee
LEFT JOIN ExamineeSet x ON x.Id = ee.Examinee_Id
    OR (ee.Examinee_Id IS NULL AND x.Institution_Id = ee.InstitutionExaminee_Id AND x.Institution_Guid = ee.Institution_Guid)
LEFT JOIN TypeExamSet t ON t.Id = ee.TypeExam_Id;

-- Regions 50, 71 and 77 read the same sittings under their own name.
CREATE VIEW vwExamineeExam50 AS
SELECT * FROM vwExamineeExam;

-- Categories: the names of the categories (exam types of group 1) sat in the protocol, each followed by a comma.
CREATE VIEW vwExamExport AS
SELECT e.Id, e.ProtocolNumber, e.ProtocolDate, e.UpdateTimestamp,
    (SELECT group_concat(c.Name || ',', '') FROM (SELECT DISTINCT t.Name FROM ExamineeExamSet ee JOIN TypeExamSet t ON t.Id = ee.TypeExam_Id
        WHERE (ee.Exam_Id = e.Id OR (ee.InstitutionExam_Id = e.Institution_Id AND ee.Institution_Guid = e.Institution_Guid))
        AND ee.IsActive = 1 AND t.Groupp = '1') c) AS Categories
FROM ExamSet e;

CREATE VIEW vwEducationalInstitution AS
SELECT i.Id, i.Name, i.Inspectorate_Id, t.Name AS EducationalInstitutionTypeName, s.Name AS InspectorateName
FROM EducationalInstitutionSet i
LEFT JOIN EducationalInstitutionTypeSet t ON t.Id = i.EducationalInstitutionType_Id
LEFT JOIN InspectorateSet s ON s.Id = i.Inspectorate_Id;

CREATE VIEW vwExam_ExamClientSet AS
SELECT c.Id, i.Name AS EducationalInstitutionName
FROM Exam_ExamClientSet c LEFT JOIN EducationalInstitutionSet i ON i.Id = c.EducationalInstitution_Id;

CREATE VIEW Exam_UserViewSet AS
SELECT u.Id, u.Post, u.Name, u.Surname, u.Lastname, u.Role_Id, u.ExamClient_Id, u.IsActive, u.Login, u.Password,
    r.Name AS RoleName, c.FullName AS ExamClientFullName
FROM Exam_UserSet u
LEFT JOIN Exam_RoleSet r ON r.Id = u.Role_Id
LEFT JOIN Exam_ExamClientSet c ON c.Id = u.ExamClient_Id;
