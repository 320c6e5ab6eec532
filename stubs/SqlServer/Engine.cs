/*
 * Stand-in for SQL Server: runs one T-SQL request on the session's PostgreSQL connection. Plain
 * queries and DML are rewritten by TSql and run as they are; procedures, functions, databases and
 * identity_insert are handled by Procedures, Functions and Databases. PostgreSQL computes every
 * result from the rows in its tables.
 */
using Npgsql;
using NpgsqlTypes;

namespace SqlServerStandIn;

sealed class Engine : IDisposable
{
    public sealed class Parameter
    {
        public string Name;
        public string Type;
        public object Value;
    }

    public sealed class Result
    {
        public List<Column> Columns;
        public List<object[]> Rows = new List<object[]>();
        public long RecordsAffected;
    }

    public sealed class SqlError : Exception
    {
        public SqlError(string message) : base(message) { }
    }

    const int MaxScale = 12;
    readonly NpgsqlConnection con;
    NpgsqlTransaction tx;
    public readonly Settings Settings;

    public Engine(Settings settings, string database)
    {
        Settings = settings;
        con = new NpgsqlConnection(settings.ConnectionString(database));
        con.Open();
    }

    public void Begin() => tx = con.BeginTransaction();
    public void Commit() { tx?.Commit(); tx = null; }
    public void Rollback() { tx?.Rollback(); tx = null; }
    public void Dispose() => con.Dispose();

    public List<Result> Execute(string sql, List<Parameter> parameters)
    {
        var t = TSql.Lex(sql);
        int a = TSql.Next(t, 0), b = TSql.Next(t, a + 1), c = TSql.Next(t, b + 1), d = TSql.Next(t, c + 1);
        bool Word(int i, string w) => i < t.Count && t[i].Is(w);
        // SET IDENTITY_INSERT is accepted and does nothing here, whereas SQL Server only takes
        // explicit identity values while it is ON.
        if (Word(a, "SET") && Word(b, "IDENTITY_INSERT")) return new List<Result> { new Result() };
        if (Word(a, "CREATE") && (Word(b, "PROCEDURE") || Word(b, "PROC"))) return Procedures.Create(this, t, b + 1, false);
        if (Word(a, "CREATE") && Word(b, "OR") && Word(c, "ALTER") && (Word(d, "PROCEDURE") || Word(d, "PROC"))) return Procedures.Create(this, t, d + 1, true);
        if (Word(a, "DROP") && (Word(b, "PROCEDURE") || Word(b, "PROC"))) return Procedures.Drop(this, t, b + 1);
        if (Word(a, "EXEC") || Word(a, "EXECUTE")) return Procedures.Exec(this, t, b, parameters);
        if (Word(a, "CREATE") && Word(b, "FUNCTION")) return Run(Functions.ToPlPgSql(t), new List<Parameter>());
        if (Word(a, "DROP") && Word(b, "FUNCTION")) return Run("DROP FUNCTION " + TSql.ToPg(t.GetRange(c, t.Count - c), Unknown), new List<Parameter>());
        // CREATE DATABASE runs the scripts of Settings.NewDatabase, so the new catalog comes
        // already filled, unlike SQL Server, which starts it as a copy of model.
        if (Word(b, "DATABASE") && (Word(a, "CREATE") || Word(a, "DROP"))) return Databases.CreateOrDrop(this, Word(a, "CREATE"), t[c].Text);
        return Run(TSql.ToPg(t, name => Bind(name, parameters)), parameters);
    }

    static string Unknown(string name) => throw new SqlError("Must declare the scalar variable \"" + name + "\".");

    /// <summary>
    /// The positional placeholder of a named parameter, compared without regard to case.
    /// </summary>
    public static string Bind(string name, List<Parameter> parameters)
    {
        int i = parameters.FindIndex(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        return i < 0 ? Unknown(name) : "$" + (i + 1);
    }

    static NpgsqlDbType PgType(string type) => type switch
    {
        "bigint" => NpgsqlDbType.Bigint,
        "int" => NpgsqlDbType.Integer,
        "smallint" or "tinyint" => NpgsqlDbType.Smallint,
        "bit" => NpgsqlDbType.Boolean,
        "decimal" => NpgsqlDbType.Numeric,
        "float" => NpgsqlDbType.Double,
        "datetime" => NpgsqlDbType.Timestamp,
        "date" => NpgsqlDbType.Date,
        "uniqueidentifier" => NpgsqlDbType.Uuid,
        "varbinary" => NpgsqlDbType.Bytea,
        _ => NpgsqlDbType.Text,
    };

    public List<Result> Run(string sql, List<Parameter> parameters)
    {
        var results = new List<Result>();
        using var cmd = new NpgsqlCommand(sql, con, tx);
        foreach (var p in parameters)
            cmd.Parameters.Add(new NpgsqlParameter { Value = p.Value ?? DBNull.Value, NpgsqlDbType = PgType(p.Type) });
        using (var reader = cmd.ExecuteReader())
        {
            do
            {
                if (reader.FieldCount == 0) continue;
                var result = new Result { Columns = new List<Column>() };
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    string name = reader.GetName(i);
                    // Column names come back in upper case, and an unnamed column with an empty
                    // name, while SQL Server keeps each name as written.
                    result.Columns.Add(new Column { Name = name == "?column?" ? "" : name.ToUpperInvariant(), Kind = KindOf(reader.GetFieldType(i)) });
                }
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    result.Rows.Add(row);
                }
                for (int i = 0; i < result.Columns.Count; i++)
                    if (result.Columns[i].Kind == Kind.Decimal)
                        result.Columns[i].Scale = (byte)Math.Min(MaxScale, result.Rows.Select(r => r[i] is decimal m ? m.Scale : 0).DefaultIfEmpty(0).Max());
                result.RecordsAffected = result.Rows.Count;
                results.Add(result);
            } while (reader.NextResult());
            if (results.Count == 0) results.Add(new Result { RecordsAffected = Math.Max(0, reader.RecordsAffected) });
        }
        return results;
    }

    static Kind KindOf(Type type)
    {
        if (type == typeof(long)) return Kind.Int8;
        if (type == typeof(int)) return Kind.Int4;
        if (type == typeof(short)) return Kind.Int2;
        if (type == typeof(bool)) return Kind.Bit;
        if (type == typeof(decimal)) return Kind.Decimal;
        if (type == typeof(double)) return Kind.Float8;
        if (type == typeof(float)) return Kind.Float4;
        if (type == typeof(DateTime)) return Kind.DateTime;
        if (type == typeof(Guid)) return Kind.Guid;
        if (type == typeof(byte[])) return Kind.Binary;
        return Kind.Text;
    }
}
