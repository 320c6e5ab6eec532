/*
 * Builds an in-memory description of the database objects the till cash summary report needs, then
 * checks a SQL Server database and creates whatever is missing. The constructor fills the table,
 * view, procedure and function lists and computes a version tag from them. DataBaseChecked then
 * walks the lists in a fixed order: functions, tables in the master database, tables in the store
 * database, views, then procedures. Every step uses Program.DL with Program.DBI (or a
 * master-database connection), looks an object up in the system catalog by name, and runs the
 * CREATE, ALTER or INSERT text only when the lookup returns its fallback value. Table, Column,
 * DefaultRecord and SqlIndex hold the definitions and build the SQL text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace AlriRa
{
    class DataObje
    {
        /// <summary>
        /// Tables checked and created in the store database given by Program.DBI.
        /// </summary>
        List<Table> TableList;
        /// <summary>
        /// Tables checked against the master database on the same server, using the same host and
        /// credentials.
        /// </summary>
        List<Table> masterTableList;
        List<View> viewList;
        List<StoreProcedure> ProcedureList;
        List<ScalarFunction> ScalarFunctionList;

        /// <summary>
        /// Summary tag built by objeVersionCalc from the table definitions.
        /// </summary>
        string ObjeVersion = string.Empty;
        public DataObje()
        {
            // The fill methods run first and the null guards after, so every list exists before
            // objeVersionCalc and DataBaseChecked read it, even when a fill method adds nothing.
            tableListFill();
            viewListFill();
            procedureListFill();
            functionListFill();
            if (TableList == null) TableList = new List<Table>();
            if (masterTableList == null)  masterTableList = new List<Table>();
            if (viewList == null) viewList = new List<View>();
            objeVersionCalc();
        }

        /// <summary>
        /// Builds the tag from counts over TableList only. For example, two tables with 12 and 9
        /// columns, no indexes and 3 default records give "V1-T2C21I0R3". An empty list gives
        /// "V1-T0C0I0R0".
        /// </summary>
        void objeVersionCalc()
        {
            int TableCount = 0;
            int ColumnCount = 0;
            int IndexCount = 0;
            int RecordCount = 0;
            if (TableList != null && TableList.Count > 0)
            {
                TableCount = TableList.Count;
                foreach (Table item in TableList)
                {
                    ColumnCount = ColumnCount + item.Columns.Count;
                    IndexCount = IndexCount + item.Indexs.Count;
                    RecordCount = RecordCount + item.FirstRecords.Count;

                }
            }
            ObjeVersion = "V1-T" + TableCount.ToString() + "C" + ColumnCount.ToString() + "I" + IndexCount.ToString() + "R" + RecordCount.ToString();
        }
        void functionListFill()
        {
            if (ScalarFunctionList == null) ScalarFunctionList = new List<ScalarFunction>();

            
            // The SQL splits @text on @delimiter into rows numbered by the identity column. With
            // 'a,,b' and ',', the first match at 2 stores 'a' and leaves ',b'. A match at position
            // 1 stores nothing and drops the delimiter, leaving 'b'. No match stores 'b' and ends.
            // Empty pieces are never stored.
            ScalarFunction func_fn_Split_nvarchar = new ScalarFunction();
            func_fn_Split_nvarchar.Name = "fn_Split_nvarchar";
            func_fn_Split_nvarchar.CreateCommandText = @"CREATE FUNCTION [dbo].[fn_Split_nvarchar](@text varchar(MAX), @delimiter varchar(20) = ' ')
RETURNS @Strings TABLE
(   
  position int IDENTITY PRIMARY KEY,
  deger NVarChar(Max)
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
        INSERT INTO @Strings VALUES (@text)
          BREAK 
      END 
    IF (@index > 1) 
      BEGIN  
        INSERT INTO @Strings VALUES (LEFT(@text, @index - 1))  
        SET @text = RIGHT(@text, (LEN(@text) - @index)) 
      END 
    ELSE
      SET @text = RIGHT(@text, (LEN(@text) - @index))
    END
  RETURN
END";
            ScalarFunctionList.Add(func_fn_Split_nvarchar);

        }
        void procedureListFill()
        {
            if (ProcedureList == null) ProcedureList = new List<StoreProcedure>();
            StoreProcedure sp_RAP_KASAICMAL_LISTESI = new StoreProcedure();
            sp_RAP_KASAICMAL_LISTESI.Name = "RAP_KASA_ICMAL_LISTESI";
            // Fisler selects receipts of the listed types whose Z date (or receipt date) falls in
            // the range. An empty @Lokasyon or @Pcler means no filter; otherwise they are comma
            // lists of IDs. Tahsilat sums each receipt's payment lines into buckets and flips the
            // sign for returns. The final query groups by Z date, Z number, location, PC and the
            // staff member of the latest receipt. It left-joins KASA_ICMAL to attach any saved
            // summary, shows 'Yeni' when none exists, and keeps rows whose ALINDI, with NULL read
            // as 0, equals @Alindi.
            sp_RAP_KASAICMAL_LISTESI.CreateCommandText = @"CREATE PROCEDURE RAP_KASA_ICMAL_LISTESI(
@BASTARIH DATETIME='2000-01-01',
@BITTARIH DATETIME='2200-12-31',
@Lokasyon NVARCHAR(MAX)='',
@Pcler NVARCHAR(MAX)='',
@Alindi Bit=0)
AS
BEGIN

	WITH Fisler as (
	SELECT
		FIS.ID,FIS.FIS_TARIHI,FIS_POS.Z_NO
        ,MAX(FIS_POS.Z_TARIHI) OVER (PARTITION BY FIS_POS.Z_NO,FIS.LOKASYON,FIS_POS.PC_ID ORDER BY FIS.FIS_TARIHI DESC,FIS.ID DESC) Z_TARIHI
        --,FIS_POS.Z_TARIHI
        ,FIS_POS.KASA_Z
		,LOKASYON.AD AS LOKASYON
		,PC_AD.AD AS PC_AD
		,FIS.GENELTOPLAM
		,FIS_TURU.IADE
		,(CASE WHEN FIS.FIS_TURU=12 THEN 0 ELSE 1 END*FIS.GENELTOPLAM) AS SATIS_TUTAR
		,(CASE WHEN FIS.FIS_TURU=12 THEN 1 ELSE 0 END*FIS.GENELTOPLAM) AS IADE_TUTAR
		,(CASE WHEN FIS.FIS_TURU=12 THEN -1 ELSE 1 END*FIS.GENELTOPLAM) AS NET_SATIS_TUTAR
		,FIS.LOKASYON AS LOKASYON_ID
		,FIS_POS.PC_ID
		,MAX(FIS.ID) OVER (PARTITION BY FIS_POS.Z_TARIHI,FIS_POS.Z_NO,FIS.LOKASYON,FIS_POS.PC_ID ORDER BY FIS.FIS_TARIHI DESC,FIS.ID DESC) SONID
	FROM FIS 
	INNER JOIN FIS_TURU ON FIS_TURU.ID=FIS.FIS_TURU
	INNER JOIN FIS_POS ON FIS_POS.FIS=FIS.ID
	INNER JOIN LOKASYON ON LOKASYON.ID=FIS.LOKASYON
	INNER JOIN PC_AD ON PC_AD.ID=FIS_POS.PC_ID	
	WHERE FIS.FIS_TURU IN (11,12,35,36)
	AND COALESCE(FIS_POS.Z_TARIHI,FIS.FIS_TARIHI) BETWEEN @BASTARIH AND @BITTARIH
	AND (@Lokasyon='' OR FIS.LOKASYON IN (SELECT deger FROM dbo.fn_Split_bigint(@Lokasyon,',')))
	AND (@Pcler='' OR FIS_POS.PC_ID IN (SELECT deger FROM dbo.fn_Split_bigint(@Pcler,',')))
	)
		,Tahsilat As (
		SELECT T.FIS,T.GENELTOPLAM
		,T.GENELTOPLAM TUTAR
		,SUM(T.NAKIT) NAKIT 
		,ABS(SUM(T.KREDIKARTI))*IIF(T.IADE=1,-1,1) KREDI_KARTI
		,ABS(SUM(T.CARI_TAHSILAT))*IIF(T.IADE=1,-1,1) TAHSILAT_CARISI
		,ABS(SUM(T.PUAN))*IIF(T.IADE=1,-1,1) PUAN
		,ABS(SUM(T.KUPON))*IIF(T.IADE=1,-1,1) KUPON
		,ABS(SUM(T.NAKIT+T.KREDIKARTI+T.CARI_TAHSILAT+T.PUAN+T.KUPON))*IIF(T.IADE=1,-1,1) TAHSILAT
		FROM (
		SELECT D.FIS,F.GENELTOPLAM,F.IADE
			,CASE WHEN D.FINANS_ISLEM_TURU IN (1,2) THEN (D.TUTAR*D.KUR)*IIF(D.FINANS_ISLEM_TURU=2,-1,1) ELSE 0 END NAKIT 
			,CASE WHEN D.FINANS_ISLEM_TURU IN (15,55) AND D.KART_ALACAKLI>0 THEN (D.TUTAR*D.KUR)*IIF(D.FINANS_ISLEM_TURU=55,-1,1) ELSE 0 END KREDIKARTI
			,CASE WHEN D.FINANS_ISLEM_TURU IN (68) THEN (D.TUTAR*D.KUR) ELSE 0 END CARI_TAHSILAT
			,CASE WHEN D.FINANS_ISLEM_TURU IN (79) THEN (D.TUTAR*D.KUR) ELSE 0 END PUAN
			,CASE WHEN D.FINANS_ISLEM_TURU IN (119) THEN (D.TUTAR*D.KUR) ELSE 0 END KUPON
		FROM FINANS_DETAY D
		JOIN FINANS_ISLEM_TURU T ON T.ID=D.FINANS_ISLEM_TURU
		JOIN Fisler F ON F.ID=D.FIS
		WHERE D.FINANS_ISLEM_TURU NOT IN (53,54,100,104)
		) AS T
		GROUP BY T.FIS,T.GENELTOPLAM,T.IADE
	)
	SELECT 
		L.* 
		,NEWID() ID
		,KI.ID AS KASA_ICMAL
		,ISNULL(KI.DURUM,'Yeni') AS DURUM
		,KI.ICMAL
		,KI.FINANS
        ,'Hesap' AS SATIR_TURU
        ,ROW_NUMBER() OVER (PARTITION BY 1 ORDER BY L.LOKASYON) AS SIRA
	FROM (
	SELECT 
		ISNULL(F.Z_TARIHI,MAX(F.FIS_TARIHI)) AS Z_TARIHI,F.Z_NO,F.LOKASYON,F.PC_AD
		,CARI.AD AS PERSONEL
		,ISNULL(SUM(F.NET_SATIS_TUTAR),0) AS NET_SATIS_TUTAR 
		,ISNULL(SUM(F.SATIS_TUTAR),0) AS SATIS_TUTAR 
		,ISNULL(SUM(F.IADE_TUTAR),0) AS IADE_TUTAR 
		,ISNULL(SUM(T.NAKIT),0) AS NAKIT
		,ISNULL(SUM(T.KREDI_KARTI),0) AS KREDI_KARTI
		,ISNULL(SUM(T.TAHSILAT_CARISI),0) AS TAHSILAT_CARISI
		,ISNULL(SUM(T.PUAN),0) AS PUAN
		,ISNULL(SUM(T.KUPON),0) AS KUPON
		,ISNULL(SUM(T.TAHSILAT),0) AS TAHSILAT
		,SUM(ISNULL(F.NET_SATIS_TUTAR,0)-ISNULL(T.TAHSILAT,0)) AS ACIK_HESAP
		,F.LOKASYON_ID
		,F.PC_ID
		,FIS.CARI_PERSONEL
        ,MAX(F.FIS_TARIHI) AS SON_FIS_TARIHI
		,COUNT(F.ID) AS FIS_SAYISI
	FROM Fisler F
	LEFT JOIN Tahsilat T ON T.FIS=F.ID
	LEFT JOIN FIS ON FIS.ID=F.SONID
	LEFT JOIN CARI ON CARI.ID=FIS.CARI_PERSONEL
	GROUP BY F.Z_TARIHI,F.Z_NO,F.LOKASYON,F.PC_AD,CARI.AD,F.LOKASYON_ID,F.PC_ID,FIS.CARI_PERSONEL
	) AS L
	LEFT JOIN KASA_ICMAL KI ON KI.LOKASYON=L.LOKASYON_ID AND KI.PC_AD=L.PC_ID AND KI.TARIH=L.Z_TARIHI AND KI.PERSONEL=L.CARI_PERSONEL AND KI.Z_NO=L.Z_NO
    WHERE ISNULL(KI.ALINDI,0)=@Alindi
END";
            ProcedureList.Add(sp_RAP_KASAICMAL_LISTESI);
        }
        void tableListFill()
        {
            // Shared column list for the default settings inserts. Each INSERT supplies ID
            // explicitly, so the rows need identity_insert, which DefaultRecordCreate turns on.
            string insertBase = " (ID,OBJE,SINIFI,AD,DEGER_TIPI,DEGER_STR,DEGER_DEC,DEGER_DATE,SOURCE) VALUES ";
            if (TableList == null) TableList = new List<Table>();

            // Columns go through ColumnsAdd, which rejects a name already present (compared
            // trimmed and case-insensitively). Such a call only sets Error and adds nothing.
            Table tbl_KASA_ICMAL = new Table("KASA_ICMAL");
            tbl_KASA_ICMAL.ColumnsAdd("ID", "bigint", " not null ", true);
            tbl_KASA_ICMAL.ColumnsAdd("LOKASYON", "bigint", "", false);
            tbl_KASA_ICMAL.ColumnsAdd("PC_AD", "bigint", "", false);
            tbl_KASA_ICMAL.ColumnsAdd("PERSONEL", "bigint", "", false);
            tbl_KASA_ICMAL.ColumnsAdd("LOKASYON", "bigint", "", false);
            tbl_KASA_ICMAL.ColumnsAdd("TARIH", "datetime", "", false);
            tbl_KASA_ICMAL.ColumnsAdd("Z_NO", "int", "", false);
            tbl_KASA_ICMAL.ColumnsAdd("ICMAL", "ntext", "", false);
            tbl_KASA_ICMAL.ColumnsAdd("DURUM", "nvarchar(max)", "", false);
            tbl_KASA_ICMAL.ColumnsAdd("ALINDI", "bit", "", false);
            tbl_KASA_ICMAL.ColumnsAdd("HESABI_ALAN", "bigint", "", false);
            tbl_KASA_ICMAL.ColumnsAdd("HESAP_TARIHI", "datetime", "", false);
            tbl_KASA_ICMAL.ColumnsAdd("FINANS", "nvarchar(max)", "", false);
            TableList.Add(tbl_KASA_ICMAL);
            Table tbl_PARAM = new Table("KASA_ICMAL_PARAMS");
            // The "Identity" in this column's properties makes DefaultRecordCreate wrap the
            // default inserts in identity_insert on/off. New rows then number from 100, above the
            // fixed IDs 10, 20 and 30.
            tbl_PARAM.ColumnsAdd("ID", "bigint", " Not Null Identity(100,1)", true);
            tbl_PARAM.ColumnsAdd("OBJE", "bigint", "", false);
            tbl_PARAM.ColumnsAdd("SINIFI", "nvarchar(80)", "", false);
            tbl_PARAM.ColumnsAdd("AD", "nvarchar(120)", "", false);
            tbl_PARAM.ColumnsAdd("DEGER_TIPI", "nvarchar(50)", "", false);
            tbl_PARAM.ColumnsAdd("DEGER_STR", "nvarchar(300)", "", false);
            tbl_PARAM.ColumnsAdd("DEGER_DEC", "decimal(18,8)", "", false);
            tbl_PARAM.ColumnsAdd("DEGER_DATE", "datetime", "", false);
            tbl_PARAM.ColumnsAdd("SOURCE", "ntext","", false);
            TableList.Add(tbl_PARAM);


            // Each DefaultRecord pairs an INSERT with the WHERE clause DefaultRecordCreate uses to
            // test whether the row already exists. The SOURCE value is itself a query, with its
            // quotes doubled inside the outer SQL literal.
            tbl_PARAM.FirstRecords.Add(new DefaultRecord("INSERT INTO " + tbl_PARAM.TableName + insertBase + " (10,0,'Genel','Virman Tarihi','bigint','İşlem tarihi',0,null,'SELECT 0 AS ID,N''İşlem tarihi'' as AD UNION SELECT 1 AS ID,N''Z Tarihi'' as AD')", " WHERE ID=10"));
            tbl_PARAM.FirstRecords.Add(new DefaultRecord("INSERT INTO " + tbl_PARAM.TableName + insertBase + " (20,0,'Genel','Kasa Farkı','bigint','Personel Hesabına',0,null,'SELECT 0 AS ID,N''Personel Hesabına'' as AD UNION SELECT ID,AD FROM STOK WHERE STOK_CINSI=4')", " WHERE ID=20"));
            tbl_PARAM.FirstRecords.Add(new DefaultRecord("INSERT INTO " + tbl_PARAM.TableName + insertBase + " (30,0,'Genel','Kasa Fazlası','bigint','DEVİR MASRAF KARTI',75995,null,'SELECT ID,AD FROM STOK WHERE STOK_CINSI=4')", " WHERE ID=30"));
        }
        void viewListFill()
        {
        }
        /// <summary>
        /// Functions are created before procedures and tables before everything that reads them.
        /// reCreate drops and recreates functions and procedures. Views are always passed true, so
        /// they are rebuilt on every call. Tables are never dropped.
        /// </summary>
        public void DataBaseChecked(bool reCreate = false)
        {
            FunctionsChecked(reCreate);
            MasterTableChecked();           
            TableChecked();
            ViewChecked(true);
            ProcedureChecked(reCreate);
        }
        private void ViewChecked(bool reCreate = false)
        {
            if (viewList != null && viewList.Count > 0)
            {
                foreach (View item in viewList)
                {
                    List<string> Commands = new List<string>();
                    // -1 is the fallback the code reads as "no view with this name".
                    long viewId = Program.DL.GetInt64("SELECT TOP 1 object_id FROM Sys.views Where Name='" + item.Name + "'", -1, Program.DBI);
                    // DROP is queued only for an existing view. The CREATE then runs in the same
                    // batch list, so a rebuild replaces the view in one ExeCute call.
                    if (reCreate && viewId > 0) Commands.Add("DROP VIEW " + item.Name);
                    // The non-short-circuit | evaluates both sides; either condition alone leads
                    // to creation.
                    if (viewId == -1 | reCreate)
                    {
                        Commands.Add(item.CreateCommandText);
                        if (Program.DL.ExeCute(Commands, Program.DBI))
                        {
                        }
                        Commands.Clear();
                    }
                }
            }
        }
        private void ProcedureChecked(bool ReCreate)
        {
            if (ProcedureList!=null && ProcedureList.Count>0)
            {
                foreach (var item in ProcedureList)
                {
                    List<string> Commands = new List<string>();
                    long procedureId = Program.DL.GetInt64("SELECT TOP 1 object_id FROM Sys.procedures Where Name='" + item.Name + "'", -1, Program.DBI);
                    // Same pattern as views: drop only when the object exists and a rebuild is
                    // asked for, then create.
                    if (ReCreate && procedureId>0) Commands.Add("DROP PROCEDURE " + item.Name);
                    if (procedureId == -1 | ReCreate)
                    {
                        Commands.Add(item.CreateCommandText);
                        if (Program.DL.ExeCute(Commands,Program.DBI))
                        {
                        }
                        Commands.Clear();
                    }
                }
            }
        }
        private void FunctionsChecked(bool ReCreate)
        {
            if (ScalarFunctionList.Count > 0)
            {
                List<string> functionList = new List<string>();
                foreach (ScalarFunction item in ScalarFunctionList)
                {
                    // The list is reused across functions, so it is cleared before each one's
                    // commands are queued.
                    functionList.Clear();
                    // This lookup uses 0 as its not-found fallback, unlike the -1 used for views
                    // and procedures. It matches any object type ending in FUNCTION, so
                    // table-valued functions count too.
                    long functionId = Program.DL.GetInt64("SELECT object_Id FROM SYS.all_objects where type_desc Like '%FUNCTION' AND name='" + item.Name + "'", 0, Program.DBI);
                    if (ReCreate && functionId > 0 ) functionList.Add("DROP FUNCTION " + item.Name);
                    if (functionId == 0 | ReCreate)
                    {
                        functionList.Add(item.CreateCommandText);
                        if (Program.DL.ExeCute(functionList,Program.DBI))
                        {
                        }
                    }
                }
            }
        }
        private void TableChecked()
        {
            if (TableList != null && TableList.Count > 0)
            {
                foreach (Table item in TableList)
                {
                    // For a missing table, default records and constraints are added only if the
                    // CREATE succeeded. For an existing one, missing columns come first, so the
                    // later INSERTs and constraints can refer to them.
                    long tableId = Program.DL.GetInt64("SELECT TOP 1 object_Id FROM sys.tables Where name='" + item.TableName + "'", -1, Program.DBI);
                    if (tableId == -1)
                    {
                        string val = item.CreateCommandText();
                        if (Program.DL.ExeCute(val,Program.DBI))
                        {
                            DefaultRecordCreate(item);
                            ConstraintsCreate(item);
                        }
                    }
                    else
                    {
                        AddColumnDataBase(item, tableId);
                        DefaultRecordCreate(item);
                        ConstraintsCreate(item);
                        PrimaryKeyChecked(item);
                    }
                }
            }
        }
        private void ConstraintsCreate(Table tbl)
        {
            if (tbl.Constraints.Count>0)
            {
                foreach (Constraint item in tbl.Constraints)
                {
                    // Constraints are matched by name against sys.default_constraints only, and
                    // created when the lookup returns the 0 fallback.
                    long constraintId = Program.DL.GetInt64("SELECT TOP 1 object_id FROM sys.default_constraints WHERE name='" + item.Name + "'",0,Program.DBI);
                    if (constraintId == 0)
                        Program.DL.ExeCute(item.CommandText,Program.DBI);
                }
            }
        }
        private void MasterTableChecked()
        {
            // Reuses the store connection's host, user and password but targets the master
            // database.
            DataBaseInfo dbiMas = new DataBaseInfo("masterdbi", Program.DBI.HostName(), Program.DBI.UserId(), Program.DBI.Password(), "master");
            dbiMas.ConnectionStringBuild();
            if (masterTableList != null && masterTableList.Count>0)
            {
                foreach (Table item in masterTableList)
                {
                    long tableId = Program.DL.GetInt64("SELECT TOP 1 object_Id FROM sys.tables Where name='" + item.TableName + "'",-1, dbiMas);
                    if (tableId == -1)
                    {
                        string val = item.CreateCommandText();
                        if (Program.DL.ExeCute(val, dbiMas))
                        {
                            DefaultRecordCreate(item, dbiMas);
                        }
                    }
                    else
                    {
                        AddColumnDataBase(item, tableId, dbiMas);
                        DefaultRecordCreate(item, dbiMas);
                        PrimaryKeyChecked(item, dbiMas);
                    }
                }
            }
        }
        /// <summary>
        /// Uses the first column as the key for existence checks. A default record is inserted only
        /// when "SELECT TOP 1 &lt;first column&gt; FROM &lt;table&gt; &lt;Where&gt;" returns the -1
        /// fallback. Missing rows are queued together, and the identity_insert on/off statements
        /// bracket them in the same command list. The off statement is appended only when something
        /// was queued.
        /// </summary>
        static void DefaultRecordCreate(Table tbl,DataBaseInfo dbi = null)
        {
            bool exHaveId = false;
            if (tbl.Columns[0].Properties.Contains("Identity")) exHaveId = true;
            if (dbi == null) dbi = Program.DBI;
            if (tbl.FirstRecords.Count>0)
            {
                List<string> Commands = new List<string>();
                if (exHaveId) Commands.Add("set identity_insert " + tbl.TableName + " on");
                foreach (var command in tbl.FirstRecords)
                {
                    // command.Where is appended straight after the table name, so it must carry
                    // its own WHERE keyword, as in " WHERE ID=10".
                    long recordId = Program.DL.GetInt64("SELECT TOP 1 " + tbl.Columns[0].Name + " FROM " + tbl.TableName + " " + command.Where, -1, dbi);
                    if (recordId != -1) continue;
                    else Commands.Add(command.CommandText);
                }
                if (Commands.Count>0)
                {
                    if (exHaveId) Commands.Add("set identity_insert " + tbl.TableName + " off");
                    if (Program.DL.ExeCute(Commands,dbi))
                    {

                    }
                }
                
            }
        }
        /// <summary>
        /// Adds declared columns the table lacks. It proceeds only when GetColumnList over a
        /// zero-row select of every declared column returns the "--" passed as its fallback. It
        /// then reads the table's column names in upper case and compares them with the declared
        /// names as written. Only declared names already in upper case can match an existing
        /// column.
        /// </summary>
        static void AddColumnDataBase(Table tbl, long tableId,DataBaseInfo dbi=null)
        {
            if (dbi == null) dbi = Program.DBI;
            if (Program.DL.GetColumnList(tbl.SelectCommandText() + " WHERE 1=0", "--", dbi) == "--")
            {
                List<object> columnList = Program.DL.GetList("SELECT UPPER(name) FROM sys.all_columns where object_id=" + tableId.ToString(),dbi);
                if (columnList.Count > 0)
                {
                    foreach (Column item in tbl.Columns)
                    {
                        if (!columnList.Contains(item.Name))
                        {
                            // Type and property text go into ALTER TABLE unchanged. A column's
                            // DefaultValueCommand runs only after its ADD succeeded.
                            if (Program.DL.ExeCute("ALTER TABLE " + tbl.TableName + " ADD " + item.Name + " " + item.Type + " " + item.Properties,dbi))
                            {
                                if (item.DefaultValueCommand != "")
                                {
                                    if (Program.DL.ExeCute(item.DefaultValueCommand,dbi))
                                    {
                                    }
                                }
                            }
                            
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Acts only on tables whose names start with "MUH"; every other table returns at once. If
        /// no clustered primary key is found (0 fallback), it adds PK_&lt;table&gt; on PKeyColumn.
        /// </summary>
        static void PrimaryKeyChecked(Table tbl, DataBaseInfo dbi = null)
        {
            if (!tbl.TableName.StartsWith("MUH")) return;
            if (dbi == null) dbi = Program.DBI;
            long pkCount = Program.DL.GetInt64("SELECT i.index_id FROM sys.indexes i inner join sys.tables t on t.object_id=i.object_id where i.type=1 and i.is_primary_key=1 and t.name='" + tbl.TableName + "'", 0,dbi);
            if (pkCount == 0)
            {
                string CommandText = "ALTER TABLE [dbo].[" + tbl.TableName + "] ADD  CONSTRAINT [PK_" + tbl.TableName + "] PRIMARY KEY CLUSTERED ([" + tbl.PKeyColumn.Name + "] ASC) WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, SORT_IN_TEMPDB = OFF, IGNORE_DUP_KEY = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]";
                Program.DL.ExeCute(CommandText,dbi);
            }
        }

    }


    /// <summary>
    /// Definition of one table: its columns, primary key, default rows, indexes and constraints,
    /// plus builders for its CREATE, SELECT, INSERT and UPDATE text. Validation failures are not
    /// thrown; the last one is kept in Error.
    /// </summary>
    public class Table
    {
        internal string TableName;
        internal string TransferTable;
        internal List<Column> Columns = new List<Column> { };
        internal Column PKeyColumn = null;
        internal List<DefaultRecord> FirstRecords = new List<DefaultRecord> { };
        internal List<SqlIndex> Indexs = new List<SqlIndex> { };
        internal List<Constraint> Constraints = new List<Constraint> { };
        /// <summary>
        /// ColumnTypeTrue accepts a type if it starts with one of these, so "nvarchar(max)" and
        /// "decimal(18,8)" pass through the "nvarchar" and "decimal" entries.
        /// </summary>
        internal string[] Types = {"int","bigint","numeric","smallint","decimal","tinyint","bit","money","datetime","ntext",
            "nchar","nvarchar","binary","varbinary","image","uniqueidentifier"};
        internal string Error = string.Empty;
        internal string Temp = string.Empty;
        internal bool Basic = false;
        internal int TransferRecordCount = 30;
        public Table()
        {
            TransferTable = "";
        }
        public Table(string tableName)
        {
            TableName = tableName;
            TransferTable = "";
        }
        public bool ColumnTypeTrue(string ColumnType)
        {
            foreach (string db in Types)
            {
                if (ColumnType.StartsWith(db))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Checks run in order: a second primary key, then a duplicate name, then an unknown type.
        /// Each failure only overwrites Error, so after several bad calls Error shows just the last
        /// message. An accepted primary-key column also becomes PKeyColumn.
        /// </summary>
        public void ColumnsAdd(string columnName, string ColumnType, string ColumnProperty, bool PrimaryKey = false)
        {
            if (PrimaryKey)
            {
                var c = Columns.Where(x => x.PrimaryKey);
                foreach (var item in c)
                {
                    Error = "Tabloda Bir Tane Primary Key Olabilir";
                    return;
                }
            }
            if (!ColumnContains(columnName))
            {
                if (ColumnTypeTrue(ColumnType))
                {
                    Column dC = new Column();
                    dC.Name = columnName;
                    dC.Type = ColumnType;
                    dC.Properties = ColumnProperty;
                    dC.PrimaryKey = PrimaryKey;
                    dC.DefaultValueCommand = "";
                    Columns.Add(dC);
                    if (PrimaryKey) PKeyColumn = dC;
                }
                else
                {
                    Error = "Alan Tipi Geçersiz.. [" + ColumnType + "]";
                }
            }
            else
            {
                Error = "Bu Alan Zaten Var;";
            }
        }
        /// <summary>
        /// Same checks as the four-argument overload, but stores the given DefaultValueCommand.
        /// AddColumnDataBase runs that command after adding the column to an existing table.
        /// </summary>
        public void ColumnsAdd(string columnName, string ColumnType, string ColumnProperty, bool PrimaryKey=false,string DefaultValueCommand ="")
        {
            if (PrimaryKey)
            {
                var c = Columns.Where(x => x.PrimaryKey);
                foreach (var item in c)
                {
                    Error = "Tabloda Bir Tane Primary Key Olabilir";
                    return;
                }
            }
            if (!ColumnContains(columnName))
            {
                if (ColumnTypeTrue(ColumnType))
                {
                    Column dC = new Column();
                    dC.Name = columnName;
                    dC.Type = ColumnType;
                    dC.Properties = ColumnProperty;
                    dC.PrimaryKey = PrimaryKey;
                    dC.DefaultValueCommand = DefaultValueCommand;
                    Columns.Add(dC);
                    if (PrimaryKey) PKeyColumn = dC;
                }
                else
                {
                    Error = "Alan Tipi Geçersiz.. [" + ColumnType + "]";
                }
            }
            else
            {
                Error = "Bu Alan Zaten Var;";
            }
        }
        public bool ColumnContains(string ColumnName)
        {
            if (Columns.Count > 0)
            {
                foreach (Column item in Columns)
                {
                    if (item.Name.Trim().ToUpper() == ColumnName.Trim().ToUpper())
                        return true;
                }
                return false;
            }
            else
                return false;
        }
        /// <summary>
        /// Writes one column per line with a leading comma from the second column on. For example,
        /// columns ID and OBJE give "ID bigint  not null" then ",OBJE bigint ". The clustered
        /// primary key clause and ON [PRIMARY] are added only when PKeyColumn is set; otherwise the
        /// statement just closes with ")".
        /// </summary>
        public string CreateCommandText()
        {
            System.Text.StringBuilder st = new System.Text.StringBuilder();
            int FirstCol = 0;
            st.AppendLine("CREATE TABLE " + TableName + "(");
            foreach (Column item in Columns)
            {
                if (FirstCol == 0)
                {
                    st.AppendLine(item.Name + " " + item.Type + " " + item.Properties);
                }
                else
                {
                    st.AppendLine("," + item.Name + " " + item.Type + " " + item.Properties);
                }
                FirstCol++;
            }
            if (PKeyColumn != null)
            {
                st.AppendLine("CONSTRAINT [PK_" + TableName + "] PRIMARY KEY CLUSTERED");
                st.AppendLine("([" + PKeyColumn.Name + "] ASC) WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]");
                st.AppendLine(") ON [PRIMARY]");
            }
            else
                st.Append(")");

            return st.ToString();
        }
        /// <summary>
        /// The comma goes after every column but the last. For columns A, B, C, i runs 1, 2, 3 and
        /// the result is "SELECT A,B,C FROM T". With no columns it gives "SELECT  FROM T".
        /// </summary>
        public string SelectCommandText()
        {
            string commandText = "SELECT ";
            int i = 0;
            foreach (Column item in Columns)
            {
                i++;
                commandText = commandText + item.Name;
                if (i > 0 && i < Columns.Count) commandText = commandText + ",";
            }
            commandText = commandText + " FROM " + TableName;
            return commandText;
        }
        /// <summary>
        /// Each statement goes through a separate ExeCute call: identity_insert on, one lookup and
        /// insert per record, then off. The lookup appends item.Where, which carries its own WHERE
        /// keyword. A failed insert stores the data layer's error message in Error and the loop
        /// continues.
        /// </summary>
        public void CreateFirstRecord()
        {
            if (FirstRecords.Count>0)
            {
                List<string> sqlCommands = new List<string>();
                IdentityOn();
                foreach (DefaultRecord item in FirstRecords)
                {
                    if (Program.DL.GetInt64("SELECT TOP 1 ID FROM " + TableName + " " + item.Where, -1,Program.DBI) == -1)
                    {
                        if(Program.DL.ExeCute(item.CommandText,Program.DBI))
                        {
                        }
                        else Error = Program.DL.ErrorMessage().Message;
                    }
                }
                IdentityOff();
            }
        }
        public void IdentityOn()
        {
            if (Program.DL.ExeCute("set identity_insert " + TableName + " on",Program.DBI))
            {

            }
        }
        public void IdentityOff()
        {
            if (Program.DL.ExeCute("set identity_insert " + TableName + " off",Program.DBI))
            {

            }
        }
        public string GetColumns()
        {
            string comstr = "";
            if (Columns.Count>0)
            {
                foreach (Column item in Columns)
                {
                    if (comstr=="") comstr += item.Name;
                    else  comstr += "," + item.Name;
                }
            }
            return comstr;
        }
        public string GetInsertCommandText(DataRow ROW)
        {
            string ins = "INSERT INTO " + TableName + " ";
            string clmns = string.Empty;
            string values = string.Empty;
            foreach (var clmn in Columns)
            {
                if (!clmn.Properties.ToLower().Contains("identity") && ROW.Table.Columns.Contains(clmn.Name))
                {
                    clmns = clmns + clmn.Name + ",";
                    values = values + "@" + clmn.Name + ",";
                }
            }
            if (clmns.Trim().EndsWith(",")) clmns = clmns.Trim().Substring(0, clmns.Trim().Length - 1);
            if (values.Trim().EndsWith(",")) values = values.Trim().Substring(0, values.Trim().Length - 1);
            return ins + "(" + clmns + ") values (" + values + ")";

        }
        /* Dİkkat Identity Kayıtların InsertCommandTextI Yapar*/
        public string GetInsertCommandText()
        {
            // The filter tests the column name, not its properties, so an identity column such as
            // ID is still listed with its own parameter.
            string ins = "INSERT INTO " + TableName + " ";
            string clmns = string.Empty;
            string values = string.Empty;
            foreach (var clmn in Columns)
            {
                if (!clmn.Name.ToLower().Contains("identity"))
                {
                    clmns = clmns + clmn.Name + ",";
                    values = values + "@" + clmn.Name + ",";
                }
            }
            if (clmns.Trim().EndsWith(",")) clmns = clmns.Trim().Substring(0, clmns.Trim().Length - 1);
            if (values.Trim().EndsWith(",")) values = values.Trim().Substring(0, values.Trim().Length - 1);
            return ins + "(" + clmns + ") values (" + values + ")";

        }
        public string GetFirstColumnValueCommandText()
        {
            string sqlCommand = "";
            foreach (var clmn in Columns)
            {
                if (clmn.Properties.ToLower().Contains("identity"))
                {
                    sqlCommand = "SELECT Top(1) " + clmn.Name + " From " + TableName + " where 1=1 ";
                }
                else
                {
                    sqlCommand = sqlCommand + " And " + clmn.Name + "=@" + clmn.Name;
                }
            }
            return sqlCommand;
        }
        /// <summary>
        /// The identity column supplies the WHERE and every other column goes into SET, matched by
        /// an "identity" test that ignores case. Without a match no Where is added. With no
        /// non-identity columns, the Substring length is -1 and throws ArgumentOutOfRangeException.
        /// </summary>
        public string GetUpdateCommandText()
        {
            string upd = "Update " + TableName + " Set ";
            string clmsn = "";
            string clmsnkey = "";
            foreach (var clmn in Columns)
            {
                if (clmn.Properties.ToLower().Contains("identity"))
                {
                    clmsnkey = " Where " + clmn.Name + "=@" + clmn.Name;
                }
                else
                {
                    clmsn = clmsn + clmn.Name + "=@" + clmn.Name + ",";
                }
            }
            return upd + clmsn.Trim().Substring(0, clmsn.Trim().Length - 1) + clmsnkey;

        }
    }
    public class Column
    {
        /// <summary>
        /// Properties holds the raw SQL after the type, such as " not null " or " Not Null
        /// Identity(100,1)". It is spliced unchanged into CREATE and ALTER text and searched for
        /// identity markers.
        /// </summary>
        internal string Name, Type, Properties;
        internal bool PrimaryKey;
        internal string DefaultValueCommand;
        /// <summary>
        /// Both strings start empty, so the Contains checks and the DefaultValueCommand != "" test
        /// never see null.
        /// </summary>
        public Column()
        {
            Properties = "";
            DefaultValueCommand = "";
        }
    }
    /// <summary>
    /// CommandText is the INSERT to run. Where is the clause, with its WHERE keyword, that finds an
    /// existing row.
    /// </summary>
    public class DefaultRecord
    {
        internal string CommandText;
        internal string Where;
        public DefaultRecord(string commandText, string where)
        {
            CommandText = commandText;
            Where = where;
        }
    }
    public class SqlIndex
    {
        public string Name, TableName, Columns, CreateCommand, DeleteCommand;
        /// <summary>
        /// Builds the index name as Idx_&lt;name&gt;_&lt;table&gt; over the given comma list of
        /// columns.
        /// </summary>
        public SqlIndex(string name, string tableName, string columnName)
        {
            Name = name;
            TableName = tableName;
            Columns = columnName;
            CommandCreate();
        }
        /// <summary>
        /// Takes a ready-made CREATE text instead of a column list; the bool only selects this
        /// overload.
        /// </summary>
        public SqlIndex(string name, string tableName, string commandText, bool command)
        {
            Name = name;
            TableName = tableName;
            CreateCommand = commandText;
            DeleteCommand = "ALTER TABLE " + TableName + " DROP INDEX Idx" + Name + "_" + TableName;
        }
        private void CommandCreate()
        {
            CreateCommand = "Create Index Idx_" + Name + "_" + TableName + " ON " + TableName + "(" + Columns + ")";
            DeleteCommand = "ALTER TABLE " + TableName + " DROP INDEX Idx_" + Name + "_" + TableName;
        }
    }
}
