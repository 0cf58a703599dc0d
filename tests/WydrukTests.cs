using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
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
        return Pomoc.Pole<C1Report>(Pomoc.Pole<Form>(wydruk, "raport"), "rptGridRep");
    }

    private static List<Field> Kolumny(C1Report raport)
    {
        return raport.Fields.Cast<Field>().Where(f => f.Calculated && f.Text != "Page").ToList();
    }

    /// <summary>Shows a modal window, checks it and closes it, as a user would.</summary>
    private static void Modalnie(Action pokaz, Action<Form> sprawdz)
    {
        Form okno = null;
        Timer zegar = new Timer { Interval = 300 };
        zegar.Tick += delegate
        {
            okno = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
            if (okno != null)
            {
                zegar.Stop();
                try
                {
                    sprawdz(okno);
                }
                finally
                {
                    okno.Close();
                }
            }
        };
        zegar.Start();
        pokaz();
        Assert.NotNull(okno);
    }

    private static int Strony(PrintDocument dokument)
    {
        PreviewPrintController podglad = new PreviewPrintController();
        dokument.PrintController = podglad;
        dokument.Print();
        return podglad.GetPreviewPageInfo().Length;
    }

    [Fact]
    public void PodgladWydrukuGrida()
    {
        BindingSource dane = new BindingSource();
        C1FlexGrid grid = FiltrTests.Grid(dane);
        dane.Filter = "Nazwa LIKE 'A%' AND Ukryta >= 0";
        DrukowanieGrida wydruk = new DrukowanieGrida(grid, dane) { Tytul = "Towary", NazwaFirmy = "ABCD" };
        Modalnie(wydruk.PokazPodgladWydruku, okno =>
        {
            Assert.Equal("Podgląd wydruku", okno.Text);
            PrintDocument dokument = okno.Controls.OfType<C1PrintPreviewControl>().Single().Document;
            Assert.Equal(2, Strony(dokument));
        });
        C1Report raport = Raport(wydruk);
        Field wzor = raport.Fields["lblWzorNaglowekKolumna"];
        Assert.Equal(new[] { "Nazwa towaru", "Cena" }, raport.Fields.Cast<Field>().Where(f => f != wzor && f.Top == wzor.Top).Select(f => f.Text));
        Assert.Contains(raport.Fields["rptWierszFiltra"].Subreport.Fields.Cast<Field>(), f => f.Text == "LIKE 'A%'");
        Assert.True(raport.Fields["lblNazwaFirmy"].Visible);
        Assert.EndsWith(Environment.NewLine + "Nazwa towaru LIKE 'A%'", raport.Fields["lblFiltrStopkaRap"].Text);
        grid.FindForm().Dispose();
    }

    [Fact]
    public void DrukGridaDoPlikuPoziomo()
    {
        BindingSource dane = new BindingSource();
        C1FlexGrid grid = FiltrTests.Grid(dane);
        string plik = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ps");
        DrukowanieGrida wydruk = new DrukowanieGrida(grid, dane, OrientationEnum.Landscape) { Tytul = "Towary" };
        wydruk.DrukujGrid(new PrinterSettings { PrintToFile = true, PrintFileName = plik });

        string[] postscript = File.ReadAllLines(plik);
        File.Delete(plik);
        Assert.True(int.Parse(postscript.Single(l => l.StartsWith("%%Pages:")).Substring(8)) > 1);
        string[] papier = postscript.Single(l => l.StartsWith("%%DocumentMedia:")).Split(' ');
        Assert.True(int.Parse(papier[2]) > int.Parse(papier[3]));

        C1Report raport = Raport(wydruk);
        Assert.Equal(13953.0, raport.Layout.Width);
        Assert.Equal(13953.0, raport.Fields["lblTytul"].Width);
        Assert.Equal(13953.0, raport.Fields["rptWierszSuma"].Subreport.Fields["lnSumaSkrajPrawo"].Left);
        Assert.Equal(13953.0, Kolumny(raport).Sum(f => f.Width), 6);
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
        Assert.Equal(new[] { 0.0, 9029.0 / 3 }, kolumny.Select(f => f.Left));
        Assert.Equal(new[] { 9029.0 / 3, 9029.0 * 2 / 3 }, kolumny.Select(f => f.Width));
        grid.FindForm().Dispose();
    }

    [Fact]
    public void WierszSumTylkoZSumamiAStopkaTylkoZLegendaLubFiltrem()
    {
        BindingSource dane = new BindingSource();
        C1FlexGrid grid = FiltrTests.Grid(dane);
        PrinterSettings doPliku = new PrinterSettings { PrintToFile = true, PrintFileName = Path.GetTempFileName() };

        C1Report bezSum = Raport(new DrukowanieGrida(grid, dane, OrientationEnum.Portrait, new Dictionary<Column, object>()));
        Assert.False(bezSum.Fields["rptWierszSuma"].Visible);

        Dictionary<Column, object> sumy = new Dictionary<Column, object> { { grid.Cols[2], 123.5m } };
        DrukowanieGrida wydruk = new DrukowanieGrida(grid, dane, OrientationEnum.Portrait, sumy);
        C1Report raport = Raport(wydruk);
        Assert.True(raport.Fields["rptWierszSuma"].Visible);
        Assert.Equal(new object[] { 123.5m }, raport.Fields["rptWierszSuma"].Subreport.Fields.Cast<Field>().Where(f => f.Value != null).Select(f => f.Value));

        wydruk.DrukujGrid(doPliku);
        Assert.False(raport.Sections[SectionTypeEnum.Footer].Visible);
        wydruk.Legenda = "Ceny w złotych";
        wydruk.DrukujGrid(doPliku);
        Assert.True(raport.Sections[SectionTypeEnum.Footer].Visible);
        wydruk.Legenda = "";
        dane.Filter = "Cena > 10";
        wydruk = new DrukowanieGrida(grid, dane);
        wydruk.DrukujGrid(doPliku);
        Assert.True(Raport(wydruk).Sections[SectionTypeEnum.Footer].Visible);
        File.Delete(doPliku.PrintFileName);
        grid.FindForm().Dispose();
    }

    [Fact]
    public void RaportZPolamiNaglowkaWOknieOTytule()
    {
        InfraRaport raport = new InfraRaport { TxtOkna = "Raport testowy" };
        raport.ReportDefinition = "<Report><Section Type=\"PageHeader\" Height=\"2000\">" +
            string.Concat(new[] { "Firma1", "Firma2", "Firma3", "Adres1", "Operator", "Program" }.Select((p, i) =>
                "<Field Name=\"" + p + "\" Top=\"" + i * 300 + "\" Width=\"9000\" Height=\"280\" />")) + "</Section></Report>";

        Modalnie(raport.DrukujRaport, okno =>
        {
            Assert.Equal("Raport testowy", okno.Text);
            Assert.Same(raport.Document, ((PrintPreviewDialog)okno).Document);
            Assert.Equal(1, Strony(raport.Document));
        });
        Assert.Equal("Zakład Usług Różnych", raport.Fields["Firma1"].Text);
        Assert.Equal("ul. Przykładowa 1 ", raport.Fields["Adres1"].Text);
        Assert.StartsWith("Wydrukowano programem", raport.Fields["Program"].Text);
    }
}
