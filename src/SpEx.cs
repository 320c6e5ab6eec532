/*
 * Describes named SQL Server objects (stored procedures, views and scalar functions), each with
 * the script that would create it, and asks the catalog whether an object of that name already
 * exists. Each IsThere builds a query against the matching system view and passes it, with
 * Program.DBI, to Program.DL.GetBoolean. An empty name returns false without any query. Constraint
 * only pairs a name with command text.
 */
namespace AlriRa
{
    public class StoreProcedure
    {
        internal string Name;
        internal string CreateCommandText;

        public StoreProcedure()
        {

        }

        public StoreProcedure(string name, string CommandText)
        {
            Name = name;
            CreateCommandText = CommandText;
        }
        public bool IsThere()
        {
            // An empty name short-circuits to false, so no catalog lookup runs.
            if (Name.Equals(string.Empty)) return false;
            // Single quotes in the name are doubled so the name stays one T-SQL string literal;
            // for example, O'Neil becomes O''Neil.
            return Program.DL.GetBoolean("SELECT CAST(1 AS BIT) VAR FROM SYS.procedures where name='" + Name.Replace("'", "''") + "'",false, Program.DBI) ;
        }
    }

    public class View
    {
        internal string Name { get; set; }
        internal string CreateCommandText { get; set; }

        public View()
        {

        }
        public View(string name,string commandText)
        {
            Name = name;
            CreateCommandText = commandText;
        }
        public bool IsThere()
        {
            if (Name.Equals(string.Empty)) return false;
            return Program.DL.GetBoolean("SELECT CAST(1 AS BIT) VAR FROM SYS.views where name='" + Name.Replace("'", "''") + "'", false, Program.DBI);
        }
    }
    public class ScalarFunction
    {
        internal string Name;
        internal string CreateCommandText;
        public ScalarFunction()
        {
        }

        public ScalarFunction(string name, string CommandText)
        {
            Name = name;
            CreateCommandText = CommandText;
        }

        public bool IsThere()
        {
            if (Name.Equals(string.Empty)) return false;
            // This lookup uses all_objects filtered by type_desc as well as name, rather than a
            // per-kind view like the other two classes.
            return Program.DL.GetBoolean("SELECT CAST(1 as bit) VAR FROM SYS.all_objects where type_desc='SQL_SCALAR_FUNCTION' AND name='" + Name.Replace("'", "''") + "'", false, Program.DBI);
        }

    }

    public class Constraint
    {
        public string Name { get; set; }

        public string CommandText { get; set; }

        public Constraint(string name, string commandText)
        {
            Name = name;
            CommandText = commandText;
        }
    }

}
