// Stands in for SQL Server: turns the T-SQL idioms of the library's SQL into SQLite before a command runs, and runs
// the table functions (TableFunctions) in place of their calls. The library's SQL itself stays as it is.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity.Infrastructure.Interception;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    public class TSqlInterceptor : DbCommandInterceptor
    {
        public override void ReaderExecuting(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext)
        {
            command.CommandText = Translate(command.CommandText);
        }

        public override void ReaderExecuted(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext)
        {
            if (interceptionContext.Result != null)
                interceptionContext.Result = new MissingColumnReader(interceptionContext.Result);
        }

        public override void ScalarExecuting(DbCommand command, DbCommandInterceptionContext<object> interceptionContext)
        {
            command.CommandText = Translate(command.CommandText);
        }

        public override void NonQueryExecuting(DbCommand command, DbCommandInterceptionContext<int> interceptionContext)
        {
            command.CommandText = Translate(command.CommandText);
        }

        public static string Translate(string sql)
        {
            // STUFF((SELECT x … FOR XML PATH ('')), 1, 0, ''): the rows' x joined with nothing between them.
            sql = ReplaceCalls(sql, "STUFF", args =>
            {
                var select = Regex.Match(args[0], @"^\((.*)FOR\s+XML\s+PATH\s*\(\s*''\s*\)\s*\)$", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                return "(WITH _rows(x) AS (" + select.Groups[1].Value + ") SELECT group_concat(x, '') FROM _rows)";
            });
            sql = Regex.Replace(sql, @"convert\s*\(\s*nvarchar\s*\(\s*MAX\s*\)\s*,\s*([^,()]+?)\s*,\s*104\s*\)", "strftime('%d.%m.%Y', $1)", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bISNULL\s*\(", "IFNULL(", RegexOptions.IgnoreCase);
            // The provider writes LINQ's DateTime.Now as SQLite's 'now', which is UTC; SQL Server's clock is local time.
            sql = Regex.Replace(sql, @"(STRFTIME\s*\(\s*'[^']*'\s*,\s*'now')\s*\)", "$1, 'localtime')", RegexOptions.IgnoreCase);
            sql = ReplaceCalls(sql, "Month", args => "CAST(strftime('%m', " + args[0] + ") AS INTEGER)");
            sql = ReplaceCalls(sql, "Year", args => "CAST(strftime('%Y', " + args[0] + ") AS INTEGER)");
            // The library's SQL adds no numbers: where a + stands beside a text literal, its +s join text.
            if (Regex.IsMatch(sql, @"'\s*\+|\+\s*'"))
                sql = JoinText(sql);
            foreach (var function in TableFunctions.Bodies)
                sql = ReplaceCalls(sql, function.Key, args => "(" + Regex.Replace(function.Value, @"\{(\d+)\}", m => args[int.Parse(m.Groups[1].Value)]) + ")");
            return sql;
        }

        // Rewrites each call name(arg, …) by its arguments, split at the commas outside brackets and literals.
        private static string ReplaceCalls(string sql, string name, Func<List<string>, string> rewrite)
        {
            var call = new Regex(@"\b" + name + @"\s*\(", RegexOptions.IgnoreCase);
            for (var match = call.Match(sql); match.Success; match = call.Match(sql, match.Index + 1))
            {
                var args = new List<string>();
                int depth = 0, start = match.Index + match.Length, i = start;
                bool quoted = false;
                for (; quoted || depth > 0 || sql[i] != ')'; i++)
                {
                    char c = sql[i];
                    if (c == '\'')
                        quoted = !quoted;
                    else if (!quoted && c == '(')
                        depth++;
                    else if (!quoted && c == ')')
                        depth--;
                    else if (!quoted && depth == 0 && c == ',')
                    {
                        args.Add(sql.Substring(start, i - start).Trim());
                        start = i + 1;
                    }
                }
                args.Add(sql.Substring(start, i - start).Trim());
                sql = sql.Substring(0, match.Index) + rewrite(args) + sql.Substring(i + 1);
            }
            return sql;
        }

        // Every + outside a literal becomes ||.
        private static string JoinText(string sql)
        {
            var result = new StringBuilder();
            bool quoted = false;
            foreach (char c in sql)
            {
                if (c == '\'')
                    quoted = !quoted;
                result.Append(!quoted && c == '+' ? "||" : c.ToString());
            }
            return result.ToString();
        }
    }
}
