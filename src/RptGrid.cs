/*
 * Builds and prints a column report for a grid on top of a C1Report definition loaded from the
 * form's resources. The definition holds template fields for a header cell, a detail cell, a
 * filter cell, a sum cell and their separator lines. DolaczPole is called once per column, left to
 * right, and clones those templates into new fields placed side by side, with widths proportional
 * to the grid's column widths. DaneOFiltrze decides whether the filter caption and filter
 * subreport row appear. DrukujRaport or PodgladRaportu then hide the templates, bind the
 * BindingSource, print or preview, and make the templates visible again.
 */
namespace Infra.Formy
{
    using System;
    using C1.Win.C1FlexGrid;
    using System.Windows.Forms;
    using C1.Win.C1Report;
    using System.Data;
    using Infra.Konwersje;
    using System.Drawing;
    using System.Drawing.Printing;

    internal class RptGrid : Form
    {
        /// <summary>
        /// Page width used for landscape layouts, in the same units as the report's Layout.Width;
        /// portrait keeps the width stored in the loaded definition.
        /// </summary>
        private const double SzerokoscRaportuLandscape = 13953.0;
        /// <summary>
        /// DajFormat maps the .NET short-date pattern in the next constant to this C1Report format
        /// name.
        /// </summary>
        private const string FormatKrotkiejDatyC1Report = "Short Date";
        private const string FormatKrotkiejDatyNET = "d";
        
        /// <summary>
        /// Left edge for the next column's fields; -1 means no column has been added yet, so
        /// WyznaczPozycjeLeft falls back to the header template's Left.
        /// </summary>
        private double ostatniaWartoscLeft = -1;
        
         private C1Report rptGridRep;
        private C1.Win.C1Preview.C1PrintPreviewControl pprPreview;

        private DaneOFiltrze daneFiltra = null;

        /// <summary>
        /// Counter appended to every cloned field's name and incremented on each use, so names stay
        /// distinct even when several fields come from the same column name or the same template.
        /// </summary>
        private int numerPola = 0;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The designer setup must run first, because InicjalizujFiltr reads and resizes fields of
        /// the definition it loads.
        /// </summary>
        public RptGrid(DaneOFiltrze daneFiltra)
        {
            InitializeComponent();
            this.daneFiltra = daneFiltra;
            InicjalizujFiltr();
        }

        /// <summary>
        /// The chained constructor has already loaded the definition and applied the filter state.
        /// A landscape page then widens every full-width field to the new page width, so titles,
        /// lines and subreports span the whole page.
        /// </summary>
        public RptGrid(DaneOFiltrze daneFiltra, OrientationEnum orientacja): this(daneFiltra)
        {
            rptGridRep.Layout.Orientation = orientacja;
            if (orientacja == OrientationEnum.Landscape)
            {
                rptGridRep.Layout.Width = SzerokoscRaportuLandscape;
                
                PoleTytul.Width = SzerokoscRaportuLandscape;
                PolePodtytul.Width = SzerokoscRaportuLandscape;
                PoleLiniaNaglowekGora.Width = SzerokoscRaportuLandscape;
                PoleLiniaNaglowekDol.Width = SzerokoscRaportuLandscape;
                PoleLiniaDetaleDol.Width = SzerokoscRaportuLandscape;
                PoleStronicowanie.Width = SzerokoscRaportuLandscape;
                PoleFiltrStopkaRaportu.Width = SzerokoscRaportuLandscape;
                PolePodraportWierszFiltra.Width = SzerokoscRaportuLandscape;
                PoleLiniaFiltrDol.Width = SzerokoscRaportuLandscape;
                PoleLegenda.Width = SzerokoscRaportuLandscape;
                
                PolePodraportSuma.Width = SzerokoscRaportuLandscape;
                PoleLiniaSumaDol.Width = SzerokoscRaportuLandscape;
                PoleLiniaSumaWstepDol.Width = SzerokoscRaportuLandscape;
                // This vertical line gets a new Left rather than a Width, which moves the sum
                // row's right border to the landscape page edge.
                PoleLiniaSumaSkrajPrawo.Left = SzerokoscRaportuLandscape;
                PoleSumaWstep.Width = SzerokoscRaportuLandscape;
                
                PoleNazwaFirmy.Width = SzerokoscRaportuLandscape;
            }
        }

        /// <summary>
        /// Each Pole property looks a field up by name, either in the main report or in the filter
        /// or sum subreport. The Wzor ones are templates that DolaczPole clones for every column.
        /// </summary>
        private Field PoleWzorNaglowek
        {
            get
            {
                return rptGridRep.Fields["lblWzorNaglowekKolumna"];
            }
        }

