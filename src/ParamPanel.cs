/*
 * A panel that shows one class of stored parameters from KASA_ICMAL_PARAMS in a grid and writes
 * edited values back. The constructor builds the fixed layout. LoadGrid then binds the grid to the
 * rows of a given SINIFI, adds a hidden time picker and button as child controls of the grid, and
 * calls CreateGrid. CreateGrid hides the raw columns and gives each row an HDEGER cell whose
 * editor matches DEGER_TIPI. Click, enter, scroll and resize handlers move or hide the two
 * overlays, and the Save button turns every row into its own UPDATE statement. LoadGrid must run
 * before the grid is usable, because CreateGrid reads the bound columns by name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace AlriRa
{
    internal class ParamPanel : Panel
    {
        /// <summary>
        /// Last cell rectangle used to place an overlay; it is always set in GridObjectShow just
        /// before it is read.
        /// </summary>
        private Rectangle             RECTANGLE;
        /// <summary>
        /// Keeps the digit filter delegate so it can later be detached from the text editing
        /// control, which the grid reuses from cell to cell.
        /// </summary>
        private KeyPressEventHandler  editControlKeyPress;
        private System.ComponentModel.IContainer components = null;

        #region prop
        /// <summary>
        /// Reads and writes the header label's text, so it works only after CreateObject has built
        /// lbParamTitle.
        /// </summary>
        public string panelTitle {
            set {
                lbParamTitle.Text = value;
            }
            get { return lbParamTitle.Text; }
        }
        #endregion

        #region Constructor
        public ParamPanel()
        {
            // Builds the child controls only; the grid has no rows or columns until LoadGrid is
            // called.
            CreateObject();
        }

        /// <summary>
        /// Expects grdParam to be bound already, since every row is searched for columns such as
        /// SOURCE, DEGER_TIPI, DEGER_STR and AD by name; calling it a second time would attach
        /// every handler again and add another HDEGER column.
        /// </summary>
        public void CreateGrid() {
            if (grdParam == null)
                 return;

            // Event Added
            grdParam.CellClick +=  new DataGridViewCellEventHandler(gridCellClick);
            grdParam.Scroll +=     new ScrollEventHandler(gridScroll);
            grdParam.ColumnWidthChanged += new DataGridViewColumnEventHandler(gridParamColumnWidthChange);
            // CellEnter shares the click handler, so keyboard navigation also places the overlays.
            grdParam.CellEnter += new DataGridViewCellEventHandler(gridCellClick);
            grdParam.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(gridEditControl);
            grdParam.Resize += GridResize;
            // Grid Adding
            grdParam.ResumeLayout();

            // Grid Context Menu Adding
            ContextMenuStrip  ctx = GetCmStandart();
            // Tagging the menu with the grid lets the menu item handler reach the grid from its
            // sender alone.
            ctx.Tag = grdParam;
            grdParam.ContextMenuStrip = ctx;
            // Grid Column Width
            string[] colGizle = { "ID", "OBJE", "SINIFI", "SOURCE" };
            foreach (DataGridViewColumn col in grdParam.Columns) {

                // The StartsWith test hides every raw value column, including DEGER_TIPI,
                // DEGER_STR and DEGER_DEC, so only AD and the editor column stay visible.
                if (col.Name.StartsWith("DEGER")  || colGizle.Contains(col.Name) ) {
                    col.Visible = false;
                }

                if (col.Name.Equals("AD")) {
                    col.Width = 160;
                    col.HeaderText = "Parametre Adı";
                }
            }
            // Grid b. column Add
            DataGridViewComboBoxColumn  cmbDeger = 
                new DataGridViewComboBoxColumn() {Name = "HDEGER", HeaderText="Değer",Width=grdParam.Width - 200 };
            // HDEGER is added as a combo column, but each non-bigint row has its cell replaced
            // below, so only bigint rows keep a combo box.
            grdParam.Columns.Add(cmbDeger);

            // Grid Content Change
            foreach (DataGridViewRow row in grdParam.Rows) {

                // A row with an empty SOURCE keeps this empty, column-less table, which the bigint
                // branch treats as having no list.
                DataTable dtSource = new DataTable();
                if (row.Cells["SOURCE"].Value.ToString() != "") {
                    // The SOURCE text is handed to TableFill with Program.DBI to fill the list
                    // table for this row.
                    Program.DL.TableFill(ref dtSource,row.Cells["SOURCE"].Value.ToString(),Program.DBI);
                }

                // BigInt Tipinde Prm. degerleri
                if (row.Cells["DEGER_TIPI"].Value.ToString().Equals("bigint")) {
                    DataGridViewComboBoxCell cmbCell = (DataGridViewComboBoxCell)row.Cells["HDEGER"];

                    if (dtSource != null && dtSource.Columns.Count > 0) {
                        // The list shows AD and stores ID, so the cell's value is the chosen row's
                        // ID, which SaveParam parses back as a long.
                        cmbCell.DataSource = dtSource;
                        cmbCell.DisplayMember = "AD";
                        cmbCell.ValueMember = "ID";

                        // Preselects the stored DEGER_DEC. For example, 3 gives the filter "ID=3";
                        // if it is null or no row matches, the combo is left blank.
                        DataRow[] rd = row.Cells["DEGER_DEC"].Value == DBNull.Value ? new DataRow[0] : dtSource.Select("ID=" + Convert.ToInt64(row.Cells["DEGER_DEC"].Value));
                        if (rd.Length!= 0) 
                            cmbCell.Value = rd[0]["ID"];
                    }
                }

                // Bit Tipinde param. Degerleri
                if (row.Cells["DEGER_TIPI"].Value.ToString().Equals("bit")) {
                    bool _value = false;
                    // The comparison ignores case, so "true" and "TRUE" both check the box, and
                    // any other text leaves it unchecked.
                    if (row.Cells["DEGER_STR"].Value.ToString().ToUpper().Equals("TRUE"))  _value = true;
                    // Replacing the cell object changes the editor for this row only; the column
                    // itself stays a combo column.
                    row.Cells["HDEGER"] =  new DataGridViewCheckBoxCell();
                    DataGridViewCheckBoxCell chk = (DataGridViewCheckBoxCell) row.Cells["HDEGER"];
                    chk.Value = _value;
                }

                // Time Tipindeki Param Degeri
                if (row.Cells["DEGER_TIPI"].Value.ToString().Equals("time")) {
                    // The time stays plain text here; GridObjectShow lays the DateTimePicker over
                    // the cell when it is entered.
                    string _value = row.Cells["DEGER_STR"].Value.ToString();
                    row.Cells["HDEGER"] = new DataGridViewTextBoxCell();
                    DataGridViewTextBoxCell txt1 = (DataGridViewTextBoxCell)row.Cells["HDEGER"];
                    txt1.Value = _value;
                }

                // Nvarchar Tipindeki Param Degeri
                if (row.Cells["DEGER_TIPI"].Value.ToString().StartsWith("nvarchar")) {
                    // StartsWith accepts any declared length, such as nvarchar(50).
                    string _value = row.Cells["DEGER_STR"].Value.ToString();
                    row.Cells["HDEGER"] = new DataGridViewTextBoxCell();
                    DataGridViewTextBoxCell txt2 = (DataGridViewTextBoxCell)row.Cells["HDEGER"];
                    txt2.Value = _value;
                    // An empty format keeps text rows out of the digit-only key filter that
                    // gridEditControl attaches for "#".
                    txt2.Style.Format = "";
                }

                // int Tipindeki Pram. Degerleri
                if (row.Cells["DEGER_TIPI"].Value.ToString().Equals("int")) {
                    // An empty or unparseable DEGER_DEC falls back to 5.
                    if (! decimal.TryParse(row.Cells["DEGER_DEC"].Value.ToString(), out decimal decValue)) 
                                        decValue = 5;
                    row.Cells["HDEGER"] = new DataGridViewTextBoxCell();
                    DataGridViewTextBoxCell txt = (DataGridViewTextBoxCell)row.Cells["HDEGER"];
                    // 42 shows as "42" and 0 as "0".
                    txt.Value = decValue.ToString("#0");
                    // gridEditControl checks for exactly this "#" style before it attaches the
                    // digit-only key filter.
                    txt.Style.Format = "#";
                }

                // Decimal Tipindeki Param Degeri
                if (row.Cells["DEGER_TIPI"].Value.ToString().Equals("decimal")) {
                    // Falls back to 5 when DEGER_DEC is empty or unparseable.
                    if (!decimal.TryParse(row.Cells["DEGER_DEC"].Value.ToString(), out decimal decimalValue)) 
                                         decimalValue = 5;
                    row.Cells["HDEGER"] = new DataGridViewTextBoxCell();
                    DataGridViewTextBoxCell txt = (DataGridViewTextBoxCell)row.Cells["HDEGER"];
                    // "#0.#0" always shows two decimals, so 12.5 becomes "12.50" and 0 becomes
                    // "0.00". The separator follows the current culture, and SaveParam turns
                    // commas back into points.
                    txt.Value = decimalValue.ToString("#0.#0");
                    txt.Style.Format= "#0.#0";
                }
            }
        }
        /// <summary>
        /// Keeps the editor column filling the remaining width. With AD at 160 and a grid 594 wide,
        /// HDEGER gets 594 - 160 - 40 = 394. The Contains check skips resizes that happen before
        /// CreateGrid adds the column.
        /// </summary>
        private void GridResize(object sender, EventArgs e) {
            DataGridView grd = (DataGridView)sender;
            if (grd.Columns.Contains("HDEGER")) {
                grd.Columns["HDEGER"].Width = grd.Width - grd.Columns["AD"].Width - 40;
            }
        }
        /// <summary>
        /// The item's Tag is the menu and the menu's Tag is the grid, so the handler can walk from
        /// the item to the menu to the grid.
        /// </summary>
        private ContextMenuStrip GetCmStandart() {
            ContextMenuStrip  ctxstd = new ContextMenuStrip();
            ctxstd.Name = "menuStandart";
            ctxstd.Items.Add(new ToolStripMenuItem("Varsayılan Değerler", null, new EventHandler(menuVarsayilan)) 
            {Name= "menuVarsayilan",Tag= ctxstd }  );
            return ctxstd;
        }
        private void menuVarsayilan(object sender, EventArgs e) {

            // Recovers the grid and its bound table through the Tag chain set in GetCmStandart and
            // CreateGrid.
            ToolStripMenuItem item     = (ToolStripMenuItem)sender;
            ContextMenuStrip ms        = (ContextMenuStrip) item.Tag;
            DataGridView  grd          = (DataGridView)ms.Tag;
            DataTable dt               = (DataTable)grd.DataSource;

            // The shown class's rows are removed, DataObje's check inserts its default rows again,
            // and a new panel in this one's place shows them.
            string sinif = dt.Rows.Count > 0 ? dt.Rows[0]["SINIFI"].ToString() : "";
            Program.DL.ExeCute("DELETE FROM KASA_ICMAL_PARAMS WHERE SINIFI=@SINIFI", new List<DataBaseParametre> { new DataBaseParametre("@SINIFI", "nvarchar", sinif, 80) }, Program.DBI);
            new DataObje().DataBaseChecked();
            Basic.ReadParameter();
            ParamPanel yeni = new ParamPanel() { Dock = DockStyle.Fill, panelTitle = panelTitle };
            Parent.Controls.Add(yeni);
            yeni.LoadGrid(sinif);
            Dispose();
        }
        #endregion

        public DataGridView getGrid() {
            return grdParam;
        }

        #region GUI System

        // Resource the Panels
        private Panel panTop;
        private StatusStrip sBar;
        private DataGridView grdParam;
        private Label lbParamTitle;
        private Button btnPrmSave;
        private Button btnPrmClose;

        private void CreateObject()
        {
            panTop      = new Panel();
            sBar        = new StatusStrip();
            grdParam    = new DataGridView();
            lbParamTitle= new Label();
            btnPrmSave  = new Button();
            btnPrmClose = new Button();
            tsPrmAciklama = new ToolStripStatusLabel();

            //panTop
            this.panTop.SuspendLayout();
            // Suspending layout and calling BeginInit batch the property changes below, so layout
            // runs once when everything is resumed at the end.
            this.sBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdParam)).BeginInit();
            this.SuspendLayout();
            this.panTop.BackColor = Color.Gainsboro;
            this.panTop.BorderStyle = BorderStyle.FixedSingle;
            this.panTop.Controls.Add(this.lbParamTitle);
            this.panTop.Controls.Add(this.btnPrmClose);
            this.panTop.Controls.Add(this.btnPrmSave);
            this.panTop.Dock = DockStyle.Top;
            this.panTop.Location = new Point(0, 0);
            this.panTop.Name = "panTop";
            this.panTop.Padding = new Padding(2);
            this.panTop.Size = new Size(594, 35);
            this.panTop.TabIndex = 0;
            // sBar
            this.sBar.AutoSize = false;
            this.sBar.Items.AddRange(new ToolStripItem[] {this.tsPrmAciklama});
            this.sBar.Location = new Point(0, 446);
            this.sBar.Name = "sBar";
            this.sBar.Size = new Size(594, 22);
            this.sBar.TabIndex = 1;
            this.sBar.Text = "statusStrip1";
            // grdParam
            this.grdParam.AllowUserToAddRows = false;
            this.grdParam.AllowUserToDeleteRows = false;
            this.grdParam.BackgroundColor = Color.WhiteSmoke;
            this.grdParam.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdParam.Dock = DockStyle.Fill;
            this.grdParam.Location = new Point(0, 35);
            this.grdParam.Name = "grdParam";
            this.grdParam.Size = new Size(594, 411);
            this.grdParam.TabIndex = 2;

            // lbParamTitle
            this.lbParamTitle.Dock = DockStyle.Fill;
            this.lbParamTitle.Font = new Font("Tahoma",9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(162)));
            this.lbParamTitle.ForeColor = Color.FromArgb(64, 64, 64);
            this.lbParamTitle.Location = new Point(2, 2);
            this.lbParamTitle.Name = "lbParamTitle";
            this.lbParamTitle.Padding = new Padding(10, 0, 0, 0);
            this.lbParamTitle.Size = new Size(472, 31);
            this.lbParamTitle.TabIndex = 0;
            this.lbParamTitle.Text = "Parametre Başlığı";
            this.lbParamTitle.TextAlign = ContentAlignment.MiddleLeft;
            // btnPrmClose
            this.btnPrmClose.Dock = DockStyle.Right;
            this.btnPrmClose.Location = new Point(474, 2);
            this.btnPrmClose.Name = "btnPrmClose";
            this.btnPrmClose.Size = new Size(59, 31);
            this.btnPrmClose.TabIndex = 2;
            this.btnPrmClose.Text = "Kapat";
            this.btnPrmClose.UseVisualStyleBackColor = true;
            this.btnPrmClose.Click += new System.EventHandler(this.CloseParam);
            // btnPrmSave
            this.btnPrmSave.Dock = DockStyle.Right;
            this.btnPrmSave.Location = new Point(474, 2);
            this.btnPrmSave.Name = "btnPrmSave";
            this.btnPrmSave.Size = new Size(59, 31);
            this.btnPrmSave.TabIndex = 2;
            this.btnPrmSave.Text = "Kaydet";
            this.btnPrmSave.UseVisualStyleBackColor = true;
            this.btnPrmSave.Click += new System.EventHandler(this.SaveParam);

            // tsPrmAciklama
            this.tsPrmAciklama.Name = "tsPrmAciklama";
            this.tsPrmAciklama.Size = new System.Drawing.Size(579, 17);
            this.tsPrmAciklama.Spring = true;
            this.tsPrmAciklama.Text = "Parametre Giriniz";

            // ParamPanel
            this.ClientSize = new Size(594, 468);
            this.Padding = new Padding(0, 0, 3, 0);
            // The Fill-docked grid is added before the status strip and the Top-docked panel, so
            // it takes only the space those two leave.
            this.Controls.Add(this.grdParam);
            this.Controls.Add(this.sBar);
            this.Controls.Add(this.panTop);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(162)));
            this.Name = "paramPanel";
            this.Text = "paramPanel";
            this.panTop.ResumeLayout(false);
            this.sBar.ResumeLayout(false);
            this.sBar.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdParam)).EndInit();
            this.ResumeLayout(false);
        }
        private ToolStripStatusLabel tsPrmAciklama;
        #endregion

        #region Action Event
        private void CloseParam(object sender, EventArgs e)
        {
            // Closing is handed to Basic.SettingPanelClose together with this panel.
            Basic.SettingPanelClose(this);
        }

        private void SaveParam(object sender, EventArgs e)
        {
            // Saves only when the grid is bound to the table named by tbParametre; a grid bound to
            // any other table is ignored.
            if (grdParam.Rows.Count > 0) {
                string tableName = ((DataTable)grdParam.DataSource).TableName;
                if (tableName == "KASA_ICMAL_PARAMS") SaveParam();
            }
        }
        private void SaveParam() {
            foreach (DataGridViewRow row in grdParam.Rows) {
                string deger_tipi = row.Cells["DEGER_TIPI"].Value.ToString();
                string deger      = row.Cells["HDEGER"].Value?.ToString() ?? "";
                // Checks the runtime type of the HDEGER cell; only a combo cell adds its
                // displayed text to the update.
                string degerCombo = row.Cells["HDEGER"].GetType().Name;
                string comboStr   = "";
                if (degerCombo == "DataGridViewComboBoxCell") {
                    // EditedFormattedValue is the AD text shown in the combo, which is saved into
                    // DEGER_STR next to the numeric ID.
                    comboStr = ((DataGridViewComboBoxCell)row.Cells["HDEGER"]).EditedFormattedValue.ToString() ;
                }

                string update     = "UPDATE KASA_ICMAL_PARAMS SET ";
                bool   gecerli    = true;

                // Example: row ID 3 with a chosen list ID 7 shown as "Main" yields "UPDATE
                // KASA_ICMAL_PARAMS SET DEGER_DEC=7,DEGER_STR='Main' WHERE ID=3".
                if (deger_tipi == "bigint") {
                    gecerli = long.TryParse(deger, NumberStyles.Integer, CultureInfo.InvariantCulture, out long bigValue);
                    update += "DEGER_DEC=" + bigValue.ToString(CultureInfo.InvariantCulture);
                }
                // Single quotes are doubled, so a text such as a'b ends up stored as written
                // inside the SQL literal.
                if (deger_tipi == "bigint" && comboStr != "") update += ",DEGER_STR='" + comboStr.Replace("'","''") + "'";
                // A checkbox cell holds a bool, so DEGER_STR receives "True" or "False", which
                // CreateGrid reads back without regard to case.
                if (deger_tipi == "bit") update += "DEGER_STR='"+deger.Replace("'","''")+"'";
                if (deger_tipi == "time") update += "DEGER_STR='" + deger.Replace("'","''") + "'";
                if (deger_tipi == "int") {
                    // An empty int cell is written as null.
                    if (deger == "") {
                        update += "DEGER_DEC=null";
                    } else {
                        gecerli = decimal.TryParse(deger.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out decimal intValue);
                        update += "DEGER_DEC=" + intValue.ToString(CultureInfo.InvariantCulture);
                    }
                }
                if (deger_tipi.StartsWith("nvarchar")) update  += "DEGER_STR='" + deger.Replace("'","''") + "'";
                if (deger_tipi == "decimal") {
                    // Commas become points before the value is parsed with the invariant culture,
                    // so "12,50" and "12.50" both save as 12.50.
                    gecerli = decimal.TryParse(deger.Replace(",","."), NumberStyles.Float, CultureInfo.InvariantCulture, out decimal decValue);
                    update += "DEGER_DEC=" + decValue.ToString(CultureInfo.InvariantCulture);
                }
                // Each statement changes only the row with this row's ID.
                update += " WHERE ID="+ row.Cells["ID"].Value.ToString();

                // The short-circuit means a value that failed to parse is never sent. Either kind
                // of failure reloads the parameters and shows a message, and the loop carries on
                // with the next row.
                if (!gecerli || !Program.DL.ExeCute(update, Program.DBI)) {
                    Basic.ReadParameter();
                    MessageBox.Show("Kaydedilemedi", "BİLGİ", MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1);
                } else {
                    tsPrmAciklama.Text = "Ayarlar Kaydedildi";
                }
            }
            // After all rows are processed, parameters are reloaded once more and the flag is set,
            // whether or not some rows failed.
            Basic.ReadParameter();
            Basic.genelAyarlarDegisti = true;
        }
        #endregion

        #region Load Grid

        /// <summary>
        /// Binds the grid to the given SINIFI and attaches the overlay controls, then calls
        /// CreateGrid. The grid from CreateObject is reused, so a new one is created only when it
        /// is missing.
        /// </summary>
        public void LoadGrid(string SinifAd)
        {
            if (grdParam == null)  grdParam = new DataGridView();
            grdParam.AllowUserToAddRows = false;
            grdParam.AllowUserToDeleteRows = false;
            grdParam.AllowUserToOrderColumns = true;
            grdParam.BackgroundColor = Color.WhiteSmoke;
            grdParam.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            grdParam.Dock = DockStyle.Fill;
            grdParam.Name = "GRDParam";
            grdParam.RowHeadersVisible = false;
            grdParam.TabIndex = 0;
            // Binding must happen here, before CreateGrid looks up the bound columns.
            grdParam.DataSource = tbParametre(SinifAd);
            grdParam.AllowUserToResizeRows = false;

            if (ObjeTime== null)   ObjeTime = new DateTimePicker();
            ObjeTime.Name = "ObjeTime";
            ObjeTime.Format = DateTimePickerFormat.Time;
            ObjeTime.TextChanged +=  TimeChange;
            ObjeTime.Visible = false;
            ObjeTime.ShowUpDown = true;
            // The picker is a child of the grid, so its Location uses grid coordinates, matching
            // GetCellDisplayRectangle, and its Parent is the grid, as TimeChange expects.
            grdParam.Controls.Add(ObjeTime);

            if (ObjeButton== null) ObjeButton = new Button();
            ObjeButton.Dock     = DockStyle.None;
            ObjeButton.Location = new Point(474, 2);
            ObjeButton.Name     = "ObjeButton";
            ObjeButton.Size     = new Size(59, 31);
            ObjeButton.TabIndex = 2;
            ObjeButton.Text     = "Seç";
            ObjeButton.UseVisualStyleBackColor = true;
            // Stays hidden until GridObjectShow places it over the HDEGER cell of a [dbSec] row.
            ObjeButton.Visible  = false;
            ObjeButton.Click   += new System.EventHandler(ObjeButtonSec);
            grdParam.Controls.Add(ObjeButton);

            CreateGrid();
        }
        private Button    ObjeButton;
        /// <summary>
        /// Runs only when the current row's SOURCE is "[dbSec]": it tests the current cell's text
        /// as a connection string and writes either a success text or the DataLayer's error message
        /// to the status bar.
        /// </summary>
        private void ObjeButtonSec(object sender, EventArgs e) {
            // The button's parent is the grid it was added to in LoadGrid.
            DataGridView grd = (DataGridView)ObjeButton.Parent;
            if (grd!= null && grd.CurrentRow!= null)  {

                if (grd.CurrentRow.Cells["SOURCE"].Value.ToString() == "[dbSec]") {

                    DataBaseInfo dbInfo = new DataBaseInfo();
                    // The button is shown only while an HDEGER text cell of such a row was the
                    // last cell placed, so the current cell normally holds the connection string.
                    dbInfo.connectionString = grd.CurrentCell.Value.ToString();
                    // The using block disposes this separate test DataLayer; Program.DL is not
                    // involved.
                    using (DataLayer dl = new DataLayer()) {
                        if (dl.ConnectionTest(dbInfo)) {
                            tsPrmAciklama.Text = "Bağlantı Başarılı";
                        } else {
                            tsPrmAciklama.Text = dl.ErrorMessage().Message;
                        }
                    }
                }
            }
        }


        private DateTimePicker ObjeTime;
        /// <summary>
        /// Copies the picker's display text into the grid's current cell on every change, so the
        /// cell always matches what the picker shows.
        /// </summary>
        private void TimeChange(object sender, EventArgs e) {

            DateTimePicker  tm   = (DateTimePicker) sender;
            DataGridView    grd  = (DataGridView)tm.Parent;
            grd.CurrentCell.Value= tm.Text;

        }
        #region Create Table
        private DataTable tbParametre(string sinifAd, object baglanti = null) {
            // The table name must stay KASA_ICMAL_PARAMS, because SaveParam checks it before
            // saving.
            DataTable    dt = new DataTable("KASA_ICMAL_PARAMS");

            // A null class name becomes an empty string and single quotes are doubled, so the
            // filter is always a well-formed literal.
            Program.DL.TableFill(ref dt, "SELECT * FROM KASA_ICMAL_PARAMS WHERE SINIFI='"+(sinifAd ?? "").Replace("'","''")+"'", Program.DBI);

            return  dt;
        }
        private static DataTable GetParamTable()
        {
            DataTable dt = new DataTable("Table");

            dt.Columns.Add(new DataColumn("ID",              System.Type.GetType("System.Int64")));
            dt.Columns.Add(new DataColumn("OBJE",            System.Type.GetType("System.Int64")));
            dt.Columns.Add(new DataColumn("SINIFI",          System.Type.GetType("System.string")));
            dt.Columns.Add(new DataColumn("AD",              System.Type.GetType("System.string")));
            dt.Columns.Add(new DataColumn("DEGER_TIPI",      System.Type.GetType("System.string")));
            dt.Columns.Add(new DataColumn("DEGER_STR",       System.Type.GetType("System.string")));
            dt.Columns.Add(new DataColumn("DEGER_DEC",       System.Type.GetType("System.Decimal")));
            dt.Columns.Add(new DataColumn("DEGER_DATE",      System.Type.GetType("System.DateTime")));
            dt.Columns.Add(new DataColumn("SOURCE",          System.Type.GetType("System.string")));
            dt.Columns.Add(new DataColumn("TUR",             System.Type.GetType("System.string")));

            return dt;
        }
        #endregion

        // Panel can close
        private void panelClose(object sender, EventArgs e)
        {
            Dispose();
        }


        private void gridEditControl(object sender, DataGridViewEditingControlShowingEventArgs e) {

            // The grid reuses one text editing control, so the filter is attached for
            // "#"-formatted cells and detached for all others; without the detach, text rows would
            // also reject letters.
            if (e.Control.GetType().Name.Equals("DataGridViewTextBoxEditingControl")) {

                DataGridViewTextBoxEditingControl editControl = (DataGridViewTextBoxEditingControl)e.Control;
                if (e.CellStyle.Format.Equals("#"))  {
                    editControlKeyPress = new KeyPressEventHandler(SadeceSayi);
                    // An equal delegate left from an earlier "#" cell is taken off first, so the
                    // filter is attached once.
                    editControl.KeyPress -= editControlKeyPress;
                    editControl.KeyPress += editControlKeyPress;
                } else {
                    if (editControlKeyPress != null) 
                        editControl.KeyPress -= editControlKeyPress;
                }
            }
        }
        private void SadeceSayi(object sender, KeyPressEventArgs e)
        {
            // Control characters are let through so Backspace keeps working; minus signs and
            // separators are refused, so a negative int cannot be typed.
            e.Handled = !char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar);
        }

#region Grid
        /// <summary>
        /// Resizing a column moves the cells, so the picker is hidden rather than left over the
        /// wrong spot.
        /// </summary>
        private void gridParamColumnWidthChange(object sender, DataGridViewColumnEventArgs e)
        {
            DataGridView  grd= (DataGridView)sender;
            DateTimePicker tm= (DateTimePicker) Program.GetObject(grd,"DateTimePicker","ObjeTime");
            if (tm!= null) tm.Visible = false;
        }
        /// <summary>
        /// Scrolling moves the cells under the picker, so it is hidden until a cell is clicked or
        /// entered again.
        /// </summary>
        private void gridScroll(object sender, ScrollEventArgs e)
        {
            DataGridView  grd= (DataGridView)sender;
            DateTimePicker tm= (DateTimePicker) Program.GetObject(grd, "DateTimePicker", "ObjeTime");
            tm.Visible = false;
        }

        private void gridCellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Time Picker Hücreye Göre Konulur
            GridObjectShow(sender, e);
        }

        /// <summary>
        /// Places the overlays on the given cell. The HDEGER text cell of a time row gets the
        /// picker, sized to the cell. The HDEGER text cell of a [dbSec] row gets a Test button at
        /// its right edge.
        /// Any other cell hides both overlays.
        /// </summary>
        private void GridObjectShow(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells report -1 indexes and are ignored.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            DataGridView   grd          = (DataGridView)sender;
            DataGridViewRow row         = grd.Rows[e.RowIndex];
            DataGridViewCell grdCell    = grd.Rows[e.RowIndex].Cells[e.ColumnIndex];
            DateTimePicker tm           = (DateTimePicker)Program.GetObject(grd, "DateTimePicker", "ObjeTime");
            Button btn                  = (Button)Program.GetObject(grd, "Button","ObjeButton");


            // Time ObjeSi 
            if (grdCell.GetType().Name.Equals("DataGridViewTextBoxCell") && grd.Columns[e.ColumnIndex].Name == "HDEGER" && row.Cells["DEGER_TIPI"].Value.ToString() == "time") {

                RECTANGLE = grd.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);
                tm.Size = new Size(RECTANGLE.Width, RECTANGLE.Height);
                tm.Location = new Point(RECTANGLE.X, RECTANGLE.Y);
                // Prefixing today's date lets a stored "08:30" parse as 08:30 today; text that
                // cannot be parsed falls back to midnight today.
                if (! DateTime.TryParse(DateTime.Now.ToString("yyyy-MM-dd") + " " + grdCell.Value.ToString(), out DateTime timeValue)) {
                    timeValue = DateTime.Now.Date;
                }
                tm.Value = timeValue;
                tm.Visible = true;
                // Focus moves to the picker, so keys edit the time directly.
                tm.Focus();

            } else {
                if (tm!= null)   tm.Visible = false;


                // The column is taken from CurrentCell; because click and enter share this
                // handler, that is normally the cell passed in.
                if (btn !=null && grdCell.GetType().Name.Equals("DataGridViewTextBoxCell") &&
                    grd.Columns[grd.CurrentCell.ColumnIndex].Name == "HDEGER"  && row.Cells["SOURCE"].Value.ToString() == "[dbSec]") {

                    RECTANGLE = grd.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);
                    // Example: a cell 394 wide and 22 high at X 160 gives a 44 by 22 button at X
                    // 160 + 394 - 44 = 510, flush with the cell's right edge.
                    btn.Size = new Size(RECTANGLE.Height * 2, RECTANGLE.Height);
                    btn.Location = new Point(RECTANGLE.X + (RECTANGLE.Width - RECTANGLE.Height * 2), 
                                             RECTANGLE.Y);
                    btn.Text = "Test";
                    btn.Visible = true;

                } else if (btn != null)
                    btn.Visible = false;

            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // components is never assigned in this class and stays null, so this branch is
            // skipped; the base call disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

    }
}
