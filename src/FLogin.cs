/*
 * The login dialog: a database from the ERP's config, a user of that database and the user's
 * password. A good login sets Program.DBI and Basic.curUser and closes with OK; the link searches
 * for the config file again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AlriRa.App;

namespace AlriRa
{
    public class FLogin : Form
    {
        /// <summary>
        /// The list shows each entry's Name member, and the selected item is cast to dbParam in
        /// LoadUsers.
        /// </summary>
        private ComboBox cmbDb = new ComboBox() { Name = "cmbDb", DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name", Location = new Point(100, 15), Width = 220 };
        private ComboBox cmbUser = new ComboBox() { Name = "cmbUser", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(100, 45), Width = 220 };
        private TextBox txtSifre = new TextBox() { Name = "txtSifre", UseSystemPasswordChar = true, Location = new Point(100, 75), Width = 220 };
        private LinkLabel lnkYenile = new LinkLabel() { Name = "lnkYenile", Text = "Config Yenile", Location = new Point(20, 112), AutoSize = true };
        /// <summary>
        /// The button sets no DialogResult, so the dialog closes only when Giris sets OK after both
        /// checks pass.
        /// </summary>
        private Button btnGiris = new Button() { Name = "btnGiris", Text = "Giriş", Location = new Point(160, 107) };
        /// <summary>
        /// Cancel closes the dialog with Cancel, and Program.Main then returns without opening
        /// anything else.
        /// </summary>
        private Button btnIptal = new Button() { Name = "btnIptal", Text = "İptal", DialogResult = DialogResult.Cancel, Location = new Point(245, 107) };

        public FLogin()
        {
            Text = "Giriş";
            ClientSize = new Size(340, 145);
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(162)));
            Controls.Add(new Label() { Text = "Veritabanı", Location = new Point(20, 18), AutoSize = true });
            Controls.Add(new Label() { Text = "Kullanıcı", Location = new Point(20, 48), AutoSize = true });
            Controls.Add(new Label() { Text = "Şifre", Location = new Point(20, 78), AutoSize = true });
            Controls.AddRange(new Control[] { cmbDb, cmbUser, txtSifre, lnkYenile, btnGiris, btnIptal });
            AcceptButton = btnGiris;
            CancelButton = btnIptal;
            // Every change of database rebuilds the user list and replaces Program.DBI through
            // LoadUsers.
            cmbDb.SelectedIndexChanged += (s, e) => LoadUsers();
            btnGiris.Click += (s, e) => Giris();
            lnkYenile.LinkClicked += (s, e) => { ErpConfig.Instance().RefreshConfigFile(); LoadDatabases(); };
            // Selecting index 0 raises SelectedIndexChanged, so when the config lists any
            // database, Program.DBI and the user list are set before the dialog is shown.
            LoadDatabases();
        }

        /// <summary>
        /// Both lists are cleared first. When the config yields no connection string, nothing is
        /// selected, LoadUsers does not run, and Giris later warns that no user is chosen.
        /// </summary>
        private void LoadDatabases()
        {
            cmbDb.Items.Clear();
            cmbUser.Items.Clear();
            cmbDb.Items.AddRange(ErpConfig.Instance().ErpConnectionStrings().ToArray());
            if (cmbDb.Items.Count > 0) cmbDb.SelectedIndex = 0;
        }

        /// <summary>
        /// Program.DBI is replaced as soon as a database is picked, not at login, so the database
        /// used afterwards is the one last selected in the list.
        /// </summary>
        private void LoadUsers()
        {
            dbParam db = (dbParam)cmbDb.SelectedItem;
            Program.DBI = new DataBaseInfo(db.Name, db.ConnectionString);
            cmbUser.Items.Clear();
            cmbUser.Items.AddRange(Basic.GetErpUsers(Program.DBI).ToArray());
            cmbUser.SelectedIndex = 0;
        }

        private void Giris()
        {
            erpUser user = (erpUser)cmbUser.SelectedItem;
            // An entry with Id -1 counts as no selection and gets the same warning as an empty
            // choice.
            if (user == null || user.Id == -1)
            {
                MessageBox.Show("Kullanıcı Seçiniz", "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The typed text must equal the user's stored Password exactly. On a mismatch the
            // dialog stays open for another try.
            if (txtSifre.Text != user.Password)
            {
                MessageBox.Show("Şifre Hatalı!", "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            Basic.curUser = user;
            // Setting OK closes the modal dialog, which is the result Program.Main checks before
            // going on.
            DialogResult = DialogResult.OK;
        }
    }
}
