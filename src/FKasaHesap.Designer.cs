namespace AlriRa
{
    partial class FKasaHesap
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
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.tsHesapKapat = new System.Windows.Forms.ToolStripMenuItem();
            this.tsYazdir = new System.Windows.Forms.ToolStripMenuItem();
            this.tsKapat = new System.Windows.Forms.ToolStripMenuItem();
            this.flpBaslik = new System.Windows.Forms.FlowLayoutPanel();
            this.lbLokasyon = new System.Windows.Forms.Label();
            this.lbPc = new System.Windows.Forms.Label();
            this.lbZNo = new System.Windows.Forms.Label();
            this.lbTarih = new System.Windows.Forms.Label();
            this.lbPersonel = new System.Windows.Forms.Label();
            this.lbKasa = new System.Windows.Forms.Label();
            this.lbDurum = new System.Windows.Forms.Label();
            this.tlpGovde = new System.Windows.Forms.TableLayoutPanel();
            this.gbSatislar = new System.Windows.Forms.GroupBox();
            this.grdSatislar = new System.Windows.Forms.DataGridView();
            this.gbSatTahsilat = new System.Windows.Forms.GroupBox();
            this.grdSatTahsilat = new System.Windows.Forms.DataGridView();
            this.gbDevreden = new System.Windows.Forms.GroupBox();
            this.grdDevreden = new System.Windows.Forms.DataGridView();
            this.gbSatisDisi = new System.Windows.Forms.GroupBox();
            this.grdSatisDisi = new System.Windows.Forms.DataGridView();
            this.gbNakitTl = new System.Windows.Forms.GroupBox();
            this.grdNakitTl = new System.Windows.Forms.DataGridView();
            this.gbNakitDoviz = new System.Windows.Forms.GroupBox();
            this.grdNakitDoviz = new System.Windows.Forms.DataGridView();
            this.gbGirisNakit = new System.Windows.Forms.GroupBox();
            this.grdGirisNakit = new System.Windows.Forms.DataGridView();
            this.gbHesapDurum = new System.Windows.Forms.GroupBox();
            this.grdHesapDurum = new System.Windows.Forms.DataGridView();
            this.gbKasaTeslim = new System.Windows.Forms.GroupBox();
            this.grdKasaTeslim = new System.Windows.Forms.DataGridView();
            this.gbKasaKalan = new System.Windows.Forms.GroupBox();
            this.grdKasaKalan = new System.Windows.Forms.DataGridView();
            this.cmbKasaVirman = new System.Windows.Forms.ComboBox();
            this.menuStrip1.SuspendLayout();
            this.flpBaslik.SuspendLayout();
            this.tlpGovde.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdSatislar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdSatTahsilat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdDevreden)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdSatisDisi)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdNakitTl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdNakitDoviz)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdGirisNakit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdHesapDurum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdKasaTeslim)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdKasaKalan)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsHesapKapat,
            this.tsYazdir,
            this.tsKapat});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1200, 24);
            this.menuStrip1.TabIndex = 0;
            // 
            // tsHesapKapat
            // 
            this.tsHesapKapat.Name = "tsHesapKapat";
            this.tsHesapKapat.Text = "Hesap Kapat";
            this.tsHesapKapat.Click += new System.EventHandler(this.tsHesapKapat_Click);
            // 
            // tsYazdir
            // 
            this.tsYazdir.Name = "tsYazdir";
            this.tsYazdir.Text = "Yazdır";
            // 
            // tsKapat
            // 
            this.tsKapat.Name = "tsKapat";
            this.tsKapat.Text = "Kapat";
            this.tsKapat.Click += new System.EventHandler(this.tsKapat_Click);
            // 
            // flpBaslik
            // 
            this.flpBaslik.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.lbLokasyon,
            this.lbPc,
            this.lbZNo,
            this.lbTarih,
            this.lbPersonel,
            this.lbKasa,
            this.lbDurum});
            this.flpBaslik.Dock = System.Windows.Forms.DockStyle.Top;
            this.flpBaslik.Location = new System.Drawing.Point(0, 24);
            this.flpBaslik.Name = "flpBaslik";
            this.flpBaslik.Padding = new System.Windows.Forms.Padding(4);
            this.flpBaslik.Size = new System.Drawing.Size(1200, 30);
            this.flpBaslik.TabIndex = 1;
            // 
            // lbLokasyon
            // 
            this.lbLokasyon.AutoSize = true;
            this.lbLokasyon.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.lbLokasyon.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.lbLokasyon.Name = "lbLokasyon";
            this.lbLokasyon.TabIndex = 0;
            this.lbLokasyon.Text = "Lokasyon";
            // 
            // lbPc
            // 
            this.lbPc.AutoSize = true;
            this.lbPc.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.lbPc.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.lbPc.Name = "lbPc";
            this.lbPc.TabIndex = 1;
            this.lbPc.Text = "Kasa & Pc";
            // 
            // lbZNo
            // 
            this.lbZNo.AutoSize = true;
            this.lbZNo.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.lbZNo.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.lbZNo.Name = "lbZNo";
            this.lbZNo.TabIndex = 2;
            this.lbZNo.Text = "Z No";
            // 
            // lbTarih
            // 
            this.lbTarih.AutoSize = true;
            this.lbTarih.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.lbTarih.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.lbTarih.Name = "lbTarih";
            this.lbTarih.TabIndex = 3;
            this.lbTarih.Text = "Z Tarihi";
            // 
            // lbPersonel
            // 
            this.lbPersonel.AutoSize = true;
            this.lbPersonel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.lbPersonel.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.lbPersonel.Name = "lbPersonel";
            this.lbPersonel.TabIndex = 4;
            this.lbPersonel.Text = "Personel";
            // 
            // lbKasa
            // 
            this.lbKasa.AutoSize = true;
            this.lbKasa.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.lbKasa.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.lbKasa.Name = "lbKasa";
            this.lbKasa.TabIndex = 5;
            this.lbKasa.Text = "Kasa";
            // 
            // lbDurum
            // 
            this.lbDurum.AutoSize = true;
            this.lbDurum.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.lbDurum.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.lbDurum.Name = "lbDurum";
            this.lbDurum.TabIndex = 6;
            this.lbDurum.Text = "Durum";
            // 
            // tlpGovde
            // 
            this.tlpGovde.ColumnCount = 4;
            this.tlpGovde.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpGovde.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpGovde.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpGovde.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlpGovde.RowCount = 3;
            this.tlpGovde.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33F));
            this.tlpGovde.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33F));
            this.tlpGovde.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33F));
            this.tlpGovde.Controls.Add(this.gbSatislar, 0, 0);
            this.tlpGovde.Controls.Add(this.gbSatTahsilat, 0, 1);
            this.tlpGovde.Controls.Add(this.gbDevreden, 0, 2);
            this.tlpGovde.Controls.Add(this.gbSatisDisi, 1, 0);
            this.tlpGovde.Controls.Add(this.gbNakitTl, 1, 1);
            this.tlpGovde.SetRowSpan(this.gbNakitTl, 2);
            this.tlpGovde.Controls.Add(this.gbNakitDoviz, 2, 0);
            this.tlpGovde.Controls.Add(this.gbGirisNakit, 2, 1);
            this.tlpGovde.Controls.Add(this.gbHesapDurum, 2, 2);
            this.tlpGovde.Controls.Add(this.gbKasaTeslim, 3, 0);
            this.tlpGovde.SetRowSpan(this.gbKasaTeslim, 2);
            this.tlpGovde.Controls.Add(this.gbKasaKalan, 3, 2);
            this.tlpGovde.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpGovde.Location = new System.Drawing.Point(0, 54);
            this.tlpGovde.Name = "tlpGovde";
            this.tlpGovde.Size = new System.Drawing.Size(1200, 596);
            this.tlpGovde.TabIndex = 2;
            // 
            // gbSatislar
            // 
            this.gbSatislar.Controls.Add(this.grdSatislar);
            this.gbSatislar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbSatislar.Name = "gbSatislar";
            this.gbSatislar.TabIndex = 0;
            this.gbSatislar.TabStop = false;
            this.gbSatislar.Text = "Satışlar";
            // 
            // grdSatislar
            // 
            this.grdSatislar.AllowUserToAddRows = false;
            this.grdSatislar.AllowUserToDeleteRows = false;
            this.grdSatislar.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.grdSatislar.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.grdSatislar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdSatislar.Name = "grdSatislar";
            this.grdSatislar.RowHeadersVisible = false;
            this.grdSatislar.TabIndex = 0;
            // 
            // gbSatTahsilat
            // 
            this.gbSatTahsilat.Controls.Add(this.grdSatTahsilat);
            this.gbSatTahsilat.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbSatTahsilat.Name = "gbSatTahsilat";
            this.gbSatTahsilat.TabIndex = 1;
            this.gbSatTahsilat.TabStop = false;
            this.gbSatTahsilat.Text = "Satış Tahsilat";
            // 
            // grdSatTahsilat
            // 
            this.grdSatTahsilat.AllowUserToAddRows = false;
            this.grdSatTahsilat.AllowUserToDeleteRows = false;
            this.grdSatTahsilat.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.grdSatTahsilat.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.grdSatTahsilat.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdSatTahsilat.Name = "grdSatTahsilat";
            this.grdSatTahsilat.RowHeadersVisible = false;
            this.grdSatTahsilat.TabIndex = 0;
            // 
            // gbDevreden
            // 
            this.gbDevreden.Controls.Add(this.grdDevreden);
            this.gbDevreden.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbDevreden.Name = "gbDevreden";
            this.gbDevreden.TabIndex = 2;
            this.gbDevreden.TabStop = false;
            this.gbDevreden.Text = "Kasa Devreden";
            // 
            // grdDevreden
            // 
            this.grdDevreden.AllowUserToAddRows = false;
            this.grdDevreden.AllowUserToDeleteRows = false;
            this.grdDevreden.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.grdDevreden.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.grdDevreden.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdDevreden.Name = "grdDevreden";
            this.grdDevreden.RowHeadersVisible = false;
            this.grdDevreden.TabIndex = 0;
            // 
            // gbSatisDisi
            // 
            this.gbSatisDisi.Controls.Add(this.grdSatisDisi);
            this.gbSatisDisi.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbSatisDisi.Name = "gbSatisDisi";
            this.gbSatisDisi.TabIndex = 3;
            this.gbSatisDisi.TabStop = false;
            this.gbSatisDisi.Text = "Satış Dışı";
            // 
            // grdSatisDisi
            // 
            this.grdSatisDisi.AllowUserToAddRows = false;
            this.grdSatisDisi.AllowUserToDeleteRows = false;
            this.grdSatisDisi.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.grdSatisDisi.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.grdSatisDisi.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdSatisDisi.Name = "grdSatisDisi";
            this.grdSatisDisi.RowHeadersVisible = false;
            this.grdSatisDisi.TabIndex = 0;
            // 
            // gbNakitTl
            // 
            this.gbNakitTl.Controls.Add(this.grdNakitTl);
            this.gbNakitTl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbNakitTl.Name = "gbNakitTl";
            this.gbNakitTl.TabIndex = 4;
            this.gbNakitTl.TabStop = false;
            this.gbNakitTl.Text = "Nakit Sayım";
            // 
            // grdNakitTl
            // 
            this.grdNakitTl.AllowUserToAddRows = false;
            this.grdNakitTl.AllowUserToDeleteRows = false;
            this.grdNakitTl.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.grdNakitTl.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.grdNakitTl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdNakitTl.Name = "grdNakitTl";
            this.grdNakitTl.RowHeadersVisible = false;
            this.grdNakitTl.TabIndex = 0;
            this.grdNakitTl.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.grd_CellBeginEdit);
            this.grdNakitTl.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.grd_CellEndEdit);
            // 
            // gbNakitDoviz
            // 
            this.gbNakitDoviz.Controls.Add(this.grdNakitDoviz);
            this.gbNakitDoviz.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbNakitDoviz.Name = "gbNakitDoviz";
            this.gbNakitDoviz.TabIndex = 5;
            this.gbNakitDoviz.TabStop = false;
            this.gbNakitDoviz.Text = "Döviz Sayım";
            // 
            // grdNakitDoviz
            // 
            this.grdNakitDoviz.AllowUserToAddRows = false;
            this.grdNakitDoviz.AllowUserToDeleteRows = false;
            this.grdNakitDoviz.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.grdNakitDoviz.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.grdNakitDoviz.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdNakitDoviz.Name = "grdNakitDoviz";
            this.grdNakitDoviz.RowHeadersVisible = false;
            this.grdNakitDoviz.TabIndex = 0;
            this.grdNakitDoviz.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.grd_CellBeginEdit);
            this.grdNakitDoviz.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.grd_CellEndEdit);
            // 
            // gbGirisNakit
            // 
            this.gbGirisNakit.Controls.Add(this.grdGirisNakit);
            this.gbGirisNakit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbGirisNakit.Name = "gbGirisNakit";
            this.gbGirisNakit.TabIndex = 6;
            this.gbGirisNakit.TabStop = false;
            this.gbGirisNakit.Text = "Nakit Giriş";
            // 
            // grdGirisNakit
            // 
            this.grdGirisNakit.AllowUserToAddRows = false;
            this.grdGirisNakit.AllowUserToDeleteRows = false;
            this.grdGirisNakit.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.grdGirisNakit.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.grdGirisNakit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdGirisNakit.Name = "grdGirisNakit";
            this.grdGirisNakit.RowHeadersVisible = false;
            this.grdGirisNakit.TabIndex = 0;
            this.grdGirisNakit.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.grd_CellBeginEdit);
            this.grdGirisNakit.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.grd_CellEndEdit);
            // 
            // gbHesapDurum
            // 
            this.gbHesapDurum.Controls.Add(this.grdHesapDurum);
            this.gbHesapDurum.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbHesapDurum.Name = "gbHesapDurum";
            this.gbHesapDurum.TabIndex = 7;
            this.gbHesapDurum.TabStop = false;
            this.gbHesapDurum.Text = "Hesap Durum";
            // 
            // grdHesapDurum
            // 
            this.grdHesapDurum.AllowUserToAddRows = false;
            this.grdHesapDurum.AllowUserToDeleteRows = false;
            this.grdHesapDurum.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.grdHesapDurum.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.grdHesapDurum.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdHesapDurum.Name = "grdHesapDurum";
            this.grdHesapDurum.RowHeadersVisible = false;
            this.grdHesapDurum.TabIndex = 0;
            // 
            // gbKasaTeslim
            // 
            this.gbKasaTeslim.Controls.Add(this.grdKasaTeslim);
            this.gbKasaTeslim.Controls.Add(this.cmbKasaVirman);
            this.gbKasaTeslim.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbKasaTeslim.Name = "gbKasaTeslim";
            this.gbKasaTeslim.TabIndex = 8;
            this.gbKasaTeslim.TabStop = false;
            this.gbKasaTeslim.Text = "Ana Kasaya Teslim";
            // 
            // grdKasaTeslim
            // 
            this.grdKasaTeslim.AllowUserToAddRows = false;
            this.grdKasaTeslim.AllowUserToDeleteRows = false;
            this.grdKasaTeslim.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.grdKasaTeslim.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.grdKasaTeslim.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdKasaTeslim.Name = "grdKasaTeslim";
            this.grdKasaTeslim.RowHeadersVisible = false;
            this.grdKasaTeslim.TabIndex = 0;
            this.grdKasaTeslim.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.grd_CellBeginEdit);
            this.grdKasaTeslim.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.grd_CellEndEdit);
            // 
            // gbKasaKalan
            // 
            this.gbKasaKalan.Controls.Add(this.grdKasaKalan);
            this.gbKasaKalan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbKasaKalan.Name = "gbKasaKalan";
            this.gbKasaKalan.TabIndex = 9;
            this.gbKasaKalan.TabStop = false;
            this.gbKasaKalan.Text = "Kasada Kalan";
            // 
            // grdKasaKalan
            // 
            this.grdKasaKalan.AllowUserToAddRows = false;
            this.grdKasaKalan.AllowUserToDeleteRows = false;
            this.grdKasaKalan.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.grdKasaKalan.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.grdKasaKalan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdKasaKalan.Name = "grdKasaKalan";
            this.grdKasaKalan.RowHeadersVisible = false;
            this.grdKasaKalan.TabIndex = 0;
            this.grdKasaKalan.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.grd_CellBeginEdit);
            this.grdKasaKalan.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.grd_CellEndEdit);
            // 
            // cmbKasaVirman
            // 
            this.cmbKasaVirman.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbKasaVirman.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbKasaVirman.Name = "cmbKasaVirman";
            this.cmbKasaVirman.TabIndex = 1;
            this.cmbKasaVirman.SelectedIndexChanged += new System.EventHandler(this.cmbKasaVirman_SelectedIndexChanged);
            // 
            // FKasaHesap
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1200, 650);
            this.Controls.Add(this.tlpGovde);
            this.Controls.Add(this.flpBaslik);
            this.Controls.Add(this.menuStrip1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "FKasaHesap";
            this.Text = "Kasa Hesap";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.flpBaslik.ResumeLayout(false);
            this.flpBaslik.PerformLayout();
            this.tlpGovde.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdSatislar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdSatTahsilat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdDevreden)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdSatisDisi)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdNakitTl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdNakitDoviz)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdGirisNakit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdHesapDurum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdKasaTeslim)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdKasaKalan)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem tsHesapKapat;
        private System.Windows.Forms.ToolStripMenuItem tsYazdir;
        private System.Windows.Forms.ToolStripMenuItem tsKapat;
        private System.Windows.Forms.FlowLayoutPanel flpBaslik;
        private System.Windows.Forms.Label lbLokasyon;
        private System.Windows.Forms.Label lbPc;
        private System.Windows.Forms.Label lbZNo;
        private System.Windows.Forms.Label lbTarih;
        private System.Windows.Forms.Label lbPersonel;
        private System.Windows.Forms.Label lbKasa;
        private System.Windows.Forms.Label lbDurum;
        private System.Windows.Forms.TableLayoutPanel tlpGovde;
        private System.Windows.Forms.GroupBox gbSatislar;
        private System.Windows.Forms.DataGridView grdSatislar;
        private System.Windows.Forms.GroupBox gbSatTahsilat;
        private System.Windows.Forms.DataGridView grdSatTahsilat;
        private System.Windows.Forms.GroupBox gbDevreden;
        private System.Windows.Forms.DataGridView grdDevreden;
        private System.Windows.Forms.GroupBox gbSatisDisi;
        private System.Windows.Forms.DataGridView grdSatisDisi;
        private System.Windows.Forms.GroupBox gbNakitTl;
        private System.Windows.Forms.DataGridView grdNakitTl;
        private System.Windows.Forms.GroupBox gbNakitDoviz;
        private System.Windows.Forms.DataGridView grdNakitDoviz;
        private System.Windows.Forms.GroupBox gbGirisNakit;
        private System.Windows.Forms.DataGridView grdGirisNakit;
        private System.Windows.Forms.GroupBox gbHesapDurum;
        private System.Windows.Forms.DataGridView grdHesapDurum;
        private System.Windows.Forms.GroupBox gbKasaTeslim;
        private System.Windows.Forms.DataGridView grdKasaTeslim;
        private System.Windows.Forms.GroupBox gbKasaKalan;
        private System.Windows.Forms.DataGridView grdKasaKalan;
        private System.Windows.Forms.ComboBox cmbKasaVirman;
    }
}
