/*
 * Loads a stored FastReport layout by form and layout name, gives it the caller's data, then opens
 * the designer, previews, prints, exports it (PDF, Excel XML, MHT) or e-mails it according to the
 * requested action. Both View
 * overloads follow one path. A new Report is built, the shared ReportDesing instance reads the
 * layout, every table is registered as a data source, and ReportView dispatches on the action.
 * Before the report runs, its first database connection is renamed and pointed at the program's
 * current connection string. A layout with no stored data always goes to the designer, and the
 * user can save the result back.
 */
using FastReport.Preview;
using System;
using System.Collections.Generic;

using System.Data;
using System.Windows.Forms;

using FastReport;
using FastReport.Data;
using FastReport.Design;
using FastReport.Design.StandardDesigner;
using FastReport.Export.Image;
using FastReport.Export.RichText;
using FastReport.Export.Xml;
using FastReport.Export.Mht;
using FastReport.Export.Pdf;
using FastReport.Export.Email;


namespace AlriRa.App
{
    static class ReportManager
    {
        /// <summary>
        /// When set, previews are shown in this control rather than in FastReport's own preview
        /// window.
        /// </summary>
        public static FastReport.Preview.PreviewControl ReportPreview;
     
        /// <summary>
        /// Used only by direct printing; an empty string leaves the layout's own printer setting in
        /// effect.
        /// </summary>
        public static string printerName = String.Empty;

        /// <summary>
        /// Keeps the name only when Basic.PrinterCheck accepts it; otherwise it clears the name, so
        /// direct printing falls back to the layout's printer setting.
        /// </summary>
        static void setPrinterName(string PrinterName)
        {
            if (Basic.PrinterCheck(PrinterName))
                printerName = PrinterName;
            else
                printerName = string.Empty;
        }


        static void setPreviewKontrol(FastReport.Preview.PreviewControl previewControl)
        {
            ReportPreview = previewControl;
        }


        /// <summary>
        /// Each call works on a fresh Report, but the layout object is the shared singleton, so
        /// ReadDesing replaces whatever the previous call loaded.
        /// </summary>
        public static void View(string FormName, string DesingName, DataSet RDS, Aksiyon aksiyon)
        {
            FastReport.Report rp = new FastReport.Report();
            ReportDesing rd = App.ReportDesing.GetInstance();
            rd.ReadDesing(FormName, DesingName);

            DatasetToReport(RDS, ref rp);
            ReportView(FormName,DesingName, ref aksiyon, rp,rd);
        }
        /// <summary>
        /// Same flow as the DataSet overload, except that the kIcmal is first turned into a DataSet
        /// by Erp.Extensions.ToDataSet.
        /// </summary>
        public static void View(string FormName, string DesingName, kIcmal RDS, Aksiyon aksiyon)
        {
            FastReport.Report rp = new FastReport.Report();
            ReportDesing rd = App.ReportDesing.GetInstance();
            rd.ReadDesing(FormName, DesingName);

            DatasetToReport(RDS, ref rp);
            ReportView(FormName, DesingName, ref aksiyon, rp, rd);
        }

        static void ReportView(string FormName, string DesingName, ref Aksiyon aksiyon, FastReport.Report rp, ReportDesing rd)
        {

            // An empty layout, as ReadDesing leaves it when no row matched, overrides any
            // requested action and opens the designer, so printing or exporting never runs on an
            // empty report.
            if (rd.DizaynData == "")
                aksiyon = Aksiyon.Dizayn;

            if (aksiyon == Aksiyon.Dizayn)
            {
                ReportDesin(FormName, DesingName, rp, rd);
            }
            else
            {
                rp.LoadFromString(rd.DizaynData);
                // Must come after LoadFromString, because loading replaces the report dictionary
                // and its saved connection settings.
                FastReportRefreshConnection(rp);

                if (aksiyon == Aksiyon.Onizleme)
                {
                    if (ReportPreview!=null) rp.Preview = ReportPreview;
                    // Prepare builds the pages from the registered data, so each branch calls it
                    // before showing, printing or exporting.
                    rp.Prepare();
                    rp.Show();
                }
                else if (aksiyon == Aksiyon.Yazdir)
                {
                    rp.Prepare();
                    rp.Print();
                }
                else if (aksiyon == Aksiyon.YazdirDirek)
                {
                    // With the dialog suppressed, the printer comes from printerName when set, and
                    // otherwise from the layout's saved print settings.
                    if (printerName != string.Empty)
                        rp.PrintSettings.Printer = printerName;
                    rp.PrintSettings.ShowDialog = false;
                    rp.Prepare();
                    rp.Print();
                }
                else if (aksiyon == Aksiyon.ExportPDF)
                {
                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                    saveFileDialog.Filter = "PDF Dosyası|*.Pdf";
                    // Cancelling the dialog skips the export entirely, and the report is not
                    // prepared.
                    if (saveFileDialog.ShowDialog() == DialogResult.OK && saveFileDialog.FileName != "")
                    {
                        // The PDF subject is the layout name plus a fixed suffix; fonts are
                        // embedded and the file is compressed and printable.
                        PDFExport export = new PDFExport();
                        export.ShowProgress = true;
                        export.Subject = DesingName + " Çıktısı";
                        export.Title = "";
                        export.Compressed = true;
                        export.AllowPrint = true;
                        export.EmbeddingFonts = true;
                        rp.Prepare();
                        rp.Export(export, saveFileDialog.FileName);
                    }
                }
                else if (aksiyon == Aksiyon.ExportXLS || aksiyon == Aksiyon.ExportHTML)
                {
                    // Excel XML workbook or web archive (MHT), made only when the user confirms a
                    // file name, as the PDF export is.
                    bool xls = aksiyon == Aksiyon.ExportXLS;
                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                    saveFileDialog.Filter = xls ? "Excel XML Dosyası|*.xml" : "Web Arşivi|*.mht";
                    if (saveFileDialog.ShowDialog() == DialogResult.OK && saveFileDialog.FileName != "")
                    {
                        FastReport.Export.ExportBase export = xls ? new XMLExport() : new MHTExport();
                        export.ShowProgress = true;
                        rp.Prepare();
                        rp.Export(export, saveFileDialog.FileName);
                    }
                }
                else if (aksiyon == Aksiyon.EMailGonder)
                {
                    // The report goes as a PDF attachment; the export's own dialog asks for the
                    // recipient, subject and message, and the mail is sent only on its OK.
                    PDFExport pdf = new PDFExport();
                    pdf.Subject = DesingName + " Çıktısı";
                    EmailExport export = new EmailExport();
                    export.Export = pdf;
                    export.Subject = DesingName + " Çıktısı";
                    if (export.ShowDialog() == DialogResult.OK)
                    {
                        rp.Prepare();
                        export.SendEmail(rp);
                    }
                }
            }
        }

