/*
 * Stand-in for the FastReport library (not served here): a report is a plain text layout. Each
 * layout line is printed as it is, except a line "[Name]", which prints the registered table of
 * that name; a new layout lists every registered table. Prepare lays the result out as text pages
 * that Show, Print and the exports use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using FastReport.Export;
using FastReport.Preview;

namespace FastReport
{
    public class Report
    {
        const int LinesPerPage = 60;
        internal string Layout = "";
        internal readonly Dictionary<string, DataTable> DataSources = new Dictionary<string, DataTable>();
        internal List<string> Pages = new List<string>();

        public Data.Dictionary Dictionary { get; set; } = new Data.Dictionary();
        public PrintSettings PrintSettings { get; } = new PrintSettings();
        public PreviewControl Preview { get; set; }

        public void RegisterData(DataTable data, string name)
        {
            DataSources[name] = data;
        }

        /// <summary>
        /// Takes a layout as SaveToStringBase64 gives it, or as plain text; loading starts a new
        /// dictionary, as a stored layout carries its own connections.
        /// </summary>
        public void LoadFromString(string layout)
        {
            Layout = layout ?? "";
            try { Layout = Encoding.UTF8.GetString(Convert.FromBase64String(Layout)); }
            catch (FormatException) { }
            Dictionary = new Data.Dictionary();
        }

        public string SaveToStringBase64()
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(LayoutOrDefault()));
        }

        internal string LayoutOrDefault()
        {
            return Layout != "" ? Layout : string.Join(Environment.NewLine, DataSources.Keys.Select(k => "[" + k + "]"));
        }

        public bool Prepare()
        {
            List<string> lines = new List<string>();
            foreach (string line in LayoutOrDefault().Replace("\r", "").Split('\n'))
            {
                string name = line.Trim();
                if (name.StartsWith("[") && name.EndsWith("]") && DataSources.TryGetValue(name.Substring(1, name.Length - 2), out DataTable dt))
                {
                    lines.Add(dt.TableName);
                    lines.Add(string.Join(" | ", dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
                    foreach (DataRow row in dt.Rows)
                        lines.Add(string.Join(" | ", row.ItemArray.Select(v => Convert.ToString(v))));
                    lines.Add("");
                }
                else lines.Add(line);
            }
            Pages = new List<string>();
            for (int i = 0; i < lines.Count; i += LinesPerPage)
                Pages.Add(string.Join(Environment.NewLine, lines.Skip(i).Take(LinesPerPage)));
            return true;
        }

        /// <summary>
        /// Shows the pages in the Preview control when one is set, else in a window of their own.
        /// </summary>
        public void Show()
        {
            if (Preview != null)
            {
                Preview.ShowPages(Pages);
                return;
            }
            Form f = new Form() { Text = "Önizleme", Width = 900, Height = 700 };
            PreviewControl pc = new PreviewControl() { Dock = DockStyle.Fill };
            f.Controls.Add(pc);
            pc.ShowPages(Pages);
            f.Show();
        }

        /// <summary>
        /// Prints the pages on the printer of PrintSettings, or the default one. Where no such
        /// printer is installed, the pages go to a text file in the temp folder, and a message says
        /// where.
        /// </summary>
        public void Print()
        {
            PrintDocument doc = new PrintDocument();
            if (!string.IsNullOrEmpty(PrintSettings.Printer)) doc.PrinterSettings.PrinterName = PrintSettings.Printer;
            if (PrinterSettings.InstalledPrinters.Count == 0 || !doc.PrinterSettings.IsValid)
            {
                string file = Path.Combine(Path.GetTempPath(), "FastReport_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".txt");
                File.WriteAllText(file, string.Join(Environment.NewLine + "\f" + Environment.NewLine, Pages), Encoding.UTF8);
                MessageBox.Show("Yazıcı bulunamadı, sayfalar dosyaya yazıldı: " + file);
                return;
            }
            int page = 0;
            doc.PrintPage += (s, e) =>
            {
                using (Font font = new Font(FontFamily.GenericMonospace, 9))
                    e.Graphics.DrawString(Pages[page], font, Brushes.Black, e.MarginBounds.Location);
                page++;
                e.HasMorePages = page < Pages.Count;
            };
            if (Pages.Count > 0) doc.Print();
        }

        public void Export(ExportBase export, string fileName)
        {
            using (FileStream fs = File.Create(fileName))
                export.Export(this, fs);
        }
    }

    public class PrintSettings
    {
        public string Printer { get; set; } = "";
        public bool ShowDialog { get; set; } = true;
    }
}