        private Field PoleWzorDetale
        {
            get
            {
                return rptGridRep.Fields["txtWzorWartoscKolumna"];
            }
        }

        private Field PoleWzorLiniaNaglowek
        {
            get
            {
                return rptGridRep.Fields["lnNaglowek"];
            }
        }

        private Field PoleWzorLiniaDetale
        {
            get
            {
                return rptGridRep.Fields["lnDetale"];
            }
        }
        
        private Field PoleTytul
        {
            get
            {
                return rptGridRep.Fields["lblTytul"] ;
            }
        }
        
        private Field PolePodtytul
        {
            get
            {
                return rptGridRep.Fields["lblPodtytul"] ;
            }
        }
        
        private Field PoleNazwaFirmy
        {
            get
            {
                return rptGridRep.Fields["lblNazwaFirmy"] ;
            }
        }

        private Field PoleLegenda
        {
            get
            {
                return rptGridRep.Fields["lblLegenda"] ;
            }
        }

        private Field PoleLiniaNaglowekGora
        {
            get
            {
                return rptGridRep.Fields["lnNaglowekGora"] ;
            }
        }

        private Field PoleLiniaNaglowekDol
        {
            get
            {
                return rptGridRep.Fields["lnNaglowekDol"] ;
            }
        }

        private Field PoleLiniaDetaleDol
        {
            get
            {
                return rptGridRep.Fields["lnDetaleDol"] ;
            }
        }

        private Field PoleStronicowanie
        {
            get
            {
                return rptGridRep.Fields["txtStronicowanie"] ;
            }
        }
        
        private Field PoleFiltrStopkaRaportu
        {
            get
            {
                return rptGridRep.Fields["lblFiltrStopkaRap"] ;
            }
        }

        private Field PolePodraportWierszFiltra
        {
            get
            {
                return rptGridRep.Fields["rptWierszFiltra"] ;
            }
        }

        /// <summary>
        /// Filter and sum templates live in subreports, so they are reached through the subreport
        /// field's own Fields collection.
        /// </summary>
        private Field PoleWzorFiltr
        {
            get
            {
                return PolePodraportWierszFiltra.Subreport.Fields["txtWzorFiltrKolumna"];
            }
        }
        
        private Field PoleWzorLiniaFiltr
        {
            get
            {
                return PolePodraportWierszFiltra.Subreport.Fields["lnFiltr"];
            }
        }

        private Field PoleLiniaFiltrDol
        {
            get
            {
                return PolePodraportWierszFiltra.Subreport.Fields["lnFiltrDol"] ;
            }
        }
        
        private Field PolePodraportSuma
        {
            get
            {
                return rptGridRep.Fields["rptWierszSuma"] ;
            }
        }
        
        private Field PoleWzorSuma
        {
            get
            {
                return PolePodraportSuma.Subreport.Fields["txtWzorSumaKolumna"];
            }
        }
        
        private Field PoleWzorLiniaSuma
        {
            get
            {
                return PolePodraportSuma.Subreport.Fields["lnSuma"];
            }
        }

        private Field PoleLiniaSumaDol
        {
            get
            {
                return PolePodraportSuma.Subreport.Fields["lnSumaDol"] ;
            }
        }

        private Field PoleLiniaSumaWstepDol
        {
            get
            {
                return PolePodraportSuma.Subreport.Fields["lnSumaWstepDol"] ;
            }
        }

        private Field PoleLiniaSumaSkrajPrawo
        {
            get
            {
                return PolePodraportSuma.Subreport.Fields["lnSumaSkrajPrawo"] ;
            }
        }
        
        private Field PoleSumaWstep
        {
            get
            {
                return PolePodraportSuma.Subreport.Fields["lblSumaWstep"] ;
            }
        }
        
        /// <summary>
        /// Each Stworz method returns a fresh clone of one template, so the new field keeps the
        /// template's formatting and vertical placement. DolaczPole then sets only its name,
        /// position, width and content.
        /// </summary>
        private Field StworzPoleNaglowek()
        {
            return (Field)this.PoleWzorNaglowek.Clone();
        }

        private Field StworzLinieNaglowek()
        {
            return (Field)this.PoleWzorLiniaNaglowek.Clone();
        }

        private Field StworzPoleDetale()
        {
            return (Field)this.PoleWzorDetale.Clone();
        }

        private Field StworzLinieDetale()
        {
            return (Field)this.PoleWzorLiniaDetale.Clone();
        }

