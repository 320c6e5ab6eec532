-- Stand-in for the ERP's own SQL Server database: the tables and columns that the program reads
-- and writes, in T-SQL. The stand-in runs this script through itself on a new database.
CREATE TABLE [dbo].[CARI] ([ID] bigint NOT NULL PRIMARY KEY, [KOD] nvarchar(50), [AD] nvarchar(200), [CARI_TUR] int, [AKTIF] bit, [TAHSILAT_CARISI] bit);
CREATE TABLE [dbo].[CARI_PERSONEL] ([CARI] bigint NOT NULL PRIMARY KEY, [CARI_PERSONEL_TUR] int, [SIFRE] nvarchar(50), [SIFRE_TUM_LOKASYONLARDA_KULLANILIR] bit, [LOKASYON] bigint, [KASA_AD] bigint);
CREATE TABLE [dbo].[CARI_PERSONEL_LOKASYON] ([CARI] bigint NOT NULL, [LOKASYON] bigint NOT NULL);
CREATE TABLE [dbo].[CARI_PERSONEL_KASA] ([CARI] bigint NOT NULL, [KASA_AD] bigint NOT NULL);
CREATE TABLE [dbo].[LOKASYON] ([ID] bigint NOT NULL PRIMARY KEY, [AD] nvarchar(100), [KASA_AD] bigint);
CREATE TABLE [dbo].[PC_AD] ([ID] bigint NOT NULL PRIMARY KEY, [AD] nvarchar(100), [LOKASYON] bigint);
CREATE TABLE [dbo].[PERSONEL] ([ID] bigint NOT NULL PRIMARY KEY, [AD] nvarchar(200));
CREATE TABLE [dbo].[KASA_AD] ([ID] bigint NOT NULL PRIMARY KEY, [AD] nvarchar(100), [LOKASYON] bigint);
CREATE TABLE [dbo].[PROJE] ([ID] bigint NOT NULL PRIMARY KEY, [AD] nvarchar(100));
CREATE TABLE [dbo].[DOVIZ_AD] ([ID] bigint NOT NULL PRIMARY KEY, [AD] nvarchar(10));
CREATE TABLE [dbo].[SON_DOVIZ_KUR] ([DOVIZ_AD] bigint NOT NULL PRIMARY KEY, [AD] nvarchar(10), [ALIS] decimal(18,5), [SATIS] decimal(18,5), [TARIH] datetime);
CREATE TABLE [dbo].[FIRMASABITLERI] ([ID] bigint NOT NULL PRIMARY KEY, [AD] nvarchar(200), [KI] bit, [VARSAYILANCARI] bigint);
CREATE TABLE [dbo].[STOK] ([ID] bigint NOT NULL PRIMARY KEY, [KOD] nvarchar(50), [AD] nvarchar(200), [STOK_CINSI] int);
CREATE TABLE [dbo].[FIS_TURU] ([ID] int NOT NULL PRIMARY KEY, [AD] nvarchar(100), [IADE] bit);
CREATE TABLE [dbo].[FIS] ([ID] bigint NOT NULL PRIMARY KEY, [FIS_TARIHI] datetime, [FIS_TURU] int, [GENELTOPLAM] decimal(18,5), [LOKASYON] bigint, [CARI] bigint, [CARI_PERSONEL] bigint);
CREATE TABLE [dbo].[FIS_POS] ([FIS] bigint NOT NULL PRIMARY KEY, [Z_NO] int, [Z_TARIHI] datetime, [KASA_Z] int, [PC_ID] bigint, [POS_SIPARIS_TIPI] int);
CREATE TABLE [dbo].[POS_Z_LISTESI] ([ID] bigint NOT NULL PRIMARY KEY, [Z_NO] int, [PC_ID] bigint, [Z_TARIHI] datetime);
CREATE TABLE [dbo].[POS_SIPARIS_TIPI] ([ID] int NOT NULL PRIMARY KEY, [AD] nvarchar(100));
CREATE TABLE [dbo].[FINANS_ISLEM_TURU] ([ID] int NOT NULL PRIMARY KEY, [AD] nvarchar(100));
CREATE TABLE [dbo].[BANKA] ([ID] bigint NOT NULL PRIMARY KEY, [AD] nvarchar(100));
CREATE TABLE [dbo].[BANKA_POS] ([ID] bigint NOT NULL PRIMARY KEY, [AD] nvarchar(100), [BANKA] bigint);
CREATE TABLE [dbo].[FINANS] ([ID] bigint NOT NULL PRIMARY KEY, [PROJE] bigint, [LOKASYON] bigint, [KASA_AD] bigint, [BELGENO] nvarchar(100),
  [TARIH] datetime, [ISLEM_TARIHI] datetime, [FIS] bigint, [BAGLI_FINANS] bigint, [MOBIL_MI] bit);
CREATE TABLE [dbo].[FINANS_DETAY] ([ID] bigint NOT NULL PRIMARY KEY, [FINANS] bigint, [FINANS_ISLEM_TURU] int, [DOVIZ_AD] bigint, [KUR] decimal(18,5),
  [KART_BORCLU] bigint, [KART_ALACAKLI] bigint, [TUTAR] decimal(18,5), [SECIM] bit, [TAHSILID] bigint, [FIS] bigint, [VADE_TARIHI] datetime,
  [FK_PERSONEL] bigint, [ACIKLAMA] nvarchar(200), [TAKSIT_SAYISI] int, [ISLEM_TARIHI] datetime, [YENIDEN_TAKSIT] bit, [unboundKUPON] nvarchar(50),
  [BANKA_POS_TAKSIT] bigint, [CARI_ADRES] bigint, [MUHASEBELESTI] bit, [TAKSIT_FISI] bigint);
CREATE TABLE [dbo].[RAPOR_BELGE] ([ID] bigint NOT NULL PRIMARY KEY, [RAPOR_ID] bigint, [FORM] nvarchar(50), [RAPOR] bigint, [VARSAYILANMI] bit,
  [LOKASYON] bigint, [DIZAYN_AD] nvarchar(50), [DOSYA] ntext);
GO
CREATE FUNCTION [dbo].[fn_Split_bigint](@text varchar(MAX), @delimiter varchar(20) = ' ')
RETURNS @Strings TABLE
(
  position int IDENTITY PRIMARY KEY,
  deger bigint
)
AS
BEGIN
DECLARE @index int
SET @index = -1
WHILE (LEN(@text) > 0)
  BEGIN
    SET @index = CHARINDEX(@delimiter , @text)
    IF (@index = 0) AND (LEN(@text) > 0)
      BEGIN
        INSERT INTO @Strings VALUES (CAST(@text AS bigint))
        BREAK
      END
    IF (@index > 1)
      BEGIN
        INSERT INTO @Strings VALUES (CAST(LEFT(@text, @index - 1) AS bigint))
        SET @text = RIGHT(@text, (LEN(@text) - @index))
      END
    ELSE
      SET @text = RIGHT(@text, (LEN(@text) - @index))
  END
  RETURN
END
