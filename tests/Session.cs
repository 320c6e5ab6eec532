using System;
using System.Linq;
using System.Windows.Forms;

namespace AlriRa.Tests
{
    /// <summary>
    /// The program's start after a good login (Program.Main), on a test database: the user, the
    /// database check and the parameters. Also closes the modal message boxes that a job shows.
    /// </summary>
    public static class Session
    {
        public static void Login(DataBaseInfo db, long userId)
        {
            Program.DBI = db;
            Basic.kurlar.Clear(); Basic.lokasyonlar.Clear(); Basic.pcler.Clear();
            Basic.personeller.Clear(); Basic.kasalar.Clear(); Basic.projeler.Clear(); Basic.ClearList.Clear();
            Basic.curUser = Basic.GetErpUsers(db).Single(u => u.Id == userId);
            FKasaIcmal.SifreTumLokasyonlardaKullanilirGetir();
            AppSetup.instance = null;
            AppSetup.GetInstance();
            Basic.ReadParameter();
        }

        /// <summary>
        /// Runs action while a timer closes every message box that it opens; returns their texts.
        /// </summary>
        public static string[] ClosingMessages(Action action)
        {
            var texts = new System.Collections.Generic.List<string>();
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                        if (f.GetType().Name.Contains("MessageBox"))
                        {
                            texts.Add(MessageText(f));
                            f.Close();
                        }
                };
                timer.Start();
                action();
                timer.Stop();
            }
            return texts.ToArray();
        }

        static string MessageText(Form f)
        {
            var field = f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            return field?.GetValue(f) as string ?? "";
        }
    }
}
