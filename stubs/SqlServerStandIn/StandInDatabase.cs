// Stands in for SQL Server: opens an in-memory SQLite database with the library's schema (Database/schema.sql).
using System;
using System.Data.Entity;
using System.Data.SQLite;
using System.IO;

namespace SqlServerStandIn
{
    public static class StandInDatabase
    {
        static StandInDatabase()
        {
            DbConfiguration.SetConfiguration(new StandInConfiguration());
        }

        /// <summary>
        /// An open connection to a new database. It lives as long as the connection: the caller
        /// closes it, not the unit of work.
        /// </summary>
        public static SQLiteConnection Open()
        {
            var connection = new SQLiteConnection("Data Source=:memory:;BinaryGUID=False");
            connection.Open();
            using (var command = connection.CreateCommand())
            {
                command.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Database", "schema.sql"));
                command.ExecuteNonQuery();
            }
            return connection;
        }
    }
}
