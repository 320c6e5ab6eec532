/*
 * Builds the expected end-of-shift till figures for one register and Z number from finance
 * records. Load reads the shift keys from a selected row, resolves the till account, then runs one
 * query per payment group and keeps each group's rows and TRY total on the object.
 * LoadKasaDevreden also works out the per-currency balance brought into the till before the shift
 * began. LoadHesapList runs last and flattens the carried-over, sales and cash figures into the
 * numbered HesapList rows. Load must run after construction, because the per-group lists are
 * created in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace AlriRa.App
{
    public class KasaIcmali
    {

        public long id { get; set; }
        public DateTime Tarih { get; set; }
        public long personel { get; set; }
        public long pcId { get; set; }
        public long lokasyon { get; set; }
        public int ZNo { get; set; }
        public long kasaAd { get; set; }

        public decimal ZSatisTutar { get; set; } = decimal.Zero;
        public decimal ZNakitTutar { get; set; } = decimal.Zero;
        public decimal ZKrediKartTutar { get; set; } = decimal.Zero;
        public decimal ZTahsilatCarisiTutar { get; set; } = decimal.Zero;
        public decimal ZPuanTutar { get; set; } = decimal.Zero;
        public decimal ZKuponTutar { get; set; } = decimal.Zero;
        public decimal ZAcikHesapTutar { get; set; } = decimal.Zero;
        public decimal ZSatisDisiTahsilatNakitTutar { get; set; } = decimal.Zero;
        public decimal ZSatisDisiTahsilatKrediKartTutar { get; set; } = decimal.Zero;
        public decimal ZSatisDisiTahsilatTahCariTutar { get; set; } = decimal.Zero;
        public decimal ZSatisDisiOdemeTutar { get; set; } = decimal.Zero;
        public decimal ZSatisDisiMasrafTutar { get; set; } = decimal.Zero;
        public decimal ZKasaDevredenNakit { get; set; } = decimal.Zero;
        public DateTime ZKasaDevredenTarih { get; set; }

        public List<AltHesap> ZKasaDevir { get; set; }
        public List<AltHesap> ZNakit { get; set; }
        public List<AltHesap> ZKrediKart { get; set; }
        public List<AltHesap> ZTahsilatCarisi { get; set; }
        public List<AltHesap> ZPuan { get; set; }
        public List<AltHesap> ZKupon { get; set; }
        public List<AltHesap> ZAcikHesap { get; set; }
        public List<AltHesap> ZSatisDisi { get; set; }
        public List<HesapItem> HesapList { get; set; }

        /// <summary>
        /// Creates every per-group list except HesapList, so the loaders and LoadHesapList can use
        /// Count and Clear without null checks; LoadHesapList creates HesapList itself.
        /// </summary>
        public KasaIcmali()
        {
            ZNakit = new List<AltHesap>();
            ZKrediKart = new List<AltHesap>();
            ZTahsilatCarisi = new List<AltHesap>();
            ZKupon = new List<AltHesap>();
            ZPuan = new List<AltHesap>();
            ZAcikHesap = new List<AltHesap>();
            ZSatisDisi = new List<AltHesap>();
            ZKasaDevir = new List<AltHesap>();
        }

        /// <summary>
        /// Fills the summary from one selected row. The Z number, date, location and PC id must be
        /// read first, because the till lookup and every loader query are built from them. The
        /// figures from the row are read after the loaders, and LoadHesapList runs last because it
        /// reads ZSatisTutar and the ZNakitTutar set by LoadNakit.
        /// </summary>
        public void Load(DataRow selRow)
        {
            string key;
            int lInt; long lLong; decimal decAmount;

            // Each key is copied only if the column exists, is not DBNull and its text parses, so
            // a missing or unparsable value leaves the property at its default; for example, a
            // Z_NO of "abc" leaves ZNo at 0.
            key = "Z_NO";
            if (selRow.Table.Columns.Contains(key)) if ((selRow[key] != DBNull.Value) && (int.TryParse(selRow[key].ToString(), out lInt))) ZNo = Convert.ToInt32(selRow[key]);
            key = "Z_TARIHI";
            if (selRow.Table.Columns.Contains(key)) if ((selRow[key] != DBNull.Value) && (DateTime.TryParse(selRow[key].ToString(), out _))) this.Tarih=Convert.ToDateTime(selRow[key]);
            key = "LOKASYON_ID";
            if (selRow.Table.Columns.Contains(key)) if ((selRow[key] != DBNull.Value) && (long.TryParse(selRow[key].ToString(), out lLong))) lokasyon = Convert.ToInt64(selRow[key]);
            key = "PC_ID";
            if (selRow.Table.Columns.Contains(key)) if ((selRow[key] != DBNull.Value) && (long.TryParse(selRow[key].ToString(), out lLong))) pcId = Convert.ToInt64(selRow[key]);

            // Takes the till account from the finance records of this Z and PC at this location.
            // If that lookup gives 0, the location's own till account is used instead.
            kasaAd = Program.DL.GetInt64("SELECT TOP 1 KASA_AD FROM FINANS WHERE FIS IN (SELECT FIS FROM FIS_POS WHERE Z_NO=" + ZNo + " AND PC_ID=" + pcId + ") AND FINANS.LOKASYON=" + lokasyon, 0, Program.DBI);
            if (kasaAd == 0) kasaAd = Program.DL.GetInt64("SELECT TOP 1 KASA_AD FROM LOKASYON WHERE ID=" + lokasyon, 0, Program.DBI);

            LoadKrediKart(lokasyon, pcId, ZNo);
            LoadTahsilatCarisi(lokasyon, pcId, ZNo);
            LoadNakit(lokasyon, pcId, ZNo);
            LoadSatisDisi(lokasyon, pcId, ZNo);
            LoadKasaDevreden(lokasyon, pcId, ZNo);

            key = "CARI_PERSONEL";
            if (selRow.Table.Columns.Contains(key)) if ((selRow[key] != DBNull.Value) && (long.TryParse(selRow[key].ToString(), out lLong))) personel = Convert.ToInt64(selRow[key]);
            key = "NET_SATIS_TUTAR";
            if (selRow.Table.Columns.Contains(key)) if ((selRow[key] != DBNull.Value) && (decimal.TryParse(selRow[key].ToString(), out decAmount))) ZSatisTutar = Convert.ToDecimal(selRow[key]);
            key = "PUAN";
            if (selRow.Table.Columns.Contains(key)) if ((selRow[key] != DBNull.Value) && (decimal.TryParse(selRow[key].ToString(), out decAmount))) ZPuanTutar = Convert.ToDecimal(selRow[key]);
            key = "KUPON";
            if (selRow.Table.Columns.Contains(key)) if ((selRow[key] != DBNull.Value) && (decimal.TryParse(selRow[key].ToString(), out decAmount))) ZKuponTutar = Convert.ToDecimal(selRow[key]);
            key = "ACIK_HESAP";
            if (selRow.Table.Columns.Contains(key)) if ((selRow[key] != DBNull.Value) && (decimal.TryParse(selRow[key].ToString(), out decAmount))) ZAcikHesapTutar = Convert.ToDecimal(selRow[key]);
            LoadHesapList();
        }

        /// <summary>
        /// Appends rows in a fixed order: carried-over till rows (KASA), then the sales and
        /// total-cash rows (SAT) in TRY at rate 1, then one NAK row per cash account and currency.
        /// Each sira is the list count plus one, taken before the add, so rows are numbered from 1
        /// in order. The list is not cleared here, so a second call appends after the existing rows
        /// and the numbering carries on. Every row starts with gDeger and fark at zero and an empty
        /// gDegerStr.
        /// </summary>
        void LoadHesapList() {
            if (HesapList == null) HesapList = new List<HesapItem>();
            if (ZKasaDevir.Count > 0)
            {
                foreach(var item in ZKasaDevir)
                {
                    // zDeger takes tutarDoviz. For a currency row this is the foreign amount, and
                    // for the leading summary row it is the TRY-converted total built in
                    // LoadKasaDevreden.
                    HesapList.Add(item: new HesapItem
                    {
                        sira = HesapList.Count +1,
                        hesapAd = item.hesapAdi,tip="KASA",
                        zDeger=item.tutarDoviz, gDeger = decimal.Zero,
                         fark = decimal.Zero, hesapId = item.hesapId,
                        gDegerStr = string.Empty,
                        dovizAd = item.doviz, dovizKur = item.kur
                    });
                    
                }
            }


            HesapList.Add(item: new HesapItem
            {
                sira = HesapList.Count + 1,
                hesapAd = "SATIŞ TUTAR",
                tip = "SAT",
                zDeger = ZSatisTutar, gDeger = decimal.Zero,
                fark = decimal.Zero,
                hesapId = 0,
                gDegerStr = string.Empty,
                dovizAd = "TRY", dovizKur = decimal.One
            });
            HesapList.Add(item: new HesapItem
            {
                sira = HesapList.Count + 1,
                hesapAd = "TOPLAM NAKİT",
                tip = "SAT",
                zDeger = ZNakitTutar,
                gDeger = decimal.Zero,
                fark = decimal.Zero,
                hesapId = 0,
                gDegerStr = string.Empty,
                dovizAd = "TRY", dovizKur = decimal.One
            });



            // Cash rows show the amount in their own currency, so a USD account lists USD, while
            // the TOTAL CASH row above holds the TRY sum.
            if (ZNakit.Count>0)
            { 
           
                foreach(var hesap in ZNakit)
                {
                    HesapList.Add(item: new HesapItem { 
                        sira = HesapList.Count +1,
                        hesapAd = hesap.hesapAdi, 
                        tip = "NAK", zDeger = hesap.tutarDoviz, 
                        gDeger = decimal.Zero, 
                        fark = decimal.Zero, 
                        hesapId = hesap.hesapId, 
                        gDegerStr = string.Empty, 
                        dovizAd = hesap.doviz, dovizKur = hesap.kur });
                }

            }

        }

        /// <summary>
        /// Works out what the till held before the shift. The Kasa step takes one till account,
        /// with the earliest and latest finance dates among this Z's records. Devreden sums debit
        /// minus credit per currency for the till's records dated before that earliest date. The
        /// final select pairs the till with every currency, takes the latest selling rate or 1 if
        /// none is found, and keeps only currencies with a non-zero brought-forward, debit or
        /// credit amount.
        /// </summary>
        private void LoadKasaDevreden(long lokasyon, long pcId, int zNo)
        {
            string strSQL = @"
With Kasa As (
SELECT TOP 1 PROJE,KASA_AD 
,MAX(TARIH) MAX_TARIH
,MIN(TARIH) MIN_TARIH
FROM FINANS
WHERE FIS IN (SELECT FIS FROM FIS_POS WHERE Z_NO=" + ZNo + " AND PC_ID=" + pcId + @")
AND FINANS.LOKASYON=" + lokasyon + @" 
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

            // The list is always cleared, so a run with no rows leaves it empty and LoadHesapList
            // adds no KASA rows.
            ZKasaDevir.Clear();

            DataTable lTable = new DataTable("");
            Program.DL.TableFill(ref lTable, strSQL, Program.DBI);
            if (lTable != null && lTable.Rows.Count > 0)
            {
                // The first entry is the all-currency summary in TRY. Its id is 0, and its totals
                // start at zero and grow as each currency row is read.
                ZKasaDevir.Add(new AltHesap
                {
                    id = 0,
                    doviz = "TRY",
                    hesapAdi = "DEVREDEN KASA (Tüm Kasa)",
                    aciklama = "Kasa Nakit Devir",
                    hesapId = kasaAd,
                    tutar = decimal.Zero,
                    kur = decimal.One
                });


                foreach (DataRow row in lTable.Rows)
                {
                    // id takes the count before this add, so the first currency row gets 1, after
                    // the summary's 0.
                    ZKasaDevir.Add(new AltHesap
                    {
                        id = ZKasaDevir.Count,
                        doviz = row["DOVIZ_AD"].ToString(),
                        hesapAdi = "Devreden Nakit",
                        aciklama = "Kasa Devir",
                        hesapId = kasaAd,
                        kur = Convert.ToDecimal(row["KUR"]),
                        tutar = Convert.ToDecimal(row["DEVREDEN"]) * Convert.ToDecimal(row["KUR"]),
                        tutarDoviz = Convert.ToDecimal(row["DEVREDEN"])
                    });
                    // Worked example: a brought-forward balance of 100 USD at rate 30 gives a row
                    // with tutarDoviz 100 and tutar 3000. The summary's tutar and tutarDoviz both
                    // grow by 3000, so the two summary totals always match.
                    ZKasaDevir[0].tutar += Convert.ToDecimal(row["DEVREDEN"]) * Convert.ToDecimal(row["KUR"]);
                    ZKasaDevir[0].tutarDoviz += Convert.ToDecimal(row["DEVREDEN"]) * Convert.ToDecimal(row["KUR"]);
                }

            }

            if (lTable != null) lTable.Dispose();
        }
        
        /// <summary>
        /// Sums cash movements of operation types 1 and 2 for this Z, per till account, currency
        /// and rate. An amount counts as -1 when the till account is credited and +1 when it is
        /// debited; for example, a debit of 500 and a credit of 50 give 450. Because rows are
        /// grouped by rate too, one currency seen at two rates yields two entries.
        /// </summary>
        private void LoadNakit(long lokasyon, long pcId, int zNo)
        {
            string strSQL = @"SELECT KASA_AD.ID
, KASA_AD.AD
, SUM((D.TUTAR*D.KUR)*IIF(D.KART_ALACAKLI=KASA_AD.ID,-1,1)) TUTAR
, SUM(D.TUTAR*IIF(D.KART_ALACAKLI=KASA_AD.ID,-1,1)) TUTAR_DOV
, DOVIZ_AD.AD AS DOVIZ_AD
, D.KUR
FROM FINANS_DETAY D
INNER JOIN FIS ON FIS.ID=D.FIS
INNER JOIN FIS_POS P ON P.FIS=FIS.ID
INNER JOIN DOVIZ_AD ON DOVIZ_AD.ID=D.DOVIZ_AD
LEFT JOIN SON_DOVIZ_KUR R ON R.DOVIZ_AD=D.DOVIZ_AD
LEFT JOIN KASA_AD ON (KASA_AD.ID=D.KART_BORCLU OR KASA_AD.ID=D.KART_ALACAKLI)
WHERE FIS.LOKASYON=" + lokasyon + @"
AND P.PC_ID=" + pcId + @"
AND P.Z_NO=" + zNo + @"
AND D.FINANS_ISLEM_TURU IN (1,2)
GROUP BY KASA_AD.ID,KASA_AD.AD,DOVIZ_AD.AD,D.KUR
";
            DataTable lTable = new DataTable();
            Program.DL.TableFill(ref lTable, strSQL, Program.DBI);
            // The list and total are reset only when the query returns rows. With no rows they
            // keep whatever they held before.
            if(lTable!=null && lTable.Rows.Count>0)
            {
                if (ZNakit == null) ZNakit = new List<AltHesap>();
                ZNakit.Clear();
                ZNakitTutar=decimal.Zero;
                foreach(DataRow row in lTable.Rows)
                {
                    ZNakit.Add(item: new AltHesap
                    {
                        hesapAdi="Satış Nakit",
                        hesapId=Convert.ToInt64(row["ID"]),
                        id=ZNakit.Count+1,
                        tutar=Convert.ToDecimal(row["TUTAR"]),
                        tutarDoviz=Convert.ToDecimal(row["TUTAR_DOV"]),
                        doviz=row["DOVIZ_AD"].ToString(),
                        kur=Convert.ToDecimal(row["KUR"])
                    });
                    // ZNakitTutar adds up the TRY-converted tutar of each row, never the foreign
                    // amount, so rows in different currencies can be summed.
                    ZNakitTutar = ZNakitTutar + ZNakit.Last().tutar;
                }
            }
            if (lTable != null) lTable.Dispose();
        }

        /// <summary>
        /// Sums type-68 movements on accounts flagged as collection accounts, leaving out the
        /// default account named in FIRMASABITLERI. The grouping includes whether the account was
        /// credited or debited, so one account can give two rows, one negative and one positive,
        /// rather than one net figure.
        /// </summary>
        private void LoadTahsilatCarisi(long lokasyon, long pcId, int zNo)
        {
            string strSQL = @"SELECT CARI.ID
, CARI.AD
, SUM((D.TUTAR*D.KUR)*IIF(D.KART_ALACAKLI=CARI.ID,-1,1)) TUTAR
, SUM(D.TUTAR*IIF(D.KART_ALACAKLI=CARI.ID,-1,1)) TUTAR_DOV
, DOVIZ_AD.AD AS DOVIZ_AD
FROM FINANS_DETAY D
INNER JOIN FIS ON FIS.ID=D.FIS
INNER JOIN FIS_POS P ON P.FIS=FIS.ID
INNER JOIN DOVIZ_AD ON DOVIZ_AD.ID=D.DOVIZ_AD
LEFT JOIN CARI ON CARI.TAHSILAT_CARISI=1 AND (CARI.ID=D.KART_BORCLU OR CARI.ID=D.KART_ALACAKLI)
WHERE FIS.LOKASYON=" + lokasyon + @"
AND P.PC_ID=" + pcId + @"
AND P.Z_NO=" + zNo + @"
AND D.FINANS_ISLEM_TURU IN (68)
AND CARI.ID<>(SELECT VARSAYILANCARI FROM FIRMASABITLERI)
GROUP BY CARI.ID,CARI.AD,D.FINANS_ISLEM_TURU,DOVIZ_AD.AD,CAST(IIF(D.KART_ALACAKLI=CARI.ID,0,1)	AS bit)

";
            DataTable lTable = new DataTable();
            Program.DL.TableFill(ref lTable, strSQL, Program.DBI);
            // As in the other loaders, the list and total are reset only when rows come back.
            if (lTable != null && lTable.Rows.Count > 0)
            {
                if (ZTahsilatCarisi == null) ZTahsilatCarisi = new List<AltHesap>();
                ZTahsilatCarisi.Clear();
                ZTahsilatCarisiTutar = decimal.Zero;
                foreach (DataRow row in lTable.Rows)
                {
                    ZTahsilatCarisi.Add(item: new AltHesap
                    {
                        hesapAdi = row["AD"].ToString(),
                        hesapId =Convert.ToInt64(row["ID"]),
                        id = ZTahsilatCarisi.Count + 1,
                        tutar =Convert.ToDecimal(row["TUTAR"]),
                        tutarDoviz = Convert.ToDecimal(row["TUTAR_DOV"]),
                        doviz = row["DOVIZ_AD"].ToString()
                    });
                    // ZTahsilatCarisiTutar is the TRY sum of every row, so the credit and debit
                    // rows of one account cancel out in this total.
                    ZTahsilatCarisiTutar = ZTahsilatCarisiTutar + ZTahsilatCarisi.Last().tutar;
                }
            }
            if (lTable != null) lTable.Dispose();
        }

        /// <summary>
        /// Sums types 15 and 55 per bank POS account, signed the same way as cash. The name falls
        /// back to the bank's name when the POS account has none. Grouping by operation type keeps
        /// the 15 and 55 amounts of one POS account in separate rows.
        /// </summary>
        private void LoadKrediKart(long lokasyon, long pcId, int zNo)
        {
            string strSQL = @"SELECT BANKA_POS.ID
, COALESCE(BANKA_POS.AD,BANKA.AD) AS AD
, SUM((D.TUTAR*D.KUR)*IIF(D.KART_ALACAKLI=BANKA_POS.ID,-1,1)) TUTAR
, SUM(D.TUTAR*IIF(D.KART_ALACAKLI=BANKA_POS.ID,-1,1)) TUTAR_DOV
, DOVIZ_AD.AD AS DOVIZ_AD
FROM FINANS_DETAY D
INNER JOIN FIS ON FIS.ID=D.FIS
INNER JOIN FIS_POS P ON P.FIS=FIS.ID
INNER JOIN DOVIZ_AD ON DOVIZ_AD.ID=D.DOVIZ_AD
LEFT JOIN BANKA_POS ON BANKA_POS.ID=D.KART_BORCLU OR BANKA_POS.ID=D.KART_ALACAKLI
LEFT JOIN BANKA ON BANKA.ID=BANKA_POS.BANKA
WHERE FIS.LOKASYON=" + lokasyon + @"
AND P.PC_ID=" + pcId + @"
AND P.Z_NO=" + zNo + @"
AND D.FINANS_ISLEM_TURU IN (15,55)
GROUP BY BANKA_POS.ID,BANKA_POS.AD,BANKA.AD,D.FINANS_ISLEM_TURU,DOVIZ_AD.AD
";
            DataTable lTable = new DataTable();
            Program.DL.TableFill(ref lTable, strSQL, Program.DBI);
            if (lTable != null && lTable.Rows.Count > 0)
            {
                if (ZKrediKart == null) ZKrediKart = new List<AltHesap>();
                ZKrediKart.Clear();
                ZKrediKartTutar = decimal.Zero;
                foreach (DataRow row in lTable.Rows)
                {
                    ZKrediKart.Add(item: new AltHesap
                    {
                        hesapAdi = row["AD"].ToString(),
                        hesapId = Convert.ToInt64(row["ID"]),
                        id = ZKrediKart.Count + 1,
                        tutar = Convert.ToDecimal(row["TUTAR"]),
                        tutarDoviz = Convert.ToDecimal(row["TUTAR_DOV"]),
                        doviz = row["DOVIZ_AD"].ToString()
                    });
                    // ZKrediKartTutar is the TRY sum over both operation types.
                    ZKrediKartTutar = ZKrediKartTutar + ZKrediKart.Last().tutar;
                }
            }
            if (lTable != null) lTable.Dispose();
        }

        /// <summary>
        /// Gathers non-sale movements from POS records with a FIS_POS document id at or above a
        /// fixed lower bound, for operation types 1, 2, 3, 15, 55 and 68. Amounts are summed
        /// without a sign. Each row takes the order-type name as hesapAdi, the operation-type id as
        /// hesapId and the operation-type name as aciklama.
        /// </summary>
        private void LoadSatisDisi(long lokasyon, long pcId, int zNo)
        {
            string strSQL = @"SELECT 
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
AND FINANS.LOKASYON=" + lokasyon + @"
AND P.PC_ID=" + pcId + @"
AND P.Z_NO=" + zNo + @"
AND D.FINANS_ISLEM_TURU IN (1,2,3,15,55,68)
GROUP BY FT.ID,T.AD,D.FINANS_ISLEM_TURU,DOVIZ_AD.AD,FT.AD
";
            DataTable lTable = new DataTable();
            Program.DL.TableFill(ref lTable, strSQL, Program.DBI);
            if (lTable != null && lTable.Rows.Count > 0)
            {
                if (ZSatisDisi == null) ZSatisDisi = new List<AltHesap>();
                // All five non-sale totals are reset together, and only when rows are returned.
                ZSatisDisi.Clear();
                ZSatisDisiTahsilatNakitTutar = decimal.Zero;
                ZSatisDisiTahsilatKrediKartTutar = decimal.Zero;
                ZSatisDisiTahsilatTahCariTutar = decimal.Zero;
                ZSatisDisiOdemeTutar = decimal.Zero;
                ZSatisDisiMasrafTutar = decimal.Zero;
                foreach (DataRow row in lTable.Rows)
                {
                    ZSatisDisi.Add(item: new AltHesap
                    {
                        hesapAdi = row["AD"].ToString(),
                        hesapId = Convert.ToInt64(row["ID"]),
                        id = ZSatisDisi.Count + 1,
                        tutar = Convert.ToDecimal(row["TUTAR"]),
                        tutarDoviz = Convert.ToDecimal(row["TUTAR_DOV"]),
                        doviz = row["DOVIZ_AD"].ToString(),
                        aciklama = row["ACIKLAMA"].ToString()
                    });

                    // Each row goes into a total by its operation-type id: 1, 2, 3, 15 and 68 each
                    // feed one total. Rows of type 55 stay in the list but are added to none of
                    // the five totals.
                    var tmp = ZSatisDisi.Last();
                    if (tmp.hesapId.Equals(1)) ZSatisDisiTahsilatNakitTutar = ZSatisDisiTahsilatNakitTutar + tmp.tutar;
                    if (tmp.hesapId.Equals(2)) ZSatisDisiOdemeTutar = ZSatisDisiOdemeTutar + tmp.tutar;
                    if (tmp.hesapId.Equals(3)) ZSatisDisiMasrafTutar = ZSatisDisiMasrafTutar + tmp.tutar;
                    if (tmp.hesapId.Equals(15)) ZSatisDisiTahsilatKrediKartTutar = ZSatisDisiTahsilatKrediKartTutar + tmp.tutar;
                    if (tmp.hesapId.Equals(68)) ZSatisDisiTahsilatTahCariTutar = ZSatisDisiTahsilatTahCariTutar+tmp.tutar;
                }
            }
            if (lTable != null) lTable.Dispose();
        }
    }
}
