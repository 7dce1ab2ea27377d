/*
 * Checks reference data that exam screens read: examinee education documents, educational
 * institutions and their types, exam types, statuses, and the export view of changed protocols.
 * Several tests rely on the shared Current settings of the base class, and each test sets them
 * before the calls that depend on them. The export test shows that saving an exam moves it past a
 * recorded update timestamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Infrastructure.ParamQuery.Exam;
using IS.DaldeNia.DAL.Registration;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
using IS.DaldeNia.Platform.DAL.Common;
using Xunit;

namespace IS.DaldeNia.DAL.Exam.Tests
{
    public class ReferenceTests : DatabaseTest
    {
        [Fact]
        public void EducationDocumentsMergeUnsavedEditsAndDeletions()
        {
            var dao = new ExamineeEducationDocumentDAO(UnitOfWork);
            Assert.Equal(new long[] { 1 }, dao.Get(1, null, null).Select(x => x.Id));
            // The second lookup passes 701 and Institution instead of an examinee id and finds a
            // different document, 3.
            Assert.Equal(new long[] { 3 }, dao.Get(null, 701, Institution).Select(x => x.Id));
            var edited = new ExamineeEducationDocument { Id = 1, Examinee_Id = 1, EducationalInstitution_Id = 2 };
            var added = new ExamineeEducationDocument { Examinee_Id = 1 };
            // Unsaved edits are merged over stored rows. The edited copy replaces stored document
            // 1, document 2 is dropped by its id, and the new document without an id comes last.
            Assert.Equal(new[] { edited, added }, dao.GetAll(new ExamineeEducationDocumentQueryParam
            {
                Examinee_Id = 1, ChangedEducationDocument = new List<ExamineeEducationDocument> { edited, added }, DeletedEducationDocumentIds = new List<long> { 2 }
            }));
            // A deleted id wins over an edit with the same id, so document 1 is dropped even
            // though an edited copy was passed.
            Assert.Empty(dao.GetAll(new ExamineeEducationDocumentQueryParam
            {
                Examinee_Id = 1, ChangedEducationDocument = new List<ExamineeEducationDocument> { edited }, DeletedEducationDocumentIds = new List<long> { 1, 2 }
            }));
            // A plain BaseQueryParam rather than the exam document parameter type fails with
            // exactly System.Exception.
            Assert.Throws<Exception>(() => dao.GetAll(new BaseQueryParam()));
            dao.Deactivate(new ExamineeEducationDocument { Id = 1 });
            Assert.Empty(dao.Get(1, null, null));
            Scalar("INSERT INTO ExamineeEducationDocumentSet VALUES (9, 3, NULL, NULL, 1, 1)");
            // After the deactivation above, the web DAO's exam lookup still yields document 1 but
            // not the row inserted as 9. The ids are sorted because their order is not asserted.
            Assert.Equal(new long[] { 1, 2, 4 }, new ExamineeEducationDocumentWebDAO(UnitOfWork).GetByExam(1, null, null).Select(x => x.Id).OrderBy(x => x));
        }

        [Fact]
        public void EducationalInstitutionsOfTheMainInspectorateAndOfAnother()
        {
            var views = new EducationalInstitutionViewDAO(UnitOfWork);
            Assert.Equal(2, views.GetAll(new BaseQueryParam()).Count);
            Assert.Equal("Колледж", views.GetAll(new BaseQueryParam { inspectorate_Id = 1 }).Single().EducationalInstitutionTypeName);
            var dao = new EducationalInstitutionDAO(UnitOfWork);
            // With IsMain set, institutions of every inspectorate are returned.
            Current.IsMain = true;
            Assert.Equal(2, dao.GetAll().Count);
            // IsMain must be cleared for Inspectorate_Id to narrow the list. The narrowed row also
            // comes with its Inspectorate loaded.
            Current.IsMain = false;
            Current.Inspectorate_Id = 2;
            Assert.Equal("Инспекция Юг", dao.GetAll().Single().Inspectorate.Name);
            Assert.Equal("Школа", dao.GetByName("Школа №2").EducationalInstitutionType.Name);
            Assert.Equal(2, new EducationalInstitutionTypeDAO(UnitOfWork).GetAll().Count);
        }

        [Fact]
        public void ExportGivesChangedProtocolsWithTheirCategoriesInAFixedOrder()
        {
            var dao = new ExamExportViewDAO(UnitOfWork);
            // Adds three sittings to exam 2 with exam types 2, 1 and 5, so the export can build
            // its category list from them.
            Scalar("INSERT INTO ExamineeExamSet (Exam_Id, TypeExam_Id, IsActive) VALUES (2, 2, 1), (2, 1, 1), (2, 5, 1)");
            // GetAll joins categories with a trailing comma. Type 5 adds nothing to exam 2's list
            // here.
            Assert.Equal("B (Эксплуатация машин),AI,", dao.GetAll().Single(x => x.Id == 2).Categories);
            Assert.Equal("AI,", dao.GetAll().Single(x => x.Id == 6).Categories);
            long last = dao.GetAll().Max(x => x.UpdateTimestamp);
            // Taking the newest timestamp as the mark leaves nothing newer, so the current list is
            // empty.
            Assert.Empty(dao.GetCurrent(last));

            var examDAO = new ExamDAO(UnitOfWork);
            examDAO.GetById(2).ExamDate = new DateTime(2025, 6, 16);
            // Saving the changed exam date gives exam 2 a timestamp past the mark. It then sorts
            // last in GetAll and is the one row GetCurrent returns, with its categories written as
            // "AI, B".
            UnitOfWork.SaveChanges();
            Assert.Equal(2, dao.GetAll().Last().Id);
            Assert.Equal("AI, B", dao.GetCurrent(last).Single().Categories);
        }

        [Fact]
        public void ExamTypesByNameAndUniqueCategoriesInIdOrder()
        {
            var dao = new TypeExamDAO(UnitOfWork);
            Assert.Equal(3, dao.GetTypeExamByName("Практика").Id);
            Assert.Equal(new long[] { 1, 2 }, dao.GetUniqueCategories().Select(x => x.Id));
            Assert.Equal(new[] { "Новый", "Завершён" }, new ExamStatusDAO(UnitOfWork).GetAll().Select(x => x.Name));
        }
    }
}
