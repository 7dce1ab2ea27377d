-- Test data: two inspectorates with protocols (a third without), four exam bodies (two current, one ended, one
-- inactive), examinees with sittings passed, failed and set by hand, and one institution's protocol (key 501/701).
INSERT INTO InspectorateSet VALUES (1, 5, 'Инспекция Север'), (2, 3, 'Инспекция Юг'), (3, 9, 'Инспекция Пустая');
INSERT INTO InspectorSet VALUES (1, 'insp1', 'Иванов', 1), (2, 'insp2', 'Петров', 2);
INSERT INTO EducationalInstitutionTypeSet VALUES (1, 'Колледж'), (2, 'Школа');
INSERT INTO EducationalInstitutionSet VALUES (1, 'Колледж №1', 1, 1), (2, 'Школа №2', 2, 2);
INSERT INTO Exam_ExamClientSet VALUES (1, 'body1', 'Автошкола Север', NULL, 1, 'E1', 1), (2, 'body2', 'Автошкола Юг', '2099-01-01 00:00:00', 1, NULL, 2),
    (3, 'body3', 'Закрытая', '2020-01-01 00:00:00', 1, NULL, NULL), (4, 'body4', 'Неактивная', NULL, 0, NULL, NULL);
INSERT INTO ExamClientInspectorSet VALUES (1, 1, 1), (2, 1, 2), (3, 3, 1), (4, 2, 2), (5, 4, 2);
INSERT INTO Exam_RoleSet VALUES (1, 'Администратор', 1, 1), (2, 'Преподаватель', 1, 0), (3, 'Администратор', 2, 1);
INSERT INTO Exam_UserSet VALUES (1, 'user1', 'p', 'Анна', 'Ли', NULL, 'Директор', 1, 1, 1), (2, 'user2', 'p', 'Борис', 'Ким', NULL, NULL, 2, 1, 1),
    (3, 'user3', 'p', 'Вера', 'Цой', NULL, NULL, 3, 2, 0);
INSERT INTO Exam_GroupSet VALUES (1, 'ГОСТЕХНАДЗОР', '2025-01-01 00:00:00', '2099-01-01 00:00:00', 1, 1);
INSERT INTO TypeExamSet VALUES (1, 'AI', '1'), (2, 'B (Эксплуатация машин)', '1'), (3, 'Практика', '3'), (4, 'AI', '1'), (5, 'ПДД', '2');
INSERT INTO ExamStatusSet VALUES (1, 'Новый'), (2, 'Завершён');
INSERT INTO ExamSet (Id, ProtocolNumber, ProtocolDate, ExamDate, Inspectorate_Id, Inspector_Id, ExamClient_Id, Institution_Id, Institution_Guid, IsActive) VALUES
    (1, '350051202500001', '2025-03-10 00:00:00', '2025-03-10 00:00:00', 1, 1, 1, NULL, NULL, 1),
    (2, '350051202500002', '2025-06-15 00:00:00', '2025-06-15 00:00:00', 1, 1, 1, NULL, NULL, 1),
    (3, '370072202500001', '2025-05-20 00:00:00', '2025-05-20 00:00:00', 2, 2, 2, NULL, NULL, 1),
    (4, '350051202500009', '2025-07-01 00:00:00', '2025-07-01 00:00:00', 1, 1, 1, NULL, NULL, 0),
    (5, '350051202400050', '2024-11-05 00:00:00', '2024-11-05 00:00:00', 1, 1, 1, NULL, NULL, 1),
    (6, 'И-1', '2025-08-01 00:00:00', '2025-08-01 00:00:00', 2, NULL, 2, 501, '11111111-1111-1111-1111-111111111111', 1);
INSERT INTO ExamineeSet VALUES (1, 350051000000001, 'Смирнов', 'Олег', 'Петрович', '1990-05-01 00:00:00', 'pw1', 1, 1, NULL, NULL, 1),
    (2, 350051000000002, 'Кузнецов', 'Иван', 'Ильич', '1985-02-03 00:00:00', 'pw2', 1, 1, NULL, NULL, 1),
    (3, 370072000000001, 'О''Нил', 'Анна', NULL, '1999-09-09 00:00:00', 'pw3', 2, 2, NULL, NULL, 1),
    (4, 370072000000002, 'Белов', 'Пётр', 'Ильич', '2001-01-01 00:00:00', 'pw4', 2, 2, 701, '11111111-1111-1111-1111-111111111111', 1),
    (5, 350051000000005, 'Старый', 'Сергей', NULL, '1970-01-01 00:00:00', 'pw5', 1, 1, NULL, NULL, 0);
INSERT INTO ExamineeExamSet (Id, Exam_Id, Examinee_Id, TypeExam_Id, InstitutionExam_Id, InstitutionExaminee_Id, Institution_Guid, ExamineePassword,
    IsActive, Passed, HandMadePassed, Allowed, PguId, Operation_Id) VALUES
    (1, 1, 1, 1, NULL, NULL, NULL, 'pw1', 1, 1, NULL, 1, 'PGU-1', 11),
    (2, 1, 1, 3, NULL, NULL, NULL, 'pw1', 1, 0, 1, 1, NULL, NULL),
    (3, 1, 2, 2, NULL, NULL, NULL, 'pw2', 1, 0, NULL, 0, NULL, NULL),
    (4, 3, 3, 1, NULL, NULL, NULL, 'pw3', 1, 1, NULL, 1, NULL, NULL),
    (5, 6, NULL, 1, 501, 701, '11111111-1111-1111-1111-111111111111', 'pw4', 1, NULL, NULL, 0, 'PGU-5', NULL),
    (6, 2, 2, 1, NULL, NULL, NULL, 'pw2b', 0, 1, NULL, 1, NULL, NULL),
    (7, 5, 1, 1, NULL, NULL, NULL, 'pw1old', 1, 0, NULL, 0, NULL, NULL);
INSERT INTO ExamineeEducationDocumentSet VALUES (1, 1, NULL, NULL, 1, 1), (2, 1, NULL, NULL, 2, 0),
    (3, NULL, 701, '11111111-1111-1111-1111-111111111111', 1, NULL), (4, 2, NULL, NULL, 2, 1);
INSERT INTO OperationSet_CommonCertificateOperation VALUES (11, NULL, NULL);
INSERT INTO EPGUCertificateIssueStatementSet VALUES (21, NULL, NULL);
