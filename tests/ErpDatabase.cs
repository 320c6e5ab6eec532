using System;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace AlriRa.Tests
{
    /// <summary>
    /// A new ERP database (schema and sample data) on the SQL Server stand-in for one test class;
    /// Program.DBI points at it while the class runs.
    /// </summary>
    public class ErpDatabase : IDisposable
    {
        public readonly string Name = "T" + Guid.NewGuid().ToString("N").Substring(0, 10);
        public readonly DataBaseInfo Info;
        readonly DataBaseInfo master;

        public static string ConnectionString(string catalog)
        {
            var doc = new XmlDocument();
            doc.Load(Path.Combine(Application.StartupPath, "standin.config"));
            var b = new SqlConnectionStringBuilder(doc.SelectSingleNode("*/connectionStrings/add").Attributes["connectionString"].Value);
            b.InitialCatalog = catalog;
            return b.ConnectionString;
        }

        public ErpDatabase()
        {
            master = new DataBaseInfo("master", ConnectionString("master"));
            Assert.True(Program.DL.ExeCute("CREATE DATABASE " + Name, master), Program.DL.ErrorMessage()?.Message);
            Info = new DataBaseInfo(Name, ConnectionString(Name));
            Program.DBI = Info;
        }

        public void Dispose()
        {
            SqlConnection.ClearAllPools();
            Program.DL.ExeCute("DROP DATABASE " + Name, master);
        }
    }
}
