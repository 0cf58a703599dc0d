// Stand-in for the ComponentOne C1Report library (C1.Win.C1Report), which no registry serves here.
// A report engine is a renderer, so this is no rebuild: it loads its own plain XML definition
// (Layout, Sections and their Fields, subreports nested in their field) and prints the visible
// fields of the visible sections, the detail once per record, with only the members the project uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace C1.Win.C1Report
{
    public enum OrientationEnum
    {
        Portrait,
        Landscape
    }

    public enum SectionTypeEnum
    {
        Detail,
        Header,
        Footer,
        PageHeader,
        PageFooter
    }

    public enum CheckBoxEnum
    {
        None,
        CheckBox
    }

    public enum FieldAlignEnum
    {
        LeftTop,
        LeftMiddle,
        CenterMiddle,
        RightMiddle
    }

    public class Layout
    {
        private double width = 9000;
        private OrientationEnum orientation = OrientationEnum.Portrait;

        /// <summary>Width of the report body, in twips.</summary>
        public double Width { get { return width; } set { width = value; } }
        public OrientationEnum Orientation { get { return orientation; } set { orientation = value; } }
    }

    public class Section
    {
        private double height = 0;
        private bool visible = true;

        public double Height { get { return height; } set { height = value; } }
        public bool Visible { get { return visible; } set { visible = value; } }
    }

    public class SectionCollection
    {
        private Dictionary<SectionTypeEnum, Section> sekcje = new Dictionary<SectionTypeEnum, Section>();

        internal SectionCollection()
        {
            foreach (SectionTypeEnum typ in Enum.GetValues(typeof(SectionTypeEnum)))
            {
                sekcje.Add(typ, new Section());
            }
        }

        public Section this[SectionTypeEnum typ] { get { return sekcje[typ]; } }
    }

    /// <summary>
    /// A text, calculated value, check box, line or subreport placed in a section; sizes in twips.
    /// </summary>
    public class Field : ICloneable
    {
        private string name = "";
        private string text = "";
        private object value = null;
        private double left, top, width, height;
        private bool visible = true;
        private bool calculated = false;
        private string format = "";
        private CheckBoxEnum checkBox = CheckBoxEnum.None;
        private FieldAlignEnum align = FieldAlignEnum.LeftMiddle;
        private C1Report subreport = null;

        public string Name { get { return name; } set { name = value; } }
        public string Text { get { return text; } set { text = value; } }
        public object Value { get { return value; } set { this.value = value; } }
        public double Left { get { return left; } set { left = value; } }
        public double Top { get { return top; } set { top = value; } }
        public double Width { get { return width; } set { width = value; } }
        public double Height { get { return height; } set { height = value; } }
        public bool Visible { get { return visible; } set { visible = value; } }
        public bool Calculated { get { return calculated; } set { calculated = value; } }
        public string Format { get { return format; } set { format = value; } }
        public CheckBoxEnum CheckBox { get { return checkBox; } set { checkBox = value; } }
        public FieldAlignEnum Align { get { return align; } set { align = value; } }
        public C1Report Subreport { get { return subreport; } set { subreport = value; } }

        internal SectionTypeEnum Sekcja;
        internal bool Linia;
        internal float Rozmiar = 9f;
        internal bool Pogrubienie;
        internal bool Rosnie;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    public class FieldCollection : IEnumerable
    {
        private List<Field> pola = new List<Field>();

        /// <summary>The field of that name, or null where there is none.</summary>
        public Field this[string name] { get { return pola.Find(delegate (Field f) { return f.Name == name; }); } }

        public void Add(Field field)
        {
            pola.Add(field);
        }

        public IEnumerator GetEnumerator()
        {
            return pola.GetEnumerator();
        }
    }

    public class DataSource
    {
        private object recordset = null;

        /// <summary>A list (a BindingSource, a DataView) or a list source (a DataTable) of the records.</summary>
        public object Recordset { get { return recordset; } set { recordset = value; } }
    }

    public class C1Report : Component, ISupportInitialize
    {
        private string reportDefinition = "";
        private string reportName = "";
        private FieldCollection fields = new FieldCollection();
        private SectionCollection sections = new SectionCollection();
        private Layout layout = new Layout();
        private DataSource dataSource = new DataSource();
        private Dokument document;

        public C1Report()
        {
            document = new Dokument(this);
        }

        /// <summary>
        /// The stand-in's XML: &lt;Report&gt;&lt;Layout Width Orientation/&gt;&lt;Section Type Height
        /// Visible&gt; with &lt;Field&gt; and &lt;Line&gt; elements (Name Text Left Top Width Height
        /// Visible Calculated Format CheckBox Align FontSize Bold CanGrow), a subreport as a
        /// &lt;Report&gt; in its field.
        /// </summary>
        public string ReportDefinition
        {
            get { return reportDefinition; }
            set
            {
                reportDefinition = value ?? "";
                fields = new FieldCollection();
                sections = new SectionCollection();
                if (reportDefinition != "")
                {
                    XmlDocument xml = new XmlDocument();
                    xml.LoadXml(reportDefinition);
                    Wczytaj(xml.DocumentElement);
                }
            }
        }

        public string ReportName { get { return reportName; } set { reportName = value; } }
        public FieldCollection Fields { get { return fields; } }
        public SectionCollection Sections { get { return sections; } }
        public Layout Layout { get { return layout; } }
        public DataSource DataSource { get { return dataSource; } }
        public PrintDocument Document { get { return document; } }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        private void Wczytaj(XmlElement raport)
        {
            foreach (XmlElement element in raport.ChildNodes.OfType<XmlElement>())
            {
                if (element.Name == "Layout")
                {
                    layout.Width = Liczba(element, "Width", layout.Width);
                    layout.Orientation = (OrientationEnum)Enum.Parse(typeof(OrientationEnum), Tekst(element, "Orientation", "Portrait"));
                    continue;
                }
                SectionTypeEnum typ = (SectionTypeEnum)Enum.Parse(typeof(SectionTypeEnum), element.GetAttribute("Type"));
                sections[typ].Height = Liczba(element, "Height", 0);
                sections[typ].Visible = Tekst(element, "Visible", "true") == "true";
                foreach (XmlElement e in element.ChildNodes.OfType<XmlElement>())
                {
                    Field f = new Field();
                    f.Sekcja = typ;
                    f.Linia = e.Name == "Line";
                    f.Name = e.GetAttribute("Name");
                    f.Text = e.GetAttribute("Text");
                    f.Left = Liczba(e, "Left", 0);
                    f.Top = Liczba(e, "Top", 0);
                    f.Width = Liczba(e, "Width", 0);
                    f.Height = Liczba(e, "Height", 0);
                    f.Visible = Tekst(e, "Visible", "true") == "true";
                    f.Calculated = Tekst(e, "Calculated", "false") == "true";
                    f.Format = e.GetAttribute("Format");
                    f.CheckBox = (CheckBoxEnum)Enum.Parse(typeof(CheckBoxEnum), Tekst(e, "CheckBox", "None"));
                    f.Align = (FieldAlignEnum)Enum.Parse(typeof(FieldAlignEnum), Tekst(e, "Align", "LeftMiddle"));
                    f.Rozmiar = (float)Liczba(e, "FontSize", 9);
                    f.Pogrubienie = Tekst(e, "Bold", "false") == "true";
                    f.Rosnie = Tekst(e, "CanGrow", "false") == "true";
                    XmlElement podraport = e["Report"];
                    if (podraport != null)
                    {
                        f.Subreport = new C1Report();
                        f.Subreport.Wczytaj(podraport);
                    }
                    fields.Add(f);
                }
            }
        }

        private static string Tekst(XmlElement e, string nazwa, string domyslny)
        {
            return e.HasAttribute(nazwa) ? e.GetAttribute(nazwa) : domyslny;
        }

        private static double Liczba(XmlElement e, string nazwa, double domyslna)
        {
            return e.HasAttribute(nazwa) ? double.Parse(e.GetAttribute(nazwa), CultureInfo.InvariantCulture) : domyslna;
        }

        /// <summary>
        /// Prints the report: the header on the first page, the page header and footer on each, as
        /// many detail records a page as fit, then the report footer.
        /// </summary>
        private class Dokument : PrintDocument
        {
            private const float TwipyNaSetneCala = 14.4f;
            private const float TwipyNaPunkt = 20f;

            private C1Report raport;
            private float twipyNaJednostke;
            private IList rekordy;
            private int nastepnyRekord;
            private int strona;

            public Dokument(C1Report raport)
            {
                this.raport = raport;
            }

            protected override void OnBeginPrint(PrintEventArgs e)
            {
                object zrodlo = raport.DataSource.Recordset;
                rekordy = zrodlo is IListSource ? ((IListSource)zrodlo).GetList() : (zrodlo as IList ?? new object[0]);
                nastepnyRekord = 0;
                strona = 0;
                Obroc(DefaultPageSettings);
                base.OnBeginPrint(e);
            }

            protected override void OnQueryPageSettings(QueryPageSettingsEventArgs e)
            {
                Obroc(e.PageSettings);
                base.OnQueryPageSettings(e);
            }

            /// <summary>
            /// Mono's preview draws each page on the paper as it stands, and its printer turns only
            /// the first page of a landscape job, so a landscape report gets the paper turned instead
            /// of the landscape flag.
            /// </summary>
            private void Obroc(PageSettings ustawienia)
            {
                PaperSize papier = ustawienia.PaperSize;
                ustawienia.Landscape = false;
                if ((raport.Layout.Orientation == OrientationEnum.Landscape) == (papier.Width < papier.Height))
                {
                    ustawienia.PaperSize = new PaperSize(papier.PaperName, papier.Height, papier.Width);
                }
            }

            protected override void OnPrintPage(PrintPageEventArgs e)
            {
                base.OnPrintPage(e);
                strona++;
                twipyNaJednostke = TwipyNaSetneCala;
                if (!PrintController.IsPreview)
                {
                    // Mono's printer places text in points but lines in hundredths of an inch, so
                    // the printed page is drawn in points.
                    e.Graphics.PageUnit = GraphicsUnit.Point;
                    twipyNaJednostke = TwipyNaPunkt;
                }
                float skala = TwipyNaSetneCala / twipyNaJednostke;
                Rectangle margines = e.MarginBounds;
                RectangleF obszar = new RectangleF(margines.Left * skala, margines.Top * skala, margines.Width * skala, margines.Height * skala);
                double y = 0;
                double dol = obszar.Height * twipyNaJednostke - Wysokosc(e.Graphics, SectionTypeEnum.PageFooter);
                if (strona == 1)
                {
                    y = RysujSekcje(e.Graphics, obszar, SectionTypeEnum.Header, y, null);
                }
                y = RysujSekcje(e.Graphics, obszar, SectionTypeEnum.PageHeader, y, null);

                double wiersz = Wysokosc(e.Graphics, SectionTypeEnum.Detail);
                bool pierwszy = true;
                while (nastepnyRekord < rekordy.Count && (pierwszy || y + wiersz <= dol))
                {
                    y = RysujSekcje(e.Graphics, obszar, SectionTypeEnum.Detail, y, rekordy[nastepnyRekord++]);
                    pierwszy = false;
                }

                bool koniec = nastepnyRekord >= rekordy.Count && (pierwszy || y + Wysokosc(e.Graphics, SectionTypeEnum.Footer) <= dol);
                if (koniec)
                {
                    RysujSekcje(e.Graphics, obszar, SectionTypeEnum.Footer, y, null);
                }
                RysujSekcje(e.Graphics, obszar, SectionTypeEnum.PageFooter, dol, null);
                e.HasMorePages = !koniec;
            }

            /// <summary>The section's height in twips, grown to the fields that grow with their text.</summary>
            private double Wysokosc(Graphics g, SectionTypeEnum typ)
            {
                Section sekcja = raport.Sections[typ];
                if (!sekcja.Visible)
                {
                    return 0;
                }
                double wysokosc = sekcja.Height;
                foreach (Field f in raport.Fields)
                {
                    if (f.Sekcja == typ && f.Visible && f.Rosnie)
                    {
                        wysokosc = Math.Max(wysokosc, f.Top + WysokoscPola(g, f));
                    }
                }
                return wysokosc;
            }

            /// <summary>The field's height in twips, grown to its text where it can grow.</summary>
            private double WysokoscPola(Graphics g, Field f)
            {
                if (!f.Rosnie)
                {
                    return f.Height;
                }
                using (Font czcionka = Czcionka(f))
                {
                    SizeF tekst = g.MeasureString(f.Text, czcionka, (int)(f.Width / twipyNaJednostke));
                    return Math.Max(f.Height, Math.Ceiling(tekst.Height) * twipyNaJednostke);
                }
            }

            /// <summary>The field's font sized in page units, so that its text keeps to the field on the printer as in the preview.</summary>
            private Font Czcionka(Field f)
            {
                return new Font(FontFamily.GenericSansSerif, f.Rozmiar * TwipyNaPunkt / twipyNaJednostke, f.Pogrubienie ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.World);
            }

            /// <summary>Draws the section's visible fields at y; returns y below the section.</summary>
            private double RysujSekcje(Graphics g, RectangleF obszar, SectionTypeEnum typ, double y, object rekord)
            {
                if (!raport.Sections[typ].Visible)
                {
                    return y;
                }
                foreach (Field f in raport.Fields)
                {
                    if (f.Sekcja == typ)
                    {
                        RysujPole(g, obszar, f, 0, y, rekord);
                    }
                }
                return y + Wysokosc(g, typ);
            }

            private void RysujPole(Graphics g, RectangleF obszar, Field f, double x, double y, object rekord)
            {
                if (!f.Visible)
                {
                    return;
                }
                RectangleF r = new RectangleF(obszar.Left + (float)((x + f.Left) / twipyNaJednostke),
                    obszar.Top + (float)((y + f.Top) / twipyNaJednostke),
                    (float)(f.Width / twipyNaJednostke), (float)(WysokoscPola(g, f) / twipyNaJednostke));
                if (f.Linia)
                {
                    g.DrawLine(Pens.Black, r.Left, r.Top, r.Right, r.Bottom);
                    return;
                }
                if (f.Subreport != null)
                {
                    foreach (Field p in f.Subreport.Fields)
                    {
                        RysujPole(g, obszar, p, x + f.Left, y + f.Top, null);
                    }
                    return;
                }

                object wartosc = f.Value;
                if (wartosc == null && f.Calculated)
                {
                    // Unlike C1Report, which evaluates a calculated field's Text as an expression,
                    // this stub reads Text only as the name of a record property, or as "Page" for
                    // the page number. A name the record lacks gives null, so the field prints
                    // empty.
                    wartosc = f.Text == "Page" ? (object)strona : WartoscPola(rekord, f.Text);
                }
                if (f.CheckBox == CheckBoxEnum.CheckBox)
                {
                    float bok = Math.Min(r.Height, 12f * TwipyNaSetneCala / twipyNaJednostke);
                    g.DrawRectangle(Pens.Black, r.Left, r.Top, bok, bok);
                    if (wartosc is bool && (bool)wartosc)
                    {
                        g.DrawLine(Pens.Black, r.Left, r.Top, r.Left + bok, r.Top + bok);
                        g.DrawLine(Pens.Black, r.Left + bok, r.Top, r.Left, r.Top + bok);
                    }
                    return;
                }

                string tekst = f.Calculated || f.Value != null ? Formatuj(wartosc, f.Format) : f.Text;
                StringFormat uklad = new StringFormat();
                uklad.Alignment = f.Align == FieldAlignEnum.CenterMiddle ? StringAlignment.Center
                    : f.Align == FieldAlignEnum.RightMiddle ? StringAlignment.Far : StringAlignment.Near;
                uklad.LineAlignment = f.Align == FieldAlignEnum.LeftTop ? StringAlignment.Near : StringAlignment.Center;
                using (Font czcionka = Czcionka(f))
                {
                    g.DrawString(tekst, czcionka, Brushes.Black, r, uklad);
                }
            }

            private static object WartoscPola(object rekord, string nazwa)
            {
                PropertyDescriptor pole = rekord == null ? null : TypeDescriptor.GetProperties(rekord).Find(nazwa, true);
                return pole == null ? null : pole.GetValue(rekord);
            }

            /// <summary>A .NET format string, or "Short Date" for the short date.</summary>
            private static string Formatuj(object wartosc, string format)
            {
                IFormattable formatowalna = wartosc as IFormattable;
                if (formatowalna != null && !string.IsNullOrEmpty(format))
                {
                    // Only "Short Date" is mapped here (to "d"); any other Format goes to .NET
                    // unchanged. C1Report itself reads VB-style named formats such as "Currency"
                    // or "Percent", which .NET does not understand.
                    return formatowalna.ToString(format == "Short Date" ? "d" : format, CultureInfo.CurrentCulture);
                }
                return Convert.ToString(wartosc, CultureInfo.CurrentCulture);
            }
        }
    }
}
