/*
 * Stand-in for FastReport's exports: PDFExport writes the prepared text pages as a plain PDF with
 * one of the standard fonts. The other namespaces are only there for the files that import them.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace FastReport.Export
{
    public abstract class ExportBase
    {
        public bool ShowProgress { get; set; }
        internal abstract void Export(Report report, string fileName);
    }
}

namespace FastReport.Export.Pdf
{
    public class PDFExport : ExportBase
    {
        public string Subject { get; set; } = "";
        public string Title { get; set; } = "";
        public bool Compressed { get; set; }
        public bool AllowPrint { get; set; } = true;
        public bool EmbeddingFonts { get; set; }

        internal override void Export(Report report, string fileName)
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
                File.WriteAllBytes(fileName, ms.ToArray());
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
namespace FastReport.Export.Xml { public class XMLExport { } }
namespace FastReport.Export.Mht { public class MHTExport { } }
