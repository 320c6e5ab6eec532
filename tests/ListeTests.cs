/*
 * Covers the Z list in the main window: which Z reports a day shows, how a user restricted to one
 * location sees only that location, the messages for a Z whose staff member or till cannot be
 * resolved, and the update script that runs at startup when the INI file asks for it. Tests that
 * log in as user 2 log back in as user 1 at the end.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace AlriRa.Tests
{
    /// <summary>The listing in the main window and the update script.</summary>
    public class ListeTests : IClassFixture<ErpDatabase>
    {
        readonly DataBaseInfo db;
        public ListeTests(ErpDatabase erp) { db = erp.Info; Session.Login(db, 1); }

        /// <summary>
        /// The grid is bound to a DataView. This returns the DataTable behind it, rows and columns
        /// included, whatever the grid shows.
        /// </summary>
        static DataTable Bound(FKasaIcmal f) => ((DataView)Session.Find<DataGridView>(f, "GRDList").DataSource).Table;

        [Fact]
        public void Listele_FillsTheGridWithTheDaysZReports()
        {
            Session.Login(db, 1);
            using (var f = Session.Main(new DateTime(2026, 12, 14)))
            {
                var grid = Session.Find<DataGridView>(f, "GRDList");
                // The day holds Z 1 and Z 7. They are sorted because the grid order is not
                // asserted.
                Assert.Equal(new object[] { 1, 7 }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["ZNO"].Value).OrderBy(z => z).ToArray());
                Assert.False(grid.Columns["ICMAL"].Visible);

                Session.Find<DateTimePicker>(f, "Dt1").Value = new DateTime(2026, 12, 15);
                Session.Find<DateTimePicker>(f, "Dt2").Value = new DateTime(2026, 12, 15);
                // The next day lists only Z 0.
                Session.Find<Button>(f, "btListele").PerformClick();
                Assert.Equal(new object[] { 0 }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["ZNO"].Value).ToArray());
                // Double-clicking Z 0 reports that the Z has to be taken first. The tab control
                // keeps only its single page, so no Z tab opens.
                var messages = Session.Modal(() => Session.DoubleClick(grid, 0));
                Assert.Equal(new[] { "Z Raporu Alınması gerekir." }, messages);
                Assert.Single(Session.Find<TabControl>(f, "tabC").TabPages);
            }
        }

        [Fact]
        public void AZOfUnknownStaffOrTill_IsToldAndOpensNoTab()
        {
            // Adds Z 8 and Z 9 at location 2. Z 8's receipt names staff 5, whom the window cannot
            // find. Z 9's cash posting goes to till 199, which has a name row, so the message can
            // quote that name.
            Assert.True(Program.DL.ExeCute(new System.Collections.Generic.List<string> {
                "INSERT INTO FIS (ID,FIS_TARIHI,FIS_TURU,GENELTOPLAM,LOKASYON,CARI,CARI_PERSONEL) VALUES (3001,'2026-12-13 10:00:00',11,10,2,4,5),(3002,'2026-12-13 11:00:00',11,20,2,4,2)",
                "INSERT INTO FIS_POS (FIS,Z_NO,Z_TARIHI,KASA_Z,PC_ID,POS_SIPARIS_TIPI) VALUES (3001,8,'2026-12-13 20:00:00',8,12,1),(3002,9,'2026-12-13 21:00:00',9,12,1)",
                "INSERT INTO FINANS_DETAY (ID,FINANS,FINANS_ISLEM_TURU,DOVIZ_AD,KUR,KART_BORCLU,KART_ALACAKLI,TUTAR,FIS) VALUES (7002,0,1,1,1,199,4,20,3002)",
                "INSERT INTO KASA_AD (ID,AD) VALUES (199,N'Tanımsız Kasa')" }, db));
            // User 2 is the user restricted to location 2, where these Z reports were added.
            Session.Login(db, 2);
            using (var f = Session.Main(new DateTime(2026, 12, 13)))
            {
                var grid = Session.Find<DataGridView>(f, "GRDList");
                // Finds a grid row index by its Z number, since row order is not fixed.
                int Row(int z) => grid.Rows.Cast<DataGridViewRow>().First(r => r.Cells["ZNO"].Value.Equals(z)).Index;
                Assert.Equal(new[] { "Personel bulunamadı (5)" }, Session.Modal(() => Session.DoubleClick(grid, Row(8))));
                var kasa = Session.Modal(() => Session.DoubleClick(grid, Row(9)));
                Assert.StartsWith("Kasa tanımı bulunamadı.", kasa.Single());
                Assert.Contains("Kasa Adı: Tanımsız Kasa", kasa.Single());
                Assert.Single(Session.Find<TabControl>(f, "tabC").TabPages);
            }
            Session.Login(db, 1);
        }

        [Fact]
        public void RestrictedUser_ListsOnlyTheirLocation()
        {
            Session.Login(db, 2);
            using (var f = Session.Main(new DateTime(2026, 12, 14)))
            {
                // The location list offers only the user's own location.
                Assert.Equal(new[] { "Şube" }, Session.Find<ComboBox>(f, "cmbListeLokasyon").Items.Cast<object>().Select(o => o.ToString()).ToArray());
                // Only Z 7 belongs to that location.
                Assert.Equal(new object[] { 7 }, Bound(f).Rows.Cast<DataRow>().Select(r => r["Z_NO"]).ToArray());
            }
            Session.Login(db, 1);
        }

        [Fact]
        public void UpdateScript_RunsAtStartWhenTheIniAsks_AndAddsTheGrandTotal()
        {
            // The unrelated key must survive the rewrite, and the flag must be turned back to 0.
            File.WriteAllText(Session.IniPath, "Baska=1\r\nAcilistaVeritabaniGuncellensin=1\r\n");
            using (var f = new FKasaIcmal())
            {
                // Showing the window runs the script once and reports it.
                var messages = Session.Modal(() => f.Show());
                Assert.Equal(new[] { "Veritabanı güncellendi." }, messages);
                Assert.Equal(new[] { "Baska=1", "AcilistaVeritabaniGuncellensin=0" }, File.ReadAllLines(Session.IniPath));
            }
            using (var f = Session.Main(new DateTime(2026, 12, 14)))
            {
                var rows = Bound(f).DefaultView.Cast<DataRowView>().ToList();
                // Two Z rows plus the GENEL_TOPLAM row, which comes last.
                Assert.Equal(3, rows.Count);
                var total = rows.Last();
                Assert.Equal("GENEL_TOPLAM", total["SATIR_TURU"]);
                Assert.Equal(2380m, total["NET_SATIS_TUTAR"]);
                Assert.Equal(1350m, total["NAKIT"]);
                // FIS_SAYISI is converted before comparing, so its column type does not matter.
                Assert.Equal(7m, Convert.ToDecimal(total["FIS_SAYISI"]));
                var grid = Session.Find<DataGridView>(f, "GRDList");
                // Double-clicking the total row opens no Z tab.
                Session.DoubleClick(grid, 2);
                Assert.Single(Session.Find<TabControl>(f, "tabC").TabPages);
            }
        }
    }
}
