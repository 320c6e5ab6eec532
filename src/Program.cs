/*
 * The start: a login against one of the ERP's databases, then the database check, the parameters
 * and the main window. DL and DBI are the data layer and the chosen database that every screen uses.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace AlriRa
{
    static class Program
    {
        public static DataLayer DL = new DataLayer();
        public static DataBaseInfo DBI;

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            using (FLogin login = new FLogin())
            {
                if (login.ShowDialog() != DialogResult.OK) return;
            }
            FKasaIcmal.SifreTumLokasyonlardaKullanilirGetir();
            AppSetup.GetInstance();
            Basic.ReadParameter();
            Application.Run(new FKasaIcmal());
        }

        /// <summary>
        /// The first control under parent, at any depth, whose type is named typeName and whose
        /// Name is name; null when there is none.
        /// </summary>
        public static Control GetObject(Control parent, string typeName, string name)
        {
            return parent.Controls.Find(name, true).FirstOrDefault(c => c.GetType().Name == typeName);
        }
    }
}
