/*
 * Holds the program's shared static lookup state and a few small UI helpers. ReadParameter loads
 * the main currency name, exchange rates, locations, PCs, staff, cash boxes and projects into the
 * static lists, reads the cash-summary parameters, then sets the defaults and the licence flag.
 * The cash-entry list builders read those lists afterwards, so they depend on ReadParameter having
 * run. GetErpUsers is separate and queries whichever database it is given.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace AlriRa
{
    public static class Basic
    {
        /// <summary>
        /// Rates are keyed by the DOVIZ_AD value. This and the lists below are filled only by
        /// LoadTablo and are emptied at the start of each ReadParameter.
        /// </summary>
        public static List<App.KurTable> kurlar { get; set; } = new List<App.KurTable>();
        public static List<App.BaseTable> lokasyonlar { get; set; } = new List<App.BaseTable>();
        public static List<App.BaseTable> pcler { get; set; } = new List<App.BaseTable>();
        public static List<App.BaseTable> personeller { get; set; } = new List<App.BaseTable>();
        public static List<App.BaseTable> kasalar { get; set; } = new List<App.BaseTable>();
        public static List<App.BaseTable> projeler { get; set; } = new List<App.BaseTable>();
        public static App.BaseTable Personel;
        public static App.erpUser curUser;
        public static string AnaParaBirimi { get; set; }
        public static long ErpProjeId = 0;
        public static List<App.finalItem> ClearList = new List<App.finalItem>();
        /// <summary>
        /// Returns active staff records (CARI_TUR 2, CARI_PERSONEL_TUR 2, AKTIF 1) with their
        /// passwords. The list always starts with a prompt entry of Id -1, so an empty result still
        /// yields one item and real users begin at index 1.
        /// </summary>
        public static List<App.erpUser> GetErpUsers(DataBaseInfo dbi)
        {
            List<App.erpUser> erpUsers = new List<App.erpUser>();
            erpUsers.Add(new App.erpUser() { Id = -1, Name = " Kullanıcı Seçiniz", Kod = "", Password = "--" });
            DataTable dt = new DataTable();
            Program.DL.TableFill(ref dt, "SELECT CARI.ID,CARI.AD,CARI.KOD,CARI_PERSONEL.SIFRE FROM CARI "
                + "INNER JOIN CARI_PERSONEL ON CARI_PERSONEL.CARI=CARI.ID "
                + "AND CARI.CARI_TUR=2"
                + " AND CARI_PERSONEL.CARI_PERSONEL_TUR=2"
                + " AND CARI.AKTIF=1", dbi);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    erpUsers.Add(new App.erpUser() {
                        Id = Convert.ToInt64(dr["ID"]),
                        Name = dr["AD"].ToString(),
                        Kod = dr["KOD"].ToString(),
                        Password = dr["SIFRE"].ToString(),
                    });
                }
                dt.Dispose();
            }
            return erpUsers;
        }
        public static bool VirmanTarihiIslemTarihi { get; set; }
        public static long KasaFarkNereye { get; set; }
        public static long KasaFazlasiNereye { get; set; }
        /// <summary>
        /// The lists are cleared first so repeated calls do not duplicate entries, and Personel and
        /// ErpProjeId are taken from the freshly loaded lists. When the password is not valid at
        /// every location, loading KASA_AD reads curUser.Id, so curUser must be set before this
        /// call.
        /// </summary>
        public static void ReadParameter()
        {
            AnaParaBirimi = Program.DL.GetString("SELECT TOP 1 AD FROM DOVIZ_AD WHERE ID=1", "TRY", Program.DBI);
            kurlar.Clear(); lokasyonlar.Clear(); pcler.Clear(); personeller.Clear(); kasalar.Clear(); projeler.Clear();
            LoadTablo("SON_DOVIZ_KUR");
            LoadTablo("LOKASYON");
            LoadTablo("PC_AD");
            LoadTablo("PERSONEL");
            LoadTablo("KASA_AD");
            LoadTablo("PROJE");
            LoadKasaIcmalParam();
            Personel = personeller.FirstOrDefault() ?? new App.BaseTable();
            ErpProjeId = projeler.FirstOrDefault()?.id ?? 0;
            LKontrol();
        }
        private static void LKontrol()
        {
            DataTable dt = new DataTable("FIRMASABITLERI");
            Program.DL.TableFill(ref dt, "SELECT * FROM FIRMASABITLERI", Program.DBI);
            if (dt != null && dt.Rows.Count > 0)
            {
                // Lic changes only when a KI column exists; a bool column prints as "True", which
                // upper-cases to "TRUE". firmaAdı gets the first row's AD plus a second line
                // saying Kayıtlı or Kayıtsız. With no rows, both keep their previous values.
                if (dt.Columns.Contains("KI")) Lic = (dt.Rows[0]["KI"].ToString().ToUpper() == "TRUE");
                firmaAdı = dt.Rows[0]["AD"].ToString() + (Lic ? "\r\nKayıtlı" : "\r\nKayıtsız");
            }
        }
        private static void LoadKasaIcmalParam()
        {
            var dt = new DataTable("KASA_ICMAL_PARAMS");
            Program.DL.TableFill(ref dt, "SELECT * FROM KASA_ICMAL_PARAMS", Program.DBI);
            if (dt != null & dt.Rows.Count > 0)
            {
                var rows1 = dt.Select("SINIFI='Genel' AND AD='Kasa Farkı'");
                if (rows1.Length > 0)
                {
                    string v = rows1[0]["DEGER_DEC"].ToString();
                    // The cast truncates toward zero, so a stored 3.9 gives 3. Text that fails to
                    // parse leaves the previous value, while a missing row resets it to 0.
                    if (decimal.TryParse(v, out decimal d)) KasaFarkNereye = (long)Convert.ToDecimal(v);
                }
                else KasaFarkNereye = 0;
                rows1 = dt.Select("SINIFI='Genel' AND AD='Kasa Fazlası'");
                if (rows1.Length > 0)
                {
                    string v = rows1[0]["DEGER_DEC"].ToString();
                    if (decimal.TryParse(v, out decimal d)) KasaFazlasiNereye = (long)Convert.ToDecimal(v);
                }
                else KasaFazlasiNereye = 0;
                rows1 = dt.Select("SINIFI='Genel' AND AD='Virman Tarihi'");
                if (rows1.Length > 0)
                {
                    string v = rows1[0]["DEGER_DEC"].ToString();
                    // Only a value equal to 1 turns the flag off; any other number, unparsable
                    // text or an empty cell turns it on. A missing row leaves it unchanged.
                    if (decimal.TryParse(v, out decimal d) && Convert.ToDecimal(v) == 1) VirmanTarihiIslemTarihi = false;
                    else VirmanTarihiIslemTarihi = true;
                }
            }
            else
            {
                // With no parameter rows, KasaFarkNereye and the date flag get defaults, while
                // KasaFazlasiNereye keeps whatever it held before.
                KasaFarkNereye = 0;
                VirmanTarihiIslemTarihi = true;
            }
        }
        /// <summary>
        /// Builds a new zero-count list of lira denominations, from 200 TL down to 1 kuruş, with
        /// ids 1 to 12 in order of falling value. Each call returns a new list, so callers can fill
        /// in counts without sharing them.
        /// </summary>
        public static List<girisItem> NakitTlGirisMask()
        {
            List<girisItem> list = new List<girisItem>();
            list.Add(new girisItem() { deger = 200, id = 1, miktar = 0, tutar = 0, name = "200 TL" });
            list.Add(new girisItem() { deger = 100, id = 2, miktar = 0, tutar = 0, name = "100 TL" });
            list.Add(new girisItem() { deger = 50, id = 3, miktar = 0, tutar = 0, name = "50 TL" });
            list.Add(new girisItem() { deger = 20, id = 4, miktar = 0, tutar = 0, name = "20 TL" });
            list.Add(new girisItem() { deger = 10, id = 5, miktar = 0, tutar = 0, name = "10 TL" });
            list.Add(new girisItem() { deger = 5, id = 6, miktar = 0, tutar = 0, name = "5 TL" });
            list.Add(new girisItem() { deger = 1, id = 7, miktar = 0, tutar = 0, name = "1 TL" });
            list.Add(new girisItem() { deger = (decimal)0.50, id = 8, miktar = 0, tutar = 0, name = "50 Krş" });
            list.Add(new girisItem() { deger = (decimal)0.25, id = 9, miktar = 0, tutar = 0, name = "25 Krş" });
            list.Add(new girisItem() { deger = (decimal)0.10, id = 10, miktar = 0, tutar = 0, name = "10 Krş" });
            list.Add(new girisItem() { deger = (decimal)0.05, id = 11, miktar = 0, tutar = 0, name = "5 Krş" });
            list.Add(new girisItem() { deger = (decimal)0.01, id = 12, miktar = 0, tutar = 0, name = "1 Krş" });
            return list;
        }
        /// <summary>
        /// Adds one entry per loaded rate, using the SATIS rate as deger and the currency name plus
        /// " Tutar" as its label. The list is empty if no rates were loaded.
        /// </summary>
        public static List<girisItem> NakitDovizMask()
        {
            List<girisItem> list = new List<girisItem>();
            if (kurlar.Count > 0)
            {
                foreach (App.KurTable kur in kurlar)
                {
                    list.Add(new girisItem() { deger = kur.Kur, id = 1, miktar = 0, tutar = 0, name = kur.ad + " Tutar" });
                }
            }
            return list;
        }
        public static List<girisItem> NakitTeslim()
        {
            List<girisItem> list = new List<girisItem>();
            // The main currency row carries a value of 1. The USD and EUR rows need kurlar entries
            // whose id, taken from DOVIZ_AD, is 2 and 3; otherwise First throws
            // InvalidOperationException.
            list.Add(new girisItem() { deger = 1, id = 1, miktar = 0, tutar = 0, name = AnaParaBirimi + " Tutar", MaxDeger = 0 });
            list.Add(new girisItem() { deger = kurlar.First(f => f.id.Equals(2)).Kur, id = 2, miktar = 0, tutar = 0, name = "USD Tutar", MaxDeger = 0 });
            list.Add(new girisItem() { deger = kurlar.First(f => f.id.Equals(3)).Kur, id = 3, miktar = 0, tutar = 0, name = "EUR Tutar", MaxDeger = 0 });
            return list;
        }
        /// <summary>
        /// Loads one lookup table into its matching list. SON_DOVIZ_KUR reads DOVIZ_AD, AD and
        /// SATIS; every other table reads ID and AD.
        /// </summary>
        private static void LoadTablo(string tableName)
        { 
            DataTable dt = new DataTable(tableName);
            string kolonlar = "ID,AD";
            if (tableName == "SON_DOVIZ_KUR") kolonlar = "DOVIZ_AD,AD,SATIS";
            string gnlSorgu = "";
            // When passwords are tied to locations, the cash boxes are the union of three sets.
            // These are the boxes linked through CARI_PERSONEL_KASA and the user's own
            // CARI_PERSONEL.KASA_AD. The third set, added only if the user has no CARI_PERSONEL
            // row with SIFRE_TUM_LOKASYONLARDA_KULLANILIR = 0, is every cash box plus a 'Tümü' row
            // with ID 0.
            if (tableName == "KASA_AD" && !FKasaIcmal.SifreTumLokasyonlardaKullanilirMi)
            {
                gnlSorgu = "SELECT L.ID, L.AD\r\n" +
                    "        FROM CARI_PERSONEL_KASA PL\r\n" +
                    "        INNER JOIN KASA_AD L ON L.ID = PL.KASA_AD\r\n" +
                    "        WHERE PL.CARI = " + curUser.Id.ToString() + "\r\n" +
                    "        \r\n" +
                    "        UNION\r\n" +
                    "        \r\n" +
                    "        SELECT L.ID, L.AD\r\n" +
                    "        FROM CARI_PERSONEL CP\r\n" +
                    "        INNER JOIN KASA_AD L ON L.ID = CP.KASA_AD\r\n" +
                    "        WHERE CP.CARI = " + curUser.Id.ToString() + "\r\n" +
                    "        AND CP.SIFRE_TUM_LOKASYONLARDA_KULLANILIR = 0\r\n\r\n" +
                    "        UNION\r\n" +
                    "        \r\n" +
                    "        SELECT T.ID, T.AD FROM (" +
                    "SELECT CAST(0 AS BIGINT) AS ID, N'Tümü' AS AD\r\n" +
                    "\r\n" +
                    "        UNION ALL\r\n" +
                    "\r\n" +
                    "        SELECT L.ID, L.AD\r\n" +
                    "        FROM KASA_AD L\r\n" +
                    "    ) T\r\n" +
                    "        WHERE NOT EXISTS (\r\n" +
                    "        SELECT 1\r\n" +
                    "        FROM CARI_PERSONEL CP\r\n" +
                    "        WHERE CP.CARI = " + curUser.Id.ToString() + "\r\n          AND CP.SIFRE_TUM_LOKASYONLARDA_KULLANILIR = 0" +
                    "    )\r\n          ORDER BY L.ID";
            }
            else
            {
                gnlSorgu = "SELECT " + kolonlar + " FROM " + tableName;
            }
            Program.DL.TableFill(ref dt, gnlSorgu, Program.DBI);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    if (tableName == "KASA_AD")
                    {
                        kasalar.Add(new App.BaseTable() { ad = dr["AD"].ToString(), id = Convert.ToInt64(dr["ID"]) });
                    }
                }
            }
            // The second pass fills every list except kasalar, which has no branch here, so cash
            // boxes come only from the query above.
            Program.DL.TableFill(ref dt, "SELECT " + kolonlar + " FROM " + tableName, Program.DBI);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    if (tableName == "LOKASYON") lokasyonlar.Add(new App.BaseTable() { ad = dr["AD"].ToString(), id = Convert.ToInt64(dr["ID"]) });
                    if (tableName == "PC_AD") pcler.Add(new App.BaseTable() { ad = dr["AD"].ToString(), id = Convert.ToInt64(dr["ID"]) });
                    if (tableName == "PERSONEL") personeller.Add(new App.BaseTable() { ad = dr["AD"].ToString(), id = Convert.ToInt64(dr["ID"]) });
                    if (tableName == "SON_DOVIZ_KUR") kurlar.Add(new App.KurTable() { ad = dr["AD"].ToString(), id = Convert.ToInt64(dr["DOVIZ_AD"]), Kur = Convert.ToDecimal(dr["SATIS"]) });
                    if (tableName == "PROJE") projeler.Add(new App.BaseTable() { ad = dr["AD"].ToString(), id = Convert.ToInt64(dr["ID"]) });
                }
            }
        }
        #region Units
        /// <summary>
        /// Matches on DisplayIndex, the on-screen position after any reordering, rather than the
        /// collection index. Returns null when nothing matches or the grid has no columns.
        /// </summary>
        public static DataGridViewColumn GetDataGridViewColumn(DataGridView grd, int displayindex)
        {
            if (grd.Columns.Count > 0)
            {
                foreach (DataGridViewColumn column in grd.Columns)
                {
                    if (column.DisplayIndex == displayindex)
                        return column;
                }
            }
            return null;
        }
        public static void TabClose(TabPage tb, Form frm)
        {
            frm.Close();
            frm.Dispose();
            tb.Dispose();
        }
        /// <summary>
        /// The panel must sit directly in a TabPage inside a TabControl, or a cast fails. Each
        /// parent is read before disposing, because disposing a control removes it from its parent
        /// and leaves Parent null.
        /// </summary>
        public static void SettingPanelClose(Panel panel)
        {
            TabPage tb = (TabPage)panel.Parent;
            panel.Dispose();
            TabControl tbc = (TabControl)tb.Parent;
            tbc.TabPages.Remove(tb);
            tb.Dispose();
        }
        #endregion
        /// <summary>
        /// Compares installed printer names exactly but without regard to case, so a partial name
        /// returns false.
        /// </summary>
        public static bool PrinterCheck(string printerName)
        {
            foreach (var item in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
            {
                if (item.ToString().ToUpper() == printerName.ToUpper())
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Parses with the current culture, so whether "1,5" counts depends on the decimal
        /// separator. Null, empty or overflowing text throws inside and yields false.
        /// </summary>
        public static bool IsNumeric(string metin)
        {
            try
            {
                decimal.Parse(metin);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #region Personel
        public static string firmaAdı = "";
        public static bool Lic = false;
        public static decimal farkTutar = 20;
        public static bool genelAyarlarDegisti { get; set; } = false;
        #endregion
    }
}
