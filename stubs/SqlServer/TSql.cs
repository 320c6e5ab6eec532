/*
 * Stand-in for SQL Server: reads the T-SQL that the program sends as tokens and writes it in
 * PostgreSQL's dialect. Brackets, N'' strings, dbo. prefixes, CONVERT, the T-SQL type names,
 * IDENTITY, the clustered key options and ON [PRIMARY], TOP n, an ORDER BY with table prefixes
 * after a UNION and @parameters are rewritten; string literals are never touched. ISNULL, IIF,
 * NEWID, LEN, CHARINDEX and the comparison of bit columns with 0 and 1 are functions and operators
 * of the stand-in's own schema (dialect.sql).
 */
using System.Text;

namespace SqlServerStandIn;

enum T { Word, String, Number, Param, Symbol, Space }

sealed class Token
{
    public T Type;
    public string Text;
    public Token(T type, string text) { Type = type; Text = text; }
    public bool Is(string word) => Type == T.Word && Text.Equals(word, StringComparison.OrdinalIgnoreCase);
    public bool IsSymbol(string s) => Type == T.Symbol && Text == s;
    public override string ToString() => Text;
}

static class TSql
{
    public static List<Token> Lex(string sql)
    {
        var list = new List<Token>();
        int i = 0, n = sql.Length;
        while (i < n)
        {
            char c = sql[i];
            int start = i;
            if (char.IsWhiteSpace(c))
            {
                while (i < n && char.IsWhiteSpace(sql[i])) i++;
                list.Add(new Token(T.Space, sql.Substring(start, i - start)));
            }
            else if (c == '-' && i + 1 < n && sql[i + 1] == '-')
            {
                while (i < n && sql[i] != '\n') i++;
                list.Add(new Token(T.Space, " "));
            }
            else if (c == '/' && i + 1 < n && sql[i + 1] == '*')
            {
                int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                i = end < 0 ? n : end + 2;
                list.Add(new Token(T.Space, " "));
            }
            else if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < n && sql[i + 1] == '\''))
            {
                if (c != '\'') i++;
                int q = i++;
                while (i < n && !(sql[i] == '\'' && (i + 1 >= n || sql[i + 1] != '\''))) i += sql[i] == '\'' ? 2 : 1;
                i = Math.Min(i + 1, n);
                list.Add(new Token(T.String, sql.Substring(q, i - q)));
            }
            else if (c == '[' || c == '"')
            {
                char close = c == '[' ? ']' : '"';
                var sb = new StringBuilder();
                i++;
                while (i < n && !(sql[i] == close && (i + 1 >= n || sql[i + 1] != close)))
                {
                    sb.Append(sql[i]);
                    i += sql[i] == close ? 2 : 1;
                }
                i++;
                list.Add(new Token(T.Word, sb.ToString()));
            }
            else if (c == '@')
            {
                i++;
                while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '@')) i++;
                list.Add(new Token(T.Param, sql.Substring(start, i - start)));
            }
            else if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(sql[i + 1])))
            {
                while (i < n && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
                list.Add(new Token(T.Number, sql.Substring(start, i - start)));
            }
            else if (char.IsLetter(c) || c == '_' || c == '#')
            {
                while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '#' || sql[i] == '$')) i++;
                list.Add(new Token(T.Word, sql.Substring(start, i - start)));
            }
            else
            {
                string two = i + 1 < n ? sql.Substring(i, 2) : "";
                int len = two == "<>" || two == "<=" || two == ">=" || two == "!=" ? 2 : 1;
                i += len;
                list.Add(new Token(T.Symbol, sql.Substring(start, len)));
            }
        }
        return list;
    }

    /// <summary>Index of the next non-space token at or after i, or the count.</summary>
    public static int Next(List<Token> t, int i)
    {
        while (i < t.Count && t[i].Type == T.Space) i++;
        return i;
    }

    static int Prev(List<Token> t, int i)
    {
        i--;
        while (i >= 0 && t[i].Type == T.Space) i--;
        return i;
    }

    static bool At(List<Token> t, int i, string word) => i >= 0 && i < t.Count && t[i].Is(word);
    static bool AtSymbol(List<Token> t, int i, string s) => i >= 0 && i < t.Count && t[i].IsSymbol(s);

    /// <summary>Index of the ')' that closes the '(' at open.</summary>
    public static int Close(List<Token> t, int open)
    {
        int depth = 0;
        for (int i = open; i < t.Count; i++)
        {
            if (t[i].IsSymbol("(")) depth++;
            else if (t[i].IsSymbol(")") && --depth == 0) return i;
        }
        return t.Count - 1;
    }

    /// <summary>The arguments between the '(' at open and its ')', split at the top-level commas.</summary>
    public static List<List<Token>> Arguments(List<Token> t, int open, int close) => Split(t.GetRange(open + 1, close - open - 1));

    /// <summary>The tokens split at the commas outside parentheses.</summary>
    public static List<List<Token>> Split(List<Token> t)
    {
        var parts = new List<List<Token>> { new List<Token>() };
        int depth = 0;
        foreach (var k in t)
        {
            if (k.IsSymbol("(")) depth++;
            if (k.IsSymbol(")")) depth--;
            if (depth == 0 && k.IsSymbol(",")) parts.Add(new List<Token>());
            else parts[^1].Add(k);
        }
        return parts;
    }

    static readonly Dictionary<string, string> Types = new(StringComparer.OrdinalIgnoreCase)
    {
        ["nvarchar"] = "varchar", ["nchar"] = "char", ["ntext"] = "text", ["datetime"] = "timestamp",
        ["datetime2"] = "timestamp", ["smalldatetime"] = "timestamp", ["bit"] = "boolean", ["money"] = "numeric(19,4)",
        ["tinyint"] = "smallint", ["uniqueidentifier"] = "uuid", ["image"] = "bytea", ["varbinary"] = "bytea", ["binary"] = "bytea",
    };

    /// <summary>
    /// The tokens as PostgreSQL text; param gives the text for each @parameter.
    /// </summary>
    public static string ToPg(List<Token> source, Func<string, string> param)
    {
        var t = new List<Token>(source);
        for (int i = 0; i < t.Count; i++)
        {
            int j = Next(t, i + 1);
            if (t[i].Is("dbo") && AtSymbol(t, j, "."))
            {
                t.RemoveRange(i, j + 1 - i);
                i--;
            }
            else if (t[i].Is("CONVERT") && AtSymbol(t, j, "("))
            {
                int close = Close(t, j);
                var args = Arguments(t, j, close);
                var cast = new List<Token> { new Token(T.Word, "CAST"), new Token(T.Symbol, "(") };
                cast.AddRange(args[1]);
                cast.Add(new Token(T.Space, " AS "));
                cast.AddRange(args[0]);
                cast.Add(new Token(T.Symbol, ")"));
                t.RemoveRange(i, close + 1 - i);
                t.InsertRange(i, cast);
            }
            else if (t[i].Type == T.Word && Types.ContainsKey(t[i].Text) && !AtSymbol(t, Prev(t, i), ".") && !AtSymbol(t, j, "."))
            {
                int k = Next(t, j + 1), m = Next(t, k + 1);
                if (AtSymbol(t, j, "(") && At(t, k, "max") && AtSymbol(t, m, ")"))
                {
                    t.RemoveRange(i + 1, m - i);
                    t[i] = new Token(T.Word, Types[t[i].Text] == "bytea" ? "bytea" : "text");
                }
                else
                {
                    t[i] = new Token(T.Word, Types[t[i].Text]);
                    if (t[i].Text == "bytea" && AtSymbol(t, j, "(")) t.RemoveRange(i + 1, Close(t, j) - i);
                }
            }
            else if (t[i].Is("varchar") && AtSymbol(t, j, "(") && At(t, Next(t, j + 1), "max"))
            {
                t.RemoveRange(i + 1, Close(t, j) - i);
                t[i] = new Token(T.Word, "text");
            }
            else if (t[i].Is("IDENTITY"))
            {
                string text = "GENERATED BY DEFAULT AS IDENTITY";
                if (AtSymbol(t, j, "("))
                {
                    int close = Close(t, j);
                    var args = Arguments(t, j, close);
                    text += " (START WITH " + string.Concat(args[0]).Trim() + (args.Count > 1 ? " INCREMENT BY " + string.Concat(args[1]).Trim() : "") + ")";
                    t.RemoveRange(i + 1, close - i);
                }
                t[i] = new Token(T.Space, text);
            }
            else if (t[i].Is("CLUSTERED") || t[i].Is("NONCLUSTERED"))
            {
                // Both CLUSTERED and NONCLUSTERED are dropped, so PostgreSQL builds its ordinary
                // index and keeps no table in key order, unlike SQL Server, which stores a
                // clustered table in key order.
                t.RemoveAt(i--);
            }
            else if (t[i].Is("WITH") && AtSymbol(t, j, "("))
            {
                // Index options and table hints in WITH (...) are dropped and have no effect here,
                // unlike SQL Server, which applies them.
                t.RemoveRange(i, Close(t, j) + 1 - i);
                i--;
            }
            else if ((t[i].Is("ON") || t[i].Is("TEXTIMAGE_ON")) && At(t, j, "PRIMARY") && !At(t, Next(t, j + 1), "KEY"))
            {
                // The filegroup placement is dropped, so PostgreSQL keeps the table in its default
                // tablespace, unlike SQL Server, which places it on the named filegroup.
                t.RemoveRange(i, j + 1 - i);
                i--;
            }
            else if (t[i].Is("KEY") && At(t, Prev(t, i), "PRIMARY"))
            {
                if (At(t, j, "CLUSTERED") || At(t, j, "NONCLUSTERED")) j = Next(t, j + 1);
                if (!AtSymbol(t, j, "(")) continue;
                int close = Close(t, j);
                // ASC and DESC inside a primary key are dropped, so its index is ascending here,
                // unlike SQL Server, which honours DESC.
                for (int k = close - 1; k > j; k--)
                    if (t[k].Is("ASC") || t[k].Is("DESC")) t.RemoveAt(k);
            }
            else if (t[i].Is("CONSTRAINT"))
            {
                int p = Prev(t, i);
                if (p >= 0 && !t[p].IsSymbol(",") && !t[p].IsSymbol("(") && !t[p].Is("ADD"))
                    t.Insert(i++, new Token(T.Symbol, ","));
            }
            else if (t[i].Is("SELECT"))
            {
                Top(t, i);
            }
            else if (t[i].Type == T.Param)
            {
                t[i] = new Token(T.Word, param(t[i].Text));
            }
        }
        UnionOrderBy(t);
        var sb = new StringBuilder();
        foreach (var token in t) sb.Append(token.Text);
        return sb.ToString();
    }

    /// <summary>
    /// SELECT [DISTINCT] TOP n or TOP (n) becomes a LIMIT n at the end of that query's level.
    /// </summary>
    static void Top(List<Token> t, int select)
    {
        int i = Next(t, select + 1);
        if (At(t, i, "DISTINCT") || At(t, i, "ALL")) i = Next(t, i + 1);
        if (!At(t, i, "TOP")) return;
        int j = Next(t, i + 1), end;
        string count;
        if (AtSymbol(t, j, "("))
        {
            end = Close(t, j);
            count = string.Concat(t.GetRange(j + 1, end - j - 1)).Trim();
        }
        else
        {
            end = j;
            count = t[j].Text;
        }
        t.RemoveRange(i, end + 1 - i);
        t.Insert(i, new Token(T.Space, " "));
        int depth = 0, k = i;
        for (; k < t.Count; k++)
        {
            if (t[k].IsSymbol("(")) depth++;
            else if (t[k].IsSymbol(")") && --depth < 0) break;
            else if (depth == 0 && t[k].IsSymbol(";")) break;
        }
        t.Insert(k, new Token(T.Space, " LIMIT " + count + " "));
    }

    /// <summary>
    /// After a top-level UNION, PostgreSQL orders by the result's column names only, so the table
    /// prefixes of the final ORDER BY are dropped.
    /// </summary>
    static void UnionOrderBy(List<Token> t)
    {
        int depth = 0;
        bool union = false;
        for (int i = 0; i < t.Count; i++)
        {
            if (t[i].IsSymbol("(")) depth++;
            else if (t[i].IsSymbol(")")) depth--;
            else if (depth == 0 && t[i].IsSymbol(";")) union = false;
            else if (depth == 0 && t[i].Is("UNION")) union = true;
            else if (depth == 0 && union && t[i].Is("ORDER") && At(t, Next(t, i + 1), "BY"))
            {
                for (int k = Next(t, i + 1) + 1; k < t.Count && !t[k].IsSymbol(";"); k++)
                {
                    int dot = Next(t, k + 1);
                    if (t[k].Type == T.Word && AtSymbol(t, dot, ".") && Next(t, dot + 1) < t.Count && t[Next(t, dot + 1)].Type == T.Word)
                        t.RemoveRange(k, dot + 1 - k);
                }
            }
        }
    }
}
