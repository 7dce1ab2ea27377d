/*
 * Checks the exam-body data access objects (bodies, roles, exam users, inspector assignments)
 * against the database DatabaseTest builds for each test from seed.sql. Each test makes DAOs over
 * the inherited UnitOfWork and compares ids, names or counts with fixed values, so these move
 * whenever the seed or the base class's Current settings change. Writes such as CreateDefaultRoles
 * or DeleteAndCommit touch only that test's own in-memory database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using Xunit;

namespace IS.DaldeNia.DAL.Exam.Tests
{
    public class ExamBodyTests : DatabaseTest
    {
        [Fact]
        public void ExamBodiesForMainAndPlainInspectors()
        {
            var dao = new Exam_ExamClientDAO(UnitOfWork);
            Assert.Equal(new long[] { 1, 2 }, dao.GetAll().Select(x => x.Id));
            // GetAll(0, 1) matches the plain GetAll, while GetAll(5, 1) swaps body 2 for body 3,
            // so the first argument changes which bodies come back and 0 does not narrow them
            // here.
            Assert.Equal(new long[] { 1, 2 }, dao.GetAll(0, 1).Select(x => x.Id));
            Assert.Equal(new long[] { 1, 3 }, dao.GetAll(5, 1).Select(x => x.Id));
            Assert.Equal(new long[] { 1, 2 }, dao.GetForInspector(1, true).Select(x => x.Id));
            Assert.Equal(new long[] { 1, 2 }, dao.GetForInspector(2, false).Select(x => x.Id));
            Assert.Equal(new long[] { 2 }, dao.GetNotForInspector(1).Select(x => x.Id));
            // An empty list, not null, is expected; Assert.Empty throws on null.
            Assert.Empty(dao.GetNotForInspector(2));
            Assert.Equal(new[] { "Администратор", "Преподаватель" }, dao.GetRolesForExamClient(1).Select(x => x.Name));
            Assert.Equal(new long[] { 1 }, dao.GetAllWithEPGUCode().Select(x => x.Id));
            Assert.Equal("Автошкола Юг", dao.GetById(2).FullName);
            Assert.Equal("Колледж №1", new Exam_ExamClientViewDAO(UnitOfWork).GetEducationalInstitutionNameById(1));
        }

        [Fact]
        public void NewExamBodyGetsTheTeacherRoleAndTheGroup()
        {
            new Exam_ExamClientDAO(UnitOfWork).CreateDefaultRoles(2, new DateTime(2025, 1, 1));
            // Single fails unless exactly one of body 2's roles carries the EXAM_ROLE_CHIEF name,
            // so CreateDefaultRoles must add that role once.
            long role = new Exam_RoleDAO(UnitOfWork).GetByExamClient_Id(2).Single(x => x.Name == Exam_ExamClientDAO.EXAM_ROLE_CHIEF).Id;
            // The inner ORDER BY fixes the order group_concat sees, so the permissions come out as
            // one stable comma-separated text, which equals the boxed string Scalar returns.
            Assert.Equal("1,2,3,4,6,9", Scalar("SELECT group_concat(Permission_Id) FROM (SELECT Permission_Id FROM Exam_RolePermissionSet WHERE Role_Id = " + role + " ORDER BY 1)"));
            Assert.Equal(2, new ExamineeDAO(UnitOfWork).GetGroupGOSTEHNADZOR(2));
        }

        [Fact]
        public void NamesAndLoginsStayUniqueAcrossBodiesUsersAndInspectors()
        {
            var bodies = new Exam_ExamClientDAO(UnitOfWork);
            // A body may keep its own name ('body1' for body 1), but body 2 may take neither that
            // name nor an inspector's or an exam user's; the Exam_UserDAO checks below show the
            // same shared space from the users' side.
            Assert.True(bodies.IsNameAllowed(1, "body1"));
            Assert.False(bodies.IsNameAllowed(2, "body1"));
            Assert.False(bodies.IsNameAllowed(2, "insp1"));
            Assert.False(bodies.IsNameAllowed(2, "user1"));
            Assert.True(bodies.IsNameAllowed(2, "free"));
            var users = new Exam_UserDAO(UnitOfWork);
            Assert.True(users.IsNameAllowed(1, "user1"));
            Assert.False(users.IsNameAllowed(2, "user1"));
            Assert.False(users.IsNameAllowed(2, "insp2"));
            Assert.False(users.IsNameAllowed(2, "body2"));
            Assert.True(users.IsNameAllowed(2, "free"));
        }

        [Fact]
        public void ExamUsersAreListedWithTheirRolesAndDeletedByDeactivation()
        {
            var views = new Exam_UserViewDAO(UnitOfWork);
            Assert.Equal(new[] { "Администратор", "Преподаватель" }, views.GetAll().Select(x => x.RoleName));
            // The bodies go in as 2 then 1 but the users come back as 1, 2, so this list does not
            // follow the order of the argument.
            Assert.Equal(new long[] { 1, 2 }, views.Get(new List<Exam_ExamClient> { new Exam_ExamClient { Id = 2 }, new Exam_ExamClient { Id = 1 } }).Select(x => x.Id));
            Assert.Equal("Автошкола Юг", new Exam_UserViewNewDAO(UnitOfWork).GetAll().Single(x => x.Id == 3).ExamClientFullName);
            Assert.Equal(2, new Exam_RoleDAO(UnitOfWork).GetByExamClient_Id(1).Count);
            var users = new Exam_UserDAO(UnitOfWork);
            users.DeleteAndCommit(users.GetById(1));
            // After DeleteAndCommit the old view lists only user 2, while the new view below still
            // counts three users, so the delete does not take the row out of the new view.
            Assert.Equal(new long[] { 2 }, views.GetAll().Select(x => x.Id));
            Assert.Equal(3, new Exam_UserViewNewDAO(UnitOfWork).GetAll().Count);
        }

        [Fact]
        public void InspectorAssignmentsKeepTheCurrentActiveBodies()
        {
            var dao = new ExamClientInspectorDAO(UnitOfWork);
            // Assignment 3 is left out though 1, 2 and 4 come back, and body 2 resolves to
            // assignment 4.
            Assert.Equal(new long[] { 1, 2, 4 }, dao.GetAll().Select(x => x.Id));
            Assert.Equal(4, dao.GetByExamClientId(2).Id);
            Assert.Equal(new[] { "Автошкола Север" }, dao.GetByInspecorId(1).Select(x => x.FullName));
            Assert.Equal(new[] { "Автошкола Север", "Автошкола Юг" }, new ExamClientInspectorViewDAO(UnitOfWork).GetByInspecorId(2).Select(x => x.FullName));
            Assert.Equal(new long?[] { 1 }, dao.GetExamClientIdsByInspectorId(1));
            Assert.Equal(new long[] { 1, 3 }, dao.GetByListExamClientIds(new List<long> { 1, 3 }, 1).Select(x => x.Id));
        }
    }
}
