/*
 * Runs the login dialog on a copy of the test connection config, placed where FLogin reads it. It
 * checks that a user must be chosen, that a wrong password keeps the dialog open, and that the
 * right one returns OK, sets the current user and points Program.DBI at the chosen database. The
 * finally block removes the copied config.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace AlriRa.Tests
{
    /// <summary>The login dialog on the stand-in's config.</summary>
    public class LoginTests
    {
        [Fact]
        public void Login_NeedsAUserAndTheirPassword()
        {
            string config = Path.Combine(Application.StartupPath, "erp12.exe.config");
            // Overwrites any config left behind, so the dialog reads only this copy.
            File.Copy(Path.Combine(Application.StartupPath, "standin.config"), config, true);
            try
            {
                using (var login = new FLogin())
                {
                    login.Show();
                    var users = Session.Find<ComboBox>(login, "cmbUser");
                    var giris = Session.Find<Button>(login, "btnGiris");
                    Assert.Equal("Erp12 Örnek", ((dbParam)Session.Find<ComboBox>(login, "cmbDb").SelectedItem).Name);
                    // The list holds the placeholder plus the two active users.
                    Assert.Equal(3, users.Items.Count);
                    Assert.Equal(new[] { "Kullanıcı Seçiniz" }, Session.Modal(() => giris.PerformClick()));
                    users.SelectedIndex = users.FindStringExact("Ayşe Yılmaz");
                    Session.Find<TextBox>(login, "txtSifre").Text = "5678";
                    Assert.Equal(new[] { "Şifre Hatalı!" }, Session.Modal(() => giris.PerformClick()));
                    // A wrong password leaves DialogResult as None, so the dialog stays open.
                    Assert.Equal(DialogResult.None, login.DialogResult);
                    Session.Find<TextBox>(login, "txtSifre").Text = "1234";
                    giris.PerformClick();
                    Assert.Equal(DialogResult.OK, login.DialogResult);
                    Assert.Equal(1, Basic.curUser.Id);
                    // The chosen entry's catalog becomes the program-wide database.
                    Assert.Equal("ERP12", Program.DBI.DatabaseCatalog());
                }
            }
            finally
            {
                File.Delete(config);
            }
        }
    }
}
