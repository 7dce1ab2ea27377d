/*
 * Checks the protocol data access objects: number generation per inspectorate and year, lookups,
 * deletion and deactivation, inspector paging and the filtered and paged protocol lists. Each test
 * runs on its own seeded in-memory database, and several change rows through Scalar first to set
 * up a case. Lists are compared as ordered id sequences, so the order a DAO returns is part of
 * each check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using Xunit;

namespace IS.DaldeNia.DAL.Exam.Tests
{
    public class ProtocolTests : DatabaseTest
    {
        [Fact]
        public void ProtocolNumberFollowsTheActiveSeriesOfTheInspectorateAndYear()
        {
            var dao = new ExamDAO(UnitOfWork);
            // Against the 2026 result, the 2025 number differs in the year digits and in the last
            // five, a count that reaches 00003 for 2025 and restarts at 00001 for 2026.
            Assert.Equal("350051202500003", dao.GetExamNumber(2025, 1, 5, 35));
            Assert.Equal("350051202600001", dao.GetExamNumber(2026, 1, 5, 35));
            // The inspectorate's highest number ends in 00009, yet the next 2025 number is 00003
            // and Exists finds no 00009, so GetExamNumber and Exists do not go by every row
            // GetMaxProtocolNumber counts.
            Assert.Equal(350051202500009, dao.GetMaxProtocolNumber(1));
            Assert.True(dao.Exists("350051202500001", 1));
            Assert.False(dao.Exists("350051202500009", 1));
        }

        [Fact]
        public void ProtocolNumberStaysAtTheEndOfItsSeries()
        {
            Scalar("UPDATE ExamSet SET ProtocolNumber = '350051202599999' WHERE Id = 2");
            // With the stored count at 99999, the expected result is that same number, so
            // GetExamNumber does not go past the last five-digit count.
            Assert.Equal("350051202599999", new ExamDAO(UnitOfWork).GetExamNumber(2025, 1, 5, 35));
        }

        [Fact]
        public void ProtocolsAreFoundByInstitutionKeyInspectorateAndExamDay()
        {
            var dao = new ExamDAO(UnitOfWork);
            Assert.Equal("Инспекция Юг", dao.GetByInstitutionId(501, Institution).Inspectorate.Name);
            // Both the id and the Guid must match: the same id 501 under a new Guid finds nothing.
            Assert.Null(dao.GetByInstitutionId(501, Guid.NewGuid()));
            Assert.Equal(6, dao.GetByInstitutionExamId(501).Id);
            Assert.Equal(new long[] { 1, 2, 5 }, dao.GetByInspectorateId(1).Select(x => x.Id));
            Assert.Equal(5, dao.GetByInspectorateId(null).Count);
            // Sets exam 2's date to tomorrow in local time, the clock the interceptor also gives
            // the provider's 'now', so that GetListExamMail returns exactly this exam.
            Scalar("UPDATE ExamSet SET ExamDate = datetime('now', 'localtime', '+1 day') WHERE Id = 2");
            Assert.Equal(2, dao.GetListExamMail().Single().Id);
        }

        [Fact]
        public void ProtocolWithSittingsIsKeptAnInstitutionsGoesWithItsSittings()
        {
            var dao = new ExamDAO(UnitOfWork);
            Assert.Throws<ApplicationException>(() => dao.DeleteAndCommit(dao.GetById(1)));
            // Exam 2 is only deactivated, as GetById still returns it, whereas exam 6 below is
            // removed together with its sittings.
            dao.DeleteAndCommit(dao.GetById(2));
            Assert.False(dao.GetById(2).IsActive);
            dao.Deactivate(3);
            Assert.False(dao.GetById(3).IsActive);
            dao.DeleteAndCommit(dao.GetById(6));
            Assert.Null(dao.GetById(6));
            // SQLite's COUNT comes back as a boxed long, and a boxed int 0 would not equal it,
            // hence 0L.
            Assert.Equal(0L, Scalar("SELECT COUNT(*) FROM ExamineeExamSet WHERE Exam_Id = 6"));
            Assert.Throws<ApplicationException>(() => new ExamViewDAO(UnitOfWork).DeleteAndCommit(5));
            Assert.Equal(new long[] { 1, 5 }, new ExamViewDAO(UnitOfWork).GetAll().Select(x => x.Id));
        }

        [Fact]
        public void InspectorsOfTheExamBodyArePagedAndSearched()
        {
            var dao = new ExamDAO(UnitOfWork);
            int count;
            // With page arguments 1 and 1 sorted by Name, the single row is the second of the two
            // matching inspectors, while count reports both.
            InspectorView second = dao.GetSelectInspectorToProtocolPagging(1, 1, "Name", null, 1, out count).Single();
            Assert.Equal(2, count);
            Assert.Equal("Петров", second.Name);
            Assert.Equal("Инспекция Юг", second.InspectorateName);
            // The filter is raw SQL appended to the query and must use its insps alias.
            Assert.Equal("Иванов", dao.GetSelectInspectorToProtocolPagging(0, 10, "Name", " AND insps.Name LIKE 'И%'", 1, out count).Single().Name);
            Assert.Empty(dao.GetSelectInspectorToProtocolPagging(0, 10, "Name", null, 99, out count));
        }

        [Fact]
        public void ProtocolListsFilterByInspectorateBodyAndDates()
        {
            var dao = new ExamViewDAO(UnitOfWork);
            DateTime from = new DateTime(2025, 1, 1), to = new DateTime(2025, 6, 30);
            Assert.Equal(new long[] { 2, 1, 5 }, dao.Get(1, null, false, 0, null, null).Select(x => x.Id));
            Assert.Equal(new long[] { 2, 1 }, dao.Get(1, null, false, 0, from, to).Select(x => x.Id));
            Assert.Equal(new long[] { 6, 3 }, dao.Get(2, null, false, 0, null, null).Select(x => x.Id));
            Assert.Equal(new long[] { 6, 2, 3, 1, 5 }, dao.Get(null, null, true, 0, null, null).Select(x => x.Id));
            Assert.Equal(new long[] { 6, 2, 3, 1, 5 }, dao.GetAll().Select(x => x.Id));
            Assert.Equal(new long[] { 2, 3, 1 }, dao.GetAllByDateTime(from, to).Select(x => x.Id));
            Assert.Equal(new long[] { 5, 1, 2 }, dao.Get(new List<Exam_ExamClient> { new Exam_ExamClient { Id = 1 } }, null, null).Select(x => x.Id));
            // An empty body list gives no protocols rather than all of them.
            Assert.Empty(dao.Get(new List<Exam_ExamClient>(), null, null));
            Assert.Equal(new long[] { 3 }, dao.Get(new Exam_ExamClient { Id = 2 }, from, to).Select(x => x.Id));
        }

        [Fact]
        public void WebProtocolListOfRegions50_71_77GoesByMainUserOrInspector()
        {
            var dao = new ExamViewWebDAO(UnitOfWork);
            int count;
            // Page 2 of size 2 sorted by ProtocolNumber gives exams 2 and 3, while count holds all
            // five matching rows.
            Assert.Equal(new long[] { 2, 3 }, dao.GetWithPaging(null, null, 50, null, 2, 2, "ProtocolNumber", null, true, 0, out count).Select(x => x.Id));
            Assert.Equal(5, count);
            Assert.Equal(new long[] { 3, 6 }, dao.GetWithPaging(null, 2, 77, null, 1, 10, null, null, true, 0, out count).Select(x => x.Id));
            dao.GetWithPaging(null, null, 71, 2, 1, 10, null, null, false, 0, out count);
            Assert.Equal(5, count);
            dao.GetWithPaging(null, 2, 71, 1, 1, 10, null, null, false, 0, out count);
            Assert.Equal(0, count);
            Assert.Equal(new long[] { 6 }, dao.GetWithPaging(2, null, 35, null, 1, 10, null, " AND ProtocolNumber LIKE 'И%'", false, 0, out count).Select(x => x.Id));
            Assert.Equal(3, dao.GetWithPaging(1, null, 35, null, 1, 10, null, null, false, 0, out count).Count);
        }
    }
}
