/*
 * Stand-in for SQL Server: T-SQL procedures whose body is one query. CREATE [OR ALTER] keeps the
 * procedure's text in standin.procedures (inside the session's transaction); EXEC binds the
 * arguments to the declared parameters by name or position, the absent ones taking their
 * defaults, and runs the body rewritten by TSql.
 */
using System.Globalization;

namespace SqlServerStandIn;

static class Procedures
{
    sealed class Declared
    {
        public string Name, Type;
        public List<Token> Default;
    }

    /// <summary>The object name at i (without dbo.), and i moved past it.</summary>
    public static string Name(List<Token> t, ref int i)
    {
        i = TSql.Next(t, i);
        string name = t[i].Text;
        int dot = TSql.Next(t, i + 1);
        // Any schema prefix is dropped, so procedures of one name in different schemas share one
        // entry, unlike SQL Server.
        if (dot < t.Count && t[dot].IsSymbol("."))
        {
            i = TSql.Next(t, dot + 1);
            name = t[i].Text;
        }
        i++;
        return name;
    }

    static List<Engine.Parameter> Text(params string[] values) =>
        values.Select(v => new Engine.Parameter { Name = "", Type = "nvarchar", Value = v }).ToList();

    public static List<Engine.Result> Create(Engine e, List<Token> t, int at, bool orAlter)
    {
        string name = Name(t, ref at);
        string sql = "INSERT INTO standin.procedures (name, definition) VALUES ($1, $2)";
        if (orAlter) sql += " ON CONFLICT (name) DO UPDATE SET definition = EXCLUDED.definition";
        if (!orAlter && e.Run("SELECT 1 FROM standin.procedures WHERE name = $1", Text(name))[0].Rows.Count > 0)
            throw new Engine.SqlError("There is already an object named '" + name + "' in the database.");
        e.Run(sql, Text(name, string.Concat(t)));
        return new List<Engine.Result> { new Engine.Result() };
    }

    public static List<Engine.Result> Drop(Engine e, List<Token> t, int at)
    {
        string name = Name(t, ref at);
        if (e.Run("DELETE FROM standin.procedures WHERE name = $1", Text(name))[0].RecordsAffected == 0)
            throw new Engine.SqlError("Cannot drop the procedure '" + name + "', because it does not exist or you do not have permission.");
        return new List<Engine.Result> { new Engine.Result() };
    }

    public static List<Engine.Result> Exec(Engine e, List<Token> t, int at, List<Engine.Parameter> outer)
    {
        string name = Name(t, ref at);
        var found = e.Run("SELECT definition FROM standin.procedures WHERE name = $1", Text(name))[0].Rows;
        if (found.Count == 0) throw new Engine.SqlError("Could not find stored procedure '" + name + "'.");
        var def = TSql.Lex((string)found[0][0]);

        // The declared parameters: from after the name to AS, each "@name type [= default]".
        int i = def.FindIndex(k => k.Is("PROCEDURE") || k.Is("PROC")) + 1;
        Name(def, ref i);
        int asAt = i;
        for (int depth = 0; asAt < def.Count && !(depth == 0 && def[asAt].Is("AS")); asAt++)
            depth += def[asAt].IsSymbol("(") ? 1 : def[asAt].IsSymbol(")") ? -1 : 0;
        var declared = new List<Declared>();
        var list = def.GetRange(i, asAt - i).Where(k => k.Type != T.Space).ToList();
        if (list.Count > 0 && list[0].IsSymbol("(") && TSql.Close(list, 0) == list.Count - 1) list = list.GetRange(1, list.Count - 2);
        foreach (var part in TSql.Split(list))
        {
            var p = part.Where(k => k.Type != T.Space).ToList();
            if (p.Count == 0) continue;
            int eq = p.FindIndex(k => k.IsSymbol("="));
            // Only the first token after the name is kept as the type, so decimal(10,2) becomes
            // decimal and an OUTPUT marker has no effect, whereas SQL Server passes output values
            // back.
            declared.Add(new Declared { Name = p[0].Text, Type = p[1].Text.ToLowerInvariant(), Default = eq < 0 ? null : p.Skip(eq + 1).ToList() });
        }

        // The body: after AS, without its BEGIN ... END.
        int b = TSql.Next(def, asAt + 1), end = def.Count;
        if (b < def.Count && def[b].Is("BEGIN"))
        {
            b++;
            end = def.FindLastIndex(k => k.Is("END"));
        }
        var body = def.GetRange(b, end - b);

        // The arguments: "[@name =] value", by name or by position.
        var args = TSql.Split(t.GetRange(at, t.Count - at));
        var bound = new List<Engine.Parameter>();
        for (int k = 0; k < declared.Count; k++)
        {
            var d = declared[k];
            List<Token> value = null;
            // Named arguments that match no declared parameter, and extra positional ones, are
            // ignored here, where SQL Server raises an error.
            foreach (var arg in args)
            {
                var a = arg.Where(x => x.Type != T.Space).ToList();
                if (a.Count == 0) continue;
                if (a.Count > 2 && a[0].Type == T.Param && a[1].IsSymbol("=") && a[0].Text.Equals(d.Name, StringComparison.OrdinalIgnoreCase)) value = a.Skip(2).ToList();
            }
            if (value == null && k < args.Count && args[k].Count(x => x.Type != T.Space) == 1) value = args[k].Where(x => x.Type != T.Space).ToList();
            value ??= d.Default ?? throw new Engine.SqlError("Procedure or function '" + name + "' expects parameter '" + d.Name + "', which was not supplied.");
            bound.Add(new Engine.Parameter { Name = d.Name, Type = TypeOf(d.Type), Value = Convert(TypeOf(d.Type), Literal(value, outer)) });
        }
        return e.Run(TSql.ToPg(body, n => Engine.Bind(n, bound)), bound);
    }

    static object Literal(List<Token> value, List<Engine.Parameter> outer)
    {
        var v = value.Where(k => k.Type != T.Space).ToList();
        if (v.Count == 1 && v[0].Is("NULL")) return null;
        if (v.Count == 1 && v[0].Type == T.Param)
            return outer.FirstOrDefault(p => p.Name.Equals(v[0].Text, StringComparison.OrdinalIgnoreCase))?.Value
                ?? throw new Engine.SqlError("Must declare the scalar variable \"" + v[0].Text + "\".");
        if (v.Count == 1 && v[0].Type == T.String) return v[0].Text.Substring(1, v[0].Text.Length - 2).Replace("''", "'");
        return string.Concat(v);
    }

    static string TypeOf(string declared) => declared switch
    {
        "bigint" or "int" or "smallint" or "tinyint" or "bit" or "float" or "date" or "uniqueidentifier" => declared,
        "decimal" or "numeric" or "money" => "decimal",
        "datetime" or "datetime2" or "smalldatetime" => "datetime",
        _ => "nvarchar",
    };

    static object Convert(string type, object value)
    {
        if (value == null || value is not string s) return value;
        var inv = CultureInfo.InvariantCulture;
        // For bit, only "1" or "true" gives true; SQL Server turns any nonzero number into 1 and
        // rejects other text.
        return type switch
        {
            "bigint" => long.Parse(s, inv),
            "int" => int.Parse(s, inv),
            "smallint" or "tinyint" => short.Parse(s, inv),
            "bit" => s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase),
            "decimal" => decimal.Parse(s, inv),
            "float" => double.Parse(s, inv),
            "datetime" or "date" => DateTime.Parse(s, inv),
            "uniqueidentifier" => Guid.Parse(s),
            _ => s,
        };
    }
}
