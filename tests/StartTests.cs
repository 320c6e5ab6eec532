/*
 * Checks what a login does to a database: the program's tables, listing procedure and split
 * function are created once and rebuilt when damaged, parameters, rates, locations and tills are
 * read into Basic's static fields, and the listing procedure totals and filters the sample Z
 * reports. The constructor only points Program.DBI at the shared fixture database, so each test
 * logs in itself. One test builds a fresh ErpDatabase so it starts before any program object
 * exists.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xunit;

namespace AlriRa.Tests
{
    /// <summary>The database check and the parameters after a login.</summary>
    public class StartTests : IClassFixture<ErpDatabase>
    {
        readonly DataBaseInfo db;
        public StartTests(ErpDatabase erp) { db = erp.Info; Program.DBI = db; }

        /// <summary>
        /// Passes -1 to GetInt64, and the fresh-database test expects -1 from a query that finds no
        /// table.
        /// </summary>
        long Count(string sql) => Program.DL.GetInt64(sql, -1, db);

        [Fact]
        public void DataBaseChecked_CreatesTheProgramsObjectsOnce()
        {
            using (var fresh = new ErpDatabase()) DataBaseChecked(fresh.Info);
        }

        void DataBaseChecked(DataBaseInfo db)
        {
            // This local Count hides the class's own Count, so these queries go to the fresh
            // database passed in and not to the fixture.
            long Count(string sql) => Program.DL.GetInt64(sql, -1, db);
            Assert.Equal(-1, Count("SELECT TOP 1 object_id FROM sys.tables WHERE name='KASA_ICMAL'"));
            // Login on an empty catalog creates the table, the procedure, the function and three
            // default parameter rows.
            Session.Login(db, 1);
            Assert.True(Count("SELECT TOP 1 object_id FROM sys.tables WHERE name='KASA_ICMAL'") > 0);
            Assert.True(Count("SELECT TOP 1 object_id FROM Sys.procedures WHERE Name='RAP_KASA_ICMAL_LISTESI'") > 0);
            Assert.True(Count("SELECT object_Id FROM SYS.all_objects where type_desc Like '%FUNCTION' AND name='fn_Split_nvarchar'") > 0);
            // The split function drops the empty pieces between and after the commas and keeps the
            // inner space in "b c".
            Assert.Equal(new object[] { "a", "b c" }, Program.DL.GetList("SELECT deger FROM dbo.fn_Split_nvarchar('a,,b c,', ',')", db).ToArray());
            Assert.Equal(3, Count("SELECT COUNT(*) FROM KASA_ICMAL_PARAMS"));

            new DataObje().DataBaseChecked(true);
            // A second check with true leaves the count at 3, so the default rows are not added
            // twice.
            Assert.Equal(3, Count("SELECT COUNT(*) FROM KASA_ICMAL_PARAMS"));
            Assert.True(Program.DL.ExeCute("INSERT INTO KASA_ICMAL_PARAMS (OBJE,SINIFI,AD,DEGER_TIPI) VALUES (0,'Genel','Yeni','int')", db));
            // A row inserted without an ID gets 100, above the default rows 10, 20 and 30.
            Assert.Equal(100, Count("SELECT MAX(ID) FROM KASA_ICMAL_PARAMS"));

            Assert.True(Program.DL.ExeCute("ALTER TABLE KASA_ICMAL DROP COLUMN HESAP_TARIHI", db));
            new DataObje().DataBaseChecked();
            // After the column is dropped, a plain DataBaseChecked adds it back, so a SELECT
            // naming HESAP_TARIHI works again.
            Assert.Equal("ID,LOKASYON", Program.DL.GetColumnList("SELECT ID,LOKASYON,HESAP_TARIHI FROM KASA_ICMAL WHERE 1=0", "--", db).Substring(0, 11));

            // A missing default row is written again, and one that is there is left alone.
            var param = Session.Field<List<Table>>(new DataObje(), "TableList").Single(t => t.TableName == "KASA_ICMAL_PARAMS");
            Assert.True(Program.DL.ExeCute("DELETE FROM KASA_ICMAL_PARAMS WHERE ID=30", db));
            param.CreateFirstRecord();
            Assert.Equal("", param.Error);
            // Row 30 comes back with its own ID, and the added row 100 is kept.
            Assert.Equal(new object[] { 10L, 20L, 30L, 100L }, Program.DL.GetList("SELECT ID FROM KASA_ICMAL_PARAMS ORDER BY ID", db).ToArray());

            // A database without projects or staff still reads its parameters.
            Assert.True(Program.DL.ExeCute(new List<string> { "DELETE FROM PROJE", "DELETE FROM PERSONEL" }, db));
            Basic.ReadParameter();
            Assert.Equal(0, Basic.ErpProjeId);
            // ErpProjeId falls to 0 with no projects, while KasaFazlasiNereye still reads 75995.
            Assert.Equal(75995, Basic.KasaFazlasiNereye);
        }

        [Fact]
        public void ReadParameter_LoadsListsRatesParametersAndTheUnregisteredFirm()
        {
            Session.Login(db, 1);
            Assert.True(FKasaIcmal.SifreTumLokasyonlardaKullanilirMi);
            Assert.Equal("TRY", Basic.AnaParaBirimi);
            Assert.Equal(new[] { "USD:30", "EUR:33" }, Basic.kurlar.Select(k => k.ad + ":" + k.Kur.ToString("0")).ToArray());
            Assert.Equal(new[] { "Merkez", "Şube" }, Basic.lokasyonlar.Select(l => l.ad).ToArray());
            Assert.Equal(new long[] { 101, 102, 109 }, Basic.kasalar.Select(k => k.id).OrderBy(i => i).ToArray());
            Assert.Equal(75995, Basic.KasaFazlasiNereye);
            Assert.Equal(0, Basic.KasaFarkNereye);
            Assert.True(Basic.VirmanTarihiIslemTarihi);
            Assert.Equal(1, Basic.ErpProjeId);
            Assert.False(Basic.Lic);
            // With Lic false, the firm name gets the second line Kayıtsız.
            Assert.Equal("Örnek Mağazacılık A.Ş.\r\nKayıtsız", Basic.firmaAdı);

            // A second login recomputes the static fields for user 2, who sees only till 102.
            Session.Login(db, 2);
            Assert.False(FKasaIcmal.SifreTumLokasyonlardaKullanilirMi);
            Assert.Equal(new long[] { 102 }, Basic.kasalar.Select(k => k.id).ToArray());
        }

        [Fact]
        public void ListingProcedure_SumsTheSampleZReportsAndFilters()
        {
            Session.Login(db, 1);
            // Callers append extra named parameters after the fixed date range, each starting with
            // a comma.
            DataTable Run(string args)
            {
                var dt = new DataTable();
                Program.DL.TableFill(ref dt, "EXEC RAP_KASA_ICMAL_LISTESI @BASTARIH='2026-12-14', @BITTARIH='2026-12-15'" + args, db);
                return dt;
            }
            var all = Run("");
            Assert.Equal(2, all.Rows.Count);
            var z1 = all.Select("Z_NO=1").Single();
            Assert.Equal(new object[] { "Merkez", "KASA-1", "Ayşe Yılmaz", "Yeni", 4L },
                new[] { z1["LOKASYON"], z1["PC_AD"], z1["PERSONEL"], z1["DURUM"], z1["FIS_SAYISI"] });
            // The totals agree: 1650 sales minus 100 returns is 1550 net, and 700 cash plus 600
            // card plus 250 account is 1550 collected.
            Assert.Equal(new[] { 1550m, 1650m, 100m, 700m, 600m, 250m, 1550m, 0m },
                new[] { "NET_SATIS_TUTAR", "SATIS_TUTAR", "IADE_TUTAR", "NAKIT", "KREDI_KARTI", "TAHSILAT_CARISI", "TAHSILAT", "ACIK_HESAP" }.Select(c => (decimal)z1[c]).ToArray());
            var z7 = all.Select("Z_NO=7").Single();
            // For Z 7, 650 cash plus 180 card gives the 830 net sales.
            Assert.Equal(new[] { 830m, 650m, 180m }, new[] { "NET_SATIS_TUTAR", "NAKIT", "KREDI_KARTI" }.Select(c => (decimal)z7[c]).ToArray());

            Assert.Equal(new object[] { 7 }, Run(", @Lokasyon='2'").Rows.Cast<DataRow>().Select(r => r["Z_NO"]).ToArray());
            // The comma-separated PC list '11,99' leaves only Z 1.
            Assert.Equal(new object[] { 1 }, Run(", @Pcler='11,99'").Rows.Cast<DataRow>().Select(r => r["Z_NO"]).ToArray());
            Assert.Empty(Run(", @Alindi=1").Rows.Cast<DataRow>());
            Assert.True(Program.DL.ExeCute("INSERT INTO KASA_ICMAL (ID,LOKASYON,PC_AD,PERSONEL,TARIH,Z_NO,DURUM,ALINDI) VALUES (1,1,11,1,'2026-12-14 22:00:00',1,'Kapandı',1)", db));
            var closed = Run(", @Alindi=1");
            Assert.Equal("Kapandı", closed.Rows.Cast<DataRow>().Single()["DURUM"]);
            // Once Z 1 has a KASA_ICMAL row with ALINDI=1, @Alindi=1 returns it with that row's
            // DURUM, and @Alindi=0 leaves only Z 7.
            Assert.Equal(new object[] { 7 }, Run(", @Alindi=0").Rows.Cast<DataRow>().Select(r => r["Z_NO"]).ToArray());
            // Empties KASA_ICMAL so other tests on the shared fixture start without the inserted
            // row.
            Program.DL.ExeCute("DELETE FROM KASA_ICMAL", db);
        }
    }
}
