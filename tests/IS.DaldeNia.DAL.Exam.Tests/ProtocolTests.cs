using Xunit;

namespace IS.DaldeNia.DAL.Exam.Tests
{
    public class ProtocolTests : DatabaseTest
    {
        [Fact]
        public void ProtocolNumberFollowsTheActiveSeriesOfTheInspectorateAndYear()
        {
            var dao = new ExamDAO(UnitOfWork);
            Assert.Equal("350051202500003", dao.GetExamNumber(2025, 1, 5, 35));
            Assert.Equal("350051202600001", dao.GetExamNumber(2026, 1, 5, 35));
            Assert.Equal(350051202500009, dao.GetMaxProtocolNumber(1));
            Assert.True(dao.Exists("350051202500001", 1));
            Assert.False(dao.Exists("350051202500009", 1));
        }

        [Fact]
        public void ProtocolNumberStaysAtTheEndOfItsSeries()
        {
            Scalar("UPDATE ExamSet SET ProtocolNumber = '350051202599999' WHERE Id = 2");
            Assert.Equal("350051202599999", new ExamDAO(UnitOfWork).GetExamNumber(2025, 1, 5, 35));
        }
    }
}
