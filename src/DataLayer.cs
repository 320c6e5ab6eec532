/*
 * The data layer over System.Data.SqlClient that every screen and check calls through Program.DL.
 * Each call opens its own connection from the given DataBaseInfo's connection string. Readers
 * return the caller's fallback when a query fails or finds nothing; writers return false. The last
 * failure is kept for ErrorMessage and written to the log through Commander.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;

namespace AlriRa
{
    /// <summary>
    /// Dispose only clears the handed-out ids, since no connection outlives a single call, so
    /// GetSequences on a disposed instance falls back to the stored maximum alone.
    /// </summary>
    public class DataLayer : IDisposable
    {
        /// <summary>
        /// Only Fail sets this and nothing resets it, so after a later successful call it still
        /// holds the earlier failure; read it right after a call has reported failure.
        /// </summary>
        private Exception lastError;
        private readonly Commander commander = new Commander();
        /// <summary>
        /// Last id handed out per table, so ids drawn before their rows are written stay distinct.
        /// </summary>
        private readonly Dictionary<string, long> sequences = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Returns the exception object itself, or null when nothing has failed since construction.
        /// </summary>
        public Exception ErrorMessage()
        {
            return lastError;
        }

        /// <summary>
        /// Each catch in the class comes here with the statement text, or a label where there is
        /// none, so the log entry names what failed.
        /// </summary>
        private void Fail(string sql, Exception ex)
        {
            lastError = ex;
            commander.WriteLog(LogLevel.Error, sql, ex);
        }

        /// <summary>
        /// ExecuteScalar gives the first column of the first row, or null when there is no row;
        /// DBNull is also mapped to null. A failed query, an empty result and a SQL NULL all look
        /// alike to the typed readers, which then return their fallback.
        /// </summary>
        private object GetValue(string sql, DataBaseInfo dbi)
        {
            try
            {
                using (SqlConnection con = new SqlConnection(dbi.ConnectionString()))
                using (SqlCommand cmd = new SqlCommand(sql, con))
                {
                    con.Open();
                    object value = cmd.ExecuteScalar();
                    return value == DBNull.Value ? null : value;
                }
            }
            catch (Exception ex)
            {
                Fail(sql, ex);
                return null;
            }
        }

        public bool GetBoolean(string sql, bool fallback, DataBaseInfo dbi)
        {
            object value = GetValue(sql, dbi);
            // The conversion runs outside GetValue's catch, so a value that Convert.ToBoolean
            // cannot take, such as the text "yes", throws to the caller instead of giving the
            // fallback.
            return value == null ? fallback : Convert.ToBoolean(value);
        }

        public string GetString(string sql, string fallback, DataBaseInfo dbi)
        {
            object value = GetValue(sql, dbi);
            return value == null ? fallback : value.ToString();
        }

        public long GetInt64(string sql, long fallback, DataBaseInfo dbi)
        {
            object value = GetValue(sql, dbi);
            // Convert.ToInt64 rounds fractional values to the nearest even number, so a decimal
            // 2.5 comes back as 2 and 3.5 as 4.
            return value == null ? fallback : Convert.ToInt64(value);
        }

        /// <summary>
        /// Empties the given table, keeping the table object and its name, and fills it with the
        /// result; on failure the table stays empty.
        /// </summary>
        public void TableFill(ref DataTable dt, string sql, DataBaseInfo dbi)
        {
            // Because dt is passed by ref, a null argument leaves the caller's variable pointing
            // at the new table.
            if (dt == null) dt = new DataTable();
            // The success flag is dropped, so after a failure the caller sees a table with no
            // columns and can only learn why from ErrorMessage.
            Fill(dt, sql, dbi);
        }

        private bool Fill(DataTable dt, string sql, DataBaseInfo dbi)
        {
            dt.Rows.Clear();
            // Constraints go before columns because a column still used by a constraint, such as a
            // primary key from an earlier fill, cannot be removed.
            dt.Constraints.Clear();
            dt.Columns.Clear();
            try
            {
                using (SqlConnection con = new SqlConnection(dbi.ConnectionString()))
                using (SqlDataAdapter da = new SqlDataAdapter(sql, con))
                {
                    // The adapter opens and closes the closed connection itself, so no Open call
                    // is needed here.
                    da.Fill(dt);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Fail(sql, ex);
                return false;
            }
        }

        public bool ExeCute(string sql, DataBaseInfo dbi)
        {
            // The empty list sends parameterless commands through the same path.
            return ExeCute(sql, new List<DataBaseParametre>(), dbi);
        }

        public bool ExeCute(string sql, List<DataBaseParametre> parameters, DataBaseInfo dbi)
        {
            try
            {
                using (SqlConnection con = new SqlConnection(dbi.ConnectionString()))
                using (SqlCommand cmd = new SqlCommand(sql, con))
                {
                    // The conversion errors of ToSqlParameter are caught below as well, so a bad
                    // parameter value makes this return false before the command runs.
                    foreach (DataBaseParametre p in parameters) cmd.Parameters.Add(ToSqlParameter(p));
                    con.Open();
                    cmd.ExecuteNonQuery();
                    return true;
                }
            }
            catch (Exception ex)
            {
                Fail(sql, ex);
                return false;
            }
        }

        /// <summary>
        /// Runs the commands in order in one transaction; the first failure rolls all of them back.
        /// </summary>
        public bool ExeCute(List<string> sqlList, DataBaseInfo dbi)
        {
            // This holds the statement in progress so the log names the one that broke; it stays
            // empty when Open or BeginTransaction fails. An empty list commits nothing and returns
            // true.
            string sql = "";
            try
            {
                using (SqlConnection con = new SqlConnection(dbi.ConnectionString()))
                {
                    con.Open();
                    using (SqlTransaction tr = con.BeginTransaction())
                    {
                        try
                        {
                            foreach (string item in sqlList)
                            {
                                sql = item;
                                using (SqlCommand cmd = new SqlCommand(item, con, tr)) cmd.ExecuteNonQuery();
                            }
                            tr.Commit();
                            return true;
                        }
                        catch
                        {
                            // Rolling back and then rethrowing lets the outer catch record the
                            // error and return false.
                            tr.Rollback();
                            throw;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Fail(sql, ex);
                return false;
            }
        }

        private static SqlParameter ToSqlParameter(DataBaseParametre p)
        {
            // Parenthesised lengths are split off, and a TypeSize other than 0 wins over them. For
            // example "NVarChar(50)" gives nvarchar with size 50, "varchar(max)" gives size -1,
            // and "decimal(18,2)" keeps only 18 as the size, with no scale set.
            string typeName = (p.ParametreType ?? "nvarchar").Trim().ToLowerInvariant();
            int size = p.TypeSize;
            int open = typeName.IndexOf('(');
            if (open > 0)
            {
                string len = typeName.Substring(open + 1).TrimEnd(')').Split(',')[0].Trim();
                if (size == 0) size = len == "max" ? -1 : (int.TryParse(len, out int n) ? n : 0);
                typeName = typeName.Substring(0, open).Trim();
            }
            // The name is matched without regard to case; an unknown name throws, which ExeCute
            // catches.
            SqlDbType type = (SqlDbType)Enum.Parse(typeof(SqlDbType), typeName, true);
            SqlParameter parameter = new SqlParameter(p.ParametreName, type);
            // A size of 0 leaves the provider's default size.
            if (size != 0) parameter.Size = size;
            parameter.Value = ToValue(type, p.ParametreValue);
            return parameter;
        }

        private static object ToValue(SqlDbType type, string value)
        {
            // Only null becomes DBNull; an empty string reaches the numeric parsers and throws.
            if (value == null) return DBNull.Value;
            CultureInfo inv = CultureInfo.InvariantCulture;
            switch (type)
            {
                case SqlDbType.BigInt: return long.Parse(value, inv);
                case SqlDbType.Int: return int.Parse(value, inv);
                case SqlDbType.SmallInt: return short.Parse(value, inv);
                case SqlDbType.TinyInt: return byte.Parse(value, inv);
                // Only "1" or "true" in any case gives true; anything else, including "yes", gives
                // false.
                case SqlDbType.Bit: return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
                case SqlDbType.Decimal:
                // The comma becomes a dot, so "12,50" parses as 12.50, but a grouped value such as
                // "1.234,56" turns into "1.234.56" and throws.
                case SqlDbType.Money: return decimal.Parse(value.Replace(",", "."), inv);
                case SqlDbType.Float: return double.Parse(value.Replace(",", "."), inv);
                case SqlDbType.DateTime:
                // Parsed with the invariant culture, which accepts ISO-style text and month-first
                // slash forms.
                case SqlDbType.Date: return DateTime.Parse(value, inv);
                // The text, char and other types get the string unchanged.
                default: return value;
            }
        }

        /// <summary>
        /// The result's column names joined with commas, or the fallback when the query fails.
        /// </summary>
        public string GetColumnList(string sql, string fallback, DataBaseInfo dbi)
        {
            DataTable dt = new DataTable();
            // A statement that returns no result set gives zero columns and so the fallback; a
            // query that finds no rows still returns its column names.
            if (!Fill(dt, sql, dbi) || dt.Columns.Count == 0) return fallback;
            return string.Join(",", dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        }

        /// <summary>
        /// The first column of every row.
        /// </summary>
        public List<object> GetList(string sql, DataBaseInfo dbi)
        {
            DataTable dt = new DataTable();
            TableFill(ref dt, sql, dbi);
            // Zero columns means the fill failed. Cells holding SQL NULL arrive as DBNull.Value,
            // not null.
            return dt.Columns.Count == 0 ? new List<object>() : dt.Rows.Cast<DataRow>().Select(r => r[0]).ToList();
        }

        /// <summary>
        /// The first row as column names to values; empty when there is no row.
        /// </summary>
        public Dictionary<string, object> GetStringReader(string sql, DataBaseInfo dbi)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            DataTable dt = new DataTable();
            TableFill(ref dt, sql, dbi);
            if (dt.Rows.Count > 0)
                foreach (DataColumn c in dt.Columns) values[c.ColumnName] = dt.Rows[0][c];
            return values;
        }

        /// <summary>
        /// The next ID of a table: one above both its highest stored ID and the last one handed out.
        /// </summary>
        public long GetSequences(string tableName, DataBaseInfo dbi)
        {
            // ISNULL makes an empty table start at 1, and 1 is also the fallback if the query
            // fails.
            long next = GetInt64("SELECT ISNULL(MAX(ID),0)+1 FROM " + tableName, 1, dbi);
            // For example, if the stored maximum is 7, the query gives 8; if 8 was already handed
            // out but not yet written, the result is 9. If rows up to 10 have been stored in the
            // meantime, 11 beats the counter. Names are compared without regard to case, so "Kasa"
            // and "KASA" share one counter.
            if (sequences.TryGetValue(tableName, out long last) && last >= next) next = last + 1;
            sequences[tableName] = next;
            return next;
        }

        public bool ConnectionTest(DataBaseInfo dbi)
        {
            try
            {
                using (SqlConnection con = new SqlConnection(dbi.ConnectionString()))
                {
                    // Success only means the connection string reaches a server that accepts it;
                    // the connection is closed again at once.
                    con.Open();
                    return true;
                }
            }
            catch (Exception ex)
            {
                Fail("ConnectionTest", ex);
                return false;
            }
        }

        public void Dispose()
        {
            sequences.Clear();
        }
    }
}
