using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace AlriRa.Tests
{
    /// <summary>
    /// The program's start after a good login (Program.Main) on a test database, and the hands of
    /// a user: the main window, its controls, a double click, and the modal windows that a job
    /// opens (message boxes are answered, other dialogs closed).
    /// </summary>
    public static class Session
    {
        public static void Login(DataBaseInfo db, long userId)
        {
            Program.DBI = db;
            Basic.ClearList.Clear();
            Basic.curUser = Basic.GetErpUsers(db).Single(u => u.Id == userId);
            FKasaIcmal.SifreTumLokasyonlardaKullanilirGetir();
            AppSetup.instance = null;
            AppSetup.GetInstance();
            Basic.ReadParameter();
        }

        public static string IniPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AlriRaAyar.ini");

        /// <summary>The main window, shown without the start-up update, listing one day.</summary>
        public static FKasaIcmal Main(DateTime day, bool kapandi = false)
        {
            File.WriteAllText(IniPath, "AcilistaVeritabaniGuncellensin=0\r\n");
            var f = new FKasaIcmal();
            f.Show();
            Find<DateTimePicker>(f, "Dt1").Value = day;
            Find<DateTimePicker>(f, "Dt2").Value = day;
            Find<CheckBox>(f, "chkKapanma").Checked = kapandi;
            Find<Button>(f, "btListele").PerformClick();
            return f;
        }

        public static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).First(c => c is T);

        public static T Field<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        public static void DoubleClick(DataGridView grd, int row)
        {
            grd.CurrentCell = grd.Rows[row].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grd, new object[] { new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0) });
        }

        /// <summary>Opens a listed Z with a double click on its row; returns its tab's form.</summary>
        public static FKasaHesap OpenZ(FKasaIcmal main, int zNo)
        {
            var grid = Find<DataGridView>(main, "GRDList");
            DoubleClick(grid, grid.Rows.Cast<DataGridViewRow>().First(r => r.Cells["ZNO"].Value.Equals(zNo)).Index);
            return (FKasaHesap)Find<TabControl>(main, "tabC").SelectedTab.Controls[0];
        }

        /// <summary>Types a value into a grid cell as a user does, and lets the form react.</summary>
        public static void Type(DataGridView grd, int row, string column, string text)
        {
            grd.CurrentCell = grd.Rows[row].Cells[column];
            grd.BeginEdit(true);
            grd.EditingControl.Text = text;
            grd.EndEdit();
            Application.DoEvents();
        }

        /// <summary>
        /// Runs action while a timer answers every message box that it opens with answer and
        /// hands every other new window to fill, or closes it; returns the texts of the message
        /// boxes.
        /// </summary>
        public static string[] Modal(Action action, DialogResult answer = DialogResult.OK, Action<Form> fill = null)
        {
            var texts = new List<string>();
            var before = Application.OpenForms.Cast<Form>().ToList();
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Except(before).ToArray())
                    {
                        if (!f.Visible) continue;
                        if (!f.GetType().Name.Contains("MessageBox")) { if (fill != null) fill(f); else f.Close(); continue; }
                        texts.Add(Field<string>(f, "msgbox_text"));
                        var button = Field<Button[]>(f, "buttons").FirstOrDefault(b => b != null && (b.DialogResult == answer || b.Text.Replace("&", "") == answer.ToString()));
                        if (button != null) button.PerformClick(); else f.Close();
                    }
                };
                timer.Start();
                action();
                timer.Stop();
            }
            return texts.ToArray();
        }

        /// <summary>Answers Mono's file dialog with a path, as a user types it and presses Save.</summary>
        public static void SaveAs(Form dialog, string path)
        {
            var owner = (FileDialog)dialog.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
            T Part<T>(string name) => (T)typeof(FileDialog).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
            Part<ComboBox>("fileNameComboBox").Text = path;
            Part<Button>("openSaveButton").PerformClick();
        }
    }
}
