/*
 * Drives a ParamPanel hosted in a TabPage on a shown Form against the KASA_ICMAL_PARAMS table of
 * the class fixture's database. Helpers insert parameter rows by SQL, find grid rows by their ID
 * cell, click the save button and read rows back from the table. Each test opens the panel with
 * Open, works on its cells, buttons or context menu, and then checks both the grid and the stored
 * rows. Rows 10, 20 and 30 are the default rows; the ones added here take the next IDs.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using AlriRa.App;
using Xunit;

namespace AlriRa.Tests
{
    /// <summary>The Parametreler tab.</summary>
    public class ParamPanelTests : IClassFixture<ErpDatabase>
    {
        readonly DataBaseInfo db;
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with user 1 logged in on
        /// the one database that IClassFixture shares across the class.
        /// </summary>
        public ParamPanelTests(ErpDatabase erp) { db = erp.Info; Session.Login(db, 1); }

        /// <summary>The panel in a tab, as FKasaIcmal's Parametreler opens it.</summary>
        static (Form, TabPage, ParamPanel) Open()
        {
            var form = new Form { Width = 1000, Height = 600 };
            var tabs = new TabControl { Dock = DockStyle.Fill };
            var tb = new TabPage("Parametreler") { Name = "tabParam" };
            tabs.TabPages.Add(tb);
            form.Controls.Add(tabs);
            var x = new ParamPanel();
            tb.Controls.Add(x);
            x.Dock = DockStyle.Fill;
            x.panelTitle = "Parametre";
            // LoadGrid with the class name "Genel" runs last, after the panel is docked in the
            // tab, its title is set and the form is shown; callers dispose the returned form with
            // using.
            form.Show();
            x.LoadGrid("Genel");
            return (form, tb, x);
        }

        /// <summary>
        /// Single throws unless exactly one row has that ID, and the unboxing cast needs the ID
        /// cell to hold a boxed long.
        /// </summary>
        static DataGridViewRow Row(ParamPanel p, long id) => p.getGrid().Rows.Cast<DataGridViewRow>().Single(r => (long)r.Cells["ID"].Value == id);
        /// <summary>
        /// Find searches every level under the panel and clicks the first Button named btnPrmSave.
        /// </summary>
        static void Save(ParamPanel p) => Session.Find<Button>(p, "btnPrmSave").PerformClick();
        DataRow Stored(long id)
        {
            var dt = new DataTable();
            // Reads the row from the database rather than the grid, so assertions see what Save
            // wrote; Rows[0] throws when the ID is missing.
            Program.DL.TableFill(ref dt, "SELECT * FROM KASA_ICMAL_PARAMS WHERE ID=" + id, db);
            return dt.Rows[0];
        }
        /// <summary>
        /// The str, dec and source arguments go into the SQL as literals, so callers pass NULL,
        /// numbers or quoted text. The result is MAX(ID) after a successful ExeCute, which is the
        /// new row when nothing else inserts at the same time, otherwise -1.
        /// </summary>
        long Add(string ad, string tip, string str, string dec, string source) =>
            Program.DL.ExeCute("INSERT INTO KASA_ICMAL_PARAMS (OBJE,SINIFI,AD,DEGER_TIPI,DEGER_STR,DEGER_DEC,SOURCE) VALUES (0,'Genel','" + ad + "','" + tip + "'," + str + "," + dec + "," + source + ")", db)
                ? Program.DL.GetInt64("SELECT MAX(ID) FROM KASA_ICMAL_PARAMS", -1, db) : -1;

        [Fact]
        public void LoadGrid_BuildsTheValueCellsFromTheStoredRowsAndTheirLists_AndSaveWritesThem()
        {
            long bekle = Add("Bekleme", "int", "NULL", "0", "''"), sinir = Add("Fark Sınırı", "decimal", "NULL", "12.5", "''");
            // The doubled quotes inside the SOURCE literal become single quotes in SQL, so SOURCE
            // stores a query that returns one ID and AD pair.
            long secim = Add("Seçim", "bigint", "NULL", "NULL", "'SELECT 1 AS ID,N''Bir'' AS AD'");
            try
            {
                var (form, _, p) = Open();
                using (form)
                {
                    var virman = (DataGridViewComboBoxCell)Row(p, 10).Cells["HDEGER"];
                    Assert.Equal(new[] { "İşlem tarihi", "Z Tarihi" }, ((DataTable)virman.DataSource).Rows.Cast<DataRow>().Select(r => r["AD"]).ToArray());
                    var fark = (DataGridViewComboBoxCell)Row(p, 20).Cells["HDEGER"];
                    // The IDs are sorted first, so the check does not depend on the order of the
                    // list.
                    Assert.Equal(new object[] { 0L, 302L, 75995L }, ((DataTable)fark.DataSource).Rows.Cast<DataRow>().Select(r => r["ID"]).OrderBy(i => i).ToArray());
                    Assert.Equal(75995L, Row(p, 30).Cells["HDEGER"].Value);
                    Assert.Equal("0", Row(p, bekle).Cells["HDEGER"].Value);
                    Assert.Null(Row(p, secim).Cells["HDEGER"].Value);
                    // Formatting 12.5m with the same pattern and culture gives "12.50" or "12,50",
                    // so the check holds whatever decimal separator the culture uses.
                    Assert.Equal(12.5m.ToString("#0.#0"), Row(p, sinir).Cells["HDEGER"].Value);
                    Assert.Equal(new[] { "AD", "HDEGER" }, p.getGrid().Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.Name).ToArray());

                    fark.Value = 302L;
                    // The text uses a comma, and the last assertion expects the stored value to be
                    // 7.25.
                    Row(p, sinir).Cells["HDEGER"].Value = "7,25";
                    // Save raises exactly one message box, Kaydedilemedi, and still sets the
                    // status label and writes the rows checked below.
                    Assert.Equal(new[] { "Kaydedilemedi" }, Session.Modal(() => Save(p)));
                    Assert.Equal("Ayarlar Kaydedildi", Session.Field<ToolStripStatusLabel>(p, "tsPrmAciklama").Text);
                    Assert.Equal(302m, Stored(20)["DEGER_DEC"]);
                    // Basic.KasaFarkNereye already holds the saved 302 right after Save, with no
                    // ReadParameter call in the test.
                    Assert.Equal(302, Basic.KasaFarkNereye);
                    Assert.Equal(0m, Stored(bekle)["DEGER_DEC"]);
                    Assert.Equal(7.25m, Stored(sinir)["DEGER_DEC"]);
                }
            }
            finally
            {
                Program.DL.ExeCute("DELETE FROM KASA_ICMAL_PARAMS WHERE ID=" + secim, db);
            }
        }

        [Fact]
        public void TimePickerAndDigitFilter_KeepToTheirOwnCells()
        {
            long saat = Add("Kapanış Saati", "time", "'08:30'", "NULL", "''"), bir = Add("Bir", "int", "NULL", "1", "''"),
                not = Add("Not", "nvarchar(300)", "'x'", "NULL", "''");
            var (form, _, p) = Open();
            using (form)
            {
                var grid = p.getGrid();
                var picker = Session.Find<DateTimePicker>(grid, "ObjeTime");
                // Selecting the AD cell of a time row leaves the time picker hidden and the name
                // text unchanged.
                grid.CurrentCell = Row(p, saat).Cells["AD"];
                Assert.False(picker.Visible);
                Assert.Equal("Kapanış Saati", Row(p, saat).Cells["AD"].Value);

                // Opens the editor on the row's value cell and calls the protected OnKeyPress
                // through reflection, so the KeyPress handlers run. The result is true when no
                // handler set Handled; EndEdit closes the editor so the next call starts fresh.
                bool Accepts(long id, char c)
                {
                    grid.CurrentCell = Row(p, id).Cells["HDEGER"];
                    grid.BeginEdit(true);
                    var press = new KeyPressEventArgs(c);
                    typeof(Control).GetMethod("OnKeyPress", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(grid.EditingControl, new object[] { press });
                    grid.EndEdit();
                    return !press.Handled;
                }
                Assert.False(Accepts(bir, 'a'));
                Assert.True(Accepts(not, 'a'));
            }
        }

        [Fact]
        public void AfterKaydet_ANewZListsEachCurrencyAndEachTillOnce()
        {
            var (form, _, p) = Open();
            // Saves the default rows and disposes the panel's form before the main window opens.
            using (form) Save(p);
            using (var main = Session.Main(new DateTime(2026, 12, 14)))
            {
                var f = Session.OpenZ(main, 7);
                Assert.Equal(new[] { "USD Tutar", "EUR Tutar" }, Session.Field<kIcmal>(f, "kIcmal").NakitDovizGirisList.Select(g => g.name).ToArray());
                var tills = Session.Find<ComboBox>(f, "cmbKasaVirman").Items.Cast<BaseTable>().Select(b => b.id).ToArray();
                // LINQ Distinct keeps the first occurrence of each ID in order, so the two
                // sequences are equal only when no till ID repeats.
                Assert.Equal(tills.Distinct(), tills);
                main.Close();
            }
        }

        [Fact]
        public void VarsayilanDegerler_RestoresTheDefaultRows()
        {
            Program.DL.ExeCute("UPDATE KASA_ICMAL_PARAMS SET DEGER_DEC=302,DEGER_STR='X' WHERE ID=20", db);
            Program.DL.ExeCute("DELETE FROM KASA_ICMAL_PARAMS WHERE ID=30", db);
            // Leaves three changes for the restore to undo: row 20 altered, row 30 missing and an
            // extra row added.
            Add("Eski", "int", "NULL", "3", "''");
            var (form, tb, p) = Open();
            using (form)
            {
                p.getGrid().ContextMenuStrip.Items["menuVarsayilan"].PerformClick();
                var dt = new DataTable();
                Program.DL.TableFill(ref dt, "SELECT ID,DEGER_DEC,DEGER_STR FROM KASA_ICMAL_PARAMS ORDER BY ID", db);
                // ORDER BY ID returns exactly these three rows, so the extra row is removed as
                // well. Each string is ID, DEGER_DEC without decimals and DEGER_STR; for example,
                // row 20 is back to 0.
                Assert.Equal(new[] { "10:0:İşlem tarihi", "20:0:Personel Hesabına", "30:75995:DEVİR MASRAF KARTI" },
                    dt.Rows.Cast<DataRow>().Select(r => r["ID"] + ":" + ((decimal)r["DEGER_DEC"]).ToString("0") + ":" + r["DEGER_STR"]).ToArray());
                Assert.Equal(0, Basic.KasaFarkNereye);
                var shown = tb.Controls.OfType<ParamPanel>().Single();
                // The restore puts a new ParamPanel in the tab, and Single requires it to be the
                // only one.
                Assert.NotSame(p, shown);
                Assert.Equal(75995L, Row(shown, 30).Cells["HDEGER"].Value);
            }
        }

        [Fact]
        public void TestButtonOfADbSecRow_ReportsTheConnection()
        {
            // The SOURCE '[dbSec]' marks the row's value as a connection string, here one for the
            // fixture's own catalog.
            long id = Add("Veritabanı", "nvarchar(300)", "'" + ErpDatabase.ConnectionString(db.DatabaseCatalog()) + "'", "NULL", "'[dbSec]'");
            var (form, _, p) = Open();
            using (form)
            {
                var grid = p.getGrid();
                grid.CurrentCell = Row(p, id).Cells["HDEGER"];
                var test = Session.Find<Button>(grid, "ObjeButton");
                Assert.True(test.Visible);
                Assert.Equal("Test", test.Text);
                test.PerformClick();
                var status = Session.Field<ToolStripStatusLabel>(p, "tsPrmAciklama");
                Assert.Equal("Bağlantı Başarılı", status.Text);
                // A changed connection string makes the test put the server's login error in the
                // status label.
                grid.CurrentCell.Value = ErpDatabase.ConnectionString(db.DatabaseCatalog()).Replace("Kasa.Icmal1", "yanlis");
                test.PerformClick();
                Assert.Contains("Login failed", status.Text);
                grid.CurrentCell = Row(p, 10).Cells["AD"];
                // Moving to a cell in another row hides the Test button again.
                Assert.False(test.Visible);
            }
        }
    }
}
