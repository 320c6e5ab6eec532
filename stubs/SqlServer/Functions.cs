/*
 * Stand-in for SQL Server: turns a multi-statement table-valued T-SQL function into a PL/pgSQL
 * function. @variables become v_ variables, each INSERT INTO the returned table variable becomes a
 * RETURN NEXT (an IDENTITY column counts the rows), and DECLARE, SET, WHILE, IF ... ELSE,
 * BEGIN ... END, BREAK, CONTINUE and RETURN become their PL/pgSQL forms.
 */
using System.Text;

namespace SqlServerStandIn;

sealed class Functions
{
    static readonly string[] StatementWords = { "SET", "IF", "WHILE", "BEGIN", "END", "DECLARE", "INSERT", "BREAK", "CONTINUE", "RETURN", "ELSE" };
    readonly List<Token> t;
    int i;
    readonly StringBuilder declare = new StringBuilder();
    readonly List<(string Name, bool Identity)> columns = new List<(string, bool)>();

    Functions(List<Token> tokens)
    {
        t = tokens.Where(k => k.Type != T.Space).ToList();
        i = t.FindIndex(k => k.Is("FUNCTION")) + 1;
    }

    static string Var(string name) => "v_" + name.Substring(1).ToLowerInvariant();
    string Pg(List<Token> part) => TSql.ToPg(Spaced(part), Var);

    static List<Token> Spaced(List<Token> part)
    {
        var list = new List<Token>();
        foreach (var k in part)
        {
            list.Add(k);
            list.Add(new Token(T.Space, " "));
        }
        return list;
    }

    bool At(string word) => i < t.Count && t[i].Is(word);

    void Expect(string text)
    {
        if (i >= t.Count || !t[i].Text.Equals(text, StringComparison.OrdinalIgnoreCase))
            throw new Engine.SqlError("Incorrect syntax near '" + (i < t.Count ? t[i].Text : "") + "': " + text + " expected.");
        i++;
    }

    public static string ToPlPgSql(List<Token> tokens) => new Functions(tokens).Convert();

    string Convert()
    {
        string name = Procedures.Name(t, ref i);
        int close = TSql.Close(t, i);
        var parameters = new List<string>();
        foreach (var p in TSql.Arguments(t, i, close).Where(a => a.Count > 0))
        {
            int eq = p.FindIndex(k => k.IsSymbol("="));
            var type = eq < 0 ? p.Skip(1).ToList() : p.GetRange(1, eq - 1);
            parameters.Add(Var(p[0].Text) + " " + Pg(type) + (eq < 0 ? "" : " DEFAULT " + Pg(p.Skip(eq + 1).ToList())));
        }
        i = close + 1;
        Expect("RETURNS");
        i++;
        Expect("TABLE");
        close = TSql.Close(t, i);
        var returns = new List<string>();
        foreach (var c in TSql.Arguments(t, i, close))
        {
            // Constraints after the type are dropped, so the returned table rejects neither
            // duplicate keys nor nulls, as SQL Server would.
            int stop = c.FindIndex(1, k => k.Is("IDENTITY") || k.Is("PRIMARY") || k.Is("NOT") || k.Is("NULL"));
            var type = stop < 0 ? c.Skip(1).ToList() : c.GetRange(1, stop - 1);
            columns.Add((c[0].Text.ToLowerInvariant(), c.Any(k => k.Is("IDENTITY"))));
            returns.Add("\"" + c[0].Text.ToLowerInvariant() + "\" " + Pg(type));
        }
        i = close + 1;
        Expect("AS");
        declare.Append("v_identity integer := 0;\n");
        string body = Statement();
        return "CREATE FUNCTION " + name + "(" + string.Join(", ", parameters) + ") RETURNS TABLE (" + string.Join(", ", returns)
            + ") LANGUAGE plpgsql AS $standin$\nDECLARE\n" + declare + "BEGIN\n" + body + "END\n$standin$";
    }

