/*
 * Registers one examinee for one protocol through DAOs that share a single UnitOfWork, then prints
 * the results. The Current context is set first. Each SaveChanges comes before a later row copies
 * an Id, so the generated key is already filled in when it is read. Writing and reading happen in
 * the same context.
 */
using System;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.Platform.DAL.Common;
using SqlServerStandIn;

// An inspector signed in to inspectorate 1 registers an exam body, an examinee, a protocol and a sitting on the
// SQL Server stand-in, then reads the protocol and examinee lists back.
using (var connection = StandInDatabase.Open())
using (var unitOfWork = new UnitOfWork(connection))
{
    // Current is static, so these values stay set for every DAO created below until something
    // changes them.
    Current.Inspectorate_Id = 1;
    Current.RegionCode = 35;
    Current.InspectorateCode = 5;
    Current.WorkplaceCode = 1;

    var body = new Exam_ExamClientDAO(unitOfWork).Add(new Exam_ExamClient { Name = "school", FullName = "Автошкола", IsActive = true });
    // The save gives body its store-generated Id; without it body.Id would still be 0 when the
    // examinee and the exam copy it.
    unitOfWork.SaveChanges();

    var examineeDAO = new ExamineeDAO(unitOfWork);
    var examinee = examineeDAO.Add(new Examinee
    {
        Number = examineeDAO.GetExamineeNumber(), FirstName = "Смирнов", Name = "Олег", Inspectorate_Id = 1, ExamClient_Id = body.Id, IsActive = true
    });
    var examDAO = new ExamDAO(unitOfWork);
    string protocolNumber = examDAO.GetExamNumber(DateTime.Today.Year, Current.Inspectorate_Id, Current.InspectorateCode, Current.RegionCode);
    var exam = examDAO.Add(new Exam
    {
        ProtocolNumber = protocolNumber, ProtocolDate = DateTime.Today, Inspectorate_Id = 1, ExamClient_Id = body.Id, IsActive = true
    });
    // Saving here fills in examinee.Id and exam.Id, which the sitting added on the next line
    // refers to.
    unitOfWork.SaveChanges();
    new ExamineeExamDAO(unitOfWork).Add(new ExamineeExam { Exam_Id = exam.Id, Examinee_Id = examinee.Id, ExamineePassword = "pw", IsActive = true });
    unitOfWork.SaveChanges();

    Console.WriteLine("Next protocol number: " + examDAO.GetExamNumber(DateTime.Today.Year, Current.Inspectorate_Id, Current.InspectorateCode, Current.RegionCode));
    foreach (var row in new ExamViewDAO(unitOfWork).GetAll())
        Console.WriteLine("Protocol " + row.ProtocolNumber + " of " + row.ProtocolDate.Value.ToShortDateString());
    foreach (var row in new ExamineeViewDAO(unitOfWork).GetAll())
        Console.WriteLine("Examinee " + row.Number + ": " + row.FirstName + " " + row.Name);
}
