/*
 * Stand-in for SQL Server (which cannot run here): listens on 127.0.0.1 at the port of its
 * settings and serves each client with a TdsSession on its own PostgreSQL connection. At start it
 * prepares the databases that its settings name.
 */
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using SqlServerStandIn;

var settings = JsonSerializer.Deserialize<Settings>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "settings.json")));
if (args.Length > 0) settings.Postgres = args[0];
foreach (var db in settings.Databases) Databases.Prepare(settings, db.Key, db.Value);
var listener = new TcpListener(IPAddress.Loopback, settings.Port);
listener.Start();
Console.WriteLine("SQL Server stand-in listening on 127.0.0.1," + settings.Port);
while (true)
{
    var client = listener.AcceptTcpClient();
    client.NoDelay = true;
    new Thread(() =>
    {
        using (client) new TdsSession(client.GetStream(), settings).Run();
    }) { IsBackground = true }.Start();
}

namespace SqlServerStandIn
{
    sealed class Settings
    {
        public int Port { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        /// <summary>The PostgreSQL server, without a database.</summary>
        public string Postgres { get; set; }
        /// <summary>The databases to prepare at start, each with the T-SQL scripts that fill a new one.</summary>
        public Dictionary<string, string[]> Databases { get; set; }
        /// <summary>The T-SQL scripts that fill a database made with CREATE DATABASE.</summary>
        public string[] NewDatabase { get; set; }

        /// <summary>SQL Server's master maps to PostgreSQL's postgres database.</summary>
        public string ConnectionString(string database)
        {
            string name = database.Equals("master", StringComparison.OrdinalIgnoreCase) ? "postgres" : database.ToLowerInvariant();
            return Postgres + ";Database=" + name + ";Pooling=false";
        }
    }
}