        private Field StworzPoleFiltr()
        {
            return (Field)this.PoleWzorFiltr.Clone();
        }

        private Field StworzLinieFiltr()
        {
            return (Field)this.PoleWzorLiniaFiltr.Clone();
        }

        private Field StworzPoleSuma()
        {
            return (Field)this.PoleWzorSuma.Clone();
        }

        private Field StworzLinieSuma()
        {
            return (Field)this.PoleWzorLiniaSuma.Clone();
        }

        /// <summary>
        /// The first column starts at the header template's Left; each later column starts where
        /// the previous one ended, as DolaczPole recorded it.
        /// </summary>
        private double WyznaczPozycjeLeft()
        {
            if (ostatniaWartoscLeft < 0)
            {
                return this.PoleWzorNaglowek.Left;
            }
            else
            {
                return this.ostatniaWartoscLeft;
            }
        }
        
        /// <summary>
        /// With a filter, its description goes on a new line after the caption already in the
        /// footer label, and the filter subreport row is shown.
        /// </summary>
        private void InicjalizujFiltr()
        {
            if (daneFiltra.JestFiltr)
            {
                PoleFiltrStopkaRaportu.Visible = true;
                PoleFiltrStopkaRaportu.Text =
                    PoleFiltrStopkaRaportu.Text + Environment.NewLine+ daneFiltra.DajTekstFiltra();
                PolePodraportWierszFiltra.Visible = true;
            }
            else
            {
                PoleFiltrStopkaRaportu.Visible = false;
                PolePodraportWierszFiltra.Visible = false;
                // Without a filter, the hidden subreport's height is taken off the page header, so
                // no blank band is left where the filter row would have been.
                rptGridRep.Sections[SectionTypeEnum.PageHeader].Height -=
                    PolePodraportWierszFiltra.Height;
            }
        }
        
        /// <summary>
        /// Hides every template so that only the cloned per-column fields appear in the output.
        /// </summary>
        private void PrzygotowanieWydruku()
        {
            PoleWzorDetale.Visible = false;
            PoleWzorLiniaDetale.Visible = false;
            PoleWzorLiniaNaglowek.Visible = false;
            PoleWzorNaglowek.Visible = false;
            PoleWzorLiniaFiltr.Visible = false;
            PoleWzorFiltr.Visible = false;
            PoleWzorLiniaSuma.Visible = false;
            PoleWzorSuma.Visible = false;

            // The footer shows the sums, the legend and the filter text, so it is hidden only when
            // none of them is needed.
            if (!PokazacSume && !PokazacLegende && !daneFiltra.JestFiltr)
            {
                rptGridRep.Sections[SectionTypeEnum.Footer].Visible = false;
            }
            else
            {
                rptGridRep.Sections[SectionTypeEnum.Footer].Visible = true;
            }
        }

        private void ZakonczenieWydruku()
        {
            // Makes the templates visible again after printing or preview, returning them to the
            // state they had before PrzygotowanieWydruku.
            PoleWzorDetale.Visible = true;
            PoleWzorLiniaDetale.Visible = true;
            PoleWzorLiniaNaglowek.Visible = true;
            PoleWzorNaglowek.Visible = true;
            PoleWzorLiniaFiltr.Visible = true;
            PoleWzorFiltr.Visible = true;
            PoleWzorLiniaSuma.Visible = true;
            PoleWzorSuma.Visible = true;
        }

        /// <summary>
        /// Długi format daty z .NET nie pasuje do raportu,
        /// jeżeli format zawiera fragmenty Wednesday, August,
        /// można takie daty przypisać do pola daty.
        /// Używane jest więc to do konwersji formatu
        /// </summary>
        private string DajFormat(string format)
        {
            // Only the exact string "d" is replaced. Any other format, including null, is returned
            // unchanged.
            string temp;
            if (format == FormatKrotkiejDatyNET)
            {
                temp = FormatKrotkiejDatyC1Report;
            }
            else
            {
                temp =  format;
            }
            return temp;
        }

        public string TytulRaportu
        {
            get
            {
                return PoleTytul.Text;
            }
            set
            {
                PoleTytul.Text = value;
            }
        }
        
        public string PodtytulRaportu
        {
            get
            {
                return PolePodtytul.Text;
            }
            set
            {
                PolePodtytul.Text = value;
            }
        }
        
        public string Legenda
        {
            get
            {
                return PoleLegenda.Text;
            }
            set
            {
                PoleLegenda.Text = value;
            }
        }

