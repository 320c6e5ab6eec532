/*
 * Reconciles one till shift at day end and posts the result to the finance ledger. A Z-report
 * DataRow fills the sales and payment totals and resolves the location, PC, staff and till; a
 * failed lookup sets id to -1. Load() then queries carried-over till balances, foreign-currency
 * cash sales and non-sales receipts, and builds GirisNakit rows. Each of those rows compares a
 * counted value with an expected tillValue. The dovizler list of currency names is collected by
 * those queries and adds extra currency rows, so Load must run before GetKasaTeslim, GetKasaKalan
 * or HesapKapat. Save stores the whole object as JSON; HesapKapat runs one batch of FINANS and
 * FINANS_DETAY inserts and records their ids for finansIslemSil.
 */
using FastReport.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace AlriRa.App
{
    public class kIcmal
    {
        /// <summary>
        /// Zero means not yet saved, so Save inserts; a positive value means Save updates that row;
        /// LoadDataRow sets -1 when the staff member or till cannot be resolved.
        /// </summary>
        public long id { get; set; } = 0;
        public DateTime Tarih { get; set; }
        /// <summary>
        /// Kasa Personeli
        /// </summary>
        public long Personel { get; set; }
        public string PersonelAd { get; set; }
        public long PcId { get; set; }
        public string PcAd { get; set; }
        public long Lokasyon { get; set; }
        public string LokasyonAd { get; set; }
        public int ZNo { get; set; } = 0;
        public long KasaId { get; set; }
        public string KasaAd { get; set; }
        /// <summary>
        /// Written as KART_BORCLU on every till-delivery transfer line, with KasaId on the credit
        /// side.
        /// </summary>
        public long KasaVirmanId { get; set; }
        public string Durum { get; set; }
        public List<icmalItem> Satislar { get; set; }
        public List<icmalItem> SatTahsilat { get; set; }
        public List<icmalItem> Devreden { get; set; }
        public List<icmalItem> GirisNakit { get; set; }
        /// <summary>
        /// Cache for GetNakitSatisDoviz; it is reused only while it holds rows, so an empty result
        /// is queried again on every call.
        /// </summary>
        private DataTable tbSatNakitDoviz;

        public decimal SatNakit { get; set; } = 0;
        public decimal SatKrediKart { get; set; } = 0;
        public decimal SatTahsilatCarisi { get; set; } = 0;
        public decimal SatKupon { get; set; } = 0;
        public decimal SatPuan { get; set; } = 0;
        public decimal SatVeresiye { get; set; } = 0;

        /// <summary>
        /// Hedap giriş nakiti Toplamı (Hesapdurum listesinden bakılacak. Hesap ve Teslim de sırası ile Toplam Nakit (Sistem) girdilerinin toplamı)
        /// </summary>
        public decimal HesapGiris { get => hesapGiris; set => hesapGiris = value; }
        /// <summary>
        /// Giriş Toplam (Hesap + Nakit toplamlarının toplamı)
        /// </summary>
        public decimal ToplamGiris { get => toplamGiris; set => toplamGiris = value; }

        /// <summary>
        /// ToplamGiris - HesapGiris
        /// </summary>
        public decimal FarkTutar { get => farkTutar; set => farkTutar = value; }
        /// <summary>
        /// Toplam Kredi Kart
        /// </summary>
        public decimal ToplamKrediKart { get; set; }
        /// <summary>
        /// Toplam Nakit (Anapara Birimi)
        /// </summary>
        public decimal ToplamNakit { get; set; }
        /// <summary>
        /// Kasa Teslim Tutarı (TL)
        /// </summary>
        public decimal KasaTeslim { get; set; }
        /// <summary>
        /// Kasada Kalan Tutarı (TL)
        /// </summary>
        public decimal KasadaKalan { get; set; }

        public List<girisItem> NakitTlGiris { get; set; }
        public List<girisItem> NakitUsdGiris { get; set; }
        public List<girisItem> NakitEurGiris { get; set; }
        public List<girisItem> KrediKartGirisList { get; set; }
        /// <summary>
        /// For each row, GetFinansDetay(girisItem) writes id into DOVIZ_AD, deger as the rate and
        /// miktar as the amount; SaveKasaVirman posts only rows whose tutar is non-zero.
        /// </summary>
        public List<girisItem> KasaTeslimList { get; set; }
        public List<girisItem> KasaKalanList { get; set; }
        public List<girisItem> NakitTlGirisList { get; set; }
        public List<girisItem> NakitDovizGirisList { get; set; }
        public List<girisItem> NakitEurGirisList { get; set; }

        public List<icmalItem> HesapDurum { get; set; }
        public List<girisItem> KasaVirman { get; set; }
        /// <summary>
        /// Filled by LoadSatisDisi; DisOdemeNakit and DisMasraf also shift the main-currency
        /// shortage test in GetFinansDetay.
        /// </summary>
        public decimal DisTahsilatNakit { get; set; }
        public decimal DisTahsilatKrediKart { get; set; }
        public decimal DisTahsilatTahCari { get; set; }
        public decimal DisOdemeNakit { get; set; }
        public decimal DisMasraf { get; set; }
        public List<icmalItem> SatisDisi { get; set; }
        /// <summary>
        /// Comma-split ids from the FINANS column, or the header ids created by the last
        /// HesapKapat; Save joins them back into FINANS and finansIslemSil deletes by them.
        /// </summary>
        public List<string> finansIdStr;
        private decimal hesapGiris = 0;
        private decimal toplamGiris = 0;
        private decimal farkTutar = 0;
        public string Uid { get; set; }
        /// <summary>
        /// Distinct currency names from the carry-over query, which can include the main currency,
        /// and from the cash-sales query, which skips it; a name is never added twice.
        /// </summary>
        private List<string> dovizler = new List<string>();
        /// <summary>
        /// Header ids set by GetFinansText and GetFinansTextDoviz and read by the GetFinansDetay
        /// overloads, so a header must be built before its detail lines.
        /// </summary>
        private long finansId = 0, finansDovizId = 0;

        public kIcmal() { }
        /// <summary>
        /// Check id afterwards: -1 means the row could not be resolved and the object is only
        /// partly filled.
        /// </summary>
        public kIcmal(DataRow selRow)
        {
            LoadDataRow(selRow);
        }

        /// <summary>
        /// Kasa Nakit doviz türleri baz alınarak kasadan çıkılcak.
        /// </summary>
        /// <returns></returns>
        public List<girisItem> GetKasaTeslim()
        {
            // For each collected currency that has no delivery row whose name starts with its
            // code, a zero row is appended at the current rate from Basic.kurlar. Example: three
            // rows and "USD" missing gives id 4, "USD Tutar"; a second call adds nothing because
            // the name now matches.
            if (dovizler.Count > 0)
            {
                foreach (string item in dovizler)
                {
                    if (KasaTeslimList.Where(k => k.name.StartsWith(item)).ToList().Count == 0)
                    {
                        var kurm = Basic.kurlar.Find(k => k.ad.Equals(item));
                        KasaTeslimList.Add(new girisItem
                        {
                            id = KasaTeslimList.Count() + 1,
                            name = (item + " Tutar"),
                            deger = kurm.Kur,
                            miktar = 0,
                            tutar = 0,
                            MaxDeger = 0
                        });
                    }
                }
            }

            return KasaTeslimList;
        }
        /// <summary>
        /// Kasa Nakit doviz türleri baz alınarak kasada sayılacak.
        /// </summary>
        /// <returns></returns>
        public List<girisItem> GetKasaKalan()
        {
            // Same rule as GetKasaTeslim, applied to the counted-remaining list: one zero row per
            // missing currency, id equal to the list count plus one.
            if (dovizler.Count > 0)
            {
                foreach (string item in dovizler)
                {
                    if (KasaKalanList.Where(k => k.name.StartsWith(item)).ToList().Count == 0)
                    {
                        var kurm = Basic.kurlar.Find(k => k.ad.Equals(item));
                        KasaKalanList.Add(new girisItem
                        {
                            id = KasaKalanList.Count() + 1,
                            name = (item + " Tutar"),
                            deger = kurm.Kur,
                            miktar = 0,
                            tutar = 0,
                            MaxDeger = 0
                        });
                    }
                }
            }

            return KasaKalanList;
        }

        private void LoadDataRow(DataRow selRow)
        {
            // KasaTeslimList and KasaKalanList each come from their own call to Basic.NakitTeslim.
            NakitTlGirisList = Basic.NakitTlGirisMask();
            NakitDovizGirisList = Basic.NakitDovizMask();

            KasaTeslimList = Basic.NakitTeslim();
            KasaKalanList = Basic.NakitTeslim();

            decimal satisTutar, satisSatirTutar, iadeTutar;
            string kolon = "NET_SATIS_TUTAR";
            // Every numeric column follows this pattern: the column must exist, be non-null and
            // parse as decimal, or the value is 0, so a Z row missing a column still loads.
            satisTutar = ((selRow.Table.Columns.Contains(kolon) && selRow[kolon] != DBNull.Value
                && decimal.TryParse(selRow[kolon].ToString(), out _)) ? Convert.ToDecimal(selRow[kolon]) : 0);
            kolon = "SATIS_TUTAR";
            satisSatirTutar = ((selRow.Table.Columns.Contains(kolon) && selRow[kolon] != DBNull.Value
                && decimal.TryParse(selRow[kolon].ToString(), out _)) ? Convert.ToDecimal(selRow[kolon]) : 0);
            kolon = "IADE_TUTAR";
            iadeTutar = ((selRow.Table.Columns.Contains(kolon) && selRow[kolon] != DBNull.Value
                && decimal.TryParse(selRow[kolon].ToString(), out _)) ? Convert.ToDecimal(selRow[kolon]) : 0);

            kolon = "NAKIT";
            SatNakit = ((selRow.Table.Columns.Contains(kolon) && selRow[kolon] != DBNull.Value
                && decimal.TryParse(selRow[kolon].ToString(), out _)) ? Convert.ToDecimal(selRow[kolon]) : 0);
            kolon = "KREDI_KARTI";
            SatKrediKart = ((selRow.Table.Columns.Contains(kolon) && selRow[kolon] != DBNull.Value
                && decimal.TryParse(selRow[kolon].ToString(), out _)) ? Convert.ToDecimal(selRow[kolon]) : 0);
            kolon = "TAHSILAT_CARISI";
            SatTahsilatCarisi = ((selRow.Table.Columns.Contains(kolon) && selRow[kolon] != DBNull.Value
                && decimal.TryParse(selRow[kolon].ToString(), out _)) ? Convert.ToDecimal(selRow[kolon]) : 0);
            kolon = "KUPON";
            SatKupon = ((selRow.Table.Columns.Contains(kolon) && selRow[kolon] != DBNull.Value
                && decimal.TryParse(selRow[kolon].ToString(), out _)) ? Convert.ToDecimal(selRow[kolon]) : 0);
            kolon = "PUAN";
            SatPuan = ((selRow.Table.Columns.Contains(kolon) && selRow[kolon] != DBNull.Value
                && decimal.TryParse(selRow[kolon].ToString(), out _)) ? Convert.ToDecimal(selRow[kolon]) : 0);
            kolon = "ACIK_HESAP";
            SatVeresiye = ((selRow.Table.Columns.Contains(kolon) && selRow[kolon] != DBNull.Value
                && decimal.TryParse(selRow[kolon].ToString(), out _)) ? Convert.ToDecimal(selRow[kolon]) : 0);

            kolon = "FINANS";
            // FINANS holds ids from an earlier closing; it is split only when non-empty, so
            // finansIdStr stays null for a shift never closed.
            string finansIdStr1 = ((selRow.Table.Columns.Contains(kolon) && selRow[kolon] != DBNull.Value) ? selRow[kolon].ToString() : "");
            if (finansIdStr1 != "") finansIdStr = finansIdStr1.Split(',').ToList();

            // The header row carries net sales; the gross and return lines follow, and returns are
            // marked positive = false.
            Satislar = new List<icmalItem>();
            Satislar.Add(new icmalItem { id = 1, name = "Satislar", value = satisTutar, positive = true, header = true });
            Satislar.Add(new icmalItem { id = 2, name = "Satış tutar", value = satisSatirTutar, positive = true });
            Satislar.Add(new icmalItem { id = 3, name = "İade tutar", value = iadeTutar, positive = false });

            SatTahsilat = new List<icmalItem>();
            // The first row totals the six payment types; the following rows repeat each one.
            SatTahsilat.Add(new icmalItem { id = 1, name = "Tahsilat", value = SatNakit + SatKrediKart + SatTahsilatCarisi + SatPuan + SatKupon + SatVeresiye, positive = true });
            SatTahsilat.Add(new icmalItem { id = 1, name = "Nakit", value = SatNakit, positive = true });
            SatTahsilat.Add(new icmalItem { id = 2, name = "Kredi Kart", value = SatKrediKart, positive = true });
            SatTahsilat.Add(new icmalItem { id = 3, name = "Tahsilat Carisi", value = SatTahsilatCarisi, positive = true });
            SatTahsilat.Add(new icmalItem { id = 4, name = "Kupon", value = SatKupon, positive = true });
            SatTahsilat.Add(new icmalItem { id = 5, name = "Puan", value = SatPuan, positive = true });
            SatTahsilat.Add(new icmalItem { id = 6, name = "Veresiye", value = SatVeresiye, positive = true });

            string lokasyon_Str = "LOKASYON_ID";
            // A missing or non-numeric location gives 0; the First call below throws if no cached
            // location has that id.
            Lokasyon = ((selRow.Table.Columns.Contains(lokasyon_Str) && selRow[lokasyon_Str] != DBNull.Value
                && long.TryParse(selRow[lokasyon_Str].ToString(), out _)) ? (long)Convert.ToUInt64(selRow[lokasyon_Str]) : 0);
            LokasyonAd = Basic.lokasyonlar.First(l => l.id.Equals(Lokasyon)).ad;
            string pc_id_str = "PC_ID";
            PcId = ((selRow.Table.Columns.Contains(pc_id_str) && selRow[pc_id_str] != DBNull.Value
                && long.TryParse(selRow[pc_id_str].ToString(), out _)) ? (long)Convert.ToUInt64(selRow[pc_id_str]) : 0);
            PcAd = Basic.pcler.First(p => p.id.Equals(PcId)).ad;
            string z_no_str = "Z_NO";
            // Accepted only when the text parses as a short; otherwise the Z number is 0.
            ZNo = ((selRow.Table.Columns.Contains(z_no_str) && selRow[z_no_str] != DBNull.Value
                && short.TryParse(selRow[z_no_str].ToString(), out _)) ? (short)Convert.ToUInt16(selRow[z_no_str]) : 0);

            string personel_str = "CARI_PERSONEL";
            Personel = ((selRow.Table.Columns.Contains(personel_str) && selRow[personel_str] != DBNull.Value
                && long.TryParse(selRow[personel_str].ToString(), out _)) ? (long)Convert.ToUInt64(selRow[personel_str]) : 0);
            // An unknown staff member stops loading here, with id -1 and a message, so the date
            // and till are not read.
            if (Basic.personeller.Where(p => p.id.Equals(Personel)).FirstOrDefault() == null)
            {
                this.id = -1;
                MessageBox.Show(string.Format("Personel bulunamadı ({0})", Personel));
                return;
            }
            PersonelAd = Basic.personeller.Where(p => p.id.Equals(Personel)).First().ad;

            string z_tarihi_str = "Z_TARIHI";
            // MinValue when missing; later queries match Z_TARIHI to this value to the second.
            Tarih = ((selRow.Table.Columns.Contains(z_tarihi_str) && selRow[z_tarihi_str] != DBNull.Value
                && DateTime.TryParse(selRow[z_tarihi_str].ToString(), out _)) ? Convert.ToDateTime(selRow[z_tarihi_str]) : DateTime.MinValue);

            // The till is taken from ledger lines, on either side, of this shift's receipts at
            // this location; if none is found, the till assigned to the staff member is used.
            KasaId = Program.DL.GetInt64("SELECT TOP 1 K.ID FROM FINANS_DETAY D INNER JOIN KASA_AD K ON K.ID=D.KART_BORCLU OR K.ID=D.KART_ALACAKLI WHERE D.FIS IN (SELECT P.FIS FROM FIS_POS P LEFT JOIN POS_Z_LISTESI Z ON Z.Z_NO=P.Z_NO AND Z.PC_ID=Z.PC_ID LEFT JOIN FIS F ON P.FIS=F.ID WHERE P.Z_NO=" + ZNo.ToString() + " AND P.PC_ID=" + PcId.ToString() + " AND F.LOKASYON=" + Lokasyon.ToString() + ")", 0, Program.DBI);
            if (KasaId == 0) KasaId = Program.DL.GetInt64("SELECT TOP 1 KASA_AD FROM CARI_PERSONEL WHERE CARI=" + Personel.ToString(), 0, Program.DBI);
            // If the till is not in the cache, its name is read from KASA_AD only for the warning,
            // and id becomes -1.
            BaseTable kasa = Basic.kasalar?.Where(k => k.id == KasaId).FirstOrDefault();
            if (kasa != null)
            {
                KasaAd = kasa.ad;
            }
            else
            {
                DataTable tb = new DataTable();
                var sql = "SELECT TOP 1 AD FROM KASA_AD WHERE ID = " + KasaId.ToString();
                Program.DL.TableFill(ref tb, sql, Program.DBI);
                var kasaAd = "Veritabanında da bulunamadı";
                if (tb.Rows.Count > 0 && tb.Rows[0]["AD"] != DBNull.Value)
                {
                    kasaAd = tb.Rows[0]["AD"].ToString();
                }
                this.id = -1;
                KasaAd = kasaAd;
                MessageBox.Show("Kasa tanımı bulunamadı.\r\nLütfen kasa tanımlarınıza ekletiniz...\r\n" +
                    $"KasaId: {KasaId}\r\n" +
                    "Kasa Adı: " + kasaAd,
                    "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
        }
        /// <summary>
        /// Peşin olmayan nakit girişlerden doviz satışı yapılanları getirir
        /// </summary>
        /// <returns></returns>
        public DataTable GetNakitSatisDoviz()
        {
            // Cached after the first non-empty result.
            if (tbSatNakitDoviz == null) tbSatNakitDoviz = new DataTable();
            if (tbSatNakitDoviz != null && tbSatNakitDoviz.Rows.Count > 0) return tbSatNakitDoviz;

            // Sums cash per currency and rate for this shift's receipts below the threshold,
            // adding type 1 and subtracting type 2. Example: type 1 of 100 and type 2 of 20 at
            // rate 30 give NAKIT 80 and NAKITTL 2400. The same currency at two rates yields two
            // rows. GetSatisDisi takes only receipts at or above the threshold, so no receipt
            // feeds both.
            var sqlstr = @"SELECT          
			 D.DOVIZ_AD
			 ,V.AD
			,D.KUR					
			,SUM((D.TUTAR)*IIF(D.FINANS_ISLEM_TURU=2,-1,1)) NAKIT
			,SUM((D.TUTAR*D.KUR)*IIF(D.FINANS_ISLEM_TURU=2,-1,1)) NAKITTL
		FROM FINANS_DETAY D
		INNER JOIN FINANS_ISLEM_TURU T ON T.ID=D.FINANS_ISLEM_TURU
		INNER JOIN FIS_POS F ON F.FIS=D.FIS
		INNER JOIN DOVIZ_AD V ON V.ID=D.DOVIZ_AD
		WHERE D.FINANS_ISLEM_TURU NOT IN (53,54,100,104)
		AND F.PC_ID=" + PcId.ToString() + " AND F.Z_NO=" + ZNo.ToString() + @"
		AND F.Z_TARIHI='" + Tarih.ToString("yyyy-MM-dd HH:mm:ss") + @"'
		AND D.FINANS_ISLEM_TURU IN (1,2)
		AND D.FIS<8000000000000000000
		GROUP BY D.DOVIZ_AD,D.KUR,V.AD";

            Program.DL.TableFill(ref tbSatNakitDoviz, sqlstr, Program.DBI);

            // Records non-main currencies so later rows and lists include them.
            if (tbSatNakitDoviz != null && tbSatNakitDoviz.Rows.Count > 0)
            {
                foreach (DataRow row in tbSatNakitDoviz.Rows)
                {
                    if (row["AD"].ToString() != Basic.AnaParaBirimi)
                        if (!dovizler.Contains(row["AD"].ToString()))
                            dovizler.Add(row["AD"].ToString());
                }
            }

            return tbSatNakitDoviz;
        }
        /// <summary>
        /// Order matters: LoadGirisNakit calls CalcGirisNakit, which iterates Devreden and
        /// SatisDisi, and its extra currency rows come from dovizler filled by the two loads before
        /// it.
        /// </summary>
        public void Load()
        {
            LoadKasaDevreden();
            LoadSatisDoviz();
            LoadSatisDisi();
            LoadGirisNakit();
            LoadHesap();
        }

        /// <summary>
        /// Only collects currency names; the sums are read later through GetKasaTutar.
        /// </summary>
        private void LoadSatisDoviz()
        {
            DataTable tb = GetNakitSatisDoviz();
            if (tb != null && tb.Rows.Count > 0)
            {
                foreach (DataRow row in tb.Rows)
                {
                    if (row["AD"].ToString() != Basic.AnaParaBirimi)
                        if (!dovizler.Contains(row["AD"].ToString()))
                            dovizler.Add(row["AD"].ToString());
                }
            }
        }
        /// <summary>
        /// Resets the three summary rows to zero.
        /// </summary>
        private void LoadHesap()
        {
            if (HesapDurum == null) HesapDurum = new List<icmalItem>();
            HesapDurum.Clear();
            HesapDurum.Add(new icmalItem { id = 100, name = "Hesap Tutar", header = true, positive = true, value = 0 });
            HesapDurum.Add(new icmalItem { id = 101, name = "Teslim Tutar", header = true, positive = true, value = 0 });
            HesapDurum.Add(new icmalItem { id = 102, name = "Fark Tutar", header = true, positive = true, value = 0 });
        }
        private void LoadGirisNakit()
        {
            if (GirisNakit == null) GirisNakit = new List<icmalItem>();
            GirisNakit.Clear();
            // Reads ToplamGiris, ToplamNakit, KasaTeslim and KasadaKalan as they are now. Id
            // ranges matter: 101–199 are cash rows per currency, named "<code> Nakit", and 200,
            // 300 and 400 are totals; CalcGirisNakit and SaveKasaVirman depend on these ranges,
            // and index 1 is always the main-currency row.
            GirisNakit.Add(new icmalItem { id = 100, name = "Toplam Nakit", header = true, positive = true, value = ToplamGiris });
            GirisNakit.Add(new icmalItem { id = 101, name = Basic.AnaParaBirimi + " Nakit", header = false, positive = true, value = ToplamNakit });
            GirisNakit.Add(new icmalItem { id = 102, name = "USD Nakit", header = false, positive = true, value = 0 });
            GirisNakit.Add(new icmalItem { id = 103, name = "EUR Nakit", header = false, positive = true, value = 0 });
            // Extra currencies are numbered from 104 on. Example: with main currency TRY and
            // dovizler {"TRY","USD","GBP"}, one row is added, id 104 "GBP Nakit".
            var denyList = new string[] { Basic.AnaParaBirimi, "USD", "EUR" };
            int x = 0;
            foreach (var item in dovizler)
            {
                if (denyList.Contains(item)) continue;
                x++;
                GirisNakit.Add(new icmalItem { id = 103 + x, name = item + " Nakit", header = false, positive = true, value = 0 });
            }
            GirisNakit.Add(new icmalItem { id = 200, name = "Kredi Kart", header = true, positive = true, value = ToplamKrediKart });
            GirisNakit.Add(new icmalItem { id = 300, name = "Ana Kasaya Virman", header = true, positive = true, value = KasaTeslim });
            GirisNakit.Add(new icmalItem { id = 400, name = "Kasada Kalan", header = true, positive = true, value = KasadaKalan });

            CalcGirisNakit();
        }
        /// <summary>
        /// Can be called again after counted values change. For ids 101–199 whose names end in
        /// "Nakit", the code is the name minus " Nakit", tillValue comes from GetKasaTutar and
        /// difference is value, turned into that currency at its rate as SaveKasaVirman does,
        /// minus tillValue; e.g. 500 counted against 450 expected gives 50, and 3150 of USD at 30
        /// against 100 expected gives 5.
        /// </summary>
        public void CalcGirisNakit()
        {
            foreach (var item in GirisNakit)
            {
                if (item.id > 100 && item.id < 200)
                {
                    if (item.name.EndsWith("Nakit"))
                    {
                        string dvz = item.name.Replace(" Nakit", "");
                        item.tillValue = GetKasaTutar(dvz);
                        decimal kur = dvz == Basic.AnaParaBirimi ? 1 : Basic.kurlar.Find(k => k.ad.Equals(dvz))?.Kur ?? 1;
                        item.difference = (item.value / kur) - item.tillValue;
                    }
                }
            }
        }
        /// <summary>
        /// Expected amount for one currency code, matched by how names end. It adds the tillValue,
        /// in that currency, of carry-over rows named "Kasa Devir ... code" and of non-sales cash
        /// rows, and NAKIT from matching cash-sales rows. As a side effect it also records any new
        /// currency names.
        /// </summary>
        private decimal GetKasaTutar(string dvz)
        {
            decimal value = 0;
            foreach (var item in Devreden)
            {
                if (item.name.StartsWith("Kasa Devir") && item.name.EndsWith(dvz))
                {
                    value += item.tillValue;
                }
            }

            foreach (var item in SatisDisi)
            {
                if (item.name.Contains("Nakit") && item.name.EndsWith(dvz))
                {
                    value += item.tillValue;
                }
            }

            var tb = GetNakitSatisDoviz();
            if (tb != null && tb.Rows.Count > 0)
            {
                foreach (DataRow row in tb.Rows)
                {
                    if (row["AD"].ToString() != Basic.AnaParaBirimi)
                        if (!dovizler.Contains(row["AD"].ToString()))
                            dovizler.Add(row["AD"].ToString());

                    if (row["AD"].ToString() == dvz)
                    {
                        value += Convert.ToDecimal(row["NAKIT"]);
                    }
                }
            }
            return value;
        }
        /// <summary>
        /// SatisDisi is created if null and cleared, so a summary read back from its saved JSON
        /// does not list its rows twice; the totals reset only when the query returns rows.
        /// </summary>
        private void LoadSatisDisi()
        {
            var tb = GetSatisDisi();
            if (SatisDisi == null) SatisDisi = new List<icmalItem>();
            SatisDisi.Clear();
            if (tb != null && tb.Rows.Count > 0)
            {
                DisTahsilatNakit = 0;
                DisTahsilatKrediKart = 0;
                DisTahsilatTahCari = 0;
                DisOdemeNakit = 0;
                DisMasraf = 0;
                foreach (DataRow row in tb.Rows)
                {
                    // Sorting is by order-type name (AD) and operation id (ID): Tahsilat with 1,
                    // 15 or 68 goes to the three collection totals. Ödeme and Masraf count
                    // whatever their ID.
                    if (row["AD"].ToString() == "Tahsilat" && Convert.ToInt32(row["ID"]) == 1) DisTahsilatNakit += Convert.ToDecimal(row["TUTAR"]);
                    if (row["AD"].ToString() == "Tahsilat" && Convert.ToInt32(row["ID"]) == 15) DisTahsilatKrediKart += Convert.ToDecimal(row["TUTAR"]);
                    if (row["AD"].ToString() == "Tahsilat" && Convert.ToInt32(row["ID"]) == 68) DisTahsilatTahCari += Convert.ToDecimal(row["TUTAR"]);
                    if (row["AD"].ToString() == "Ödeme") DisOdemeNakit += Convert.ToDecimal(row["TUTAR"]);
                    if (row["AD"].ToString() == "Masraf") DisMasraf += Convert.ToDecimal(row["TUTAR"]);
                    // Every ID 1 row, whatever its AD, becomes a cash line. value is TUTAR in main
                    // currency and tillValue is TUTAR_DOV in the row's currency. Example: 100 USD
                    // at 30 is named "Satış Dışı Nakit 100.00 USD" with value 3000 and tillValue
                    // 100. The name ends with the code, which GetKasaTutar matches.
                    if (row["ID"].ToString() == "1")
                    {
                        decimal tutarDoviz = Convert.ToDecimal(row["TUTAR_DOV"]);
                        SatisDisi.Add(new icmalItem
                        {
                            id = SatisDisi.Count + 1
                            ,
                            name = ("Satış Dışı Nakit " + tutarDoviz.ToString("#,#0.#0") + " " + row["DOVIZ_AD"].ToString())
                            ,
                            value = Convert.ToDecimal(row["TUTAR"])
                            ,
                            tillValue = tutarDoviz
                        });
                    }
                }
                tb.Dispose();
            }
        }
        /// <summary>
        /// Nakit Döviz (anapara ve diğerleri ayrı)
        /// Tahsilat Kredi Kart
        /// Tahsilat Nakit
        /// Ödeme Nakit
        /// Masraf Nakit Problar (gider)
        /// </summary>
        /// <returns></returns>
        public DataTable GetSatisDisi()
        {
            // Non-sales lines for this location, PC and Z number, taken from receipts at or above
            // the threshold. The ledger date may be the Z date or the day before. Rows are grouped
            // by operation type, order type and currency: TUTAR is converted at the line rate and
            // TUTAR_DOV is left in the currency.
            var sql = @"SELECT 
FT.ID, T.AD
,SUM((D.TUTAR*D.KUR)*1) TUTAR
,SUM(D.TUTAR*1) TUTAR_DOV
,DOVIZ_AD.AD AS DOVIZ_AD
,FT.AD AS ACIKLAMA
FROM FINANS_DETAY D
INNER JOIN FINANS ON FINANS.ID=D.FINANS
INNER JOIN FIS_POS P ON P.FIS=D.FIS
INNER JOIN DOVIZ_AD ON DOVIZ_AD.ID=D.DOVIZ_AD
INNER JOIN POS_SIPARIS_TIPI T ON T.ID=P.POS_SIPARIS_TIPI
INNER JOIN FINANS_ISLEM_TURU FT ON FT.ID=D.FINANS_ISLEM_TURU
WHERE P.FIS>=8000000000000000000
AND FINANS.LOKASYON=" + Lokasyon.ToString() + @"
AND P.PC_ID=" + PcId.ToString() + @"
AND P.Z_NO=" + ZNo.ToString() + @"
AND CONVERT(DATE,FINANS.TARIH,104) BETWEEN '" + Tarih.AddDays(-1).ToString("yyyy-MM-dd") + @"' AND '" + Tarih.ToString("yyyy-MM-dd") + @"'
AND D.FINANS_ISLEM_TURU IN (1,2,3,15,55,68) 
GROUP BY FT.ID,T.AD,D.FINANS_ISLEM_TURU,DOVIZ_AD.AD,FT.AD
";
            DataTable tb = new DataTable();
            Program.DL.TableFill(ref tb, sql, Program.DBI);
            return tb;
        }
        public void LoadKasaDevreden()
        {
            // Row 0 is the total header; ids are the list count before each add, so 0, 1, 2 and so
            // on.
            if (Devreden == null) Devreden = new List<icmalItem>();
            Devreden.Clear();
            Devreden.Add(new icmalItem { id = Devreden.Count(), name = "Toplam Nakit", value = 0, header = true, positive = true });
            var tb = GetKasaDevir();
            if (tb != null && tb.Rows.Count > 0)
            {
                foreach (DataRow row in tb.Rows)
                {
                    // Zero balances are skipped and their currency is not recorded.
                    var deger = Convert.ToDecimal(row["DEVREDEN"]);
                    if (deger == 0) continue;
                    // Foreign rows show the currency amount in the name; main-currency rows leave
                    // it blank, giving "Kasa Devir  TRY". Example: 200 USD at 30 gives "Kasa Devir
                    // 200.00 USD", value 6000, tillValue 200, and adds 6000 to the header.
                    Devreden.Add(new icmalItem { id = Devreden.Count(), name = "Kasa Devir " + (row["DOVIZ_AD"].ToString() != Basic.AnaParaBirimi ? Convert.ToDecimal(row["DEVREDEN"]).ToString("#,#0.#0") : "") + " " + row["DOVIZ_AD"].ToString(), value = deger * Convert.ToDecimal(row["KUR"]), tillValue = deger, header = false, positive = true });
                    Devreden.First().value += Convert.ToDecimal(row["DEVREDEN"]) * Convert.ToDecimal(row["KUR"]);
                    if (!dovizler.Contains(row["DOVIZ_AD"].ToString()))
                        dovizler.Add(row["DOVIZ_AD"].ToString());
                }
                tb.Dispose();
            }

        }
        private DataTable GetKasaDevir()
        {
            // Kasa finds this shift's till and the first and last ledger dates of its receipts.
            // Devreden is debit minus credit per currency before that first date, the opening
            // balance. Hareket holds movements inside the window. The final select crosses every
            // currency and keeps those with a balance or movement, using rate 1 when none is
            // known. Example: 1000 debit and 300 credit before the shift give DEVREDEN 700. No
            // matching receipts means no rows.
            var sql = @"
With Kasa As (
SELECT TOP 1 PROJE,KASA_AD 
,MAX(TARIH) MAX_TARIH
,MIN(TARIH) MIN_TARIH
FROM FINANS
WHERE FIS IN (SELECT FIS FROM FIS_POS WHERE Z_TARIHI='" + Tarih.ToString("yyyy-MM-dd HH:mm:ss") + @"' AND Z_NO=" + ZNo.ToString() + @" AND PC_ID=" + PcId.ToString() + @")
AND FINANS.LOKASYON=" + Lokasyon.ToString() + @" 
GROUP BY PROJE,LOKASYON,KASA_AD 
), Devreden As (
	SELECT K.KART,K.DOVIZ_AD,SUM(K.BORC) AS BORC,SUM(K.ALACAK) ALACAK,ISNULL(SUM(K.BORC),0)-ISNULL(SUM(K.ALACAK),0) BAKIYE
	FROM (
		SELECT D.ID,D.KART_BORCLU AS KART,D.DOVIZ_AD,D.TUTAR AS BORC,CAST(0 AS decimal) AS ALACAK
		FROM FINANS_DETAY D
		INNER JOIN FINANS F ON F.ID=D.FINANS
		INNER JOIN Kasa K ON K.KASA_AD=D.KART_BORCLU
		WHERE F.TARIH<K.MIN_TARIH
		UNION ALL
		SELECT D.ID,D.KART_ALACAKLI AS KART,D.DOVIZ_AD,CAST(0 AS decimal) AS BORC,D.TUTAR AS ALACAK
		FROM FINANS_DETAY D
		INNER JOIN FINANS F ON F.ID=D.FINANS
		INNER JOIN Kasa K ON K.KASA_AD=D.KART_ALACAKLI
		WHERE F.TARIH<K.MIN_TARIH
		) AS K
	GROUP BY K.KART,K.DOVIZ_AD
), Hareket As (
	SELECT K.KART,K.DOVIZ_AD,SUM(K.BORC) AS BORC,SUM(K.ALACAK) ALACAK,ISNULL(SUM(K.BORC),0)-ISNULL(SUM(K.ALACAK),0) BAKIYE
	FROM (
		SELECT D.ID,D.KART_BORCLU AS KART,D.DOVIZ_AD,D.TUTAR AS BORC,CAST(0 AS decimal) AS ALACAK
		FROM FINANS_DETAY D
		INNER JOIN FINANS F ON F.ID=D.FINANS
		INNER JOIN Kasa K ON K.KASA_AD=D.KART_BORCLU
		WHERE F.TARIH BETWEEN K.MIN_TARIH AND K.MAX_TARIH
		UNION ALL
		SELECT D.ID,D.KART_ALACAKLI AS KART,D.DOVIZ_AD,CAST(0 AS decimal) AS BORC,D.TUTAR AS ALACAK
		FROM FINANS_DETAY D
		INNER JOIN FINANS F ON F.ID=D.FINANS
		INNER JOIN Kasa K ON K.KASA_AD=D.KART_ALACAKLI
		WHERE F.TARIH BETWEEN K.MIN_TARIH AND K.MAX_TARIH
		) AS K
	GROUP BY K.KART,K.DOVIZ_AD
)

SELECT 
	K.*,
		V.AD AS DOVIZ_AD
		,ISNULL(D.BAKIYE,0) AS DEVREDEN
		,ISNULL(H.BORC,0) AS BORC
		,ISNULL(H.ALACAK,0) AS ALACAK
		,ISNULL(KUR.SATIS,1) AS KUR
FROM Kasa As K 
CROSS JOIN DOVIZ_AD AS V
LEFT JOIN Hareket H ON H.KART=K.KASA_AD AND H.DOVIZ_AD=V.ID
LEFT JOIN Devreden D ON D.KART=K.KASA_AD AND D.DOVIZ_AD=V.ID
LEFT JOIN SON_DOVIZ_KUR AS KUR ON KUR.DOVIZ_AD=V.ID
WHERE (ABS(ISNULL(D.BAKIYE,0))+ABS(ISNULL(H.BORC,0))+ABS(ISNULL(H.ALACAK,0)))>0

";

            DataTable tb = new DataTable("");
            Program.DL.TableFill(ref tb, sql, Program.DBI);
            return tb;
        }
        /// <summary>
        /// Negative id, from a failed load, builds no statement.
        /// </summary>
        public void Save()
        {
            string strQuery = "";
            var _id = id;
            if (id == 0)
            {
                strQuery = "INSERT INTO KASA_ICMAL (ID,LOKASYON,PC_AD,PERSONEL,TARIH,Z_NO,DURUM,ICMAL,ALINDI,HESABI_ALAN,HESAP_TARIHI,FINANS) VALUES (@ID,@LOKASYON,@PC_AD,@PERSONEL,@TARIH,@Z_NO,@DURUM,@ICMAL,@ALINDI,@HESABI_ALAN,@HESAP_TARIHI,@FINANS)";
                _id = Program.DL.GetSequences("KASA_ICMAL", Program.DBI);
            }
            else if (id > 0)
            {
                // The update leaves ALINDI, HESABI_ALAN and HESAP_TARIHI as the first save wrote
                // them.
                strQuery = @"UPDATE KASA_ICMAL SET 
                                 LOKASYON=@LOKASYON,
                                 PC_AD=@PC_AD,
                                 PERSONEL=@PERSONEL,
                                 TARIH=@TARIH,
                                 Z_NO=@Z_NO,
                                 ICMAL=@ICMAL,
                                 DURUM=@DURUM,
                                 FINANS=@FINANS
                                 WHERE ID=@ID";
            }
            var _tmp_id = id;
            // id is set before serialising so the stored JSON carries the new id; it is restored
            // if the statement fails. Json.NET writes public members only, so dovizler, the cache
            // and the ledger ids stay out of ICMAL.
            id = _id;
            List<DataBaseParametre> lstDb = new List<DataBaseParametre>();
            lstDb.Add(new DataBaseParametre("@ID", "bigint", _id.ToString("#0")));
            lstDb.Add(new DataBaseParametre("@LOKASYON", "bigint", Lokasyon.ToString("#0")));
            lstDb.Add(new DataBaseParametre("@PC_AD", "bigint", PcId.ToString("#0")));
            lstDb.Add(new DataBaseParametre("@PERSONEL", "bigint", Personel.ToString("#0")));
            lstDb.Add(new DataBaseParametre("@TARIH", "datetime", Tarih.ToString("yyyy-MM-dd HH:mm:ss")));
            lstDb.Add(new DataBaseParametre("@Z_NO", "int", ZNo.ToString("#0")));
            lstDb.Add(new DataBaseParametre("@ICMAL", "ntext", JsonConvert.SerializeObject(this)));
            lstDb.Add(new DataBaseParametre("@DURUM", "nvarchar(50)", Durum));
            // Stores the ledger header ids so a later finansIslemSil can find them after reload.
            if (finansIdStr != null && finansIdStr.Count > 0)
                lstDb.Add(new DataBaseParametre("@FINANS", "nvarchar(max)", string.Join(",", finansIdStr))); 
            else 
                lstDb.Add(new DataBaseParametre("@FINANS", "nvarchar(max)", ""));
            lstDb.Add(new DataBaseParametre("@ALINDI", "bit", "True"));
            // Records the logged-in user and the current time as the closing.
            lstDb.Add(new DataBaseParametre("@HESABI_ALAN", "bigint", Basic.Personel.id.ToString("#0")));
            lstDb.Add(new DataBaseParametre("@HESAP_TARIHI", "datetime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
            if (Program.DL.ExeCute(strQuery, lstDb, Program.DBI))
                id = _id;
            else
                id = _tmp_id;
        }
        /// <summary>
        /// Kasa virmanı yapar
        /// </summary>
        /// <returns></returns>
        public bool HesapKapat()
        {
            // Call after Load and after counted values and delivery rows are entered; the result
            // is that of the single batch execution.
            return SaveKasaVirman();
        }
        private bool SaveKasaVirman()
        {
            var strQries = new List<string>();
            // Ids of earlier postings are dropped from the object here; finansIslemSil only sees
            // what this list holds afterwards.
            if (finansIdStr != null) finansIdStr.Clear(); else finansIdStr = new List<string>();
            // Expected values are taken afresh, so a retry adjusts the main-currency one only once.
            CalcGirisNakit();
            // Index 1 is the main-currency cash row, by the order LoadGirisNakit builds.
            var anaPara = GirisNakit[1];
            anaPara.difference = (anaPara.value / 1) - anaPara.tillValue;
            // Walks ids 102–199, the foreign cash rows. Rows with nothing counted and nothing
            // expected are skipped.
            for (int i = 102; i < 200; i++)
            {
                var itm = GirisNakit.Find(n => n.id.Equals(i));
                if (itm == null) continue;
                if (itm.value == 0 && itm.tillValue == 0) continue;
                // The code is the first word of the name after removing "_2"; any code other than
                // TRY takes its rate from Basic.kurlar, and a currency with no rate is skipped.
                string dvz = itm.name.Replace("_2", "").Split(' ').First();
                KurTable kurm = new KurTable { id = 1, Kur = 1, ad = Basic.AnaParaBirimi };
                if (dvz != "TRY" && Basic.kurlar.Select(k => k.ad.Equals(dvz)) != null)
                {
                    kurm = Basic.kurlar.Find(k => k.ad.Equals(dvz));
                    if (kurm == null) continue;
                }

                // Difference in currency units: counted value divided by rate, minus expected.
                // Example: 3150 at rate 30 against 100 expected gives 5. Each non-zero currency
                // gets its own header and two lines, one in the currency and one in main currency.
                // Expected main cash then drops by 5×30 = 150, or rises for a shortage.
                itm.difference = (itm.value / kurm.Kur) - itm.tillValue;
                if (itm.difference == 0) continue;

                strQries.Add(GetFinansTextDoviz());
                strQries.Add(GetFinansDetay(itm, kurm, dovizAlim: false));
                strQries.Add(GetFinansDetay(itm, kurm, dovizAlim: true));
                anaPara.tillValue += -(itm.difference * kurm.Kur);
            }
            // The main header is built after the loop so its detail and all delivery lines share
            // finansId, with the main difference recomputed on the adjusted expected value.
            // finansIdStr already holds the new ids even if the batch below fails.
            strQries.Add(GetFinansText());
            anaPara.difference = (anaPara.value / 1) - anaPara.tillValue;
            strQries.Add(GetFinansDetay(anaPara, new KurTable { id = 1, ad = "TRY", Kur = 1 }));

            foreach (var item in KasaTeslimList)
            {
                if (item.tutar == 0) continue;
                strQries.Add(GetFinansDetay(item));
            }

            return Program.DL.ExeCute(strQries, Program.DBI);
        }

        /// <summary>
        /// Kasa teslim kalemi için virman kasasına aktarım satırı oluşturur.
        /// Bu işlemler virman hareketi ile yaptırılır.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private string GetFinansDetay(girisItem item)
        {
            // Transfer line of type 4 moving a delivered amount from the till (credit) to
            // KasaVirmanId (debit) under finansId, dated now. The amount written is miktar.
            var seqId = Program.DL.GetSequences("FINANS_DETAY", Program.DBI);
            var str = "INSERT INTO FINANS_DETAY (" +
                    "ID,FINANS,FINANS_ISLEM_TURU" +
                    ",DOVIZ_AD,KUR,KART_BORCLU,KART_ALACAKLI,TUTAR" +
                    ",SECIM,TAHSILID,FIS,VADE_TARIHI," +
                    "FK_PERSONEL,ACIKLAMA,TAKSIT_SAYISI,ISLEM_TARIHI" +
                    ",YENIDEN_TAKSIT,unboundKUPON,BANKA_POS_TAKSIT,CARI_ADRES,MUHASEBELESTI,TAKSIT_FISI" +
                    ") VALUES (";
            str += seqId.ToString(); //ID
            str += "," + finansId.ToString(); //FINANS
            str += ",4," + item.id.ToString(); //FINANS_ISLEM_TURU,DOVIZ_AD
            // Formatted without grouping, then any comma becomes a dot, so a comma-decimal culture
            // still gives a valid SQL number: 1234,5 becomes 1234.50000.
            str += "," + item.deger.ToString("#0.#00000").Replace(",", "."); //KUR
            str += "," + KasaVirmanId.ToString(); //KART_BORCLU
            str += "," + KasaId.ToString(); //KART_ALACAKLI 
            str += "," + item.miktar.ToString("#0.#00000").Replace(",", "."); // TUTAR
            str += ",0,0,0"; //SECIM,TAHSILID,FIS 
            str += ",'" + DateTime.Now.ToString("yyyy-MM-dd") + "'"; //VADE_TARIHI
            str += "," + Basic.Personel.id.ToString(); //FK_PERSONEL
            str += ",'Kasa Icmal'"; //ACIKLAMA
            str += ",1,'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',1,null"; //TAKSIT_SAYISI,ISLEM_TARIHI,YENIDEN_TAKSIT,unboundKUPON
            str += ",0,0,0,0)"; //BANKA_POS_TAKSIT,CARI_ADRES,MUHASEBELESTI,TAKSIT_FISI
            return str;
        }
        private string GetFinansDetay(icmalItem item, KurTable kurm, bool dovizAlim = false)
        {
            // A copy, because the buying branch rewrites id and rate and the caller passes the
            // same KurTable to both calls for a currency.
            var kur = new KurTable { id = kurm.id, Kur = kurm.Kur, ad = kurm.ad };
            int FISLEM_TURU = 3;
            long alacakli = 0, borclu = 0, finId = finansId;
            // Amount is always positive; direction comes from which account is debtor and which is
            // creditor.
            decimal tutar = Math.Abs(item.difference);
            // Last second of the Z day, e.g. a 22:15 Z on the 10th gives 23:59:59 on the 10th,
            // unless the setting asks for the current time.
            DateTime tarih = Tarih.Date.AddDays(1).AddSeconds(-1);
            if (Basic.VirmanTarihiIslemTarihi)
                tarih = DateTime.Now;
            // Main-currency branches apply only when the row name contains "TRY". A surplus is
            // type 94, with the till debited and the configured surplus account credited.
            if (item.difference > 0 && item.name.Contains("TRY"))
            {
                FISLEM_TURU = 94;
                borclu = KasaId;
                alacakli = Basic.KasaFazlasiNereye;
            }
            // Payments and expenses are added before testing for a shortage. Example: difference
            // -100 with 40 of payments gives -60, a shortage. Without a configured account the
            // staff member is debited the full 100; otherwise that account gets 60. A row matching
            // no branch keeps type 3 with both accounts 0.
            if ((item.difference + DisOdemeNakit + DisMasraf) < 0 && item.name.Contains("TRY")) //eksiden geliyor
            {
                if (Basic.KasaFarkNereye == 0)
                {
                    FISLEM_TURU = 2; borclu = Personel; alacakli = KasaId;
                }
                else
                {
                    FISLEM_TURU = 3; borclu = Basic.KasaFarkNereye; alacakli = KasaId;
                    tutar -= DisOdemeNakit + DisMasraf;
                }
            }
            // Foreign line of type 90 in currency units: the till is debited for a surplus and
            // credited for a shortage, the other side is 0, and the line goes under the currency
            // header.
            if (item.difference != 0 && !item.name.Contains("TRY") && !dovizAlim)
            {
                FISLEM_TURU = 90;
                borclu = item.difference < 0 ? 0 : KasaId;
                alacakli = item.difference < 0 ? KasaId : 0;
                finId = finansDovizId;
            }
            // Matching type 91 line on the opposite till side, converted to main currency and
            // written with currency id 1 and rate 1. Example: 5 USD at 30 gives 150.
            if (item.difference != 0 && !item.name.Contains("TRY") && dovizAlim)
            {
                FISLEM_TURU = 91; // Angi Kurdan alınacak döviz türüne virman ödeme ve nakit kullanılabilsin (TL KASA) 
                borclu = item.difference < 0 ? KasaId : 0;
                alacakli = item.difference < 0 ? 0 : KasaId;
                tutar = Math.Abs(item.difference) * kur.Kur;
                finId = finansDovizId;
                kur.id = 1;
                kur.Kur = 1;
            }
            var seqId = Program.DL.GetSequences("FINANS_DETAY", Program.DBI);
            var str = "INSERT INTO FINANS_DETAY (" +
                    "ID,FINANS,FINANS_ISLEM_TURU" +
                    ",DOVIZ_AD,KUR,KART_BORCLU,KART_ALACAKLI,TUTAR" +
                    ",SECIM,TAHSILID,FIS,VADE_TARIHI," +
                    "FK_PERSONEL,ACIKLAMA,TAKSIT_SAYISI,ISLEM_TARIHI" +
                    ",YENIDEN_TAKSIT,unboundKUPON,BANKA_POS_TAKSIT,CARI_ADRES,MUHASEBELESTI,TAKSIT_FISI" +
                    ") VALUES (";
            str += seqId.ToString(); //ID
            str += "," + finId.ToString(); //FINANS
            str += "," + FISLEM_TURU.ToString() + "," + kur.id.ToString(); //FINANS_ISLEM_TURU,DOVIZ_AD
            str += "," + kur.Kur.ToString("#0.#00000").Replace(",", ".");// KUR
            str += "," + borclu.ToString(); //KART_BORCLU
            str += "," + alacakli.ToString(); //KART_ALACAKLI 
            str += "," + tutar.ToString("#0.#00000").Replace(",", "."); // TUTAR
            str += ",0,0,0"; //SECIM,TAHSILID,FIS 
            str += ",'" + tarih.ToString("yyyy-MM-dd") + "'"; //VADE_TARIHI
            str += "," + Basic.Personel.id.ToString(); //FK_PERSONEL
            str += ",'Kasa Icmal'"; //ACIKLAMA
            str += ",1,'" + tarih.ToString("yyyy-MM-dd HH:mm:ss") + "',1,null"; //TAKSIT_SAYISI,ISLEM_TARIHI,YENIDEN_TAKSIT,unboundKUPON
            str += ",0,0,0,0)"; //BANKA_POS_TAKSIT,CARI_ADRES,MUHASEBELESTI,TAKSIT_FISI
            return str;
        }
        private string GetFinansText()
        {
            // Document number "KI-<location>_<pc>_Z:<no>" with single quotes doubled for SQL. The
            // date is now, or the Z date plus one second. Each call draws a new FINANS id and
            // records it.
            var _belgeno = "KI-" + Basic.lokasyonlar.Find(k => k.id.Equals(Lokasyon)).ad + "_" + Basic.pcler.Find(p => p.id.Equals(PcId)).ad + "_Z:" + ZNo.ToString();
            string _tarih;
            var sdt = DateTime.Now;
            _tarih = sdt.ToString("yyyy-MM-dd HH:mm:ss");
            if (!Basic.VirmanTarihiIslemTarihi)
            {
                sdt = Tarih;
                sdt = sdt.AddSeconds(1);
                _tarih = sdt.ToString("yyyy-MM-dd HH:mm:ss");
            }
            finansId = Program.DL.GetSequences("FINANS", Program.DBI);
            finansIdStr.Add(finansId.ToString());

            var str = "INSERT INTO FINANS (ID,PROJE,LOKASYON,KASA_AD,BELGENO,TARIH,ISLEM_TARIHI,FIS,BAGLI_FINANS,MOBIL_MI) VALUES ";

            str = str + "(" + finansId.ToString() + "," + Basic.ErpProjeId.ToString();
            str = str + "," + Lokasyon.ToString();
            str = str + "," + KasaId.ToString();
            str = str + ",'" + _belgeno.Replace("'", "''") + "'";
            str = str + ",'" + _tarih + "'";
            str = str + ",'" + _tarih + "'";
            str = str + ",0,0,0)";
            return str;
        }
        private string GetFinansTextDoviz()
        {
            // Same as GetFinansText except it sets finansDovizId and writes 90 into BAGLI_FINANS.
            // Each call makes a new header, so every posted currency gets its own.
            var _belgeno = "KI-" + Basic.lokasyonlar.Find(k => k.id.Equals(Lokasyon)).ad + "_" + Basic.pcler.Find(p => p.id.Equals(PcId)).ad + "_Z:" + ZNo.ToString();
            string _tarih;
            var sdt = DateTime.Now;
            _tarih = sdt.ToString("yyyy-MM-dd HH:mm:ss");
            if (!Basic.VirmanTarihiIslemTarihi)
            {
                sdt = Tarih;
                sdt = sdt.AddSeconds(1);
                _tarih = sdt.ToString("yyyy-MM-dd HH:mm:ss");
            }
            finansDovizId = Program.DL.GetSequences("FINANS", Program.DBI);
            finansIdStr.Add(finansDovizId.ToString());

            var str = "INSERT INTO FINANS (ID,PROJE,LOKASYON,KASA_AD,BELGENO,TARIH,ISLEM_TARIHI,FIS,BAGLI_FINANS,MOBIL_MI) VALUES ";

            str = str + "(" + finansDovizId.ToString() + "," + Basic.ErpProjeId.ToString();
            str = str + "," + Lokasyon.ToString();
            str = str + "," + KasaId.ToString();
            str = str + ",'" + _belgeno.Replace("'", "''") + "'";
            str = str + ",'" + _tarih + "'";
            str = str + ",'" + _tarih + "'";
            str = str + ",0,90,0)";
            return str;
        }
        /// <summary>
        /// Hesap Kapamak için oluşturulan İcmali Siler
        /// </summary>
        /// <returns></returns>
        public bool finansIslemSil()
        {
            // Null means nothing is recorded, which counts as success, while an empty list returns
            // false. Each id is parsed to a number, and anything non-numeric becomes 0, e.g.
            // ["12"," 13","x"] gives "12,13,0". Detail lines are deleted before their headers in
            // one batch; the list itself is not cleared.
            if (finansIdStr == null) return true;
            if (finansIdStr.Count > 0)
            {
                var ids = string.Join(",", finansIdStr.Select(s => long.TryParse(s?.Trim(), out var v) ? v.ToString() : "0"));
                var ls = new List<string>();
                ls.Add("DELETE FROM FINANS_DETAY WHERE FINANS IN (" + ids + ")");
                ls.Add("DELETE FROM FINANS WHERE ID IN (" + ids + ")");
                return Program.DL.ExeCute(ls, Program.DBI);
            }
            return false;
        }
    }
}