        static void FastReportRefreshConnection(FastReport.Report rp)
        {
            // A layout without connections gets a new MsSqlDataConnection. Otherwise only the
            // first connection is renamed and repointed, and any further ones keep their saved
            // settings.
            if (rp.Dictionary.Connections == null || rp.Dictionary.Connections.Count == 0)
            {
                MsSqlDataConnection f = new MsSqlDataConnection();
                f.Name = "Erp12"; // tanımlı sql bağlantı
                f.ConnectionString = Program.DBI.ConnectionString();
                rp.Dictionary.Connections.Add(f);
            }
            else
            {
                rp.Dictionary.Connections[0].Name = "Erp12";
                rp.Dictionary.Connections[0].ConnectionString = Program.DBI.ConnectionString();
            }
        }

        static void ReportDesin(string FormName, string DesingName, FastReport.Report rp, ReportDesing rd)
        {
            try
            {
                rp.LoadFromString(rd.DizaynData);
                FastReportRefreshConnection(rp);

                DesignerForm f = new DesignerForm();
                // AskSave is off, so closing the designer does not prompt; the single Yes/No
                // question below takes its place.
                f.Designer.AskSave = false;
                f.Designer.Report = rp;
                f.ShowDialog();
                f.Dispose();

                // The report is serialised after the designer closes whether or not anything
                // changed, so the save question appears on every close.
                string JSON = rp.SaveToStringBase64();
                if (JSON != "")
                {
                    if (MessageBox.Show("Değişiklikler Kaydedilsinmi?", "KAYIT", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        // The shared instance is updated before Save, so Save inserts or updates
                        // depending on the Id that ReadDesing left.
                        rd.DizaynData = JSON;
                        rd.Save(FormName, DesingName);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any load, designer or save failure is only shown to the user and is not
                // rethrown.
                MessageBox.Show(ex.Message);
            }
        }

        static void DatasetToReport(DataSet RDS,ref FastReport.Report rp)
        {
            if (RDS != null && RDS.Tables.Count > 0)
            {
                // Y counts only unnamed tables, so tables named A, empty and empty register as A,
                // Veri_0 and Veri_1; the layout refers to its data sources by these names.
                int Y = 0;
                foreach (DataTable d in RDS.Tables)
                {
                    string TabloAD = d.TableName;
                    if(TabloAD=="")
                    {
                        TabloAD = "Veri_" + Y.ToString();
                        Y++;
                    }

                    rp.RegisterData(d, TabloAD);
                }
            }
        }

        static void DatasetToReport(kIcmal ki, ref FastReport.Report rp)
        {
            DataSet RDS = Erp.Extensions.ToDataSet<kIcmal>(ki);
            if (RDS != null && RDS.Tables.Count > 0)
            {
                int Y = 0;
                foreach (DataTable d in RDS.Tables)
                {
                    string TabloAD = d.TableName;
                    if (TabloAD == "")
                    {
                        TabloAD = "Veri_" + Y.ToString();
                        Y++;
                    }

                    rp.RegisterData(d, TabloAD);
                }
            }
        }

        //Rapor Nesneleri için Menü Hazırlama
        public static void reportObjectAddTools(ref ToolStripMenuItem OBJ)
        {
           
            // Adds one menu entry for each Aksiyon value, including EMailGonder, with the enum
            // name as its text and name; no click handler is attached here.
            foreach (Aksiyon val in Enum.GetValues(typeof(Aksiyon)))
            {
                if (!OBJ.DropDownItems.ContainsKey(val.ToString()))
                {
                    System.Windows.Forms.ToolStripMenuItem tlsItem = new System.Windows.Forms.ToolStripMenuItem(val.ToString());
                    tlsItem.Text = val.ToString();
                    tlsItem.Name = val.ToString();
                    OBJ.DropDownItems.Add(tlsItem);
                }

            }

        }

        /// <summary>
        /// Values run from 0 to 6 in declaration order, and EMailGonder is fixed at 10.
        /// </summary>
        public enum Aksiyon
        {
            Dizayn,
            Onizleme,
            Yazdir,
            YazdirDirek,
            ExportPDF,
            ExportXLS,
            ExportHTML,
            EMailGonder = 10
        }
    }
}
