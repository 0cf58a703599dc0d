/*
 * Tests InfraNumericEdit validation, formatting, digit-length control and the calculator dropdown,
 * each with the control hosted by Pomoc.Pokaz. Validation is observed through _IsOk, the text on
 * named error-provider fields and _GetDialogBoxErrorMessage. An empty required field fails first,
 * and zero fails only when _PozwalajNaWartoscZerowa is off. A _CustomValidation handler fails the
 * field only when it sets CriticalError; otherwise its message moves to the info provider. Other
 * tests cover EmptyAsNull, assigning values while disabled or read-only, Decimal2 text around
 * focus changes, per-keystroke digit limits and calculator arithmetic.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infra.Formy;
using Xunit;

public class InfraNumericEditTests
{
    [Fact]
    public void WalidacjaWymaganegoZeraIWlasnej()
    {
        InfraNumericEdit n = new InfraNumericEdit { _NazwaPola = "Kwota", _WyruzniajBledyKolorem = true };
        string komunikat = "";
        bool krytyczny = true;
        // The handler reads captured locals, so changing komunikat or krytyczny between _IsOk
        // calls changes the custom outcome without resubscribing.
        n._CustomValidation += delegate (object s, CustomValidationEventArgs e) { e.ErrorMessage = komunikat; e.CriticalError = krytyczny; };
        using (Pomoc.Pokaz(n))
        {
            // The starting background is saved so the test can check that it is restored once the
            // field becomes valid.
            Color tlo = n.BackColor;
            Assert.False(n._IsOk());
            // An empty value fails the default required check, and _WyruzniajBledyKolorem paints
            // the field Pink.
            Assert.Equal("Pole Kwota jest wymagane!", Pomoc.Blad(n, "erpShowRequired"));
            Assert.Equal(Color.Pink, n.BackColor);

            // Zero counts as a value and passes while zero is allowed; the original colour must
            // come back.
            n.Value = 0m;
            Assert.True(n._IsOk());
            Assert.Equal(tlo, n.BackColor);
            n._PozwalajNaWartoscZerowa = false;
            Assert.False(n._IsOk());

            n.Value = 5m;
            // An empty message lets the field pass. A non-empty message with CriticalError true
            // fails it and is shown on erpShowError.
            komunikat = "Za mało";
            Assert.False(n._IsOk());
            Assert.Equal("Za mało", Pomoc.Blad(n, "erpShowError"));
            // When the message is not critical, _IsOk passes but the same message is still shown,
            // now on erpShowInfo.
            krytyczny = false;
            Assert.True(n._IsOk());
            Assert.Equal("Za mało", Pomoc.Blad(n, "erpShowInfo"));
        }
    }

    [Fact]
    public void PoleNiewymaganeOdrzucaZeroGdyNiePozwolono()
    {
        InfraNumericEdit n = new InfraNumericEdit { _NazwaPola = "Rabat", _Wymagane = false, _PozwalajNaWartoscZerowa = false };
        using (Pomoc.Pokaz(n))
        {
            // The field is not required, so an empty value passes; zero is still rejected because
            // it is disallowed.
            Assert.True(n._IsOk());
            n.Value = 0m;
            Assert.False(n._IsOk());
            // The dialog message is the field name, " : ", then the validation message.
            Assert.Equal("Rabat : Pole Rabat nie przyjmuje wartości 0!", n._GetDialogBoxErrorMessage());
            n.Value = 2m;
            Assert.True(n._IsOk());
        }
    }

    [Fact]
    public void BezWyswietlaniaBledowNieMaIkonAleJestKomunikat()
    {
        InfraNumericEdit n = new InfraNumericEdit { _NazwaPola = "Rabat", _Wymagane = false, _PozwalajNaWartoscZerowa = false, _WyswietlajBledy = false };
        using (Pomoc.Pokaz(n))
        {
            // Unparseable text is reported with the required message. With _WyswietlajBledy false
            // the provider stays empty, but the dialog message is still built.
            n.Text = "abc";
            Assert.False(n._IsOk());
            Assert.Equal("", Pomoc.Blad(n, "erpShowRequired"));
            Assert.Equal("Rabat : Pole Rabat jest wymagane!", n._GetDialogBoxErrorMessage());

            n._Wymagane = true;
            n.Text = "";
            Assert.False(n._IsOk());
            Assert.Equal("", Pomoc.Blad(n, "erpShowRequired"));
        }
    }

    [Fact]
    public void WartoscPustaToZeroTypuAUstawienieDzialaNaZablokowanym()
    {
        // With EmptyAsNull false, an empty int field reads as 0 of DataType; switching it on makes
        // the same field read DBNull.Value.
        InfraNumericEdit n = new InfraNumericEdit { EmptyAsNull = false, DataType = typeof(int) };
        using (Pomoc.Pokaz(n))
        {
            Assert.Equal(0, n.Value);
            n.EmptyAsNull = true;
            Assert.Equal(DBNull.Value, n.Value);

            // Value and Text assignments must take effect while the control is disabled or
            // read-only, and setting Text must not clear ReadOnly.
            n.Enabled = false;
            n.Value = 7;
            Assert.Equal(7, n.Value);
            n.Enabled = true;
            n.ReadOnly = true;
            n.Text = "8";
            Assert.Equal(8, n.Value);
            Assert.True(n.ReadOnly);
        }
    }

    [Fact]
    public void FormatDecimal2PrzyEdycjiIPo()
    {
        InfraNumericEdit n = new InfraNumericEdit { _InfraFormat = InfraNumericEdit.InfraNumericFormatEnum.Decimal2 };
        TextBox inne = new TextBox();
        using (Pomoc.Pokaz(n, inne))
        {
            n.Value = 3.5m;
            // The value is shown with two decimals both before and after focus. After typing 7.1
            // and leaving to inne, the text is reformatted with two decimals in the current
            // culture.
            Assert.Equal(3.5m.ToString("F2"), n.Text);
            n.Focus();
            Application.DoEvents();
            Assert.Equal(3.5m.ToString("F2"), n.Text);
            n.Text = 7.1m.ToString();
            Pomoc.Przejdz(n, inne);
            Assert.Equal(7.1m.ToString("F2"), n.Text);
        }
    }

    /// <summary>
    /// With 3 digits before and 2 after: "123" at cursor 3 blocks a digit because the integer part
    /// is full, while "12" at cursor 2 allows it. "12.34" at cursor 5 blocks because the fraction
    /// is full, while "12.3" at cursor 4 allows it. "123.4" at cursor 1 blocks because the integer
    /// part is full even though the fraction has room. The letter A is never suppressed by this
    /// check.
    /// </summary>
    [Theory]
    [InlineData("123", 3, 2, 3, true)]
    [InlineData("12", 3, 2, 2, false)]
    [InlineData("12.34", 3, 2, 5, true)]
    [InlineData("12.3", 3, 2, 4, false)]
    [InlineData("123.4", 3, 2, 1, true)]
    [InlineData("", 3, 2, 0, false)]
    public void KontrolaDlugosciBlokujeCyfreWPelnejCzesci(string tekst, int przed, int po, int kursor, bool zablokowana)
    {
        InfraNumericEdit n = new InfraNumericEdit { _KontrolujDlugosc = true, _CyfrPrzedPrzecinkiem = przed, _CyfrPoPrzecinku = po };
        using (Pomoc.Pokaz(n))
        {
            // The dot is replaced by the control's own currency decimal separator so the text
            // parses in any culture.
            n.Text = tekst.Replace(".", n.CultureInfo.NumberFormat.CurrencyDecimalSeparator);
            n.SelectionStart = kursor;
            Assert.Equal(zablokowana, Pomoc.Klawisz(n, Keys.D5).SuppressKeyPress);
            Assert.False(Pomoc.Klawisz(n, Keys.A).SuppressKeyPress);
        }
    }

    [Fact]
    public void KalkulatorZaczynaOdZeraIObliczaPrzedZatwierdzeniem()
    {
        InfraNumericEdit n = new InfraNumericEdit();
        using (Pomoc.Pokaz(n))
        {
            // The control's only Button child opens the calculator; the value starts at 0 and the
            // dropdown is visible.
            n.Controls.OfType<Button>().Single().PerformClick();
            Application.DoEvents();
            Assert.Equal(0m, n.Value);
            Assert.True(n.DropDownForm.Visible);

            // Buttons are found by their Text. "5 + 3" is entered with no equals press, so
            // accepting must evaluate the pending sum to 8 and close the dropdown.
            foreach (string klawisz in new[] { "5", "+", "3" })
            {
                n.Calculator.Controls.OfType<Button>().Single(b => b.Text == klawisz).PerformClick();
            }
            n.DropDownForm.AcceptButton.PerformClick();

            Assert.Equal(8m, n.Value);
            Assert.False(n.DropDownForm.Visible);
        }
    }
}
