/*
 * Tests how a binding-source filter expression becomes readable text. DaneOFiltrze is checked
 * against a grid with a renamed column and a hidden one: conditions on the hidden column disappear
 * and header text replaces the column name. The other tests run FilterParser over a StringReader
 * into FilterAnalyzerImplemented. The analyzer collects a joined description in Result and a list
 * of conditions per column through GetFilter. They cover AND/OR/NOT nesting, every operator form,
 * culture-dependent numbers and dates, and FormatException on malformed input.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Infra.Formy;
using Infra.Konwersje;
using Xunit;

public class FiltrTests
{
    /// <summary>
    /// The caller's BindingSource receives the table so the test can set its Filter later. The grid
    /// is hosted by Pomoc.Pokaz, and the caller disposes it through FindForm.
    /// </summary>
    internal static C1FlexGrid Grid(BindingSource dane)
    {
        DataTable tabela = new DataTable("Towary");
        tabela.Columns.Add("Nazwa", typeof(string));
        tabela.Columns.Add("Cena", typeof(decimal));
        tabela.Columns.Add("Ukryta", typeof(int));
        for (int i = 0; i < 100; i++)
        {
            // For example, i = 7 gives "Banan 7", Cena 12 and Ukryta 1. Cena runs from 5 to 104,
            // and Ukryta cycles 0, 1, 2.
            tabela.Rows.Add((i % 2 == 0 ? "Ananas " : "Banan ") + i, 5m + i, i % 3);
        }
        dane.DataSource = tabela;
        C1FlexGrid grid = new C1FlexGrid();
        grid.DataSource = dane;
        Pomoc.Pokaz(grid);
        grid.Columns["Nazwa"].HeaderText = "Nazwa towaru";
        grid.Columns["Ukryta"].Visible = false;
        return grid;
    }

    [Fact]
    public void OpisFiltraWydrukuPomijaUkrytaKolumne()
    {
        BindingSource dane = new BindingSource();
        C1FlexGrid grid = Grid(dane);
        dane.Filter = "[Nazwa] LIKE 'A%' AND Cena > 10.5 AND Ukryta = 1";

        DaneOFiltrze filtr = new DaneOFiltrze(dane, grid, false);

        Assert.True(filtr.JestFiltr);
        // The Ukryta condition is dropped because that column is hidden. Nazwa is shown by its
        // header text, and the remaining conditions are joined by "oraz" on separate lines. 10.5m
        // is concatenated, so the decimal appears in the current culture.
        Assert.Equal("Nazwa towaru LIKE 'A%'" + Environment.NewLine + "oraz" + Environment.NewLine + "Cena > " + 10.5m,
            filtr.DajTekstFiltra());
        // The per-column text leaves out the column name and keeps only the operator and operand.
        Assert.Equal("LIKE 'A%'", filtr.DajTekstFiltra("Nazwa"));
        Assert.Equal("> " + 10.5m, filtr.DajTekstFiltra("Cena"));

        dane.Filter = null;
        Assert.False(new DaneOFiltrze(dane, grid, false).JestFiltr);
        grid.FindForm().Dispose();
    }

    /// <summary>
    /// Only A and U are mapped; unmapped columns such as B and C keep their own names in the
    /// output.
    /// </summary>
    private static FilterAnalyzerImplemented Analizuj(string filtr, IFormatProvider format = null)
    {
        Dictionary<string, string> kolumny = new Dictionary<string, string> { { "A", "Kol A" }, { "U", "KOLUMNA_UKRYTA" } };
        FilterAnalyzerImplemented analizator = new FilterAnalyzerImplemented(kolumny, format);
        new FilterParser(new StringReader(filtr), analizator).Parse();
        return analizator;
    }

    /// <summary>
    /// AND binds tighter than OR, so an AND inside an OR is parenthesised. A top-level AND chain is
    /// split onto lines joined by "oraz", and nested ANDs are flattened into that chain. An OR
    /// group placed under AND loses its parentheses and sits on its own line.
    /// </summary>
    [Theory]
    [InlineData("A = 1 OR B = 2 AND C = 3", "Kol A = 1 lub (B = 2 oraz C = 3)")]
    [InlineData("(A = 1 OR B = 2) AND NOT C = 3", "Kol A = 1 lub B = 2\noraz\nnie C = 3")]
    [InlineData("NOT (A = 1 AND (B = 2))", "nie (Kol A = 1 oraz B = 2)")]
    [InlineData("A = 1 AND (B = 2 AND C = 3)", "Kol A = 1\noraz\nB = 2\noraz\nC = 3")]
    [InlineData("U = 1 AND A = 2", "KOLUMNA_UKRYTA = 1\noraz\nKol A = 2")]
    public void AndOrNotINawiasy(string filtr, string opis)
    {
        Assert.Equal(opis, Analizuj(filtr).Result);
    }

    [Fact]
    public void KazdaPostacOperatoraTrafiaDoFiltraKolumny()
    {
        // All thirteen conditions are on A, so GetFilter("A") must return them in input order.
        // NOT, NOT LIKE and NOT IN become a "nie" prefix, while IS NOT NULL stays as written. The
        // doubled quote is kept.
        FilterAnalyzerImplemented a = Analizuj(
            "A = 1 AND A <> 2 AND A < 3 AND A > 4 AND A <= 5 AND A >= 6 AND A LIKE 'X*' AND A NOT LIKE 'Y%' " +
            "AND A IN (1, 'B') AND A NOT IN (TRUE) AND A IS NULL AND A IS NOT NULL AND NOT A = 'O''BRIEN'");

        Assert.Equal(new[] { "= 1", "<> 2", "< 3", "> 4", "<= 5", ">= 6", "LIKE 'X*'", "nie LIKE 'Y%'",
            "IN (1, 'B')", "nie IN (TRUE)", "IS NULL", "IS NOT NULL", "nie = 'O''BRIEN'" }, a.GetFilter("A"));
        // Result uses the mapped display name, while GetFilter entries omit the column entirely.
        Assert.Contains("\noraz\nnie Kol A LIKE 'Y%'\n", a.Result);
        Assert.Empty(a.GetFilter("B"));
    }

    [Fact]
    public void LiczbyIDatySaWPodanymFormacie()
    {
        // With pl-PL, 10.5 is written with a comma and the date as day.month.year; B is unmapped,
        // so it stays B.
        Assert.Equal("Kol A > 10,5 lub B = 31.12.2020",
            Analizuj("A > 10.5 OR B = #12/31/2020#", new CultureInfo("pl-PL")).Result);
    }

    [Theory]
    [InlineData("A = ")]
    [InlineData("A = 'X")]
    [InlineData("A = 1 AND")]
    [InlineData("(A = 1")]
    [InlineData("A ! 1")]
    [InlineData("A = 1 B = 2")]
    public void NieczytelneWyrazenieDajeFormatException(string filtr)
    {
        // The inputs are a missing operand, an unterminated string, a trailing AND, an unclosed
        // parenthesis, an unknown operator and two conditions with no connective. Each must fail
        // with a message containing "pozycji".
        Assert.Contains("pozycji", Assert.Throws<FormatException>(() => Analizuj(filtr)).Message);
    }
}
