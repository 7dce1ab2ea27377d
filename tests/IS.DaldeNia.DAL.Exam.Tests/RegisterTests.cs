/*
 * Checks the exam register, its web variant and the per-inspectorate reports against the seeded
 * 2025 data. Each register call takes positional filters, and a null filter leaves that column
 * open. The web variant adds paging, a total count, a sort string and a raw condition fragment
 * that begins with AND. Report rows are flattened by Row into one string each, so each report's
 * whole result is compared in order.
 */
using System;
using System.Linq;
using IS.DaldeNia.Core.Data.Domain.Exam.Views;
using Xunit;

namespace IS.DaldeNia.DAL.Exam.Tests
{
    public class RegisterTests : DatabaseTest
    {
        /// <summary>
        /// The bounds cover the whole of 2025 and are shared by the paged and report tests.
        /// </summary>
        private static readonly DateTime From = new DateTime(2025, 1, 1), To = new DateTime(2025, 12, 31);

        [Fact]
        public void RegisterFiltersEachColumnAndANullFilterTakesAll()
        {
            var dao = new ExamRegisterDAO(UnitOfWork);
            // With all seven filters null, every register row is returned. Exam ids repeat across
            // rows, so there is one row per sitting rather than per exam.
            Assert.Equal(6, dao.GetForExamsRegister(null, null, null, null, null, null, null).Count);
            Assert.Equal(4, dao.GetForExamsRegister(1, null, null, null, null, null, null).Count);
            Assert.Equal(4, dao.GetForExamsRegister(null, null, From, new DateTime(2025, 5, 20), null, null, null).Count);
            Assert.Equal("Белов Пётр Ильич", dao.GetForExamsRegister(null, "И-", null, null, null, null, null).Single().ExamineeFIO);
            // The name and the 1 narrow the register to two protocols, and the order of their
            // numbers is asserted.
            Assert.Equal(new[] { "350051202500001", "350051202400050" }, dao.GetForExamsRegister(null, null, null, null, "Смирнов Олег", 1, null).Select(x => x.ProtocolNumber));
            Assert.Equal(new long[] { 1, 6, 5 }, dao.GetForExamsRegister(null, null, null, null, null, null, "не сдан").Select(x => x.ExamId));
        }

        [Fact]
        public void WebRegisterWritesItsFiltersAsLiteralsAndPages()
        {
            var dao = new ExamRegisterWebDAO(UnitOfWork);
            int count;
            // Page 1 of size 2 holds exam 1 twice, while count reports all 5 matches in the
            // period, not just the page.
            Assert.Equal(new long[] { 1, 1 }, dao.GetWithPaging(null, null, From, To, null, 1, 2, null, null, out count).Select(x => x.ExamId));
            Assert.Equal(5, count);
            Assert.Equal(new long[] { 1, 3 }, dao.GetWithPaging(null, null, From, To, null, 1, 2, "ExamineeFIO DESC", null, out count).Select(x => x.ExamId));
            // The apostrophe in the name filter still finds its row, and the raw fragment further
            // restricts the result to passed sittings.
            Assert.Equal("О'Нил Анна", dao.GetWithPaging(null, "О'Нил", null, null, null, null, null, null, " AND Result = 'сдан'", out count).Single().ExamineeFIO);
            Assert.Equal(1, count);
            // The protocol filter is a prefix of the numbers shown above. With the descending
            // sort, the Cyrillic type name comes before AI.
            Assert.Equal(new[] { "Практика", "AI" }, dao.GetRegisterForPrint(1, null, null, null, "3500512025", "TypeExamName DESC", " AND Result = 'сдан'").Select(x => x.TypeExamName));
            Assert.Equal(new long[] { 5, 1, 1, 1 }, dao.GetRegisterForPrint(1, null, null, null, null, null, null).Select(x => x.ExamId));
        }

        [Fact]
        public void ReportsCountProtocolsExamineesAndPassedSittingsPerInspectorate()
        {
            var dao = new ExamRegisterDAO(UnitOfWork);
            Assert.Equal(new[] { "3:2/2/1", "5:1/2/2" }, dao.ExamsReport1(From, To).Select(Row));
            Assert.Equal(new[] { "3:2/2/1", "5:1/1/1" }, dao.ExamsReport2(1, From, To).Select(Row));
            Assert.Equal(new[] { "3:2/2/1", "5:1/1/1" }, dao.ExamsReport2ByCategoryName("AI", From, To).Select(Row));
            Assert.Equal(new[] { "5:1/1/0" }, dao.ExamsReport3(2, 2025).Select(Row));
            Assert.Equal(new[] { "3:1/1/0", "5:1/1/2" }, dao.ExamsReport3(1, 2025).Select(Row));
            // Report 4 also lists inspectorate 9, which has no activity, as 0/0/0, and orders its
            // rows differently from report 1.
            Assert.Equal(new[] { "9:0/0/0", "5:1/2/2", "3:2/2/1" }, dao.ExamsReport4(From, To).Select(Row));
        }

        private static string Row(ExamsReport1View row)
        {
            // Joins inspectorate code, protocol count, examinee count and passed count: code 3
            // with 2, 2 and 1 becomes "3:2/2/1".
            return row.InspectorateCode + ":" + row.ProtocolCount + "/" + row.ExamineeCount + "/" + row.PassedCount;
        }
    }
}
