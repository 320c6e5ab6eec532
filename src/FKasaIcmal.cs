/*
 * Lists end-of-day register summaries for the chosen dates, location and terminal in GRDList, and
 * opens a Z-report detail tab when a row is double-clicked. The constructor fills the filter
 * combos; RaporListele builds an EXEC RAP_KASA_ICMAL_LISTESI call and either binds its result or
 * reloads the table already bound. ZHesapGoster and getKasaIcmal turn a grid row into a kIcmal and
 * record it in Basic.ClearList, which tabC_ControlRemoved reads when a tab closes. Settings and
 * the embedded update script sit behind SifreKontrol, and the update script also runs at startup
 * when an ini flag asks for it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using AlriRa.App;
using Newtonsoft.Json;

namespace AlriRa
{
    public partial class FKasaIcmal : Form
    {
        public FKasaIcmal()
        {
            // InitializeComponent must run first because Loadobject fills combos and status labels
            // that it creates.
            InitializeComponent();
            Loadobject();
            lbFirma.Text = Basic.firmaAdı;
            GRDList.CellFormatting += GRDList_CellFormatting;
        }

        /// <summary>
        /// Starts as false and is set only by SifreTumLokasyonlardaKullanilirGetir; RaporListele
        /// reads it to decide whether index 0 of the location combo may be sent without a filter.
        /// </summary>
        public static bool SifreTumLokasyonlardaKullanilirMi { get; private set; }

        /// <summary>
        /// Reads the current user's CARI_PERSONEL flag; ISNULL turns a null column into 0, and a
        /// user with no row also ends up false.
        /// </summary>
        public static void SifreTumLokasyonlardaKullanilirGetir()
        {
            string query =
                "SELECT TOP 1 ISNULL(SIFRE_TUM_LOKASYONLARDA_KULLANILIR, 0) " +
                "FROM CARI_PERSONEL " +
                "WHERE CARI = " + Basic.curUser.Id.ToString();

            DataTable dt = new DataTable();
            Program.DL.TableFill(ref dt, query, Program.DBI);
            SifreTumLokasyonlardaKullanilirMi = dt.Rows.Count > 0 && Convert.ToBoolean(dt.Rows[0][0]);
        }

        /// <summary>
        /// Builds the location combo's entries from three unioned parts: locations assigned to the
        /// user, the user's own location when the flag is 0, and an id 0 "Tümü" entry plus every
        /// location, which is kept only when the user has no row with the flag at 0.
        /// </summary>
        private List<BaseTable> KullaniciLokasyonlariniGetir()
        {
            List<BaseTable> list = new List<BaseTable>();

            string query = @"
        SELECT L.ID, L.AD
        FROM CARI_PERSONEL_LOKASYON PL
        INNER JOIN LOKASYON L ON L.ID = PL.LOKASYON
        WHERE PL.CARI = " + Basic.curUser.Id.ToString() + @"
        
        UNION
        
        SELECT L.ID, L.AD
        FROM CARI_PERSONEL CP
        INNER JOIN LOKASYON L ON L.ID = CP.LOKASYON
        WHERE CP.CARI = " + Basic.curUser.Id.ToString() + @"
        AND CP.SIFRE_TUM_LOKASYONLARDA_KULLANILIR = 0

        UNION
        
        SELECT T.ID, T.AD FROM (SELECT CAST(0 AS BIGINT) AS ID, N'Tümü' AS AD

        UNION ALL

        SELECT L.ID, L.AD
        FROM LOKASYON L
    ) T
        WHERE NOT EXISTS (
        SELECT 1
        FROM CARI_PERSONEL CP
        WHERE CP.CARI = " + Basic.curUser.Id.ToString() + @"
          AND CP.SIFRE_TUM_LOKASYONLARDA_KULLANILIR = 0    )
          ORDER BY L.ID";

            // Each result row needs ID and AD columns; ID must convert to Int64.
            DataTable dt = new DataTable();
            Program.DL.TableFill(ref dt, query, Program.DBI);

            foreach (DataRow row in dt.Rows)
            {
                list.Add(new BaseTable
                {
                    id = Convert.ToInt64(row["ID"]),
                    ad = row["AD"].ToString()
                });
            }

            return list;
        }

        private void Loadobject()
        {
            List<BaseTable> lokasyonlar = KullaniciLokasyonlariniGetir();

            cmbListeLokasyon.Items.Clear();
            // With the all-locations part present, the id 0 "Tümü" entry sorts first, so index 0
            // means every location; for a restricted user index 0 is a real location.
            cmbListeLokasyon.Items.AddRange(lokasyonlar.ToArray());

            cmbListePc.Items.Clear();
            // The terminal combo always starts with a "Tümü" entry of id 0, so index 0 there means
            // no terminal filter.
            cmbListePc.Items.Add(new BaseTable { id = 0, ad = "Tümü" });
            cmbListePc.Items.AddRange(Basic.pcler.ToArray());
            cmbListeLokasyon.SelectedIndex = 0;
            cmbListePc.SelectedIndex = 0;
            tsServer.Text = Program.DBI.hostName;
            tsCatalog.Text = Program.DBI.catalogName;
            tsUser.Text = "Kullanıcı : " + Basic.curUser.ToString();
        }

        private void btListele_Click(object sender, EventArgs e)
        {
            RaporListele();
        }

        /// <summary>
        /// Sends dates as yyyy-MM-dd text and adds the location and terminal parameters only when a
        /// filter applies.
        /// </summary>
        private void RaporListele()
        {
            string query = "EXEC RAP_KASA_ICMAL_LISTESI";
            query += " @BASTARIH='" + Dt1.Value.ToString("yyyy-MM-dd") + "'";
            // One day is added to the end date, so an end of day D is sent as D+1 and the whole of
            // day D falls inside the range.
            query += ", @BITTARIH='" + Dt2.Value.Date.AddDays(1).ToString("yyyy-MM-dd") + "'";
            query += ",@Alindi=" + (chkKapanma.Checked ? "1" : "0");

            // A restricted user always sends a location: with the flag false and index 0 selected,
            // that first entry's id still goes out, while an unrestricted user at index 0 sends
            // none.
            if (!SifreTumLokasyonlardaKullanilirMi || cmbListeLokasyon.SelectedIndex > 0)
           
                query += ", @Lokasyon='" + ((BaseTable)cmbListeLokasyon.SelectedItem).id.ToString() + "'";
            if (cmbListePc.SelectedIndex > 0)
                
                query += ", @Pcler='" + ((BaseTable)cmbListePc.SelectedItem).id.ToString() + "'";
            DataTable dtChange = new DataTable("LISTE");
            Program.DL.TableFill(ref dtChange, query, Program.DBI);

            if (dtChange == null)
                return;

            // The first load binds the table's DefaultView and sets up the columns; later loads
            // clear and refill that same bound table so the grid keeps its columns and visibility.
            if (GRDList.DataSource == null)
            {
                DataView dv = dtChange.DefaultView;
                GRDList.DataSource = dv;
                dv.Sort = getSortText();
                gridGorunumDuzenle();
            }
            else
            {
                DataView dv = (DataView)GRDList.DataSource;
                // Rows are cleared before Load so results from an earlier filter do not stay mixed
                // with the new ones.
                dv.Table.Rows.Clear();
                dv.Sort = getSortText();
                if (dtChange != null && dtChange.Rows.Count > 0)
                {
                    dv.Table.Load(new DataTableReader(dtChange));
                }
            }
        }

        /// <summary>
        /// Joins the DataPropertyName of up to the first three grid columns with commas, such as
        /// "A,B,C", for use as the view's sort; with no columns it returns an empty string.
        /// </summary>
        private string getSortText()
        {
            List<string> list = new List<string>();
            if (GRDList.Columns.Count > 0)
            {
                if (GRDList.Columns.Count > 0) list.Add(Basic.GetDataGridViewColumn(GRDList, 0).DataPropertyName);
                if (GRDList.Columns.Count > 1) list.Add(Basic.GetDataGridViewColumn(GRDList, 1).DataPropertyName);
                if (GRDList.Columns.Count > 2) list.Add(Basic.GetDataGridViewColumn(GRDList, 2).DataPropertyName);
            }

            return string.Join(",", list.ToArray());
        }

        private void gridGorunumDuzenle()
        {
            if (GRDList.Columns.Count > 0)
            {
                foreach (DataGridViewColumn gridColumn in GRDList.Columns)
                {
                    // Designer columns have a header different from their name and stay visible;
                    // columns generated from extra result fields get header equal to name and are
                    // hidden, for example an ICMAL column.
                    gridColumn.Visible = gridColumn.Name != gridColumn.HeaderText;
                    if (gridColumn.ValueType != null)
                    {
                        // Decimal columns show two decimals, a null shown as 0, right-aligned.
                        if (gridColumn.ValueType.Name == "Decimal")
                        {
                            gridColumn.DefaultCellStyle.Format = "n2";
                            gridColumn.DefaultCellStyle.NullValue = 0;
                            gridColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                        }
                    }
                }
            }

            if (GRDList.Columns.Contains("SATIR_TURU"))
            {
                // Needed because SATIR_TURU's designer header differs from its name, so the rule
                // above would leave it visible.
                GRDList.Columns["SATIR_TURU"].Visible = false;
            }
        }

        private void GRDList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ZHesapGoster();
        }

        /// <summary>
        /// Opens or reuses a detail tab for the current row; the grand-total row is ignored.
        /// </summary>
        private void ZHesapGoster()
        {
            if (GRDList.Rows.Count > 0 && GRDList.CurrentRow != null)
            {
                if (GRDList.Columns.Contains("SATIR_TURU"))
                {
                    object satirTuruValue = GRDList.CurrentRow.Cells["SATIR_TURU"].Value;

                    if (satirTuruValue != null && satirTuruValue.ToString() == "GENEL_TOPLAM")
                    {
                        return;
                    }
                }
                DataView dv = (DataView)GRDList.DataSource;
                // Looks up the bound row by the ID cell so the full DataRow, including hidden
                // columns, is available.
                DataRow selRow = dv.Table.Select("ID='" + GRDList.CurrentRow.Cells["ID"].Value.ToString() + "'")[0];
                // A Z_NO of 0 or empty means no Z report exists yet, so only a message is shown.
                if (selRow["Z_NO"].ToString() == "0" || selRow["Z_NO"].ToString() == "")
                {
                    MessageBox.Show("Z Raporu Alınması gerekir.");
                }
                else
                {
                    // The tab key combines PC_AD, Z_TARIHI and Z_NO, so a second double click on
                    // the same register and report selects the existing tab instead of adding
                    // another.
                    string tabName = "tb" + selRow["PC_AD"].ToString() + "/" + selRow["Z_TARIHI"].ToString() + "/ Z = " + selRow["Z_NO"].ToString();
                    TabPage tb;
                    if (tabC.TabPages.ContainsKey(tabName))
                    {
                        tb = tabC.TabPages[tabC.TabPages.IndexOfKey(tabName)];
                    }
                    else
                    {
                        kIcmal kIcmal = getKasaIcmal(selRow);
                        // A null kIcmal leaves no tab created.
                        if (kIcmal == null)
                            return;
                        tb = new TabPage(tabName);
                        tb.Name = tabName;
                        tb.Text = "Kasa " + selRow["PC_AD"].ToString() + "\r\nZ No :" + selRow["Z_NO"].ToString() + ", Z Tarihi : " + selRow["Z_TARIHI"].ToString();
                        tabC.TabPages.Add(tb);
                        // FKasaHesap is hosted as a borderless non-top-level form docked to fill
                        // the tab; Tag holds this form.
                        FKasaHesap f = new FKasaHesap(kIcmal);
                        f.TopLevel = false;
                        f.Parent = tb;
                        f.Visible = true;
                        f.Tag = this;
                        f.FormBorderStyle = FormBorderStyle.None;
                        tb.Controls.Add(f); f.Dock = DockStyle.Fill;
                    }
                    tabC.SelectedTab = tb;
                }
            }
        }

        /// <summary>
        /// Uses the ICMAL JSON when that column exists and is not DBNull, setting id from
        /// KASA_ICMAL and Uid from ID before Load.
        /// </summary>
        private kIcmal getKasaIcmal(DataRow selRow)
        {
            if (selRow.Table.Columns.Contains("ICMAL")
                && selRow["ICMAL"] != DBNull.Value)
            {
                string json = selRow["ICMAL"].ToString();

                long kasaIcmalId = Convert.ToInt64(selRow["KASA_ICMAL"]);

                try
                {
                    kIcmal x = JsonConvert.DeserializeObject<kIcmal>(json);
                    x.id = kasaIcmalId;
                      x.Uid =  selRow["ID"].ToString() ;
                    x.Load();
                    // Both paths add a finalItem with start and remove false; tabC_ControlRemoved
                    // acts only on entries where both become true.
                    Basic.ClearList.Add(new finalItem() {uid= selRow["ID"].ToString() ,row=selRow,remove=false,start=false});
                    return x;
                }
                catch (Exception)
                {
                }
            }

            kIcmal k = new kIcmal(selRow);
            // An id of -1 from the row constructor means nothing to show, so null is returned.
            if (k.id == -1) return null;
            k.Load();
            k.Uid = selRow["ID"].ToString();            Basic.ClearList.Add(new finalItem() { uid = selRow["ID"].ToString(), row = selRow, remove = false, start = false });
            return k;
        }

        private void tsAyarlar_Click(object sender, EventArgs e)
        {
            if (!SifreKontrol())
            {
                return;
            }

            // The settings tab is found by its name key, so it is created at most once while it
            // stays open.
            if (tabC.TabPages.ContainsKey("tabParam"))
            {
                tabC.SelectedIndex = tabC.TabPages.IndexOfKey("tabParam");
            }
            else
            {
                TabPage tb = new TabPage("tabParam");
                tb.Text = "Parametreler";
                tb.Name = "tabParam";
                tabC.TabPages.Add(tb);
                tabC.SelectedTab = tb;

                ParamPanel x = new ParamPanel();
                tb.Controls.Add(x);
                x.Dock = DockStyle.Fill;
                x.panelTitle = "Parametre";
                x.LoadGrid("Genel");
            }
        }

        /// <summary>
        /// Builds a modal password dialog at runtime; returns false on cancel or on text that does
        /// not match the fixed literal, true only on a match.
        /// </summary>
        static bool SifreKontrol()
        {
            using (Form sifreForm = new Form())
            {
                sifreForm.Text = "Şifre Doğrulama";
                sifreForm.Size = new System.Drawing.Size(300, 160);
                sifreForm.StartPosition = FormStartPosition.CenterParent;
                sifreForm.FormBorderStyle = FormBorderStyle.FixedDialog;
                sifreForm.MaximizeBox = false;
                sifreForm.MinimizeBox = false;
                Label lbl = new Label()
                {
                    Text = "İşlem İçin Şifre Giriniz:",
                    Location = new System.Drawing.Point(20, 15),
                    AutoSize = true
                };

                TextBox txt = new TextBox()
                {
                    Location = new System.Drawing.Point(20, 40),
                    Width = 245,
                    UseSystemPasswordChar = true
                };

                Button btnOk = new Button()
                {
                    Text = "Tamam",
                    Location = new System.Drawing.Point(100, 75),
                    DialogResult = DialogResult.OK
                };

                Button btnIptal = new Button()
                {
                    Text = "İptal",
                    Location = new System.Drawing.Point(190, 75),
                    DialogResult = DialogResult.Cancel
                };
                sifreForm.Controls.Add(lbl);
                sifreForm.Controls.Add(txt);
                sifreForm.Controls.Add(btnOk);
                sifreForm.Controls.Add(btnIptal);

                sifreForm.AcceptButton = btnOk;
                sifreForm.CancelButton = btnIptal;

                // AcceptButton and CancelButton let Enter and Esc close the dialog with OK or
                // Cancel.
                if (sifreForm.ShowDialog() != DialogResult.OK)
                    return false;

                if (txt.Text != "ADMIN_PASSWORD_PLACEHOLDER")
                {
                    MessageBox.Show("Şifre Hatalı!", "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// When any tab is removed, rows whose ClearList entries have start and remove true are
        /// dropped from a copy of the grid data and those entries are deleted.
        /// </summary>
        private void tabC_ControlRemoved(object sender, ControlEventArgs e)
        {
            if (GRDList.Rows.Count == 0) return;
            if (Basic.ClearList.Where(u => u.start).ToList().Count > 0)
            {
                // ToTable copies the view, and the grid is then rebound to the copy's view, so
                // later refills work on that copy; its generated columns are hidden again as after
                // the first load. A row that a later Listele no longer shows is skipped.
                DataTable dt = ((DataView)GRDList.DataSource).ToTable();
                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (finalItem t in Basic.ClearList.Where(u => u.start && u.remove).ToList())
                    {
                        DataRow row = dt.Select("ID='" + t.uid + "'").FirstOrDefault();
                        if (row != null) dt.Rows.Remove(row);
                        GRDList.DataSource = dt.DefaultView;
                    }
                    Basic.ClearList.RemoveAll(u => u.start && u.remove);
                    gridGorunumDuzenle();
                }
                GRDList.Refresh();
            }
        }

        /// <summary>
        /// Both pickers are set to now, replacing the designer's value, before the startup update
        /// check.
        /// </summary>
        private void FKasaIcmal_Load(object sender, EventArgs e)
        {
            Dt1.Value = DateTime.Now;
            Dt2.Value = DateTime.Now;
            AcilistaVeritabaniGuncellemesiniKontrolEt();
        }

        /// <summary>
        /// Reads AlriRaAyar.ini next to the executable and runs the update script only when the
        /// AcilistaVeritabaniGuncellensin key is 1.
        /// </summary>
        private void AcilistaVeritabaniGuncellemesiniKontrolEt()
        {
            string iniPath = System.IO.Path.Combine(
                AppDomain.CurrentDomain.BaseDirectory,
                "AlriRaAyar.ini");

            try
            {
                // Without the file the script runs, and the file is written with the flag at 0
                // only on success, so a failed run is tried again next start.
                if (!System.IO.File.Exists(iniPath))
                {
                    if (VeritabaniGuncelle())
                    {
                        System.IO.File.WriteAllText(
                            iniPath,
                            "AcilistaVeritabaniGuncellensin=0" + Environment.NewLine,
                            System.Text.Encoding.UTF8);
                    }
                    return;
                }

                var lines = System.IO.File.ReadAllLines(iniPath, System.Text.Encoding.UTF8).ToList();

                int satirIndex = lines.FindIndex(satir =>
                    satir.TrimStart().StartsWith(
                        "AcilistaVeritabaniGuncellensin=",
                        StringComparison.OrdinalIgnoreCase));

                // A file without the key gets it appended as 0 and no update runs.
                if (satirIndex < 0)
                {
                    lines.Add("AcilistaVeritabaniGuncellensin=0");
                    System.IO.File.WriteAllLines(iniPath, lines, System.Text.Encoding.UTF8);
                    return;
                }

                // The value after the first '=' is trimmed, so a line
                // "AcilistaVeritabaniGuncellensin= 1" counts as 1; a space before '=' would not
                // match the key search.
                string deger = lines[satirIndex].Substring(
                    lines[satirIndex].IndexOf('=') + 1).Trim();

                if (deger != "1")
                {
                    return;
                }

                // The flag is reset to 0 only after a successful update, keeping other lines as
                // they were.
                if (VeritabaniGuncelle())
                {
                    lines[satirIndex] = "AcilistaVeritabaniGuncellensin=0";
                    System.IO.File.WriteAllLines(iniPath, lines, System.Text.Encoding.UTF8);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    "Ayar dosyası işlenemedi: " + ex.Message,
                    "Hata",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Styles only GENEL_TOPLAM rows: cells outside toplamSatirindaGosterilecekAlanlar are
        /// blanked and the row gets a bold white-on-brown look.
        /// </summary>
        private void GRDList_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || !GRDList.Columns.Contains("SATIR_TURU"))
                return;

            object satirTuruValue = GRDList.Rows[e.RowIndex].Cells["SATIR_TURU"].Value;

            if (satirTuruValue == null || satirTuruValue.ToString() != "GENEL_TOPLAM")
                return;

            string columnPropertyName = GRDList.Columns[e.ColumnIndex].DataPropertyName;

            // Columns without a DataPropertyName are matched by Name; SATIS matches through
            // NET_SATIS_TUTAR and stays visible, while SIRA is blanked.
            if (string.IsNullOrEmpty(columnPropertyName))
                columnPropertyName = GRDList.Columns[e.ColumnIndex].Name;

            if (!toplamSatirindaGosterilecekAlanlar.Contains(columnPropertyName))
            {
                e.Value = string.Empty;
                e.FormattingApplied = true;
            }

            GRDList.Rows[e.RowIndex].DefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(150, 112, 100);
            GRDList.Rows[e.RowIndex].DefaultCellStyle.ForeColor = System.Drawing.Color.White;
            GRDList.Rows[e.RowIndex].DefaultCellStyle.Font = kalinFont ??
                (kalinFont = new System.Drawing.Font(GRDList.Font, System.Drawing.FontStyle.Bold));
        }

        /// <summary>
        /// The grand-total row's bold font, made once.
        /// </summary>
        private System.Drawing.Font kalinFont;

        /// <summary>
        /// Case-insensitive set of data fields kept visible on the grand-total row.
        /// </summary>
        private readonly HashSet<string> toplamSatirindaGosterilecekAlanlar =
    new HashSet<string>(StringComparer.OrdinalIgnoreCase)
    {
        "LOKASYON",
        "NET_SATIS_TUTAR",
        "FIS_SAYISI",
        "NAKIT",
        "KREDI_KARTI",
        "TAHSILAT_CARISI",
        "TAHSILAT",
        "ACIK_HESAP"
    };

        /// <summary>
        /// Finds the first embedded resource whose name ends with ".RAP_KASA_ICMAL_LISTESI.sql" and
        /// executes its whole text in one ExeCute call.
        /// </summary>
        private bool VeritabaniGuncelle()
        {
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();

            string resourceName = assembly.GetManifestResourceNames()
                .FirstOrDefault(x => x.EndsWith(
                    ".RAP_KASA_ICMAL_LISTESI.sql",
                    StringComparison.OrdinalIgnoreCase));

            using (System.IO.Stream stream = resourceName == null ? null : assembly.GetManifestResourceStream(resourceName))
            {
                // A null stream shows an error and returns false without executing anything.
                if (stream == null)
                {
                    MessageBox.Show(
                        "Gömülü SQL dosyası bulunamadı.",
                        "Hata",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return false;
                }

                using (System.IO.StreamReader reader = new System.IO.StreamReader(stream))
                {
                    string script = reader.ReadToEnd();

                    // A false result shows ErrorMessage's text, or a fixed text when that is null,
                    // and returns false.
                    if (!Program.DL.ExeCute(script, Program.DBI))
                    {
                        MessageBox.Show(
                            Program.DL.ErrorMessage()?.Message ?? "Veritabanı güncellenemedi.",
                            "Hata",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        return false;
                    }
                }
            }

            MessageBox.Show(
                "Veritabanı güncellendi.",
                "Bilgi",
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);

            return true;
        }


        /// <summary>
        /// Same password gate as the settings tab, then runs the script on demand without touching
        /// the ini flag.
        /// </summary>
        private void LblVeritabaniGuncelle_Click(object sender, EventArgs e)
        {
            if (!SifreKontrol())
            {
                return;
            }
            VeritabaniGuncelle();
        }
    }
}
