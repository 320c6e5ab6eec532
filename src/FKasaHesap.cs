/*
 * The reconciliation of one Z report, hosted in a tab of FKasaIcmal. It shows the loaded kIcmal:
 * the sales, their payments, the till's carry-over and the non-sale lines, and takes the cash
 * count (TL notes and coins, foreign currencies), the credit-card total and what goes to the main
 * till or stays in the till. Every edit recomputes GirisNakit through kIcmal.CalcGirisNakit and the
 * HesapDurum totals. Hesap Kapat posts the difference and the delivery to the ledger and saves the
 * summary; the print menu sends the kIcmal to ReportManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AlriRa.App;

namespace AlriRa
{
    public partial class FKasaHesap : Form
    {
        private readonly kIcmal kIcmal;

        /// <summary>
        /// Column headers of the list grids; columns not named here stay hidden.
        /// </summary>
        private static readonly Dictionary<string, string> basliklar = new Dictionary<string, string>
        {
            { "name", "Açıklama" }, { "value", "Tutar" }, { "tillValue", "Hesap" }, { "difference", "Fark" },
            { "deger", "Değer" }, { "miktar", "Miktar" }, { "tutar", "Tutar" }
        };

        public FKasaHesap(kIcmal kIcmal)
        {
            InitializeComponent();
            this.kIcmal = kIcmal;
            lbLokasyon.Text = "Lokasyon : " + kIcmal.LokasyonAd;
            lbPc.Text = "Kasa & Pc : " + kIcmal.PcAd;
            lbZNo.Text = "Z No : " + kIcmal.ZNo;
            lbTarih.Text = "Z Tarihi : " + kIcmal.Tarih;
            lbPersonel.Text = "Personel : " + kIcmal.PersonelAd;
            lbKasa.Text = "Kasa : " + kIcmal.KasaAd;
            lbDurum.Text = "Durum : " + kIcmal.Durum;

            cmbKasaVirman.Items.AddRange(Basic.kasalar.ToArray());
            cmbKasaVirman.SelectedItem = Basic.kasalar.FirstOrDefault(k => k.id == kIcmal.KasaVirmanId);

            ReportManager.reportObjectAddTools(ref tsYazdir);
            foreach (ToolStripItem item in tsYazdir.DropDownItems)
            {
                ReportManager.Aksiyon aksiyon = (ReportManager.Aksiyon)Enum.Parse(typeof(ReportManager.Aksiyon), item.Text);
                item.Click += (s, e) => ReportManager.View("FKasaHesap", "Kasa İcmal", kIcmal, aksiyon);
            }
            Hesapla();
        }

        /// <summary>
        /// Binds a list to its grid, with a column for each given member in order; only the
        /// editable column takes input.
        /// </summary>
        private static void Bagla(DataGridView grd, object list, string editable, params string[] kolonlar)
        {
            if (grd.Columns.Count == 0)
            {
                grd.AutoGenerateColumns = false;
                foreach (string kolon in kolonlar)
                {
                    DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn() { Name = kolon, DataPropertyName = kolon, HeaderText = basliklar[kolon], ReadOnly = kolon != editable };
                    if (kolon != "name")
                    {
                        column.DefaultCellStyle.Format = "n2";
                        column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    }
                    grd.Columns.Add(column);
                }
            }
            grd.DataSource = null;
            grd.DataSource = list;
        }

        /// <summary>
        /// Recomputes every amount from the counts and shows the lists again.
        /// </summary>
        private void Hesapla()
        {
            List<girisItem> teslim = kIcmal.GetKasaTeslim(), kalan = kIcmal.GetKasaKalan();
            foreach (girisItem item in kIcmal.NakitTlGirisList.Concat(kIcmal.NakitDovizGirisList).Concat(teslim).Concat(kalan))
                item.tutar = item.deger * item.miktar;
            kIcmal.ToplamNakit = kIcmal.NakitTlGirisList.Sum(g => g.tutar);
            kIcmal.KasaTeslim = teslim.Sum(g => g.tutar);
            kIcmal.KasadaKalan = kalan.Sum(g => g.tutar);
            foreach (icmalItem item in kIcmal.GirisNakit)
            {
                if (item.id == 101) item.value = kIcmal.ToplamNakit;
                else if (item.id > 101 && item.id < 200)
                    item.value = kIcmal.NakitDovizGirisList.Where(d => d.name.StartsWith(item.name.Replace(" Nakit", "") + " ")).Sum(d => d.tutar);
                else if (item.id == 200) kIcmal.ToplamKrediKart = item.value;
                else if (item.id == 300) item.value = kIcmal.KasaTeslim;
                else if (item.id == 400) item.value = kIcmal.KasadaKalan;
            }
            kIcmal.CalcGirisNakit();
            List<icmalItem> nakit = kIcmal.GirisNakit.Where(g => g.id > 100 && g.id < 200).ToList();
            kIcmal.ToplamGiris = nakit.Sum(g => g.value);
            kIcmal.GirisNakit.First(g => g.id == 100).value = kIcmal.ToplamGiris;
            kIcmal.HesapGiris = nakit.Sum(g => g.tillValue * Kur(g.name.Replace(" Nakit", "")));
            kIcmal.FarkTutar = kIcmal.ToplamGiris - kIcmal.HesapGiris;
            kIcmal.HesapDurum.First(h => h.id == 100).value = kIcmal.HesapGiris;
            kIcmal.HesapDurum.First(h => h.id == 101).value = kIcmal.ToplamGiris;
            kIcmal.HesapDurum.First(h => h.id == 102).value = kIcmal.FarkTutar;

            Bagla(grdSatislar, kIcmal.Satislar, null, "name", "value");
            Bagla(grdSatTahsilat, kIcmal.SatTahsilat, null, "name", "value");
            Bagla(grdDevreden, kIcmal.Devreden, null, "name", "value");
            Bagla(grdSatisDisi, kIcmal.SatisDisi, null, "name", "value");
            Bagla(grdNakitTl, kIcmal.NakitTlGirisList, "miktar", "name", "miktar", "tutar");
            Bagla(grdNakitDoviz, kIcmal.NakitDovizGirisList, "miktar", "name", "deger", "miktar", "tutar");
            Bagla(grdGirisNakit, kIcmal.GirisNakit, "value", "name", "value", "tillValue", "difference");
            Bagla(grdKasaTeslim, teslim, "miktar", "name", "deger", "miktar", "tutar");
            Bagla(grdKasaKalan, kalan, "miktar", "name", "deger", "miktar", "tutar");
            Bagla(grdHesapDurum, kIcmal.HesapDurum, null, "name", "value");
        }

        /// <summary>
        /// The rate of a currency code: 1 for the main currency, else its rate in Basic.kurlar.
        /// </summary>
        private static decimal Kur(string dvz)
        {
            return dvz == Basic.AnaParaBirimi ? 1 : Basic.kurlar.FirstOrDefault(k => k.ad == dvz)?.Kur ?? 0;
        }

        /// <summary>
        /// In the cash-in list only the credit-card row (id 200) takes a value.
        /// </summary>
        private void grd_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            DataGridView grd = (DataGridView)sender;
            if (grd == grdGirisNakit) e.Cancel = ((icmalItem)grd.Rows[e.RowIndex].DataBoundItem).id != 200;
        }

        private void grd_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            BeginInvoke((Action)Hesapla);
        }

        private void cmbKasaVirman_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbKasaVirman.SelectedItem is BaseTable kasa) kIcmal.KasaVirmanId = kasa.id;
        }

        private void tsHesapKapat_Click(object sender, EventArgs e)
        {
            Hesapla();
            if (kIcmal.finansIslemSil() && kIcmal.HesapKapat())
            {
                kIcmal.Durum = "Kapandı";
                kIcmal.Save();
                if (kIcmal.id > 0)
                {
                    finalItem satir = Basic.ClearList.FirstOrDefault(c => c.uid == kIcmal.Uid);
                    if (satir != null)
                    {
                        satir.start = true;
                        satir.remove = true;
                    }
                    lbDurum.Text = "Durum : " + kIcmal.Durum;
                    MessageBox.Show("Hesap kapatıldı.", "Bilgi", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }
            MessageBox.Show(Program.DL.ErrorMessage()?.Message ?? "Hesap kapatılamadı.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void tsKapat_Click(object sender, EventArgs e)
        {
            Basic.TabClose((TabPage)Parent, this);
        }
    }
}
