// Stand-in for the ComponentOne C1Preview library (C1.Win.C1Preview), which no registry serves here:
// the preview form and control hand on to the framework's PrintPreviewControl, with only the members
// the project sets.
using System;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace C1.Win.C1Preview
{
    public class ExporterOptions
    {
    }

    public class ExportOptions
    {
        private ExporterOptions[] content = new ExporterOptions[0];

        public ExporterOptions[] Content { get { return content; } set { content = value; } }
    }

    public class PreviewPane : PrintPreviewControl, ISupportInitialize
    {
        private ExportOptions exportOptions = new ExportOptions();
        private bool integrateExternalTools = false;

        public ExportOptions ExportOptions { get { return exportOptions; } }
        public bool IntegrateExternalTools { get { return integrateExternalTools; } set { integrateExternalTools = value; } }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>
    /// A preview pane under a tool strip that prints the document and turns its pages.
    /// </summary>
    public class C1PrintPreviewControl : Panel
    {
        private PreviewPane previewPane = new PreviewPane();

        public C1PrintPreviewControl()
        {
            ToolStrip pasek = new ToolStrip();
            pasek.Items.Add("Drukuj", null, delegate { Drukuj(); });
            pasek.Items.Add("<", null, delegate { previewPane.StartPage = Math.Max(0, previewPane.StartPage - 1); });
            pasek.Items.Add(">", null, delegate { previewPane.StartPage++; });
            previewPane.Dock = DockStyle.Fill;
            Controls.Add(previewPane);
            Controls.Add(pasek);
        }

        public PreviewPane PreviewPane { get { return previewPane; } }

        public PrintDocument Document
        {
            get { return previewPane.Document; }
            set { previewPane.Document = value; }
        }

        private void Drukuj()
        {
            using (PrintDialog okno = new PrintDialog())
            {
                okno.Document = Document;
                if (okno.ShowDialog(this) == DialogResult.OK)
                {
                    // Mono's preview leaves its own controller on the document: the printer's is set back.
                    Document.PrintController = new StandardPrintController();
                    Document.Print();
                }
            }
        }
    }

    /// <summary>
    /// A window around the preview control, whose Drukuj prints (Mono's PrintPreviewDialog does not).
    /// </summary>
    public class C1PrintPreviewForm : Form
    {
        private C1PrintPreviewControl podglad = new C1PrintPreviewControl();

        public C1PrintPreviewForm()
        {
            Size = new System.Drawing.Size(800, 600);
            podglad.Dock = DockStyle.Fill;
            Controls.Add(podglad);
        }

        public PrintDocument Document
        {
            get { return podglad.Document; }
            set { podglad.Document = value; }
        }
    }
}
