using System;
using System.Data.SQLite;
using System.IO;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common;
using SqlServerStandIn;
using Xunit;

namespace IS.DaldeNia.DAL.Exam.Tests
{
    /// <summary>
    /// A new database on the stand-in with seed.sql, a unit of work over it, and Current set as for a
    /// signed-in inspector of inspectorate 1 (region 35, code 5, workplace 1). Current is static, so
    /// these tests share one collection.
    /// </summary>
    [Collection("Current")]
    public abstract class DatabaseTest : IDisposable
    {
        protected static readonly Guid Institution = new Guid("11111111-1111-1111-1111-111111111111");

        private readonly SQLiteConnection connection = StandInDatabase.Open();

        protected readonly UnitOfWork UnitOfWork;

        protected DatabaseTest()
        {
            Scalar(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.sql")));
            UnitOfWork = new UnitOfWork(connection);
            Current.Inspectorate_Id = 1;
            Current.IsMain = false;
            Current.RegionCode = 35;
            Current.InspectorateCode = 5;
            Current.WorkplaceCode = 1;
        }

        protected object Scalar(string sql)
        {
            using (var command = connection.CreateCommand())
            {
                command.CommandText = sql;
                return command.ExecuteScalar();
            }
        }

        public void Dispose()
        {
            UnitOfWork.Dispose();
            connection.Dispose();
        }
    }
}
