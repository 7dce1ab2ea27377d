/*
 * Checks the examinee data access objects: numbers built from the Current codes, lookups by
 * institution key, name and birth date, deletion rules, filtered lists and the protocol history
 * text. Each test works on the in-memory database DatabaseTest seeds for it, and some change rows
 * with Scalar or set Current fields first to set up a case. Expected ids, numbers and texts come
 * from that seed, so they change with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Infrastructure.ParamQuery.Exam;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
using IS.DaldeNia.Platform.DAL.Common;
using Xunit;

namespace IS.DaldeNia.DAL.Exam.Tests
{
    public class ExamineeTests : DatabaseTest
    {
        [Fact]
        public void ExamineeNumberFollowsTheInspectoratesHighest()
        {
            var dao = new ExamineeDAO(UnitOfWork);
            // GetExamineeNumber ends in 6 while GetMaxNumber(1) ends in 2, so the next number is
            // not simply one above GetMaxNumber for Current's inspectorate 1.
            Assert.Equal(350051000000006, dao.GetExamineeNumber());
            Assert.Equal(350051000000002, dao.GetMaxNumber(1));
            Assert.Equal(0, dao.GetMaxNumber(3));
            Assert.Equal(1, dao.GetGroupGOSTEHNADZOR(1));
            Assert.Equal(0, dao.GetGroupGOSTEHNADZOR(3));
        }

        [Fact]
        public void FirstExamineeNumberIsBuiltFromTheCurrentCodes()
        {
            // Current is static; these values last only for this test, since the DatabaseTest
            // constructor sets it again for every test instance and the shared collection keeps
            // such tests from running in parallel.
            Current.Inspectorate_Id = 3;
            Current.InspectorateCode = 9;
            // Against 350051000000006 in the test above, only the inspectorate code digit (5 to 9)
            // and the trailing count change, and the count starts at 1 for inspectorate 3, for
            // which GetMaxNumber gives 0.
            Assert.Equal(350091000000001, new ExamineeDAO(UnitOfWork).GetExamineeNumber());
        }

        [Fact]
        public void ExamineesAreFoundAndDeletedOnlyWithoutActiveSittings()
        {
            var dao = new ExamineeDAO(UnitOfWork);
            Assert.Equal(4, dao.GetByInstitutionId(701, Institution).Id);
            Assert.Equal(3, dao.GetByInstitutionIdWithDocs(701, Institution).EducationDocuments.Single().Id);
            // A birth time of 15:30 on 3 February 1985 still finds examinee 2, while 4 February
            // finds none, so a time of day does not stop the match but another day does.
            Assert.Equal(2, dao.GetByFIOAndBDInExamClient("Кузнецов", "Иван", "Ильич", new DateTime(1985, 2, 3, 15, 30, 0), 1).Id);
            Assert.Null(dao.GetByFIOAndBDInExamClient("Кузнецов", "Иван", "Ильич", new DateTime(1985, 2, 4), 1));
            Assert.False(dao.CheckNoExamineeExam(4));
            Scalar("UPDATE ExamineeExamSet SET Institution_Id = 701 WHERE Id = 5");
            Assert.True(dao.CheckNoExamineeExam(5));
            // Assert.Throws matches the exact type, so a subclass of ApplicationException would
            // fail here.
            Assert.Throws<ApplicationException>(() => dao.Delete(1));

            // Examinee 3's sittings are made inactive first, so its delete below is not refused
            // the way Delete(1) is.
            Scalar("UPDATE ExamineeExamSet SET IsActive = 0 WHERE Examinee_Id = 3");
            new ExamineeViewDAO(UnitOfWork).DeleteAndCommit(3);
            dao.Deactivate(2);
            Assert.Equal(new long[] { 1, 4 }, dao.GetAll().Select(x => x.Id));
        }

        [Fact]
        public void ExamineeListsFilterByInspectorateBodyAndInspector()
        {
            var dao = new ExamineeViewDAO(UnitOfWork);
            Assert.Equal(new long[] { 1, 2 }, dao.Get(1, true).Select(x => x.Id));
            Assert.Equal(new long[] { 3, 4 }, dao.Get(2, false).Select(x => x.Id));
            Assert.Equal(new long[] { 1, 2, 3 }, dao.Get(null, true).Select(x => x.Id));
            Assert.Equal(new long[] { 1, 2, 3, 4 }, dao.Get(null, false).Select(x => x.Id));
            var bodies = new List<Exam_ExamClient> { new Exam_ExamClient { Id = 2 }, new Exam_ExamClient { Id = 1 } };
            // Examinees of body 2 (3, 4) come before those of body 1, so this overload keeps the
            // order of the bodies in the list.
            Assert.Equal(new long[] { 3, 4, 1, 2 }, dao.Get(bodies).Select(x => x.Id));
            Assert.Equal(new long[] { 1, 2 }, dao.Get(bodies[1]).Select(x => x.Id));
            Assert.Equal(new long[] { 1, 2 }, dao.GetByExamClientsForInspector(1).Select(x => x.Id));
            Assert.Equal(4, dao.GetByInstitutionId(701, Institution).Id);
            Assert.Equal(4, dao.GetAll().Count);
        }

        [Fact]
        public void NewExamineeListGoesByModuleMainUserAndInspector()
        {
            var dao = new ExamineeViewNewDAO(UnitOfWork);
            Assert.Equal(new long[] { 1, 2 }, dao.GetAll(new ExamineeQueryParam { inspectorate_Id = 1 }).Select(x => x.Id));
            Assert.Equal(4, dao.GetAll(new ExamineeQueryParam { IsCustomExamModule = true, IsMain = true }).Count);
            Assert.Equal(2, dao.GetAll(new ExamineeQueryParam { IsCustomExamModule = true, IsMain = true, ExamClient_Id = 2 }).Count);
            Assert.Equal(4, dao.GetAll(new ExamineeQueryParam { IsCustomExamModule = true, Inspector_Id = 2 }).Count);
            Assert.Equal(new long[] { 3, 4 }, dao.GetAll(new ExamineeQueryParam { IsCustomExamModule = true, Inspector_Id = 2, ExamClient_Id = 2 }).Select(x => x.Id));
            // xUnit's Assert.Throws passes only for the exact type, so these calls must throw
            // System.Exception itself, and the first must also carry exactly this message.
            Assert.Equal("Отсутствует инспектор.", Assert.Throws<Exception>(() => dao.GetAll(new ExamineeQueryParam { IsCustomExamModule = true })).Message);
            Assert.Throws<Exception>(() => dao.GetAll(new BaseQueryParam()));
        }

        [Fact]
        public void HistoryListsEachProtocolWithItsPassedAndFailedTypes()
        {
            var dao = new ExamineeViewDAO(UnitOfWork);
            // Splitting, sorting and rejoining makes the check independent of the order GetHistory
            // returns: 'A\nB\n' splits into 'A', 'B' and a last empty piece, which sorts first and
            // is rejoined as nothing, giving 'A\nB\n' back.
            Assert.Equal("Протокол №350051202400050 от 05.11.2024, AI - не сдан\nПротокол №350051202500001 от 10.03.2025, AI - сдан, Практика - сдан\n",
                string.Concat(dao.GetHistory(1, null).Split('\n').OrderBy(x => x).Select(x => x == "" ? "" : x + "\n")));
            Assert.Equal("Протокол №350051202500001 от 10.03.2025, B(ЭМ) - не сдан\n", dao.GetHistory(2, null));
            Assert.Equal("Протокол №И-1 от 01.08.2025, AI - не сдан\n", dao.GetHistory(null, 701));
            Assert.Null(dao.GetHistory(5, null));
            Scalar("UPDATE ExamSet SET IsActive = 0 WHERE Id = 6");
            Assert.Null(dao.GetHistory(null, 701));
        }
    }
}
