/*
 * Stand-in for FastReport's preview control and designer window: the preview shows the prepared
 * text pages, the designer edits the layout text of its report.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FastReport.Preview
{
    public class PreviewControl : UserControl
    {
        internal TextBox Text1 = new TextBox() { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9) };

        public PreviewControl()
        {
            Controls.Add(Text1);
        }

        internal void ShowPages(List<string> pages)
        {
            Text1.Text = string.Join(Environment.NewLine + new string('-', 80) + Environment.NewLine, pages);
        }
    }
}

namespace FastReport.Design
{
    public class Designer
    {
        public Report Report { get; set; }
        public bool AskSave { get; set; } = true;
    }
}

namespace FastReport.Design.StandardDesigner
{
    public class DesignerForm : Form
    {
        private readonly TextBox txtLayout = new TextBox() { Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9) };

        public Design.Designer Designer { get; } = new Design.Designer();

        public DesignerForm()
        {
            Text = "Dizayn";
            Width = 800;
            Height = 600;
            Controls.Add(txtLayout);
            Button close = new Button() { Text = "Tamam", Dock = DockStyle.Bottom };
            close.Click += (s, e) => Close();
            Controls.Add(close);
            // Unlike the FastReport designer, which edits a visual report, this form edits the
            // layout as plain text and writes it back to the report on closing, with no save
            // prompt.
            Load += (s, e) => txtLayout.Text = Designer.Report?.LayoutOrDefault().Replace("\r", "").Replace("\n", Environment.NewLine);
            FormClosing += (s, e) => { if (Designer.Report != null) Designer.Report.Layout = txtLayout.Text; };
        }
    }
}
