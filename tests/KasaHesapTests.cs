/*
 * Drives the main window FKasaIcmal and the Z window FKasaHesap through the Session helpers, on
 * the sample data of one listing day. The tests read the kIcmal instance held by the open Z and
 * check its figures. They cover how typed counts move the differences, what closing a Z posts, and
 * what each print-menu action produces. Tests that change shared data either undo it in a finally
 * block or work on a database of their own.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using AlriRa.App;
using Xunit;

namespace AlriRa.Tests
{
    /// <summary>One Z in its tab, the count, the closing and the print menu.</summary>
    public class KasaHesapTests : IClassFixture<ErpDatabase>
    {
        readonly DataBaseInfo db;
        /// <summary>
        /// Each test logs in again as user 1 on the class database, because the closing test
        /// switches to its own database and back.
        /// </summary>
        public KasaHesapTests(ErpDatabase erp) { db = erp.Info; Session.Login(db, 1); }

        /// <summary>
        /// Day picks the listing day that holds Z 1 of the sample data.
        /// </summary>
        static readonly DateTime Day = new DateTime(2026, 12, 14);

        /// <summary>Opens Z 1 of KASA-1 with a double click on its row.</summary>
        static FKasaHesap OpenZ1(FKasaIcmal main) => Session.OpenZ(main, 1);

        /// <summary>Saves a layout of the Z's tables, as the designer does, and opens Z 1.</summary>
        FKasaHesap WithLayout(FKasaIcmal main)
        {
            // Clearing all layouts first makes the one saved below the only layout for the form.
            Program.DL.ExeCute("DELETE FROM RAPOR_BELGE", db);
            var rd = ReportDesing.GetInstance();
            rd.ReadDesing("FKasaHesap", "Kasa İcmal");
            // The layout text places the title and the kIcmal and SatisDisi tables, which the
            // export assertions look for.
            rd.DizaynData = "Kasa İcmal\r\n[kIcmal]\r\n[SatisDisi]";
            rd.Save("FKasaHesap", "Kasa İcmal");
            return OpenZ1(main);
        }

        /// <summary>
        /// Clicks the named item under the print menu inside Session.Modal. It passes fill to
        /// whatever dialog opens and asserts that the message boxes shown equal messages (none when
        /// omitted).
        /// </summary>
        static void Menu(FKasaHesap f, string item, Action<Form> fill, params string[] messages) =>
            Assert.Equal(messages, Session.Modal(() => ((ToolStripMenuItem)Session.Find<MenuStrip>(f, "menuStrip1").Items["tsYazdir"]).DropDownItems
                .Cast<ToolStripItem>().First(i => i.Text == item).PerformClick(), fill: fill));

        /// <summary>
        /// Single throws if the GirisNakit line with that id is missing or duplicated.
        /// </summary>
        static decimal Giris(kIcmal k, int id, Func<icmalItem, decimal> value) => value(k.GirisNakit.Single(g => g.id == id));
        long Count(string sql) => Program.DL.GetInt64(sql, -1, db);

        [Fact]
        public void OpeningAZ_ShowsTheFiguresOfTheSampleData_AndCountingMovesTheDifferences()
        {
            using (var main = Session.Main(Day))
            {
                var f = OpenZ1(main);
                var k = Session.Field<kIcmal>(f, "kIcmal");
                Assert.Equal(101, k.KasaId);
                Assert.Equal("Merkez Kasa", k.KasaAd);
                Assert.Equal(700m, k.SatTahsilat.Single(s => s.name == "Nakit").value);
                Assert.Equal(200m, k.Devreden[0].value);
                Assert.Equal(new[] { "Satış Dışı Nakit 150.00 TRY" }, k.SatisDisi.Select(s => s.name).ToArray());
                Assert.Equal(750m, Giris(k, 101, g => g.tillValue));
                Assert.Equal(10m, Giris(k, 102, g => g.tillValue));
                Assert.Equal(1050m, k.HesapDurum[0].value);
                // The third HesapDurum line is counted minus expected; with nothing counted it is
                // -1050.
                Assert.Equal(-1050m, k.HesapDurum[2].value);

                Session.Type(Session.Find<DataGridView>(f, "grdNakitTl"), 0, "miktar", "3");
                Session.Type(Session.Find<DataGridView>(f, "grdNakitTl"), 2, "miktar", "2");
                Session.Type(Session.Find<DataGridView>(f, "grdNakitDoviz"), 0, "miktar", "10");
                // A typed card amount of 600 becomes ToplamKrediKart.
                Session.Type(Session.Find<DataGridView>(f, "grdGirisNakit"), 4, "value", "600");
                Assert.Equal(700m, k.ToplamNakit);
                Assert.Equal(-50m, Giris(k, 101, g => g.difference));
                Assert.Equal(300m, Giris(k, 102, g => g.value));
                Assert.Equal(0m, Giris(k, 102, g => g.difference));
                Assert.Equal(600m, k.ToplamKrediKart);
                // Expected 1050, counted 700 + 300 = 1000, difference -50.
                Assert.Equal(new[] { 1050m, 1000m, -50m }, k.HesapDurum.Select(h => h.value).ToArray());
                Assert.Equal(1000m, Giris(k, 100, g => g.value));

                Session.Type(Session.Find<DataGridView>(f, "grdKasaTeslim"), 0, "miktar", "500");
                Session.Type(Session.Find<DataGridView>(f, "grdKasaKalan"), 1, "miktar", "2");
                Assert.Equal(500m, Giris(k, 300, g => g.value));
                Assert.Equal(60m, Giris(k, 400, g => g.value));
                main.Close();
            }

            // A carry-over of 5 USD is expected as 5 USD, worth 150 TRY.
            Assert.True(Program.DL.ExeCute(new List<string> {
                "INSERT INTO FINANS (ID,PROJE,LOKASYON,KASA_AD,BELGENO,TARIH,ISLEM_TARIHI,FIS,BAGLI_FINANS,MOBIL_MI) VALUES (4002,1,1,101,'VIRMAN-2','2026-12-13 20:00:00','2026-12-13 20:00:00',0,0,0)",
                "INSERT INTO FINANS_DETAY (ID,FINANS,FINANS_ISLEM_TURU,DOVIZ_AD,KUR,KART_BORCLU,KART_ALACAKLI,TUTAR,FIS) VALUES (4102,4002,4,2,30,101,109,5,0)" }, db));
            // The finally block removes the carry-over rows, so later tests in this class see the
            // original sample data.
            try
            {
                using (var main = Session.Main(Day))
                {
                    var k = Session.Field<kIcmal>(OpenZ1(main), "kIcmal");
                    // 200 + 5 USD × 30 = 350 carried over. The expected USD rises from 10 to 15,
                    // and the expected total from 1050 to 1200.
                    Assert.Equal(350m, k.Devreden[0].value);
                    Assert.Equal(15m, Giris(k, 102, g => g.tillValue));
                    Assert.Equal(1200m, k.HesapDurum[0].value);
                    main.Close();
                }
            }
            finally
            {
                Program.DL.ExeCute(new List<string> { "DELETE FROM FINANS_DETAY WHERE ID=4102", "DELETE FROM FINANS WHERE ID=4002" }, db);
            }
        }

        [Fact]
        public void HesapKapat_PostsTheDifferencesAndTheDelivery_AndAReclosingReplacesThem()
        {
            // Closing posts FINANS rows and a KASA_ICMAL record that would change every other
            // test's figures, so it runs on a throwaway database that is dropped on dispose.
            using (var own = new ErpDatabase())
            {
                Session.Login(own.Info, 1);
                HesapKapat(own.Info);
            }
            Session.Login(db, 1);
        }

        /// <summary>
        /// The db parameter hides the field, so every query here, and the local Count, reads the
        /// throwaway database.
        /// </summary>
        void HesapKapat(DataBaseInfo db)
        {
            long Count(string sql) => Program.DL.GetInt64(sql, -1, db);
            List<string> first;
            using (var main = Session.Main(Day))
            {
                var f = OpenZ1(main);
                var k = Session.Field<kIcmal>(f, "kIcmal");
                // 3 in the first TRY row gives 600 against 750 expected. 11 USD is one over the 10
                // expected. 500 is delivered to till 109.
                Session.Type(Session.Find<DataGridView>(f, "grdNakitTl"), 0, "miktar", "3");
                Session.Type(Session.Find<DataGridView>(f, "grdNakitDoviz"), 0, "miktar", "11");
                Session.Type(Session.Find<DataGridView>(f, "grdKasaTeslim"), 0, "miktar", "500");
                Session.Find<ComboBox>(f, "cmbKasaVirman").SelectedItem = Basic.kasalar.First(b => b.id == 109);
                // Closing shows exactly one message box.
                Assert.Equal(new[] { "Hesap kapatıldı." }, Session.Modal(() => Session.Find<MenuStrip>(f, "menuStrip1").Items["tsHesapKapat"].PerformClick()));

                // finansIdStr holds the FINANS header IDs that the close created: two here.
                first = k.finansIdStr.ToList();
                Assert.Equal(2, first.Count);
                string[] Lines()
                {
                    var d = new DataTable();
                    // The details are read through k.finansIdStr, so after a reclose this follows
                    // the current headers. Decimals print with "0.##", so 30.00 shows as 30.
                    Program.DL.TableFill(ref d, "SELECT F.BAGLI_FINANS,D.FINANS_ISLEM_TURU,D.DOVIZ_AD,D.KUR,D.KART_BORCLU,D.KART_ALACAKLI,D.TUTAR FROM FINANS_DETAY D INNER JOIN FINANS F ON F.ID=D.FINANS WHERE F.ID IN (" + string.Join(",", k.finansIdStr) + ") ORDER BY D.ID", db);
                    return d.Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray.Select(v => v is decimal m ? m.ToString("0.##") : v.ToString()))).ToArray();
                }
                var lines = Lines();
                // 600 - 750 = -150 in TRY. The spare USD is worth 30, leaving 120 to charge.
                Assert.Equal(new[] {
                    "90 90 2 30 101 0 1",        // one USD over, in USD
                    "90 91 1 1 0 101 30",       // and its value in TRY
                    "0 2 1 1 1 101 120",        // 120 TRY short, charged to the staff member
                    "0 4 1 1 109 101 500" },    // handed over to the main till
                    lines);
                // Closing again without a new count posts the same figures.
                Assert.True(k.HesapKapat());
                // The reclose produces the same lines, so the postings are not doubled.
                Assert.Equal(lines, Lines());
                // After finansIslemSil, the KASA_ICMAL row still records the header IDs from the
                // first close.
                Assert.True(k.finansIslemSil());
                var saved = Program.DL.GetStringReader("SELECT * FROM KASA_ICMAL", db);
                Assert.Equal(true, saved["ALINDI"]);
                Assert.Equal("Kapandı", saved["DURUM"]);
                Assert.Equal(string.Join(",", first), saved["FINANS"]);

                var grid = Session.Find<DataGridView>(main, "GRDList");
                string[] Visible() => grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.Name).ToArray();
                var shown = Visible();
                Assert.Equal(2, grid.Rows.Count);
                // Closing the tab of the closed Z drops its row from the list (2 to 1) without
                // changing which columns are visible.
                Session.Find<MenuStrip>(f, "menuStrip1").Items["tsKapat"].PerformClick();
                Assert.Single(grid.Rows);
                Assert.Equal(shown, Visible());
                main.Close();
            }

            // This opening passes kapandi: true, and Z 1, closed above, opens again.
            using (var main = Session.Main(Day, kapandi: true))
            {
                var f = OpenZ1(main);
                var k = Session.Field<kIcmal>(f, "kIcmal");
                // Reopening a closed Z restores its saved count of 3.
                Assert.Equal(3m, k.NakitTlGirisList[0].miktar);
                Assert.Single(k.SatisDisi);
                // 4 × 200 = 800, so TRY is 50 over. With the spare USD worth 30, the net surplus
                // checked below is 80.
                Session.Type(Session.Find<DataGridView>(f, "grdNakitTl"), 0, "miktar", "4");
                Session.Modal(() => Session.Find<MenuStrip>(f, "menuStrip1").Items["tsHesapKapat"].PerformClick());
                // Closing again with a new count removes the first close's headers and details and
                // keeps a single KASA_ICMAL row.
                Assert.Equal(0, Count("SELECT COUNT(*) FROM FINANS WHERE ID IN (" + string.Join(",", first) + ")"));
                Assert.Equal(0, Count("SELECT COUNT(*) FROM FINANS_DETAY WHERE FINANS IN (" + string.Join(",", first) + ")"));
                Assert.Equal(1, Count("SELECT COUNT(*) FROM KASA_ICMAL"));
                Assert.Equal(80, Count("SELECT CAST(TUTAR AS BIGINT) FROM FINANS_DETAY WHERE FINANS_ISLEM_TURU=94 AND KART_BORCLU=101 AND KART_ALACAKLI=75995"));
                // After another Listele the tab of the closed Z still closes, with no error window.
                var tabs = Session.Find<TabControl>(main, "tabC");
                var tab = tabs.SelectedTab;
                // Switching to the list tab, relisting and switching back checks that the Z tab
                // still closes after the list has been rebuilt.
                tabs.SelectedIndex = 0;
                Session.Find<Button>(main, "btListele").PerformClick();
                tabs.SelectedTab = tab;
                var opened = new List<string>();
                Session.Modal(() => Session.Find<MenuStrip>(f, "menuStrip1").Items["tsKapat"].PerformClick(), fill: w => { opened.Add(w.Text); w.Close(); });
                Assert.Empty(opened);
                Assert.Single(Session.Find<DataGridView>(main, "GRDList").Rows);
                main.Close();
            }
        }

        [Fact]
        public void PrintMenu_DesignsAndSavesALayout_ThenPreviewsTheZsTables()
        {
            // With no layout saved, the first preview has to build one and asks whether to save
            // it.
            Program.DL.ExeCute("DELETE FROM RAPOR_BELGE", db);
            using (var main = Session.Main(Day))
            {
                var f = OpenZ1(main);
                var menu = (ToolStripMenuItem)Session.Find<MenuStrip>(f, "menuStrip1").Items["tsYazdir"];
                // The menu lists the ReportManager.Aksiyon names in declaration order.
                Assert.Equal(Enum.GetNames(typeof(ReportManager.Aksiyon)), menu.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray());

                var preview = new FastReport.Preview.PreviewControl();
                // Preview output goes to this control instead of a window, so its text can be read
                // below.
                ReportManager.ReportPreview = preview;
                // Answering Yes saves a default layout, marked VARSAYILANMI with non-empty DOSYA.
                Assert.Equal(new[] { "Değişiklikler Kaydedilsinmi?" }, Session.Modal(() => menu.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "Onizleme").PerformClick(), DialogResult.Yes));
                var layout = Program.DL.GetStringReader("SELECT * FROM RAPOR_BELGE WHERE FORM='FKasaHesap' AND DIZAYN_AD='Kasa İcmal'", db);
                Assert.Equal(true, layout["VARSAYILANMI"]);
                Assert.NotEqual("", layout["DOSYA"]);

                // With a layout now saved, the second preview shows no message.
                Assert.Empty(Session.Modal(() => menu.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "Onizleme").PerformClick()));
                string pages = preview.Controls[0].Text;
                Assert.Contains("kIcmal", pages);
                Assert.Contains("KASA-1", pages);
                Assert.Contains("Satış Dışı Nakit 150.00 TRY", pages);
                Assert.Contains("GirisNakit", pages);
                // ReportPreview is static, so it is reset to null for later tests.
                ReportManager.ReportPreview = null;
                main.Close();
            }
        }

        [Fact]
        public void PrintMenu_ExportsTheZAsAnExcelXmlWorkbookAndAWebArchive()
        {
            // Both files share one random base name, so parallel runs do not collide.
            string xls = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml"), mht = Path.ChangeExtension(xls, ".mht");
            using (var main = Session.Main(Day))
            {
                var f = WithLayout(main);
                Menu(f, "ExportXLS", d => Session.SaveAs(d, xls));
                // Each spreadsheet row is flattened to its cell texts joined by "/", so
                // neighbouring cells can be matched as one string.
                var cells = XDocument.Load(xls).Descendants().Where(e => e.Name.LocalName == "Row")
                    .Select(r => string.Join("/", r.Elements().Select(c => c.Value))).ToArray();
                Assert.Equal("Kasa İcmal", cells[0]);
                Assert.Contains(cells, r => r.Contains("KASA-1/") && r.Contains("/Merkez Kasa/"));
                // The non-sales cash label is followed by its amount, 150, in the next cell.
                Assert.Contains(cells, r => r.Contains("/Satış Dışı Nakit 150.00 TRY/150"));

                Menu(f, "ExportHTML", d => Session.SaveAs(d, mht));
                // The archive is HTML-decoded first because the Turkish characters may be stored
                // as entities.
                string archive = System.Net.WebUtility.HtmlDecode(File.ReadAllText(mht));
                Assert.StartsWith("MIME-Version: 1.0", archive);
                Assert.Contains("Content-Type: text/html", archive);
                Assert.Contains("Satış Dışı Nakit 150.00 TRY | 150", archive);
                main.Close();
            }
        }

        [Fact]
        public void PrintMenu_EMailGonder_LeavesAMessageWithThePdfAttached()
        {
            string folder = Path.Combine(Path.GetTempPath(), "FastReport_Mail");
            // The folder is emptied so that Single below finds only the message written by this
            // run.
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            using (var main = Session.Main(Day))
            {
                var f = WithLayout(main);
                string subject = null;
                Menu(f, "EMailGonder", d =>
                {
                    subject = Session.Find<TextBox>(d, "Subject").Text;
                    Session.Find<TextBox>(d, "Address").Text = "muhasebe@magaza.test";
                    d.AcceptButton.PerformClick();
                }, "E-posta sunucusu tanımlı değil, ileti dosyaya yazıldı: " + folder);
                Assert.Equal("Kasa İcmal Çıktısı", subject);
                string eml = File.ReadAllText(Directory.GetFiles(folder, "*.eml").Single());
                Assert.Contains("To: muhasebe@magaza.test", eml);
                // The regex takes the base64 block after the Rapor.pdf header up to the next "--"
                // MIME boundary, and the test decodes it to check the PDF signature.
                string pdf = Encoding.ASCII.GetString(Convert.FromBase64String(Regex.Match(eml, @"filename=Rapor\.pdf\s+([A-Za-z0-9+/=\s]+?)--").Groups[1].Value));
                Assert.StartsWith("%PDF", pdf);
                Assert.Contains("KASA-1", pdf);
                main.Close();
            }
        }
    }
}
