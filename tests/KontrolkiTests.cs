/*
 * Tests several controls. DataGrid column reordering by header drag is simulated through protected
 * OnMouseDown/OnMouseUp calls via Pomoc.Wywolaj. InfraCombo tests cover required-before-custom
 * validation, NullText with and without ValueMember, the read-only look and key blocking, and the
 * search button with F5. InfraDopisywanieTextBox tests cover text mirroring with its inner box,
 * button events, visibility/enabled change events and validation on leave. InfraExpanderPanel
 * collapse, expand and border drawing are checked, and FilterCheckBox is checked keeping Checked
 * in step with an IGrid.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infra.Formy;
using Xunit;

public class FabrykaDataGridPlusTests
{
    /// <summary>
    /// One data row ensures a header row and cell bounds exist. The table name must match the
    /// TableStyles key that Kolejnosc reads, and the factory's returned grid is used instead of the
    /// input.
    /// </summary>
    private static DataGrid Grid()
    {
        DataTable osoby = new DataTable("Osoby");
        osoby.Columns.Add("Imie");
        osoby.Columns.Add("Nazwisko");
        osoby.Columns.Add("Miasto");
        osoby.Rows.Add("Jan", "Kowalski", "Gdańsk");
        DataGrid grid = new DataGrid { Width = 400, Height = 150, DataSource = osoby };
        return FabrykaDataGridPlus.DajDataGridPlus(grid, "Osoby");
    }

    /// <summary>
    /// Row 0 is the first data row, so a point 5 px above its top lands in the header and 5 px
    /// right of its left edge stays inside the column.
    /// </summary>
    private static Point Naglowek(DataGrid grid, int kolumna)
    {
        Rectangle komorka = grid.GetCellBounds(0, kolumna);
        return new Point(komorka.Left + 5, komorka.Top - 5);
    }

    /// <summary>
    /// Only down and up are sent, with no move events, so the drop target comes from the up
    /// coordinates alone.
    /// </summary>
    private static void Przeciagnij(DataGrid grid, Point z, Point na)
    {
        Pomoc.Wywolaj(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, z.X, z.Y, 0));
        Pomoc.Wywolaj(grid, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, na.X, na.Y, 0));
    }

    private static string Kolejnosc(DataGrid grid)
    {
        return string.Join(",", grid.TableStyles["Osoby"].GridColumnStyles.Cast<DataGridColumnStyle>().Select(c => c.MappingName));
    }

    [Fact]
    public void PrzeciagniecieNaglowkaNaInnyPrzesuwaKolumnePrzedNiego()
    {
        DataGrid grid = Grid();
        using (Pomoc.Pokaz(grid))
        {
            // Confirms that the computed point really hit-tests as a column header before the drag
            // relies on it.
            Assert.Equal(DataGrid.HitTestType.ColumnHeader, grid.HitTest(Naglowek(grid, 2)).Type);
            // Dropping Miasto (column 2) on Imie (column 0) moves it before the target.
            Przeciagnij(grid, Naglowek(grid, 2), Naglowek(grid, 0));
            Assert.Equal("Miasto,Imie,Nazwisko", Kolejnosc(grid));
        }
    }

    [Fact]
    public void KlikniecieGridaBezDanychNieSzkodziPozniejszemuPrzeciaganiu()
    {
        DataGrid grid = Grid();
        object osoby = grid.DataSource;
        grid.DataSource = null;
        using (Pomoc.Pokaz(grid))
        {
            // A click with no data source must leave no state that breaks a later drag once the
            // data is restored.
            Przeciagnij(grid, new Point(20, 5), new Point(20, 5));
            grid.DataSource = osoby;
            Przeciagnij(grid, Naglowek(grid, 2), Naglowek(grid, 0));
            Assert.Equal("Miasto,Imie,Nazwisko", Kolejnosc(grid));
        }
    }

    [Fact]
    public void PuszczeniePozaNaglowkiemNieZmieniaKolejnosci()
    {
        DataGrid grid = Grid();
        using (Pomoc.Pokaz(grid))
        {
            // Imie moved before Miasto gives Nazwisko,Imie,Miasto. The next drop, 5 px below the
            // header into a data cell, must leave that order unchanged.
            Przeciagnij(grid, Naglowek(grid, 0), Naglowek(grid, 2));
            Assert.Equal("Nazwisko,Imie,Miasto", Kolejnosc(grid));

            Rectangle komorka = grid.GetCellBounds(0, 1);
            Przeciagnij(grid, Naglowek(grid, 0), new Point(komorka.Left + 5, komorka.Top + 5));
            Assert.Equal("Nazwisko,Imie,Miasto", Kolejnosc(grid));
        }
    }
}

public class InfraComboTests
{
    [Fact]
    public void WalidacjaWymaganegoPrzedWlasnaIIkonyBledow()
    {
        InfraCombo c = new InfraCombo { _NazwaPola = "Miasto" };
        c.Items.AddRange(new object[] { "Warszawa", "Kraków" });
        int wywolania = 0;
        bool krytyczny = true;
        // The counter proves that custom validation does not run while the required check is
        // failing.
        c._CustomValidation += delegate (object s, CustomValidationEventArgs e) { wywolania++; e.ErrorMessage = "Spoza listy"; e.CriticalError = krytyczny; };
        using (Pomoc.Pokaz(c))
        {
            c.SelectedIndex = -1;
            // The counter is reset after clearing the selection so that only the _IsOk call is
            // counted.
            wywolania = 0;
            Assert.False(c._IsOk());
            Assert.Equal(0, wywolania);
            Assert.Equal("To pole jest wymagane!", Pomoc.Blad(c, "erpShowRequired"));
            // The provider text omits the field name, but the dialog message still prefixes it
            // with " : ".
            Assert.Equal("Miasto : To pole jest wymagane!", c._GetDialogBoxErrorMessage());

            c.Text = "Gdańsk";
            // The custom error is expected to be shown right after Text changes, with no _IsOk
            // call in between.
            Assert.Equal("Spoza listy", Pomoc.Blad(c, "erpShowError"));
            Assert.Same(Pomoc.Pole<ErrorProvider>(c, "erpShowError").Icon, c.DajIkoneBledu());
            krytyczny = false;
            Assert.True(c._IsOk());
            Assert.Equal("Spoza listy", Pomoc.Blad(c, "erpShowInfo"));
        }
    }

    private class Miasto
    {
        public string Kod { get; set; }
        public string Nazwa { get; set; }
    }

    [Fact]
    public void NullTextZValueMemberIBezOrazPierwszaWartosc()
    {
        // _PierwszaWartosc = 1 selects the second item when shown, and NullText reports that
        // item's text. Setting NullText to null clears the selection.
        InfraCombo bezWartosci = new InfraCombo { _PierwszaWartosc = 1 };
        bezWartosci.Items.AddRange(new object[] { "Warszawa", "Kraków" });
        InfraCombo zWartoscia = new InfraCombo { DisplayMember = "Nazwa", ValueMember = "Kod" };
        zWartoscia.DataSource = new[] { new Miasto { Kod = "WAW", Nazwa = "Warszawa" }, new Miasto { Kod = "KRK", Nazwa = "Kraków" } };
        using (Pomoc.Pokaz(bezWartosci, zWartoscia))
        {
            Assert.Equal(1, bezWartosci.SelectedIndex);
            Assert.Equal("Kraków", bezWartosci.NullText);
            bezWartosci.NullText = null;
            Assert.Equal(-1, bezWartosci.SelectedIndex);
            Assert.Null(bezWartosci.NullText);

            // With ValueMember set, NullText is matched against Kod, so "KRK" selects the item
            // displayed as Kraków.
            zWartoscia.NullText = "KRK";
            Assert.Equal("Kraków", zWartoscia.Text);
            Assert.Equal("KRK", zWartoscia.NullText);
        }
    }

    [Fact]
    public void TylkoDoOdczytuBlokujeKlawiszeIPrzywracaWyglad()
    {
        InfraCombo c = new InfraCombo { ReadOnlyBackColor = Color.Gainsboro, BtnSzukajVisible = true };
        c.Items.AddRange(new object[] { "Warszawa", "Kraków" });
        Button ok = new Button();
        int klikniecia = 0;
        ok.Click += delegate { klikniecia++; };
        using (Form forma = Pomoc.Pokaz(c, ok))
        {
            forma.AcceptButton = ok;
            Color tlo = c.BackColor;
            Button szukaj = Pomoc.Pole<Button>(c, "btnSzukaj");

            c.ReadOnly = true;
            // Read-only switches to the Simple style, ReadOnlyBackColor and a hidden search
            // button. Down, Delete and typing are swallowed, but Right passes through.
            Assert.Equal(ComboBoxStyle.Simple, ((ComboBox)c).DropDownStyle);
            Assert.Equal(Color.Gainsboro, c.BackColor);
            Assert.False(szukaj.Visible);
            Assert.True(Pomoc.Klawisz(c, Keys.Down).Handled);
            Assert.True(Pomoc.Klawisz(c, Keys.Delete).Handled);
            Assert.False(Pomoc.Klawisz(c, Keys.Right).Handled);
            Assert.True(Pomoc.Znak(c, 'a').Handled);
            // Enter is still expected to reach the form's AcceptButton, giving exactly one click.
            Pomoc.Znak(c, '\r');
            Assert.Equal(1, klikniecia);

            // Leaving read-only must restore the DropDown style, the saved background, the search
            // button and normal key handling.
            c.ReadOnly = false;
            Assert.Equal(ComboBoxStyle.DropDown, ((ComboBox)c).DropDownStyle);
            Assert.Equal(tlo, c.BackColor);
            Assert.True(szukaj.Visible);
            Assert.False(Pomoc.Klawisz(c, Keys.Down).Handled);
            Assert.False(Pomoc.Znak(c, 'a').Handled);
        }
    }

    [Fact]
    public void PrzyciskSzukajIKlawiszF5()
    {
        InfraCombo c = new InfraCombo();
        int szukania = 0;
        c.BtnSzukajClick += delegate { szukania++; };
        using (Pomoc.Pokaz(c))
        {
            Button szukaj = Pomoc.Pole<Button>(c, "btnSzukaj");
            Assert.False(szukaj.Visible);
            c.BtnSzukajVisible = true;
            Assert.True(szukaj.Visible);
            szukaj.PerformClick();
            // F5 raises BtnSzukajClick like the button, giving 2 calls, but not while read-only.
            // The button is placed 45 px from the right edge, so Width 200 puts it at Left 155.
            Pomoc.Klawisz(c, Keys.F5);
            Assert.Equal(2, szukania);

            c.ReadOnly = true;
            Pomoc.Klawisz(c, Keys.F5);
            Assert.Equal(2, szukania);

            c.Width = 200;
            Assert.Equal(200 - 45, szukaj.Left);
        }
    }
}

public class InfraDopisywanieTextBoxTests
{
    [Fact]
    public void TekstPrzyciskiIF5()
    {
        InfraDopisywanieTextBox d = new InfraDopisywanieTextBox { _NazwaPola = "Kontrahent" };
        string zdarzenia = "";
        d.TextChanged += delegate { zdarzenia += "T"; };
        d.DodajClick += delegate { zdarzenia += "D"; };
        d.SzukajClick += delegate { zdarzenia += "S"; };
        using (Pomoc.Pokaz(d))
        {
            // Text mirrors PoleTekstowe in both directions, and each change raises TextChanged
            // once ("TT"). Then D and S come from the buttons, and the second S comes from F5.
            d.PoleTekstowe.Text = "ABCD";
            Assert.Equal("ABCD", d.Text);
            d.Text = "EFG";
            Assert.Equal("EFG", d.PoleTekstowe.Text);

            Pomoc.Pole<Button>(d, "btnDodaj").PerformClick();
            Pomoc.Pole<Button>(d, "btnSzukaj").PerformClick();
            Pomoc.Klawisz(d.PoleTekstowe, Keys.F5);
            Assert.Equal("TTDSS", zdarzenia);

            // F5 is ignored when search is hidden, disabled or the control is read-only, so no
            // event is added.
            d.SzukajWidoczny = false;
            Pomoc.Klawisz(d.PoleTekstowe, Keys.F5);
            d.SzukajWidoczny = true;
            d.SzukajWlaczony = false;
            Pomoc.Klawisz(d.PoleTekstowe, Keys.F5);
            d.SzukajWlaczony = true;
            d.ReadOnly = true;
            Pomoc.Klawisz(d.PoleTekstowe, Keys.F5);
            Assert.Equal("TTDSS", zdarzenia);
        }
    }

    [Fact]
    public void WidocznoscIWlaczeniePrzyciskowZeZdarzeniami()
    {
        InfraDopisywanieTextBox d = new InfraDopisywanieTextBox();
        string zdarzenia = "";
        d.DodajVisibleChanged += delegate { zdarzenia += "dv"; };
        d.SzukajVisibleChanged += delegate { zdarzenia += "sv"; };
        d.DodajEnabledChanged += delegate { zdarzenia += "de"; };
        d.SzukajEnabledChanged += delegate { zdarzenia += "se"; };
        InfraDopisywanieTextBox u = new InfraDopisywanieTextBox();
        using (Form forma = Pomoc.Pokaz(d, u))
        {
            // DodajWidoczny set while the form is hidden must still read false after the form is
            // shown.
            forma.Hide();
            u.DodajWidoczny = false;
            forma.Show();
            Assert.False(u.DodajWidoczny);
            Assert.True(u.SzukajWidoczny);
            d.DodajWidoczny = false;
            d.SzukajWidoczny = false;
            Assert.False(Pomoc.Pole<Panel>(d, "pnlDodaj").Visible);
            // Each property change fires its event once. Repeating DodajWlaczony = false fires
            // nothing, which leaves four events.
            d.DodajWlaczony = false;
            d.SzukajWlaczony = false;
            d.DodajWlaczony = false;
            Assert.Equal("dvsvdese", zdarzenia);

            d.DodajWlaczony = true;
            d.SzukajWlaczony = true;
            // ReadOnly forces both buttons off and makes the inner text box read-only.
            d.ReadOnly = true;
            Assert.False(d.DodajWlaczony);
            Assert.False(d.SzukajWlaczony);
            Assert.True(d.PoleTekstowe.ReadOnly);
        }
    }

    [Fact]
    public void WalidacjaPrzyWyjsciuWymaganeIWlasna()
    {
        InfraDopisywanieTextBox d = new InfraDopisywanieTextBox { _NazwaPola = "Kontrahent" };
        bool krytyczny = true;
        d._CustomValidation += delegate (object s, CustomValidationEventArgs e) { e.ErrorMessage = "Nieznany"; e.CriticalError = krytyczny; };
        TextBox inne = new TextBox();
        // With WalidacjaAutomatyczna off, leaving an empty field sets no required error.
        InfraDopisywanieTextBox bez = new InfraDopisywanieTextBox { WalidacjaAutomatyczna = false };
        using (Pomoc.Pokaz(d, inne, bez))
        {
            Pomoc.Przejdz(d.PoleTekstowe, inne);
            Assert.Equal("To pole jest wymagane", Pomoc.Blad(d, "erpWymagany"));
            Pomoc.Przejdz(bez.PoleTekstowe, inne);
            Assert.Equal("", Pomoc.Blad(bez, "erpWymagany"));

            // Once text is present, the required error clears and the custom error shows on
            // erpBlad. A non-critical custom error passes, and DajIkoneBledu returns the erpInfo
            // icon.
            d.Text = "X";
            Assert.False(d._IsOk());
            Assert.Equal("Nieznany", Pomoc.Blad(d, "erpBlad"));
            Assert.Equal("", Pomoc.Blad(d, "erpWymagany"));
            krytyczny = false;
            Assert.True(d._IsOk());
            Assert.Same(Pomoc.Pole<ErrorProvider>(d, "erpInfo").Icon, d.DajIkoneBledu());
        }
    }
}

public class InfraExpanderPanelTests
{
    [Fact]
    public void ZwijaDoNaglowkaIRozwijaPrzyciskiemPodwojnymKlikiemIWlasciwoscia()
    {
        InfraExpanderPanel p = new InfraExpanderPanel { Height = 150 };
        p.ZawartoscGora.Controls.Add(new Label { Text = "Nagłówek" });
        p.ZawartoscRozwinieta.Controls.Add(new TextBox());
        int zmiany = 0;
        p.RozwinietyChaged += delegate { zmiany++; };
        using (Pomoc.Pokaz(p))
        {
            // The panel starts collapsed to a header shorter than 150, and the button expands it
            // to the full 150.
            int naglowek = p.Height;
            Assert.True(naglowek < 150);

            Pomoc.Pole<Button>(p, "btnZwinRozwin").PerformClick();
            Assert.True(p.Rozwiniety);
            Assert.Equal(150, p.Height);

            Pomoc.Wywolaj(p.ZawartoscGora, "OnDoubleClick", EventArgs.Empty);
            Assert.Equal(naglowek, p.Height);

            // With PozwolNaZwijanieRozwijanie off, a double click is ignored but the Rozwiniety
            // property still works. Three changes are counted: the button, the double click and
            // the property.
            p.PozwolNaZwijanieRozwijanie = false;
            Pomoc.Wywolaj(p.ZawartoscGora, "OnDoubleClick", EventArgs.Empty);
            Assert.False(p.Rozwiniety);
            p.Rozwiniety = true;
            Assert.Equal(150, p.Height);
            Assert.Equal(3, zmiany);
        }
    }

    [Fact]
    public void RamkaRysowanaGdyRysowacRamke()
    {
        InfraExpanderPanel p = new InfraExpanderPanel { Height = 100, Width = 200, Rozwiniety = true };
        using (Pomoc.Pokaz(p))
        {
            TableLayoutPanel gora = Pomoc.Pole<TableLayoutPanel>(p, "pnlGora");
            // ToArgb is compared because Color equality also compares names. The left edge at
            // mid-height must be drawn in ActiveBorder only while RysowacRamke is on.
            Assert.Equal(SystemColors.ActiveBorder.ToArgb(), Rysuj(gora).GetPixel(0, gora.Height / 2).ToArgb());
            p.RysowacRamke = false;
            Assert.NotEqual(SystemColors.ActiveBorder.ToArgb(), Rysuj(gora).GetPixel(0, gora.Height / 2).ToArgb());
        }
    }

    /// <summary>
    /// The bitmap matches the control's size and is cleared to white so that a missing border shows
    /// background. OnPaint is invoked directly with the client rectangle.
    /// </summary>
    private static Bitmap Rysuj(Control c)
    {
        Bitmap obraz = new Bitmap(c.Width, c.Height);
        using (Graphics g = Graphics.FromImage(obraz))
        {
            g.Clear(Color.White);
            Pomoc.Wywolaj(c, "OnPaint", new PaintEventArgs(g, c.ClientRectangle));
        }
        return obraz;
    }
}

public class FilterCheckBoxTests
{
    /// <summary>
    /// Records ShowFilter/HideFilter calls in Filtr and reports it back through FilterStatus.
    /// </summary>
    private class Grid : IGrid
    {
        public bool Filtr;

        public void ShowFilter() { Filtr = true; }

        public void HideFilter() { Filtr = false; }

        public bool FilterStatus() { return Filtr; }
    }

    [Fact]
    public void ZaznaczeniePokazujeIUkrywaFiltrGrida()
    {
        FilterCheckBox pole = new FilterCheckBox();
        using (Pomoc.Pokaz(pole))
        {
            Grid grid = new Grid { Filtr = true };
            // Assigning Grid copies FilterStatus into Checked, and toggling Checked calls
            // ShowFilter or HideFilter.
            pole.Grid = grid;
            Assert.True(pole.Checked);

            pole.Checked = false;
            Assert.False(grid.Filtr);
            pole.Checked = true;
            Assert.True(grid.Filtr);

            // A new grid's status (false) is read without hiding the old grid's filter, which
            // stays true.
            pole.Grid = new Grid();
            Assert.False(pole.Checked);
            Assert.True(grid.Filtr);
        }
    }
}
