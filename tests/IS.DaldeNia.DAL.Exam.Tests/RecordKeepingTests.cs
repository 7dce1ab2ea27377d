/*
 * Runs one exam status through the DAO's shared record-keeping calls. The status is created, added
 * and found locally, then validated and saved. It is then read back and checked for name clashes.
 * Last, every delete route is used until the status table is empty.
 */
using IS.DaldeNia.Core.Data;
using Xunit;

namespace IS.DaldeNia.DAL.Exam.Tests
{
    public class RecordKeepingTests : DatabaseTest
    {
        [Fact]
        public void BaseClassAddsFindsValidatesAndDeletes()
        {
            var dao = new ExamStatusDAO(UnitOfWork);
            ExamStatus added = dao.Create();
            added.Name = "Отменён";
            Assert.Same(added, dao.Add(added));
            // Before saving, the new status still has Id 0, and the local lookup finds it by that
            // id.
            Assert.Same(added, dao.GetLocalById(0));
            Assert.True(dao.Validate(added).IsValid);
            Assert.Empty(dao.Validate());
            UnitOfWork.SaveChanges();

            // Stored row 1 is not in the local set yet, so only the lookup that also reads the
            // context returns it.
            Assert.Null(dao.GetLocalById(1));
            Assert.Equal("Новый", dao.GetLocalByIdWithAllowIssueInContext(1).Name);
            Assert.Same(added, dao.GetByIdWithoutItems(added.Id));
            Assert.Equal("Отменён", dao.GetById(added.Id).Name);
            Assert.Equal(3, dao.GetAll().Count);
            // A record may keep its own name, but record 2 may not take the name that record 1
            // already holds.
            Assert.True(dao.IsNameAllowed(1, "Новый"));
            Assert.False(dao.IsNameAllowed(2, "Новый"));

            dao.DeleteAndCommit(added.Id);
            dao.DeleteAndCommit(dao.GetById(2));
            ExamStatus forgotten = dao.Add(new ExamStatus { Name = "Черновик" });
            // Dropping the added status from the local set before saving means it is never
            // written, so the final count can reach zero.
            dao.DeleteFromLocal(forgotten);
            dao.Delete(1);
            UnitOfWork.SaveChanges();
            Assert.Equal(0L, Scalar("SELECT COUNT(*) FROM ExamStatusSet"));
        }
    }
}
