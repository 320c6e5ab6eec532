namespace AlriRa
{
    partial class FKasaIcmal
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FKasaIcmal));
            this.panTop = new System.Windows.Forms.Panel();
            this.lbFirma = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsServer = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsCatalog = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsUser = new System.Windows.Forms.ToolStripStatusLabel();
            this.LblVeritabaniGuncelle = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsAciklama = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsAyarlar = new System.Windows.Forms.ToolStripStatusLabel();
            this.tabC = new System.Windows.Forms.TabControl();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.GRDList = new System.Windows.Forms.DataGridView();
            this.SIRA = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LOKASYON = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PC_AD = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SON_FIS_TARIHI = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FIS_SAYISI = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Z_TARIHI = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ZNO = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SATIS = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.NAKIT = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.KREDI_KARTI = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TAHSILAT_CARISI = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ACIK_HESAP = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TAHSILAT = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Durum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SATIR_TURU = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.label17 = new System.Windows.Forms.Label();
            this.Dt1 = new System.Windows.Forms.DateTimePicker();
            this.cmbListePc = new System.Windows.Forms.ComboBox();
            this.Dt2 = new System.Windows.Forms.DateTimePicker();
            this.label19 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.cmbListeLokasyon = new System.Windows.Forms.ComboBox();
            this.btListele = new System.Windows.Forms.Button();
            this.chkKapanma = new System.Windows.Forms.CheckBox();
            this.panTop.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.tabC.SuspendLayout();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GRDList)).BeginInit();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panTop
            // 
            this.panTop.Controls.Add(this.lbFirma);
            this.panTop.Controls.Add(this.label1);
            this.panTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panTop.Location = new System.Drawing.Point(0, 0);
            this.panTop.Name = "panTop";
            this.panTop.Size = new System.Drawing.Size(1384, 35);
            this.panTop.TabIndex = 0;
            // 
            // lbFirma
            // 
            this.lbFirma.Dock = System.Windows.Forms.DockStyle.Right;
            this.lbFirma.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.lbFirma.ForeColor = System.Drawing.Color.DimGray;
            this.lbFirma.Location = new System.Drawing.Point(1206, 0);
            this.lbFirma.Name = "lbFirma";
            this.lbFirma.Size = new System.Drawing.Size(178, 35);
            this.lbFirma.TabIndex = 1;
            this.lbFirma.Text = "Ralvanor";
            this.lbFirma.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Left;
            this.label1.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.label1.ForeColor = System.Drawing.Color.DimGray;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(210, 35);
            this.label1.TabIndex = 0;
            this.label1.Text = "POS Hesap İşlemleri";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsServer,
            this.tsCatalog,
            this.tsUser,
            this.LblVeritabaniGuncelle,
            this.tsAciklama,
            this.tsAyarlar});
            this.statusStrip1.Location = new System.Drawing.Point(0, 637);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1384, 24);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tsServer
            // 
            this.tsServer.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.tsServer.Name = "tsServer";
            this.tsServer.Size = new System.Drawing.Size(60, 19);
            this.tsServer.Text = "Sunucu : ";
            // 
            // tsCatalog
            // 
            this.tsCatalog.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.tsCatalog.Name = "tsCatalog";
            this.tsCatalog.Size = new System.Drawing.Size(72, 19);
            this.tsCatalog.Text = "Veritabanı : ";
            // 
            // tsUser
            // 
            this.tsUser.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.tsUser.Name = "tsUser";
            this.tsUser.Size = new System.Drawing.Size(65, 19);
            this.tsUser.Text = "Kullanıcı : ";
            // 
            // LblVeritabaniGuncelle
            // 
            this.LblVeritabaniGuncelle.Name = "LblVeritabaniGuncelle";
            this.LblVeritabaniGuncelle.Size = new System.Drawing.Size(108, 19);
            this.LblVeritabaniGuncelle.Text = "Veritabanı Güncelle";
            this.LblVeritabaniGuncelle.Click += new System.EventHandler(this.LblVeritabaniGuncelle_Click);
            // 
            // tsAciklama
            // 
            this.tsAciklama.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.tsAciklama.Name = "tsAciklama";
            this.tsAciklama.Size = new System.Drawing.Size(990, 19);
            this.tsAciklama.Spring = true;
            this.tsAciklama.Text = "Listeleyin ve İşlem yapmak için çift tıklayınız.";
            // 
            // tsAyarlar
            // 
            this.tsAyarlar.Name = "tsAyarlar";
            this.tsAyarlar.Size = new System.Drawing.Size(74, 19);
            this.tsAyarlar.Text = "Parametreler";
            this.tsAyarlar.Click += new System.EventHandler(this.tsAyarlar_Click);
            // 
            // tabC
            // 
            this.tabC.Controls.Add(this.tabPage2);
            this.tabC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabC.ItemSize = new System.Drawing.Size(68, 42);
            this.tabC.Location = new System.Drawing.Point(0, 35);
            this.tabC.Name = "tabC";
            this.tabC.SelectedIndex = 0;
            this.tabC.Size = new System.Drawing.Size(1384, 602);
            this.tabC.TabIndex = 2;
            this.tabC.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.tabC_ControlRemoved);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.GRDList);
            this.tabPage2.Controls.Add(this.panel1);
            this.tabPage2.Location = new System.Drawing.Point(4, 46);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(1376, 552);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Hesap Listesi";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // GRDList
            // 
            this.GRDList.AllowUserToAddRows = false;
            this.GRDList.AllowUserToDeleteRows = false;
            this.GRDList.AllowUserToOrderColumns = true;
            this.GRDList.AllowUserToResizeRows = false;
            this.GRDList.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.GRDList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.GRDList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.SIRA,
            this.LOKASYON,
            this.PC_AD,
            this.SON_FIS_TARIHI,
            this.FIS_SAYISI,
            this.Z_TARIHI,
            this.ZNO,
            this.SATIS,
            this.NAKIT,
            this.KREDI_KARTI,
            this.TAHSILAT_CARISI,
            this.ACIK_HESAP,
            this.TAHSILAT,
            this.Durum,
            this.SATIR_TURU});
            this.GRDList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GRDList.Location = new System.Drawing.Point(3, 53);
            this.GRDList.MultiSelect = false;
            this.GRDList.Name = "GRDList";
            this.GRDList.RowHeadersVisible = false;
            this.GRDList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.GRDList.Size = new System.Drawing.Size(1370, 496);
            this.GRDList.TabIndex = 1;
            this.GRDList.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.GRDList_CellFormatting);
            this.GRDList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.GRDList_MouseDoubleClick);
            // 
            // SIRA
            // 
            this.SIRA.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.SIRA.DataPropertyName = "SIRA";
            this.SIRA.HeaderText = "Sıra";
            this.SIRA.Name = "SIRA";
            this.SIRA.ReadOnly = true;
            // 
            // LOKASYON
            // 
            this.LOKASYON.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.LOKASYON.DataPropertyName = "LOKASYON";
            this.LOKASYON.HeaderText = "Lokasyon";
            this.LOKASYON.Name = "LOKASYON";
            this.LOKASYON.ReadOnly = true;
            // 
            // PC_AD
            // 
            this.PC_AD.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.PC_AD.DataPropertyName = "PC_AD";
            this.PC_AD.HeaderText = "Kasa & Pc";
            this.PC_AD.Name = "PC_AD";
            this.PC_AD.ReadOnly = true;
            // 
            // SON_FIS_TARIHI
            // 
            this.SON_FIS_TARIHI.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.SON_FIS_TARIHI.DataPropertyName = "SON_FIS_TARIHI";
            this.SON_FIS_TARIHI.HeaderText = "Son Fiş Tarihi";
            this.SON_FIS_TARIHI.Name = "SON_FIS_TARIHI";
            this.SON_FIS_TARIHI.ReadOnly = true;
            // 
            // FIS_SAYISI
            // 
            this.FIS_SAYISI.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.FIS_SAYISI.DataPropertyName = "FIS_SAYISI";
            this.FIS_SAYISI.HeaderText = "Fiş Sayısı";
            this.FIS_SAYISI.Name = "FIS_SAYISI";
            this.FIS_SAYISI.ReadOnly = true;
            // 
            // Z_TARIHI
            // 
            this.Z_TARIHI.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Z_TARIHI.DataPropertyName = "Z_TARIHI";
            this.Z_TARIHI.HeaderText = "Z Tarih";
            this.Z_TARIHI.Name = "Z_TARIHI";
            this.Z_TARIHI.ReadOnly = true;
            // 
            // ZNO
            // 
            this.ZNO.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ZNO.DataPropertyName = "Z_NO";
            this.ZNO.HeaderText = "ZNo";
            this.ZNO.Name = "ZNO";
            this.ZNO.ReadOnly = true;
            // 
            // SATIS
            // 
            this.SATIS.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.SATIS.DataPropertyName = "NET_SATIS_TUTAR";
            this.SATIS.HeaderText = "Satış";
            this.SATIS.Name = "SATIS";
            this.SATIS.ReadOnly = true;
            // 
            // NAKIT
            // 
            this.NAKIT.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.NAKIT.DataPropertyName = "NAKIT";
            this.NAKIT.HeaderText = "Nakit";
            this.NAKIT.Name = "NAKIT";
            this.NAKIT.ReadOnly = true;
            // 
            // KREDI_KARTI
            // 
            this.KREDI_KARTI.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.KREDI_KARTI.DataPropertyName = "KREDI_KARTI";
            this.KREDI_KARTI.HeaderText = "Kredi Kartı";
            this.KREDI_KARTI.Name = "KREDI_KARTI";
            this.KREDI_KARTI.ReadOnly = true;
            // 
            // TAHSILAT_CARISI
            // 
            this.TAHSILAT_CARISI.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.TAHSILAT_CARISI.DataPropertyName = "TAHSILAT_CARISI";
            this.TAHSILAT_CARISI.HeaderText = "Tahsilat Carisi";
            this.TAHSILAT_CARISI.Name = "TAHSILAT_CARISI";
            this.TAHSILAT_CARISI.ReadOnly = true;
            // 
            // ACIK_HESAP
            // 
            this.ACIK_HESAP.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ACIK_HESAP.DataPropertyName = "ACIK_HESAP";
            this.ACIK_HESAP.HeaderText = "Açık Hesap";
            this.ACIK_HESAP.Name = "ACIK_HESAP";
            this.ACIK_HESAP.ReadOnly = true;
            // 
            // TAHSILAT
            // 
            this.TAHSILAT.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.TAHSILAT.DataPropertyName = "TAHSILAT";
            this.TAHSILAT.HeaderText = "Toplam Tahsilat";
            this.TAHSILAT.Name = "TAHSILAT";
            this.TAHSILAT.ReadOnly = true;
            // 
            // Durum
            // 
            this.Durum.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Durum.DataPropertyName = "DURUM";
            this.Durum.HeaderText = "Durum";
            this.Durum.Name = "Durum";
            this.Durum.ReadOnly = true;
            // 
            // SATIR_TURU
            // 
            this.SATIR_TURU.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.SATIR_TURU.DataPropertyName = "SATIR_TURU";
            this.SATIR_TURU.HeaderText = "Satır Türü";
            this.SATIR_TURU.MinimumWidth = 2;
            this.SATIR_TURU.Name = "SATIR_TURU";
            this.SATIR_TURU.ReadOnly = true;
            this.SATIR_TURU.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tableLayoutPanel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1370, 50);
            this.panel1.TabIndex = 0;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 6;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 136F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 136F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.label17, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.Dt1, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.cmbListePc, 3, 1);
            this.tableLayoutPanel2.Controls.Add(this.Dt2, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.label19, 3, 0);
            this.tableLayoutPanel2.Controls.Add(this.label18, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.cmbListeLokasyon, 2, 1);
            this.tableLayoutPanel2.Controls.Add(this.btListele, 5, 1);
            this.tableLayoutPanel2.Controls.Add(this.chkKapanma, 4, 1);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(1370, 50);
            this.tableLayoutPanel2.TabIndex = 8;
            // 
            // label17
            // 
            this.label17.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label17.Location = new System.Drawing.Point(3, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(94, 22);
            this.label17.TabIndex = 0;
            this.label17.Text = "Tarih Aralığı";
            this.label17.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // Dt1
            // 
            this.Dt1.CustomFormat = "dd.MM.yyyy";
            this.Dt1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Dt1.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.Dt1.Location = new System.Drawing.Point(3, 25);
            this.Dt1.Name = "Dt1";
            this.Dt1.Size = new System.Drawing.Size(94, 21);
            this.Dt1.TabIndex = 1;
            this.Dt1.Value = new System.DateTime(2021, 7, 1, 16, 53, 0, 0);
            // 
            // cmbListePc
            // 
            this.cmbListePc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbListePc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbListePc.FormattingEnabled = true;
            this.cmbListePc.Location = new System.Drawing.Point(339, 25);
            this.cmbListePc.Name = "cmbListePc";
            this.cmbListePc.Size = new System.Drawing.Size(130, 21);
            this.cmbListePc.TabIndex = 6;
            // 
            // Dt2
            // 
            this.Dt2.CustomFormat = "dd.MM.yyyy";
            this.Dt2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Dt2.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.Dt2.Location = new System.Drawing.Point(103, 25);
            this.Dt2.Name = "Dt2";
            this.Dt2.Size = new System.Drawing.Size(94, 21);
            this.Dt2.TabIndex = 2;
            // 
            // label19
            // 
            this.label19.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label19.Location = new System.Drawing.Point(339, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(130, 22);
            this.label19.TabIndex = 5;
            this.label19.Text = "Bilgisayar / Kasa";
            this.label19.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // label18
            // 
            this.label18.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label18.Location = new System.Drawing.Point(203, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(130, 22);
            this.label18.TabIndex = 3;
            this.label18.Text = "Lokasyon";
            this.label18.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // cmbListeLokasyon
            // 
            this.cmbListeLokasyon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbListeLokasyon.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbListeLokasyon.FormattingEnabled = true;
            this.cmbListeLokasyon.Location = new System.Drawing.Point(203, 25);
            this.cmbListeLokasyon.Name = "cmbListeLokasyon";
            this.cmbListeLokasyon.Size = new System.Drawing.Size(130, 21);
            this.cmbListeLokasyon.TabIndex = 4;
            // 
            // btListele
            // 
            this.btListele.Location = new System.Drawing.Point(575, 25);
            this.btListele.Name = "btListele";
            this.btListele.Size = new System.Drawing.Size(94, 22);
            this.btListele.TabIndex = 7;
            this.btListele.Text = "Listele";
            this.btListele.UseVisualStyleBackColor = true;
            this.btListele.Click += new System.EventHandler(this.btListele_Click);
            // 
            // chkKapanma
            // 
            this.chkKapanma.AutoSize = true;
            this.chkKapanma.Location = new System.Drawing.Point(475, 25);
            this.chkKapanma.Name = "chkKapanma";
            this.chkKapanma.Size = new System.Drawing.Size(64, 17);
            this.chkKapanma.TabIndex = 8;
            this.chkKapanma.Text = "Kapandı";
            this.chkKapanma.UseVisualStyleBackColor = true;
            // 
            // FKasaIcmal
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1384, 661);
            this.Controls.Add(this.tabC);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.panTop);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FKasaIcmal";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "POS Hesap İşlemleri";
            this.Load += new System.EventHandler(this.FKasaIcmal_Load);
            this.panTop.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.tabC.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GRDList)).EndInit();
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Panel panTop;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.TabControl tabC;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.DateTimePicker Dt2;
        private System.Windows.Forms.DateTimePicker Dt1;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.ComboBox cmbListeLokasyon;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Button btListele;
        private System.Windows.Forms.ComboBox cmbListePc;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.DataGridView GRDList;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.ToolStripStatusLabel tsServer;
        private System.Windows.Forms.ToolStripStatusLabel tsCatalog;
        private System.Windows.Forms.ToolStripStatusLabel tsAciklama;
        private System.Windows.Forms.ToolStripStatusLabel tsAyarlar;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkKapanma;
        private System.Windows.Forms.ToolStripStatusLabel tsUser;
        private System.Windows.Forms.Label lbFirma;
        private System.Windows.Forms.DataGridViewTextBoxColumn SIRA;
        private System.Windows.Forms.DataGridViewTextBoxColumn LOKASYON;
        private System.Windows.Forms.DataGridViewTextBoxColumn PC_AD;
        private System.Windows.Forms.DataGridViewTextBoxColumn SON_FIS_TARIHI;
        private System.Windows.Forms.DataGridViewTextBoxColumn FIS_SAYISI;
        private System.Windows.Forms.DataGridViewTextBoxColumn Z_TARIHI;
        private System.Windows.Forms.DataGridViewTextBoxColumn ZNO;
        private System.Windows.Forms.DataGridViewTextBoxColumn SATIS;
        private System.Windows.Forms.DataGridViewTextBoxColumn NAKIT;
        private System.Windows.Forms.DataGridViewTextBoxColumn KREDI_KARTI;
        private System.Windows.Forms.DataGridViewTextBoxColumn TAHSILAT_CARISI;
        private System.Windows.Forms.DataGridViewTextBoxColumn ACIK_HESAP;
        private System.Windows.Forms.DataGridViewTextBoxColumn TAHSILAT;
        private System.Windows.Forms.DataGridViewTextBoxColumn Durum;
        private System.Windows.Forms.DataGridViewTextBoxColumn SATIR_TURU;
        private System.Windows.Forms.ToolStripStatusLabel LblVeritabaniGuncelle;
    }
}