        /// <summary>
        /// Backed by the legend label's Visible flag; PrzygotowanieWydruku reads it when deciding
        /// whether the footer is needed.
        /// </summary>
        public bool PokazacLegende
        {
            get
            {
                return PoleLegenda.Visible;
            }
            set
            {
                PoleLegenda.Visible = value;
            }
        }

        /// <summary>
        /// Backed by the sum subreport's Visible flag, which PrzygotowanieWydruku also uses to
        /// decide whether the footer is shown.
        /// </summary>
        public bool PokazacSume
        {
            get
            {
                return PolePodraportSuma.Visible;
            }
            set
            {
                PolePodraportSuma.Visible = value;
            }
        }

        public string NazwaFirmy
        {
            get
            {
                return PoleNazwaFirmy.Text;
            }
            set
            {
                // An empty or null name hides the label instead of printing it empty.
                PoleNazwaFirmy.Visible = !String.IsNullOrEmpty(value);
                PoleNazwaFirmy.Text = value;
            }
        }

        /// <summary>
        /// Adds one grid column. Its page width is its share of the summed visible column widths
        /// times the report width. For example, on a landscape page 13953 wide, a column 100 wide
        /// out of 400 in total gets 0.25 × 13953 = 3488.25. If it is the first column it starts at
        /// the header template's Left L, so the next column starts at L + 3488.25. Calls must come
        /// in display order.
        /// </summary>
        public void DolaczPole(string naglowek, string nazwaPola, int szerokoscKolumny
            , int calkowitaSzerokoscKolumn, Type typDanych, string format, object wartoscSumyKolumny)
        {
            double szerokoscStronyRaportu = rptGridRep.Layout.Width;
            double stosunekSzerokosci = (double)szerokoscKolumny / calkowitaSzerokoscKolumn;
            double szerokoscPolaKolumny = stosunekSzerokosci * szerokoscStronyRaportu;
            double pozycjaPoziomaLewa = this.WyznaczPozycjeLeft();
            this.ostatniaWartoscLeft = pozycjaPoziomaLewa + szerokoscPolaKolumny;

            Field poleNaglowek = this.StworzPoleNaglowek();
            Field liniaNaglowek = this.StworzLinieNaglowek();
            // Header, detail, filter and sum cells are named after the column plus the counter;
            // line fields keep their template name plus the counter.
            poleNaglowek.Name = nazwaPola + this.numerPola++;     
            poleNaglowek.Text = naglowek;            
            poleNaglowek.Left = pozycjaPoziomaLewa;
            poleNaglowek.Width = szerokoscPolaKolumny;
            // The header separator sits one unit inside the cell's right edge, while the detail
            // line sits exactly on that edge.
            liniaNaglowek.Left = pozycjaPoziomaLewa + poleNaglowek.Width - 1;
            liniaNaglowek.Name = liniaNaglowek.Name + this.numerPola++;
            rptGridRep.Fields.Add(poleNaglowek);
            rptGridRep.Fields.Add(liniaNaglowek);                        

            Field poleDetale = this.StworzPoleDetale();
            Field liniaDetale = this.StworzLinieDetale(); 
            poleDetale.Name = nazwaPola + this.numerPola++;
            poleDetale.Left = pozycjaPoziomaLewa;
            poleDetale.Width = szerokoscPolaKolumny;
            // The column name becomes the field's text, and Calculated marks it as an expression,
            // so each printed row shows that column's value from the bound records.
            poleDetale.Text = nazwaPola;
            poleDetale.Calculated = true;
            poleDetale.Format = DajFormat(format);

            // Automatyczne formatowanie pol typu boolean na pola wyboru
            if (typDanych != null && typDanych.Equals(typeof(Boolean)))
            {
                poleDetale.CheckBox = CheckBoxEnum.CheckBox;
                poleDetale.Align = FieldAlignEnum.LeftTop;
            }

            liniaDetale.Left = pozycjaPoziomaLewa + poleDetale.Width;
            liniaDetale.Name = liniaDetale.Name + this.numerPola++;
            rptGridRep.Fields.Add(poleDetale);
            rptGridRep.Fields.Add(liniaDetale);

            // Filter cells are added only when the filter row is shown. DajTekstFiltra gives the
            // column's conditions joined by commas, or null when the column has none.
            if (daneFiltra.JestFiltr)
            {
                Field poleFiltr = this.StworzPoleFiltr();
                Field liniaFiltr = this.StworzLinieFiltr();
                poleFiltr.Name = nazwaPola + this.numerPola++;
                poleFiltr.Text = daneFiltra.DajTekstFiltra(nazwaPola);
                poleFiltr.Left = pozycjaPoziomaLewa;
                poleFiltr.Width = szerokoscPolaKolumny;
                liniaFiltr.Left = pozycjaPoziomaLewa + poleNaglowek.Width;
                liniaFiltr.Name = liniaFiltr.Name + this.numerPola++;
                PolePodraportWierszFiltra.Subreport.Fields.Add(poleFiltr);
                PolePodraportWierszFiltra.Subreport.Fields.Add(liniaFiltr);
            }

            // A sum cell is added only for columns that were given a value. Its Value is fixed
            // rather than calculated, and it takes the format as passed, without DajFormat's
            // mapping.
            if (wartoscSumyKolumny != null)
            {
                Field poleSuma = this.StworzPoleSuma();
                Field liniaSuma = this.StworzLinieSuma();
                Field liniaSumaKoniec = this.StworzLinieSuma();
                poleSuma.Name = nazwaPola + this.numerPola++;
                poleSuma.Value = wartoscSumyKolumny;
                poleSuma.Left = pozycjaPoziomaLewa;
                poleSuma.Width = szerokoscPolaKolumny;
                poleSuma.Format = format;

                // Each summed column gets a line at both its left and its right edge, framing the
                // sum cell.
                liniaSumaKoniec.Left = pozycjaPoziomaLewa;
                liniaSumaKoniec.Name = liniaSumaKoniec.Name + this.numerPola++;
                liniaSuma.Left = pozycjaPoziomaLewa + poleNaglowek.Width;
                liniaSuma.Name = liniaSuma.Name + this.numerPola++;
                PolePodraportSuma.Subreport.Fields.Add(poleSuma);
                PolePodraportSuma.Subreport.Fields.Add(liniaSumaKoniec);
                PolePodraportSuma.Subreport.Fields.Add(liniaSuma);
            }
        }

