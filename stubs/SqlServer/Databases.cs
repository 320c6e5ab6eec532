/*
 * Stand-in for SQL Server: makes a PostgreSQL database for a catalog, gives it the dialect of
 * dialect.sql and runs the T-SQL scripts that fill it through the stand-in itself, batch by batch
 * (batches are split at lines that read GO).
 */
using System.Text.RegularExpressions;
using Npgsql;

namespace SqlServerStandIn;

static class Databases
{
    public static void Prepare(Settings settings, string name, string[] scripts)
    {
        using (var admin = new NpgsqlConnection(settings.ConnectionString("master")))
        {
            admin.Open();
            using var exists = new NpgsqlCommand("SELECT 1 FROM pg_database WHERE datname=$1", admin);
            exists.Parameters.AddWithValue(name.ToLowerInvariant());
            if (exists.ExecuteScalar() != null) return;
            using var create = new NpgsqlCommand("CREATE DATABASE \"" + name.ToLowerInvariant() + "\"", admin);
            create.ExecuteNonQuery();
        }
        using var engine = new Engine(settings, name);
        engine.Run(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "dialect.sql")), new List<Engine.Parameter>());
        foreach (string script in scripts)
            foreach (string batch in Regex.Split(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, script)), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                if (batch.Trim() != "") engine.Execute(batch, new List<Engine.Parameter>());
    }

    public static List<Engine.Result> CreateOrDrop(Engine engine, bool create, string name)
    {
        if (create) Prepare(engine.Settings, name, engine.Settings.NewDatabase);
        else engine.Run("DROP DATABASE IF EXISTS \"" + name.ToLowerInvariant() + "\" WITH (FORCE)", new List<Engine.Parameter>());
        return new List<Engine.Result> { new Engine.Result() };
    }
}
