/*
 * Runs the data-layer calls on Program.DL against the database that the ErpDatabase class fixture
 * creates and fills with sample data. Each test passes that database explicitly, and the
 * constructor also points the static Program.DBI at it. Shared state is left in the database
 * between tests, so each test writes under IDs that no other test uses. The tests cover the scalar
 * readers and their fallbacks, TableFill, statement lists run as one unit, typed parameters,
 * sequences, column and list readers, the user list and error logging.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NLog;
using Xunit;

namespace AlriRa.Tests
{
    public class DataLayerTests : IClassFixture<ErpDatabase>
    {
        readonly DataBaseInfo db;
        /// <summary>
        /// xUnit builds a new instance for every test, so Program.DBI is reset before each one even
        /// if another class moved it.
        /// </summary>
        public DataLayerTests(ErpDatabase erp) { db = erp.Info; Program.DBI = db; }

        [Fact]
        public void ScalarReaders_GiveTheValueOrTheFallback()
        {
            // In the sample data the highest LOKASYON ID is 2. The same fallback of -1 comes back
            // both when no row matches and when the query fails.
            Assert.Equal(2, Program.DL.GetInt64("SELECT TOP 1 ID FROM LOKASYON ORDER BY ID DESC", -1, db));
            Assert.Equal(-1, Program.DL.GetInt64("SELECT TOP 1 ID FROM LOKASYON WHERE ID=99", -1, db));
            Assert.Equal(-1, Program.DL.GetInt64("SELECT TOP 1 ID FROM YOK_BOYLE_TABLO", -1, db));
            // After a failure, ErrorMessage holds the last error. The check is case-sensitive and
            // expects the table name in lower case.
            Assert.Contains("yok_boyle_tablo", Program.DL.ErrorMessage().Message);
            Assert.Equal("Şube", Program.DL.GetString("SELECT AD FROM LOKASYON WHERE ID=2", "-", db));
            Assert.Equal("-", Program.DL.GetString("SELECT AD FROM LOKASYON WHERE ID=99", "-", db));
            // GetBoolean reads the first column of the first row and returns the fallback false
            // when the WHERE matches no row, as for ID 5.
            Assert.True(Program.DL.GetBoolean("SELECT CAST(1 AS BIT) VAR FROM CARI WHERE AKTIF=1 AND ID=1", false, db));
            Assert.False(Program.DL.GetBoolean("SELECT CAST(1 AS BIT) VAR FROM CARI WHERE AKTIF=1 AND ID=5", false, db));
        }

        [Fact]
        public void TableFill_RefillsTheSameTableKeepingItsName()
        {
            DataTable dt = new DataTable("LISTE");
            DataTable same = dt;
            // dt is passed by ref, yet the asserts below show the same instance is kept, so
            // holders of the old reference see the refill.
            Program.DL.TableFill(ref dt, "SELECT ID,AD FROM LOKASYON ORDER BY ID", db);
            // ID comes back as a long (1L), so callers must not cast it to int.
            Assert.Equal(new object[] { 1L, "Merkez" }, dt.Rows[0].ItemArray);
            // The second fill replaces both the columns and the rows, but the table keeps the name
            // "LISTE".
            Program.DL.TableFill(ref dt, "SELECT ID,AD,LOKASYON FROM PC_AD WHERE ID=12", db);
            Assert.Same(same, dt);
            Assert.Equal("LISTE", dt.TableName);
            Assert.Equal(new[] { "ID", "AD", "LOKASYON" }, dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray());
            Assert.Equal("KASA-2", dt.Rows.Cast<DataRow>().Single()["AD"]);
            // A failing query leaves the table empty rather than keeping the previous rows.
            Program.DL.TableFill(ref dt, "SELECT NOPE FROM PC_AD", db);
            Assert.Equal(0, dt.Rows.Count);
        }

        [Fact]
        public void ExeCuteList_RollsBackAllWhenOneFails()
        {
            // The second insert reuses key 50 and fails. The list returns false, and the count
            // below shows the first insert was undone too.
            Assert.False(Program.DL.ExeCute(new List<string> {
                "INSERT INTO PROJE (ID,AD) VALUES (50,N'Geçici')",
                "INSERT INTO PROJE (ID,AD) VALUES (50,N'İkinci')" }, db));
            Assert.Equal(0, Program.DL.GetInt64("SELECT COUNT(*) FROM PROJE WHERE ID=50", -1, db));
            // The statements run in list order inside one unit, so the UPDATE sees the row that
            // the INSERT just wrote.
            Assert.True(Program.DL.ExeCute(new List<string> {
                "INSERT INTO PROJE (ID,AD) VALUES (51,N'Bir')",
                "UPDATE PROJE SET AD=N'İki' WHERE ID=51" }, db));
            Assert.Equal("İki", Program.DL.GetString("SELECT AD FROM PROJE WHERE ID=51", "", db));
        }

        [Fact]
        public void ParameterisedExeCute_StoresTypedValues_AndGetStringReaderReadsTheRow()
        {
            // 18 characters times 400 gives 7200, above the 4000-character nvarchar limit, so the
            // whole non-ASCII text must pass through the ntext parameter.
            string layout = string.Concat(Enumerable.Repeat("Kasa İcmal ğüşöçı ", 400));
            // Values arrive as strings and are converted by the type name: "70" to bigint, "True"
            // to bit, the date text to datetime. A null value is stored as DBNull.
            var p = new List<DataBaseParametre> {
                new DataBaseParametre("@ID", "bigint", "70"),
                new DataBaseParametre("@FORM", "nvarchar", "FKasaHesap", 50),
                new DataBaseParametre("@VARSAYILANMI", "bit", "True"),
                new DataBaseParametre("@TARIH", "datetime", "2026-12-14 22:00:00"),
                new DataBaseParametre("@DOSYA", "ntext", layout),
                new DataBaseParametre("@DIZAYN_AD", "nvarchar(max)", null) };
            Assert.True(Program.DL.ExeCute("INSERT INTO RAPOR_BELGE (ID,FORM,VARSAYILANMI,DOSYA,DIZAYN_AD,LOKASYON) VALUES (@ID,@FORM,@VARSAYILANMI,@DOSYA,@DIZAYN_AD,(SELECT COUNT(*) FROM FIS_POS WHERE Z_TARIHI=@TARIH))", p, db),
                Program.DL.ErrorMessage()?.Message);
            // GetStringReader returns the first row keyed by column name, with typed values. It
            // returns an empty collection when no row matches.
            var row = Program.DL.GetStringReader("SELECT TOP 1 * FROM RAPOR_BELGE WHERE ID=70", db);
            Assert.Equal("FKasaHesap", row["FORM"]);
            Assert.Equal(true, row["VARSAYILANMI"]);
            Assert.Equal(layout, row["DOSYA"]);
            Assert.Equal(System.DBNull.Value, row["DIZAYN_AD"]);
            // LOKASYON receives the subquery's count of FIS_POS rows whose Z_TARIHI equals @TARIH,
            // which is 7 in the sample data.
            Assert.Equal(7L, row["LOKASYON"]);
            Assert.Empty(Program.DL.GetStringReader("SELECT * FROM RAPOR_BELGE WHERE ID=71", db));
        }

        [Fact]
        public void GetSequences_HandsOutNewIdsBeforeTheRowsAreWritten()
        {
            // Two calls without an insert between them must still give different values, so
            // issuing a number reserves it.
            long a = Program.DL.GetSequences("FINANS_DETAY", db), b = Program.DL.GetSequences("FINANS_DETAY", db);
            Assert.True(a > 6203);
            Assert.NotEqual(a, b);
            // The row is written 100 above b. Worked example: b = 6210, the row is 6310, and the
            // next value must be 6311, so sequences follow the table's highest ID.
            Assert.True(Program.DL.ExeCute("INSERT INTO FINANS_DETAY (ID) VALUES (" + (b + 100) + ")", db));
            Assert.Equal(b + 101, Program.DL.GetSequences("FINANS_DETAY", db));
        }

        [Fact]
        public void ColumnAndListReaders()
        {
            // Column names come from the result shape even when WHERE 1=0 returns no rows. A bad
            // column makes GetColumnList return the fallback "--".
            Assert.Equal("ID,AD", Program.DL.GetColumnList("SELECT ID,AD FROM LOKASYON WHERE 1=0", "--", db));
            Assert.Equal("--", Program.DL.GetColumnList("SELECT ID,YOK FROM LOKASYON WHERE 1=0", "--", db));
            // GetList collects the first column of every row in query order; LOKASYON has three
            // columns.
            Assert.Equal(new object[] { "ID", "AD", "KASA_AD" }, Program.DL.GetList("SELECT UPPER(name) FROM sys.all_columns WHERE object_id=(SELECT object_id FROM sys.tables WHERE name='LOKASYON') ORDER BY column_id", db).ToArray());
        }

        [Fact]
        public void Basic_ErpUsersAreTheActiveStaffAfterThePlaceholder()
        {
            // Index 0 is a placeholder with Id -1 and a leading space in its name. The rest are
            // active staff, sorted here by Id because their order is not asserted.
            var users = Basic.GetErpUsers(db);
            Assert.Equal(" Kullanıcı Seçiniz", users[0].Name);
            Assert.Equal(-1, users[0].Id);
            Assert.Equal(new[] { "Ayşe Yılmaz:1234", "Mehmet Demir:5678" }, users.Skip(1).OrderBy(u => u.Id).Select(u => u.Name + ":" + u.Password).ToArray());
        }

        [Fact]
        public void FailedSql_IsLoggedThroughCommander()
        {
            Program.DL.ExeCute("UPDATE KAYIP_TABLO SET X=1", db);
            // Flush forces NLog's buffered targets to write before the file is read.
            LogManager.Flush();
            string log = Path.Combine(Application.StartupPath, "AlriRa.log");
            // FileShare.ReadWrite lets the file open while the logger may still hold it for
            // writing.
            using (var reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                Assert.Contains("kayip_tablo", reader.ReadToEnd());
        }
    }
}