        /// <summary>
        /// The order matters: the printer settings go onto the report's document, the templates are
        /// hidden, the records are bound just before Print, and the templates are restored
        /// afterwards.
        /// </summary>
        public void DrukujRaport(BindingSource bds, PrinterSettings ustawieniaDrukarki)
        {
            PrintDocument dokument = rptGridRep.Document;
            dokument.PrinterSettings = ustawieniaDrukarki;
            this.PrzygotowanieWydruku();           
            rptGridRep.DataSource.Recordset = bds;
            dokument.Print();
            this.ZakonczenieWydruku();
        }
        
        public void PodgladRaportu(BindingSource bds)
        {
             // ShowDialog blocks until the preview form closes, so the templates stay hidden for
             // as long as the preview may render or print.
             this.PrzygotowanieWydruku();
             rptGridRep.DataSource.Recordset = bds;
             ShowDialog();
             this.ZakonczenieWydruku();
     
        }

        private void RptGrid_Shown(object sender, EventArgs e)
        {
            // The preview gets the report's document only once the form is shown, which is after
            // PodgladRaportu has bound the data.
            pprPreview.Document = rptGridRep.Document;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Owned components are released only on an explicit Dispose, not when called with
            // disposing false.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RptGrid));
            this.rptGridRep = new C1.Win.C1Report.C1Report();
            this.pprPreview = new C1.Win.C1Preview.C1PrintPreviewControl();
            ((System.ComponentModel.ISupportInitialize)(this.rptGridRep)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pprPreview.PreviewPane)).BeginInit();
            this.pprPreview.SuspendLayout();
            this.SuspendLayout();
            // 
            // rptGridRep
            // 
            this.rptGridRep.ReportDefinition = resources.GetString("rptGridRep.ReportDefinition");
            this.rptGridRep.ReportName = "RptGrid";
            // 
            // pprPreview
            // 
            this.pprPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pprPreview.Location = new System.Drawing.Point(0, 0);
            this.pprPreview.Name = "pprPreview";
            this.pprPreview.PreviewPane.ExportOptions.Content = new C1.Win.C1Preview.ExporterOptions[0];
            this.pprPreview.PreviewPane.IntegrateExternalTools = true;
            this.pprPreview.PreviewPane.TabIndex = 0;
            this.pprPreview.Size = new System.Drawing.Size(924, 669);
            this.pprPreview.TabIndex = 0;
            this.pprPreview.Text = "c1PrintPreviewControl1";
            // 
            // RptGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(924, 669);
            this.Controls.Add(this.pprPreview);
            this.Name = "RptGrid";
            this.Text = "Podgląd wydruku";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Shown += new System.EventHandler(this.RptGrid_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.rptGridRep)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pprPreview.PreviewPane)).EndInit();
            this.pprPreview.ResumeLayout(false);
            this.pprPreview.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
