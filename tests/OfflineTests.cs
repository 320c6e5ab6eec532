/*
 * Checks code that needs no database. DataBaseInfo parses and builds connection strings. Table
 * validates added columns and generates the create, update and lookup SQL text.
 * Erp.Extensions.ToDataSet splits an object into one table of scalar properties and one table for
 * each list. ErpConfig reads the connection list from the startup folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AlriRa.App;
using Xunit;

namespace AlriRa.Tests
{
    public class OfflineTests
    {
        [Fact]
        public void DataBaseInfo_ParsesAndBuildsConnectionStrings()
        {
            // Each getter reads one key, and ToString joins host and catalog with a backslash.
            var dbi = new DataBaseInfo("Erp", "Data Source=srv,1433;Initial Catalog=ERP12;User ID=sa;Password=gizli;Integrated Security=True");
            Assert.Equal("srv,1433", dbi.HostName());
            Assert.Equal("ERP12", dbi.DatabaseCatalog());
            Assert.Equal("sa", dbi.UserId());
            Assert.Equal("gizli", dbi.Password());
            Assert.True(dbi.IntegratedSecurity);
            Assert.Equal(@"srv,1433\ERP12", dbi.ToString());

            var built = new DataBaseInfo("m", "srv", "sa", "gizli", "master");
            var back = new DataBaseInfo("m", built.ConnectionString());
            Assert.Equal("srv", back.HostName());
            Assert.Equal("master", back.DatabaseCatalog());
            Assert.Equal("sa", back.UserId());
            Assert.Equal("gizli", back.Password());

            // A whitespace-only string parses to an empty host instead of failing.
            var empty = new DataBaseInfo("e", " ");
            Assert.Equal("", empty.HostName());

            // A password containing "=" and ";" survives the round trip, so the built string must
            // quote it.
            var quoted = new DataBaseInfo("q", new DataBaseInfo("q", "srv", "sa", "a=b;c", "master").ConnectionString());
            Assert.Equal("a=b;c", quoted.Password());
            Assert.Equal("master", quoted.DatabaseCatalog());
            // After ConnectionStringChange the string is read again, and IntegratedSecurity turns
            // false because the key is gone.
            dbi.ConnectionStringChange("Data Source=srv;User ID=sa;Password=gizli");
            Assert.False(dbi.IntegratedSecurity);
        }

        [Fact]
        public void Table_UpdateAndLookupTextsKeyOnTheIdentityColumn()
        {
            var t = new Table("T");
            // The key column goes into the WHERE of the update and into the SELECT of the lookup.
            // Only non-key columns are set or matched.
            t.ColumnsAdd("ID", "bigint", " Not Null Identity(100,1)", true);
            t.ColumnsAdd("AD", "nvarchar(50)", "", false);
            Assert.Equal("Update T Set AD=@AD Where ID=@ID", t.GetUpdateCommandText());
            Assert.Equal("SELECT Top(1) ID From T where 1=1  And AD=@AD", t.GetFirstColumnValueCommandText());
        }

        [Fact]
        public void Table_ColumnsAddRejectsDuplicatesSecondKeyAndUnknownTypes()
        {
            var t = new Table("T");
            t.ColumnsAdd("ID", "bigint", " not null ", true);
            // " id " collides with ID, so names are compared trimmed and ignoring case.
            t.ColumnsAdd(" id ", "int", "", false);
            // Rejected columns only set Error; the final column list shows they are never added.
            Assert.Equal("Bu Alan Zaten Var;", t.Error);
            t.ColumnsAdd("ID2", "bigint", "", true);
            Assert.Equal("Tabloda Bir Tane Primary Key Olabilir", t.Error);
            // varchar(10) is not an accepted type.
            t.ColumnsAdd("X", "varchar(10)", "", false);
            Assert.Equal("Alan Tipi Geçersiz.. [varchar(10)]", t.Error);
            t.ColumnsAdd("AD", "nvarchar(50)", "", false);
            Assert.Equal(new[] { "ID", "AD" }, t.Columns.Select(c => c.Name).ToArray());
            Assert.Equal("ID", t.PKeyColumn.Name);
        }

        [Fact]
        public void Table_CreateCommandTextWithAndWithoutKey()
        {
            var t = new Table("T");
            t.ColumnsAdd("ID", "bigint", " not null ", true);
            t.ColumnsAdd("AD", "nvarchar(50)", "", false);
            string sql = t.CreateCommandText();
            Assert.StartsWith("CREATE TABLE T(", sql);
            Assert.Contains(",AD nvarchar(50) ", sql);
            Assert.Contains("CONSTRAINT [PK_T] PRIMARY KEY CLUSTERED", sql);
            Assert.Contains("([ID] ASC)", sql);
            // Line endings are normalised to CRLF before the end is compared.
            Assert.EndsWith(") ON [PRIMARY]\r\n", sql.Replace("\r\n", "\n").Replace("\n", "\r\n"));

            var n = new Table("N");
            n.ColumnsAdd("A", "int", "", false);
            // Without a key the text ends at the column list, with no constraint.
            Assert.EndsWith(")", n.CreateCommandText());
            Assert.DoesNotContain("CONSTRAINT", n.CreateCommandText());
        }

        [Fact]
        public void ToDataSet_GivesScalarTableAndOneTablePerList()
        {
            var k = new kIcmal
            {
                ZNo = 7,
                LokasyonAd = "Merkez",
                Satislar = new List<icmalItem> { new icmalItem { id = 1, name = "Satislar", value = 150m }, new icmalItem { id = 2, name = "İade", value = -10m } },
                NakitTlGirisList = new List<girisItem> { new girisItem { id = 1, name = "200 TL", deger = 200, miktar = 2, tutar = 400 } },
            };
            // Scalar properties go into the single-row table kIcmal. Each list property becomes
            // its own table named after it, even when empty, as GirisNakit is.
            var ds = Erp.Extensions.ToDataSet(k);
            var main = ds.Tables["kIcmal"];
            Assert.Equal(1, main.Rows.Count);
            Assert.Equal(7, main.Rows[0]["ZNo"]);
            Assert.Equal("Merkez", main.Rows[0]["LokasyonAd"]);
            Assert.False(main.Columns.Contains("Satislar"));
            Assert.Equal(2, ds.Tables["Satislar"].Rows.Count);
            Assert.Equal(-10m, ds.Tables["Satislar"].Rows[1]["value"]);
            Assert.Equal(400m, ds.Tables["NakitTlGirisList"].Rows[0]["tutar"]);
            Assert.Equal(0, ds.Tables["GirisNakit"].Rows.Count);
        }

        [Fact]
        public void ErpConfig_ReadsConnectionsFromStartupFolder()
        {
            string path = Path.Combine(Application.StartupPath, "erp12.exe.config");
            // Two entries are written, and the list keeps their file order.
            File.WriteAllText(path, "<configuration><connectionStrings>"
                + "<add name=\"A\" connectionString=\"Data Source=h1;Initial Catalog=c1\" />"
                + "<add name=\"B\" connectionString=\"Data Source=h2;Initial Catalog=c2\" />"
                + "</connectionStrings></configuration>");
            try
            {
                var list = ErpConfig.Instance().ErpConnectionStrings();
                Assert.Equal(new[] { "A", "B" }, list.Select(d => d.Name).ToArray());
                Assert.Equal("Data Source=h2;Initial Catalog=c2", list[1].ConnectionString);
                // Refreshing deletes the config file, as the next assert checks.
                ErpConfig.Instance().RefreshConfigFile();
                Assert.False(File.Exists(path));
            }
            finally
            {
                // Removes the file if an assert failed before the refresh.
                if (File.Exists(path)) File.Delete(path);
            }
        }
    }
}
