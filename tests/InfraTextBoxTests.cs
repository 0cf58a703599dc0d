/*
 * Tests InfraTextBox: required and custom validation, an Infra-to-C1 mask conversion, read-only
 * key blocking, first-letter capitalisation and an overflow tooltip. Validation routes messages to
 * the named error providers erpShowRequired, erpShowError and erpShowInfo. NullText is expected to
 * follow the last text that passed validation. The mask tests check both a control with
 * _MaskaINFRA set and KonwersjaMaski.InfraMask2C1Mask called directly.
 */
using System;
using System.Windows.Forms;
using Infra.Formy;
using Xunit;

public class InfraTextBoxTests
{
    [Fact]
    public void WalidacjaPolaWymaganegoIWlasnej()
    {
        InfraTextBox t = new InfraTextBox { _NazwaPola = "Nazwisko" };
        string komunikat = "";
        bool krytyczny = true;
        t._CustomValidation += delegate (object s, CustomValidationEventArgs e) { e.ErrorMessage = komunikat; e.CriticalError = krytyczny; };
        bool zwolniony = false;
        // Subscribing before the form is shown lets the check after the using block confirm that
        // the provider is disposed with the form.
        Pomoc.Pole<ErrorProvider>(t, "erpShowRequired").Disposed += delegate { zwolniony = true; };
        using (Pomoc.Pokaz(t))
        {
            Assert.False(t._IsOk());
            Assert.Equal("Pole Nazwisko jest wymagane!", Pomoc.Blad(t, "erpShowRequired"));
            // NullText starts null. It becomes "Kowalski" only after _IsOk passes with that text.
            Assert.Null(t.NullText);

            t.Text = "Kowalski";
            komunikat = "Nazwisko zajęte";
            Assert.False(t._IsOk());
            Assert.Equal("Nazwisko zajęte", Pomoc.Blad(t, "erpShowError"));
            Assert.Equal("Nazwisko : Nazwisko zajęte", t._GetDialogBoxErrorMessage());

            krytyczny = false;
            Assert.True(t._IsOk());
            Assert.Equal("Nazwisko zajęte", Pomoc.Blad(t, "erpShowInfo"));
            Assert.Same(Pomoc.Pole<ErrorProvider>(t, "erpShowInfo").Icon, t.DajIkoneBledu());
            Assert.Equal("Kowalski", t.NullText);

            // Clearing the text makes the required check win: the info message is cleared and the
            // required message returns.
            t.Text = "";
            Assert.False(t._IsOk());
            Assert.Equal("", Pomoc.Blad(t, "erpShowInfo"));
            Assert.Equal("Pole Nazwisko jest wymagane!", Pomoc.Blad(t, "erpShowRequired"));

            t.ReadOnly = true;
            // When ReadOnly, a letter key is suppressed at key-down and its character is marked
            // handled at key-press.
            Assert.True(Pomoc.Klawisz(t, Keys.A).SuppressKeyPress);
            Assert.True(Pomoc.Znak(t, 'a').Handled);
        }
        Assert.True(zwolniony);
    }

    [Fact]
    public void BezWyswietlaniaBledowPustePoleWymaganeBezIkonyZKomunikatem()
    {
        InfraTextBox t = new InfraTextBox { _NazwaPola = "Imię", _WyswietlajBledy = false };
        using (Pomoc.Pokaz(t))
        {
            Assert.False(t._IsOk());
            Assert.Equal("", Pomoc.Blad(t, "erpShowRequired"));
            Assert.Equal("Imię : Pole Imię jest wymagane!", t._GetDialogBoxErrorMessage());
        }
    }

    [Fact]
    public void MaskaInfraPrzyjmujeTylkoPasujacyTekst()
    {
        // The Infra mask is converted on assignment: ! becomes >, A becomes L, 9 becomes 0. VALUE
        // in _ErrorText is replaced by the value; for rejected text that value is empty, which
        // gives the empty quotes.
        InfraTextBox t = new InfraTextBox { _NazwaPola = "Rejestracja", _MaskaINFRA = true, EditMask = "!AA-9999", _ErrorText = "Zła wartość 'VALUE'" };
        using (Pomoc.Pokaz(t))
        {
            Assert.Equal(">LL-0000", t.EditMask);

            t.Text = "gd-1234";
            Assert.True(t._IsOk());
            // The > in the converted mask makes Value uppercase, even though lowercase letters
            // were typed.
            Assert.Equal("GD-1234", t.Value);

            t.Text = "gd-12a4";
            Assert.False(t._IsOk());
            Assert.Equal("Rejestracja : Zła wartość ''", t._GetDialogBoxErrorMessage());
        }
    }

    [Theory]
    [InlineData("9#ANX!", "0#LA&>")]
    [InlineData("0L?&>\\", "\\0\\L\\?\\&\\>\\\\")]
    [InlineData("(99) 9-x", "(00) 0-x")]
    public void KonwersjaMaskiInfra(string maskaInfra, string maskaC1)
    {
        Assert.Equal(maskaC1, Infra.Konwersje.KonwersjaMaski.InfraMask2C1Mask(maskaInfra));
    }

    [Fact]
    public void PrzyWyjsciuPierwszaLiteraDuzaATooltipTylkoDlaNiewidocznegoTekstu()
    {
        // Width 60 lets the short name fit but not the long sentence, so the tooltip is set on
        // leaving only when the text is cut off.
        InfraTextBox t = new InfraTextBox { _PowiekszajPierwszaLitere = true, Width = 60 };
        TextBox inne = new TextBox();
        using (Pomoc.Pokaz(t, inne))
        {
            ToolTip tip = Pomoc.Pole<ToolTip>(t, "tltTip");
            t.Text = "kowalski";
            Pomoc.Przejdz(t, inne);
            Assert.Equal("Kowalski", t.Text);
            Assert.True(t.CzyCalyTekstWidoczny());
            Assert.Equal("", tip.GetToolTip(t));

            t.Text = "bardzo długie nazwisko, którego nie widać w polu";
            Pomoc.Przejdz(t, inne);
            Assert.False(t.CzyCalyTekstWidoczny());
            Assert.Equal(t.Text, tip.GetToolTip(t));
        }
    }
}
