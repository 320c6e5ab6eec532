/*
 * Stand-in for FastReport's exports of the prepared text pages: PDFExport writes a plain PDF with
 * one of the standard fonts, XMLExport an Excel XML spreadsheet, MHTExport a web archive, and
 * EmailExport sends an export as a mail attachment. The other namespaces are only there for the
 * files that import them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace FastReport.Export
{
    /// <summary>
    /// ShowProgress is only stored and nothing here reads it, whereas FastReport shows a progress
    /// window while exporting.
    /// </summary>
    public abstract class ExportBase
    {
        public bool ShowProgress { get; set; }
        internal abstract string Extension { get; }
        internal abstract void Export(Report report, Stream stream);
    }
}

namespace FastReport.Export.Pdf
{
    public class PDFExport : ExportBase
    {
        public string Subject { get; set; } = "";
        public string Title { get; set; } = "";
        /// <summary>
        /// Compressed, AllowPrint and EmbeddingFonts are never read: the streams stay uncompressed,
        /// no permissions are set and no font is embedded. FastReport's PDFExport applies all
        /// three.
        /// </summary>
        public bool Compressed { get; set; }
        public bool AllowPrint { get; set; } = true;
        public bool EmbeddingFonts { get; set; }

        internal override string Extension => ".pdf";

        /// <summary>
        /// Each report page becomes one PDF page of text lines in Courier, with no layout or
        /// graphics, unlike FastReport, which draws the prepared page objects. Characters outside
        /// Latin-1 that are not among the mapped Turkish letters come out as '?'.
        /// </summary>
        internal override void Export(Report report, Stream stream)
        {
            List<string> objects = new List<string>();
            List<string> pages = report.Pages.Count > 0 ? report.Pages : new List<string> { "" };
            int firstPage = 5;
            StringBuilder kids = new StringBuilder();
            for (int i = 0; i < pages.Count; i++) kids.Append(firstPage + i * 2).Append(" 0 R ");
            objects.Add("<< /Type /Catalog /Pages 2 0 R >>");
            objects.Add("<< /Type /Pages /Kids [" + kids + "] /Count " + pages.Count + " >>");
            objects.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Courier /Encoding /WinAnsiEncoding >>");
            objects.Add("<< /Title (" + Escape(Title) + ") /Subject (" + Escape(Subject) + ") /Producer (FastReport stand-in) >>");
            foreach (string page in pages)
            {
                StringBuilder content = new StringBuilder("BT /F1 9 Tf 11 TL 40 800 Td\n");
                foreach (string line in page.Replace("\r", "").Split('\n'))
                    content.Append("(").Append(Escape(line)).Append(") Tj T*\n");
                content.Append("ET");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (objects.Count + 2) + " 0 R >>");
                objects.Add("<< /Length " + Latin1(content.ToString()).Length + " >>\nstream\n" + content + "\nendstream");
            }
            using (MemoryStream ms = new MemoryStream())
            {
                List<long> offsets = new List<long>();
                Write(ms, "%PDF-1.4\n");
                for (int i = 0; i < objects.Count; i++)
                {
                    offsets.Add(ms.Position);
                    Write(ms, (i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
                }
                long xref = ms.Position;
                StringBuilder sb = new StringBuilder("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
                foreach (long o in offsets) sb.Append(o.ToString("0000000000")).Append(" 00000 n \n");
                sb.Append("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R /Info 4 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
                Write(ms, sb.ToString());
                ms.WriteTo(stream);
            }
        }

        static void Write(Stream s, string text)
        {
            byte[] b = Latin1(text);
            s.Write(b, 0, b.Length);
        }

        /// <summary>
        /// One byte a character: Latin-1 as it is, the Turkish letters outside it as their plain
        /// forms, anything else as '?'.
        /// </summary>
        static byte[] Latin1(string text)
        {
            const string from = "şŞğĞıİ", to = "sSgGiI";
            byte[] b = new byte[text.Length];
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                int k = from.IndexOf(c);
                b[i] = c < 256 ? (byte)c : k >= 0 ? (byte)to[k] : (byte)'?';
            }
            return b;
        }

        static string Escape(string text)
        {
            return (text ?? "").Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
        }
    }
}

namespace FastReport.Utils { public static class Config { } }
namespace FastReport.Export.Image { public class ImageExport { } }
namespace FastReport.Export.RichText { public class RTFExport { } }

namespace FastReport.Export.Xml
{
    /// <summary>
    /// An Excel XML (2003) workbook of one worksheet: a row per page line, a cell per column of a
    /// table's line.
    /// </summary>
    public class XMLExport : ExportBase
    {
        internal override string Extension => ".xml";

        /// <summary>
        /// Every cell is written with type String, and columns come only from splitting a line at "
        /// | ". FastReport's XMLExport builds cells from the report objects' positions.
        /// </summary>
        internal override void Export(Report report, Stream stream)
        {
            const string ss = "urn:schemas-microsoft-com:office:spreadsheet";
            using (XmlWriter w = XmlWriter.Create(stream, new XmlWriterSettings() { Indent = true, Encoding = new UTF8Encoding(false) }))
            {
                w.WriteStartDocument();
                w.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
                w.WriteStartElement("Workbook", ss);
                w.WriteAttributeString("xmlns", "ss", null, ss);
                w.WriteStartElement("Worksheet", ss);
                w.WriteAttributeString("Name", ss, "Rapor");
                w.WriteStartElement("Table", ss);
                foreach (string line in report.Pages.SelectMany(p => p.Replace("\r", "").Split('\n')))
                {
                    w.WriteStartElement("Row", ss);
                    foreach (string cell in line.Split(new[] { " | " }, StringSplitOptions.None))
                    {
                        w.WriteStartElement("Cell", ss);
                        w.WriteStartElement("Data", ss);
                        w.WriteAttributeString("Type", ss, "String");
                        w.WriteString(cell);
                        w.WriteEndElement();
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                }
                w.WriteEndDocument();
            }
        }
    }
}

namespace FastReport.Export.Mht
{
    /// <summary>
    /// A MIME web archive with one HTML part that holds the pages as preformatted text.
    /// </summary>
    public class MHTExport : ExportBase
    {
        internal override string Extension => ".mht";

        internal override void Export(Report report, Stream stream)
        {
            string boundary = "----=_Part_" + Guid.NewGuid().ToString("N");
            StringBuilder sb = new StringBuilder();
            sb.Append("MIME-Version: 1.0\r\nContent-Type: multipart/related; boundary=\"" + boundary + "\"; type=\"text/html\"\r\n\r\n");
            sb.Append("--" + boundary + "\r\nContent-Type: text/html; charset=\"utf-8\"\r\nContent-Transfer-Encoding: 8bit\r\nContent-Location: file:///rapor.html\r\n\r\n");
            sb.Append("<html><head><meta charset=\"utf-8\"></head><body>\r\n");
            foreach (string page in report.Pages)
                sb.Append("<pre>" + WebUtility.HtmlEncode(page) + "</pre><hr>\r\n");
            sb.Append("</body></html>\r\n--" + boundary + "--\r\n");
            byte[] b = Encoding.UTF8.GetBytes(sb.ToString());
            stream.Write(b, 0, b.Length);
        }
    }
}

namespace FastReport.Export.Email
{
    /// <summary>
    /// Sends reports as attachments in the format of Export. Its dialog asks for the recipient,
    /// subject and message. The mail goes through System.Net.Mail to the SMTP server of the
    /// program's config (system.net/mailSettings); where none is set, it is written as an .eml
    /// file to a folder in the temp folder, and a message says where.
    /// </summary>
    public class EmailExport
    {
        public string Address { get; set; } = "";
        public string Subject { get; set; } = "";
        public string MessageBody { get; set; } = "";
        public ExportBase Export { get; set; }

        public DialogResult ShowDialog()
        {
            using (Form f = new Form() { Text = "E-posta Gönder", Width = 420, Height = 300, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false })
            {
                TextBox address = Field(f, "Address", "Alıcı", Address, 15);
                TextBox subject = Field(f, "Subject", "Konu", Subject, 45);
                TextBox body = Field(f, "MessageBody", "Mesaj", MessageBody, 75);
                body.Multiline = true;
                body.Height = 110;
                Button ok = new Button() { Text = "Gönder", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(220, 200) };
                Button cancel = new Button() { Text = "İptal", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(305, 200) };
                f.Controls.Add(ok);
                f.Controls.Add(cancel);
                f.AcceptButton = ok;
                f.CancelButton = cancel;
                // OK does not close the dialog while the recipient is not a valid address.
                f.FormClosing += (s, e) =>
                {
                    if (f.DialogResult != DialogResult.OK) return;
                    try { new MailAddress(address.Text); }
                    catch (Exception) { MessageBox.Show("Geçerli bir alıcı adresi giriniz."); e.Cancel = true; }
                };
                DialogResult result = f.ShowDialog();
                if (result == DialogResult.OK)
                {
                    Address = address.Text;
                    Subject = subject.Text;
                    MessageBody = body.Text;
                }
                return result;
            }
        }

        static TextBox Field(Form f, string name, string label, string text, int top)
        {
            f.Controls.Add(new Label() { Text = label, Location = new System.Drawing.Point(15, top + 3), AutoSize = true });
            TextBox txt = new TextBox() { Name = name, Text = text, Location = new System.Drawing.Point(80, top), Width = 300 };
            f.Controls.Add(txt);
            return txt;
        }

        public void SendEmail(params Report[] reports)
        {
            using (SmtpClient client = new SmtpClient())
            using (MailMessage message = new MailMessage())
            {
                if (message.From == null) message.From = new MailAddress(Environment.UserName + "@" + Environment.MachineName);
                message.To.Add(Address);
                message.Subject = Subject;
                message.SubjectEncoding = Encoding.UTF8;
                message.Body = MessageBody;
                message.BodyEncoding = new UTF8Encoding(false);
                foreach (Report report in reports)
                {
                    MemoryStream ms = new MemoryStream();
                    Export.Export(report, ms);
                    ms.Position = 0;
                    message.Attachments.Add(new Attachment(ms, "Rapor" + Export.Extension));
                }
                string folder = null;
                if (string.IsNullOrEmpty(client.Host))
                {
                    folder = Path.Combine(Path.GetTempPath(), "FastReport_Mail");
                    Directory.CreateDirectory(folder);
                    client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                    client.PickupDirectoryLocation = folder;
                }
                client.Send(message);
                if (folder != null) MessageBox.Show("E-posta sunucusu tanımlı değil, ileti dosyaya yazıldı: " + folder);
            }
        }
    }
}