    /// <summary>The tokens from here to the next statement word outside parentheses and CASE.</summary>
    string Expression()
    {
        int start = i, depth = 0, cases = 0;
        for (; i < t.Count; i++)
        {
            if (t[i].IsSymbol("(")) depth++;
            else if (t[i].IsSymbol(")")) depth--;
            else if (t[i].Is("CASE")) cases++;
            else if (t[i].Is("END") && cases > 0) cases--;
            else if (depth == 0 && (t[i].IsSymbol(";") || StatementWords.Any(w => t[i].Is(w)))) break;
        }
        return Pg(t.GetRange(start, i - start));
    }

    string Statement()
    {
        while (i < t.Count && t[i].IsSymbol(";")) i++;
        if (At("BEGIN"))
        {
            i++;
            var sb = new StringBuilder();
            while (!At("END")) sb.Append(Statement());
            i++;
            return sb.ToString();
        }
        if (At("DECLARE"))
        {
            i++;
            var sb = new StringBuilder();
            while (true)
            {
                string v = Var(t[i++].Text);
                if (At("AS")) i++;
                int start = i;
                for (int depth = 0; i < t.Count; i++)
                {
                    if (t[i].IsSymbol("(")) depth++;
                    else if (t[i].IsSymbol(")")) depth--;
                    else if (depth == 0 && (t[i].IsSymbol("=") || t[i].IsSymbol(",") || t[i].IsSymbol(";") || StatementWords.Any(w => t[i].Is(w)))) break;
                }
                declare.Append(v + " " + Pg(t.GetRange(start, i - start)) + ";\n");
                if (i < t.Count && t[i].IsSymbol("="))
                {
                    i++;
                    sb.Append(v + " := " + Expression() + ";\n");
                }
                if (i < t.Count && t[i].IsSymbol(",")) { i++; continue; }
                return sb.ToString();
            }
        }
        if (At("SET"))
        {
            i++;
            string v = Var(t[i++].Text);
            Expect("=");
            return v + " := " + Expression() + ";\n";
        }
        if (At("WHILE"))
        {
            i++;
            string condition = Expression();
            return "WHILE " + condition + " LOOP\n" + Statement() + "END LOOP;\n";
        }
        if (At("IF"))
        {
            i++;
            string condition = Expression();
            string then = Statement();
            while (i < t.Count && t[i].IsSymbol(";")) i++;
            string otherwise = "";
            if (At("ELSE"))
            {
                i++;
                otherwise = "ELSE\n" + Statement();
            }
            return "IF " + condition + " THEN\n" + then + otherwise + "END IF;\n";
        }
        if (At("INSERT"))
        {
            i++;
            if (At("INTO")) i++;
            // The target name is skipped unread, so any INSERT here adds a row to the result,
            // while SQL Server inserts into the table it names.
            i++;
            var targets = columns.Where(c => !c.Identity).Select(c => c.Name).ToList();
            if (i < t.Count && t[i].IsSymbol("("))
            {
                int cl = TSql.Close(t, i);
                targets = TSql.Arguments(t, i, cl).Select(a => a[0].Text.ToLowerInvariant()).ToList();
                i = cl + 1;
            }
            Expect("VALUES");
            int close = TSql.Close(t, i);
            var values = TSql.Arguments(t, i, close);
            i = close + 1;
            var sb = new StringBuilder();
            foreach (var c in columns)
            {
                int k = targets.IndexOf(c.Name);
                // Identity values run 1, 2, 3 whatever seed and increment the column declares,
                // unlike SQL Server, which honors IDENTITY(seed, increment).
                if (c.Identity) sb.Append("v_identity := v_identity + 1;\n\"" + c.Name + "\" := v_identity;\n");
                else sb.Append("\"" + c.Name + "\" := " + (k < 0 ? "NULL" : Pg(values[k])) + ";\n");
            }
            return sb + "RETURN NEXT;\n";
        }
        if (At("BREAK")) { i++; return "EXIT;\n"; }
        if (At("CONTINUE")) { i++; return "CONTINUE;\n"; }
        if (At("RETURN")) { i++; return "RETURN;\n"; }
        // Any other statement is refused, such as an UPDATE of the returned table variable, though
        // SQL Server allows it in a function body.
        throw new Engine.SqlError("The stand-in does not turn the statement at '" + (i < t.Count ? t[i].Text : "") + "' into PL/pgSQL.");
    }
}
