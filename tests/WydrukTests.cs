/*
 * Tests DrukowanieGrida, which prints a C1FlexGrid and its BindingSource through a C1Report, and
 * InfraRaport. Helpers read the report from private fields, list its column fields, answer a modal
 * preview window from a timer, render a document's pages in memory, and print to a PDF queue whose
 * output is read back with pdftotext. The tests check page counts, orientation, row and sum text,
 * page numbers, column captions and widths, filter text, footer visibility and the filled page
 * header. Each grid test disposes the grid's form at its end.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1Preview;
using C1.Win.C1Report;
using Infra.Formy;
using Xunit;

public class WydrukTests
{
    private static C1Report Raport(DrukowanieGrida wydruk)
    {
        // Two private fields in turn: the "raport" form kept by the print object, then that form's
        // "rptGridRep" report.
        return Pomoc.Pole<C1Report>(Pomoc.Pole<Form>(wydruk, "raport"), "rptGridRep");
    }

    private static List<Field> Kolumny(C1Report raport)
    {
        // Column fields are the calculated ones; the calculated page-number field is left out by
        // its text "Page".
        return raport.Fields.Cast<Field>().Where(f => f.Calculated && f.Text != "Page").ToList();
    }

    /// <summary>Shows a modal window, checks it and closes it, as a user would.</summary>
    private static void Modalnie(Action pokaz, Action<Form> sprawdz)
    {
        Form okno = null;
        // The timer ticks on the UI thread, so it fires inside the modal loop that pokaz enters
        // and blocks in.
        Timer zegar = new Timer { Interval = 300 };
        zegar.Tick += delegate
        {
            okno = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
            if (okno != null)
            {
                // Stopped first, so no later tick looks for a window again while the check runs or
                // after the close.
                zegar.Stop();
                try
                {
                    sprawdz(okno);
                }
                finally
                {
                    // Closing in finally ends the modal loop even when an assertion fails, so
                    // pokaz returns instead of hanging the test.
                    okno.Close();
                }
            }
        };
        zegar.Start();
        pokaz();
        // Null here means pokaz returned without a modal window being found.
        Assert.NotNull(okno);
    }

    private static PreviewPageInfo[] Strony(PrintDocument dokument)
    {
        // PreviewPrintController renders the pages to images in memory rather than to a printer;
        // there is one PreviewPageInfo per page.
        PreviewPrintController podglad = new PreviewPrintController();
        dokument.PrintController = podglad;
        dokument.Print();
        return podglad.GetPreviewPageInfo();
    }

    /// <summary>
    /// Prints to the default queue, PDF (cups-pdf, which writes to ~/PDF), and reads back each page
    /// of the PDF it writes with pdftotext: whether it is landscape, and its words.
    /// </summary>
    private static List<Tuple<bool, string>> DrukujDoPdf(DrukowanieGrida wydruk)
    {
        DirectoryInfo katalog = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF"));
        // Names of PDFs already present, so that the new file is taken as this print's output.
        HashSet<string> byly = new HashSet<string>(katalog.Exists ? katalog.GetFiles("*.pdf").Select(f => f.Name) : new string[0]);
        wydruk.DrukujGrid(new PrinterSettings());
        // Polls up to 120 times at 500 ms, about one minute, before giving up.
        for (int i = 0; i < 120; i++)
        {
            System.Threading.Thread.Sleep(500);
            katalog.Refresh();
            FileInfo plik = katalog.Exists ? katalog.GetFiles("*.pdf").FirstOrDefault(f => !byly.Contains(f.Name)) : null;
            if (plik == null)
            {
                continue;
            }
            Process pdftotext = Process.Start(new ProcessStartInfo("pdftotext", "-bbox \"" + plik.FullName + "\" -") { UseShellExecute = false, RedirectStandardOutput = true });
            string wynik = pdftotext.StandardOutput.ReadToEnd();
            pdftotext.WaitForExit();
            // If pdftotext fails, the loop waits and reads the new file again on its next pass.
            if (pdftotext.ExitCode == 0)
            {
                // Splitting on "<page " leaves the text before the first page first, which is
                // skipped. A page counts as landscape when width is larger than height, for
                // example width 842 and height 595 gives true; its words are joined with spaces
                // and entities decoded.
                return wynik.Split(new[] { "<page " }, StringSplitOptions.None).Skip(1).Select(strona => Tuple.Create(
                    double.Parse(Regex.Match(strona, "width=\"([0-9.]+)").Groups[1].Value, CultureInfo.InvariantCulture) > double.Parse(Regex.Match(strona, "height=\"([0-9.]+)").Groups[1].Value, CultureInfo.InvariantCulture),
                    WebUtility.HtmlDecode(string.Join(" ", Regex.Matches(strona, ">([^<]*)</word>").Cast<Match>().Select(m => m.Groups[1].Value))))).ToList();
            }
        }
        throw new TimeoutException("Brak pliku PDF w " + katalog.FullName);
    }

    [Fact]
    public void PodgladWydrukuGrida()
    {
        BindingSource dane = new BindingSource();
        C1FlexGrid grid = FiltrTests.Grid(dane);
        // The footer is expected to end with the Nazwa condition under its caption, and the filter
        // row to hold "LIKE 'A%'".
        dane.Filter = "Nazwa LIKE 'A%' AND Ukryta >= 0";
        DrukowanieGrida wydruk = new DrukowanieGrida(grid, dane) { Tytul = "Towary", NazwaFirmy = "ABCD" };
        Modalnie(wydruk.PokazPodgladWydruku, okno =>
        {
            Assert.Equal("Podgląd wydruku", okno.Text);
            PrintDocument dokument = okno.Controls.OfType<C1PrintPreviewControl>().Single().Document;
            Assert.Equal(2, Strony(dokument).Length);
        });
        C1Report raport = Raport(wydruk);
        Field wzor = raport.Fields["lblWzorNaglowekKolumna"];
        // The column captions are the fields on the same Top as the template label, in order.
        Assert.Equal(new[] { "Nazwa towaru", "Cena" }, raport.Fields.Cast<Field>().Where(f => f != wzor && f.Top == wzor.Top).Select(f => f.Text));
        Assert.Contains(raport.Fields["rptWierszFiltra"].Subreport.Fields.Cast<Field>(), f => f.Text == "LIKE 'A%'");
        Assert.True(raport.Fields["lblNazwaFirmy"].Visible);
        Assert.EndsWith(Environment.NewLine + "Nazwa towaru LIKE 'A%'", raport.Fields["lblFiltrStopkaRap"].Text);
        grid.FindForm().Dispose();
    }

    [Fact]
    public void DrukGridaNaDrukarceTekstWierszeSumyIStrony()
    {
        BindingSource dane = new BindingSource();
        C1FlexGrid grid = FiltrTests.Grid(dane);
        // Portrait, with the sum 5450 given for grid column 2.
        DrukowanieGrida wydruk = new DrukowanieGrida(grid, dane, OrientationEnum.Portrait, new Dictionary<Column, object> { { grid.Cols[2], 5450m } }) { Tytul = "Towary" };

        List<Tuple<bool, string>> strony = DrukujDoPdf(wydruk);

        Assert.Equal(3, strony.Count);
        Assert.All(strony, s => Assert.False(s.Item1));
        Assert.Contains("Towary Nazwa towaru Cena", strony[0].Item2);
        string tekst = string.Join(" ", strony.Select(s => s.Item2));
        for (int i = 0; i < 100; i++)
        {
            // Rows alternate names and the price is 5 plus the row number, so row 3 reads "Banan 3
            // 8 ".
            Assert.Contains((i % 2 == 0 ? "Ananas " : "Banan ") + i + " " + (5 + i) + " ", tekst);
        }
        // The sums row is on the last page.
        Assert.Contains("Razem: " + 5450m, strony[2].Item2);
        Assert.Equal(new[] { "Strona 1", "Strona 2", "Strona 3" }, strony.Select(s => Regex.Match(s.Item2, "Strona [0-9]+").Value));
        grid.FindForm().Dispose();
    }

    [Fact]
    public void DrukGridaPoziomoNaPoziomychStronachZCalymFiltrem()
    {
        BindingSource dane = new BindingSource();
        C1FlexGrid grid = FiltrTests.Grid(dane);
        dane.Filter = "Nazwa LIKE 'A%' AND Cena > 10 AND Cena < 90 AND Cena <> 25";
        DrukowanieGrida wydruk = new DrukowanieGrida(grid, dane, OrientationEnum.Landscape) { Tytul = "Towary" };

        List<Tuple<bool, string>> strony = DrukujDoPdf(wydruk);

        Assert.True(strony.Count > 1);
        Assert.All(strony, s => Assert.True(s.Item1));
        Assert.Equal(Enumerable.Range(1, strony.Count).Select(i => "Strona " + i), strony.Select(s => Regex.Match(s.Item2, "Strona [0-9]+").Value));
        // The last condition, joined with "oraz", ends the last page before its number, so the
        // whole filter is printed.
        Assert.EndsWith("oraz Cena <> 25 Strona " + strony.Count, strony.Last().Item2);

        C1Report raport = Raport(wydruk);
        // Layout, title, the right line of the sums row and the column widths all share one width;
        // the column widths are checked to 6 places since they are fractions.
        Assert.Equal(13953.0, raport.Layout.Width);
        Assert.Equal(13953.0, raport.Fields["lblTytul"].Width);
        Assert.Equal(13953.0, raport.Fields["rptWierszSuma"].Subreport.Fields["lnSumaSkrajPrawo"].Left);
        Assert.Equal(13953.0, Kolumny(raport).Sum(f => f.Width), 6);
        grid.FindForm().Dispose();
    }

    [Fact]
    public void PodgladPoziomegoWydrukuNaPoziomychStronach()
    {
        BindingSource dane = new BindingSource();
        C1FlexGrid grid = FiltrTests.Grid(dane);
        DrukowanieGrida wydruk = new DrukowanieGrida(grid, dane, OrientationEnum.Landscape);
        Modalnie(wydruk.PokazPodgladWydruku, okno =>
        {
            PreviewPageInfo[] strony = Strony(okno.Controls.OfType<C1PrintPreviewControl>().Single().Document);
            Assert.Equal(4, strony.Length);
            // Each page image is wider than it is tall.
            Assert.All(strony, s => Assert.True(s.Image.Width > s.Image.Height));
        });
        grid.FindForm().Dispose();
    }

    [Fact]
    public void KolumnyWProporcjiBezUkrytych()
    {
        BindingSource dane = new BindingSource();
        C1FlexGrid grid = FiltrTests.Grid(dane);
        grid.Columns["Nazwa"].Width = 100;
        grid.Columns["Cena"].Width = 200;

        List<Field> kolumny = Kolumny(Raport(new DrukowanieGrida(grid, dane)));

        Assert.Equal(new[] { "Nazwa", "Cena" }, kolumny.Select(f => f.Text));
        // Widths 100 and 200 split 9029 as 1 to 2: Nazwa starts at 0 with width 3009.67, Cena
        // starts at 3009.67 with width 6019.33. Only these two columns appear.
        Assert.Equal(new[] { 0.0, 9029.0 / 3 }, kolumny.Select(f => f.Left));
        Assert.Equal(new[] { 9029.0 / 3, 9029.0 * 2 / 3 }, kolumny.Select(f => f.Width));
        grid.FindForm().Dispose();
    }

    [Fact]
    public void WierszSumTylkoZSumamiAStopkaZSumamiLegendaLubFiltrem()
    {
        BindingSource dane = new BindingSource();
        C1FlexGrid grid = FiltrTests.Grid(dane);
        // Printing to a temporary file runs DrukujGrid without a real output; the file is deleted
        // at the end.
        PrinterSettings doPliku = new PrinterSettings { PrintToFile = true, PrintFileName = Path.GetTempFileName() };

        DrukowanieGrida wydrukBezSum = new DrukowanieGrida(grid, dane, OrientationEnum.Portrait, new Dictionary<Column, object>());
        C1Report bezSum = Raport(wydrukBezSum);
        // An empty sums dictionary hides the sums row.
        Assert.False(bezSum.Fields["rptWierszSuma"].Visible);
        wydrukBezSum.DrukujGrid(doPliku);
        // Footer visibility is checked after DrukujGrid: with no sums, legend or filter it stays
        // hidden, and setting a legend shows it on the next print.
        Assert.False(bezSum.Sections[SectionTypeEnum.Footer].Visible);
        wydrukBezSum.Legenda = "Ceny w złotych";
        wydrukBezSum.DrukujGrid(doPliku);
        Assert.True(bezSum.Sections[SectionTypeEnum.Footer].Visible);

        Dictionary<Column, object> sumy = new Dictionary<Column, object> { { grid.Cols[2], 123.5m } };
        DrukowanieGrida wydruk = new DrukowanieGrida(grid, dane, OrientationEnum.Portrait, sumy);
        C1Report raport = Raport(wydruk);
        Assert.True(raport.Fields["rptWierszSuma"].Visible);
        // The sums row holds 123.5 as its only non-null field value.
        Assert.Equal(new object[] { 123.5m }, raport.Fields["rptWierszSuma"].Subreport.Fields.Cast<Field>().Where(f => f.Value != null).Select(f => f.Value));

        wydruk.DrukujGrid(doPliku);
        Assert.True(raport.Sections[SectionTypeEnum.Footer].Visible);
        dane.Filter = "Cena > 10";
        wydruk = new DrukowanieGrida(grid, dane);
        wydruk.DrukujGrid(doPliku);
        // A filter alone, without sums, also shows the footer.
        Assert.True(Raport(wydruk).Sections[SectionTypeEnum.Footer].Visible);
        File.Delete(doPliku.PrintFileName);
        grid.FindForm().Dispose();
    }

    [Fact]
    public void RaportZPolamiNaglowkaWOknieOTytule()
    {
        InfraRaport raport = new InfraRaport { TxtOkna = "Raport testowy" };
        // Six page-header fields stacked 300 apart, at Top 0 up to 1500.
        raport.ReportDefinition = "<Report><Section Type=\"PageHeader\" Height=\"2000\">" +
            string.Concat(new[] { "Firma1", "Firma2", "Firma3", "Adres1", "Operator", "Program" }.Select((p, i) =>
                "<Field Name=\"" + p + "\" Top=\"" + i * 300 + "\" Width=\"9000\" Height=\"280\" />")) + "</Section></Report>";

        Modalnie(raport.DrukujRaport, okno =>
        {
            Assert.Equal("Raport testowy", okno.Text);
            // The preview window shows the report's own Document.
            Assert.Same(raport.Document, ((C1PrintPreviewForm)okno).Document);
            Assert.Single(Strony(raport.Document));
        });
        // After the preview, DrukujRaport has filled the named header fields.
        Assert.Equal("Zakład Usług Różnych", raport.Fields["Firma1"].Text);
        Assert.Equal("ul. Przykładowa 1 ", raport.Fields["Adres1"].Text);
        Assert.StartsWith("Wydrukowano programem", raport.Fields["Program"].Text);
    }
}
