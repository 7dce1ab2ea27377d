using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity;
using System.Globalization;
using System.Text.RegularExpressions;

namespace IS.DaldeNia.Platform.DAL.Common
{
    /// <summary>
    /// The EF6 context that the DAOs share. The database already exists, so nothing creates or
    /// migrates it; the connection belongs to the caller.
    /// </summary>
    public abstract class UnitOfWorkBase : DbContext
    {
        protected UnitOfWorkBase(DbConnection connection)
            : base(connection, false)
        {
            // The DAOs compare nullable columns with values that may be null and mean SQL's
            // comparison, where a null value matches no row.
            Configuration.UseDatabaseNullSemantics = true;
        }

        public DbSet<T> DbSet<T>() where T : class
        {
            return Set<T>();
        }

        /// <summary>
        /// Runs SQL whose {0}, {1}… are passed as parameters.
        /// </summary>
        public IEnumerable<T> ExecuteQuery<T>(string sql, params object[] parameters)
        {
            return Database.SqlQuery<T>(sql, parameters);
        }

        public int ExecuteCommand(string sql, params object[] parameters)
        {
            return Database.ExecuteSqlCommand(sql, parameters);
        }

        /// <summary>
        /// Runs the text as it stands, with no parameters.
        /// </summary>
        public IEnumerable<T> ExecuteQueryWithoutBuildQuery<T>(string sql)
        {
            return Database.SqlQuery<T>(sql);
        }

        /// <summary>
        /// Returns the text with each {n} replaced by its value written as an SQL literal.
        /// </summary>
        public string BuildQueryString(string sql, params object[] parameters)
        {
            return Regex.Replace(sql, @"\{(\d+)\}", m => ToLiteral(parameters[int.Parse(m.Groups[1].Value)]));
        }

        private static string ToLiteral(object value)
        {
            if (value == null)
                return "NULL";
            if (value is string)
                return "'" + ((string)value).Replace("'", "''") + "'";
            if (value is DateTime)
                return "'" + ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.FFF", CultureInfo.InvariantCulture) + "'";
            if (value is bool)
                return (bool)value ? "1" : "0";
            if (value is Guid)
                return "'" + value + "'";
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
