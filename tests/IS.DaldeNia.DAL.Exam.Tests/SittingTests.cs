/*
 * Checks examinee sittings: how they are looked up by exam, institution, password and operation,
 * how they are charged and deactivated, and the view-based lists, paging and diagram figures. A
 * lookup by institution must be given both the institution id and Institution. With null there it
 * finds nothing, and a password lookup narrowed that way drops sittings of other institutions.
 * Both the charge and deactivation tests change rows and then check the tables directly through
 * Scalar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
using IS.DaldeNia.Platform.DAL.Common;
using Xunit;

namespace IS.DaldeNia.DAL.Exam.Tests
{
    public class SittingTests : DatabaseTest
    {
        [Fact]
        public void SittingsOfAnExamComeWithTheirExamineesAndDocuments()
        {
            var dao = new ExamineeExamDAO(UnitOfWork);
            var sittings = dao.GetExamineeExamByExamId(1);
            Assert.Equal(new long[] { 1, 2, 3 }, sittings.Select(x => x.Id));
            // Sittings come with their examinee and that examinee's education documents already
            // loaded.
            Assert.Equal(1, sittings[0].Examinee.EducationDocuments.Single().Id);
            Assert.Equal("Белов", dao.GetExamineeExamByExamId(6).Single().Examinee.FirstName);
            Assert.Equal(3, dao.GetExamineeExamByInstitutionId(501, Institution).Single().Examinee.EducationDocuments.Single().Id);
            // Without Institution, the same institution id finds no sittings.
            Assert.Empty(dao.GetExamineeExamByInstitutionId(501, null));
            // Sitting 2 of exam 1 is left out of the theory-only list.
            Assert.Equal(new long[] { 1, 3 }, dao.GetExamineeExamByExamIdOnlyTheory(1).Select(x => x.Id));
            Assert.Equal(new long[] { 1, 2 }, dao.GetByPassword("pw1", null, null).Select(x => x.Id));
            Assert.Equal(5, dao.GetByPassword("pw4", 501, Institution).Single().Id);
            // Password pw1 belongs to exam 1's sittings, so narrowing it to institution 501
            // empties the result.
            Assert.Empty(dao.GetByPassword("pw1", 501, Institution));
            // This lookup matches the examinee's own password: pw2 finds sitting 3, which the
            // sitting password lookup above does not return.
            Assert.Equal(3, dao.GetByPasswordOfExaminee("pw2").Single().Id);
            Assert.Equal(2, dao.FindByPassword("pw1").Count);
            Assert.Equal(1, dao.GetExamineeExamByOperationId(11).Single().Id);
            Assert.Equal(new long[] { 1, 2 }, dao.GetExamineeExamWithOtherExamineePassword(1, "pw9", 1).Select(x => x.Id));
            Assert.Equal(5, dao.GetAllActivePasswords().Count);
        }

        [Fact]
        public void WebSittingsMatchPasswordInstitutionAndExam()
        {
            var dao = new ExamineeExamWebDAO(UnitOfWork);
            Assert.Equal(5, dao.GetExamineeExamByExamId(501, Institution, "pw4").Single().Id);
            // With no institution, the web lookup matches on the password alone.
            Assert.Equal(new long[] { 1, 2 }, dao.GetExamineeExamByExamId(null, null, "pw1").Select(x => x.Id));
            Assert.Equal(5, dao.GetAllActivePasswords().Count);
            Assert.Equal(new long[] { 1, 3 }, dao.GetByListIds(new List<long> { 1, 3 }).Select(x => x.Id));
            Assert.Equal(new long[] { 1, 2 }, dao.GetByExamineeAndExam(1, 1).Select(x => x.Id));
            Assert.Equal(5, dao.GetByInstitution(501, 701, Institution).Single().Id);
            Assert.Equal(new long[] { 1, 2, 3 }, dao.GetByExamOrIntitution(1, null, null).Select(x => x.Id));
            Assert.Equal(5, dao.GetByExamOrIntitution(null, 501, Institution).Single().Id);
        }

        [Fact]
        public void SittingsAreDeactivatedChargedAndLinkedToProtocols()
        {
            var dao = new ExamineeExamDAO(UnitOfWork);
            dao.AddChargeNoteByPassword("pw1", "U1");
            dao.AddChargeNoteByPassword("pw1", "U2");
            // Two charge notes were added under pw1, and clearing U1 leaves only U2. Each note is
            // stored followed by a comma and a space, as in "U2, ".
            dao.UpdateGISGMPCharges("U1");
            Assert.Equal("U2, ", Scalar("SELECT GISGMPCharges FROM ExamineeExamSet WHERE Id = 2"));
            Assert.Equal("PGU-1", dao.GetPguId(1, null, null));
            Assert.Equal("PGU-5", dao.GetPguId(null, 701, Institution));
            // Exam 2 has no PGU id, so the lookup returns null.
            Assert.Null(dao.GetPguId(2, null, null));
            // An operation id updates the common certificate operation, while a statement id
            // updates the EPGU issue statement. Each write sets the protocol number and date,
            // which are read back as "number yyyy-mm-dd".
            dao.UpdateOperationAndPguByIds(11, null, new DateTime(2025, 3, 10), "N-1");
            dao.UpdateOperationAndPguByIds(null, 21, new DateTime(2025, 3, 11), "N-2");
            Assert.Equal("N-1 2025-03-10", Scalar("SELECT ExamProtocolNumber || ' ' || date(ExamProtocolDate) FROM OperationSet_CommonCertificateOperation"));
            Assert.Equal("N-2 2025-03-11", Scalar("SELECT ExamProtocolNumber || ' ' || date(ExamProtocolDate) FROM EPGUCertificateIssueStatementSet"));

            dao.Deactivate("pw1");
            dao.DeleteAndCommit(3);
            // Deactivating by pw1 and deleting sitting 3 bring the inactive count to 4.
            Assert.Equal(4L, Scalar("SELECT COUNT(*) FROM ExamineeExamSet WHERE IsActive = 0"));
            new ExamineeExamWebDAO(UnitOfWork).DeactivateByExamineePassword("pw3");
            // The count is taken only after SaveChanges, so the web DAO's deactivation by examinee
            // password pw3 is written first. It adds one more inactive sitting.
            UnitOfWork.SaveChanges();
            Assert.Equal(5L, Scalar("SELECT COUNT(*) FROM ExamineeExamSet WHERE IsActive = 0"));
        }

        [Fact]
        public void SittingListsReadTheViewOfTheRegion()
        {
            var dao = new ExamineeExamViewDAO(UnitOfWork);
            // The view returns exam 1's sittings in the order 3, 1, 2, and the certificate group
            // list leaves out sitting 1.
            Assert.Equal(new long[] { 3, 1, 2 }, dao.Get(1, null, null).Select(x => x.Id));
            Assert.Equal("Белов", dao.Get(null, 501, Institution).Single().ExamineeFirstName);
            Assert.Equal(new long[] { 3, 2 }, dao.GetForCertificateGroup(1, null, null).Select(x => x.Id));
            Assert.Equal(4, dao.GetByPassword("pw3", null, null).Id);
            Assert.Equal(1, dao.GetInExamByPguId(1, "PGU-1").Single().Id);
            Assert.Equal(6, dao.GetAll().Count);
            Current.RegionCode = 50;
            // Setting the region code to 50 leaves the view's row count unchanged at 6.
            Assert.Equal(6, dao.GetAll().Count);
            dao.DeleteAndCommit(4);
            // After sitting 4 is deleted, its password lookup returns null rather than throwing.
            Assert.Null(dao.GetByPassword("pw3", null, null));
            Assert.Equal(4, new ExamineeDAO(UnitOfWork).GetAll().Count);
        }

        [Fact]
        public void WebSittingListsAreSearchedSortedAndPaged()
        {
            var dao = new ExamineeExamViewWebDAO(UnitOfWork);
            int count;
            var byName = new Dictionary<string, SearchItem> { { "ExamineeFirstName", new SearchItem { Value = "смир" } } };
            // The search value "смир" matches "Смирнов" whatever its case and at any length. One
            // page of size 1 holds sitting 2, and count is 2, the number of matches.
            Assert.Equal(2, dao.GetWithPaging(1, null, null, 1, 1, "TypeExamName DESC", "Id", byName, null, out count).Single().Id);
            Assert.Equal(2, count);
            var exactType = new Dictionary<string, SearchItem> { { "TypeExamName", new SearchItem { Value = "AI" } } };
            // With the exact mode, only one row matches AI, so page 2 of size 1 is empty while
            // count is still 1.
            Assert.Empty(dao.GetWithPaging(1, null, null, 2, 1, null, "Id", exactType, new Dictionary<string, string> { { "TypeExamName", "exact" } }, out count));
            Assert.Equal(1, count);
            // Here "Id DESC" sits in the default-sort position. Exam 1's three sittings come as 3
            // and 2 on page 1, which leaves only 1 on page 2.
            Assert.Equal(new long[] { 1 }, dao.GetLinqWithPaging(1, null, null, 2, 2, null, "Id DESC", null, out count).Select(x => x.Id));
            Assert.Equal(3, count);
            Assert.Equal(new long[] { 1, 2 }, dao.GetLinqWithPaging(1, null, null, 1, 5, "Id", null, new Dictionary<string, string> { { "ExamineeFirstName", "Смирнов" } }, out count).Select(x => x.Id));
        }

        [Fact]
        public void DiagramsGiveThePassedAndAllowedShareOfThePeriod()
        {
            var dao = new ExamineeExamViewDAO(UnitOfWork);
            DateTime from = new DateTime(2025, 1, 1), to = new DateTime(2025, 12, 31);
            var byInspectorate = dao.GetDiagrammDataByInspectorate(null, from, to).OrderBy(x => x.Inspectorate_Id).ToList();
            Assert.Equal(new[] { 3, 2 }, byInspectorate.Select(x => x.ExamineeCount));
            // The percentages are rounded to four places: 2 of 3 examinees gives 66.6667, and 1 of
            // 2 gives 50.
            Assert.Equal(new[] { 66.6667m, 50m }, byInspectorate.Select(x => x.PassedPercent));
            Assert.Equal(new[] { 66.6667m, 50m }, byInspectorate.Select(x => x.AllowedPercent));
            var byMonth = dao.GetDiagrammDataByMonth(2, from, to);
            // Only months that have sittings appear, in month order: May with all passed and
            // August with none.
            Assert.Equal(new int?[] { 5, 8 }, byMonth.Select(x => x.Month));
            Assert.Equal(new[] { 100m, 0m }, byMonth.Select(x => x.PassedPercent));
            // Null bounds leave the period open, so inspectorate 1 gets rows for both 2024 and
            // 2025.
            var byYear = dao.GetDiagrammDataByYear(1, null, null);
            Assert.Equal(new int?[] { 2024, 2025 }, byYear.Select(x => x.Year));
            Assert.Equal(new[] { 1, 3 }, byYear.Select(x => x.ExamineeCount));
        }
    }
}
