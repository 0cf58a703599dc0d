/*
 * Checks that InfraFormExtender.Validate gathers one BladFormy per failing Infra control on the
 * given form, with text "field name : message" and an icon, and that the control's error provider
 * shows the same message. Controls are built first and then shown through Pomoc.Pokaz. The tests
 * also check that hiding and reshowing a control, placing one on another form, disposing one, or
 * switching off automatic validation changes which controls are checked.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Infra.Formy;
using Xunit;

public class WalidacjaFormyTests
{
    [Fact]
    public void FormaZPustymiPolamiWymaganymiDajeIchBledyAPoWypelnieniuZadnego()
    {
        InfraTextBox imie = new InfraTextBox { _NazwaPola = "Imię" };
        InfraDopisywanieTextBox kontrahent = new InfraDopisywanieTextBox { _NazwaPola = "Kontrahent" };
        InfraCombo miasto = new InfraCombo { _NazwaPola = "Miasto" };
        miasto.Items.Add("Gdańsk");
        miasto.SelectedIndex = 0;
        // Left empty but expected to give no error, since automatic validation is off for it.
        InfraTextBox bezWalidacji = new InfraTextBox { _NazwaPola = "Uwagi", _WalidacjaAutomatyczna = false };
        using (Form forma = Pomoc.Pokaz(imie, kontrahent, miasto, bezWalidacji))
        {
            List<BladFormy> bledy = InfraFormExtender.Validate(forma);

            // Miasto is absent here because it has a selected item.
            Assert.Equal(new[] { "Imię : Pole Imię jest wymagane!", "Kontrahent : To pole jest wymagane" },
                bledy.ConvertAll(b => b.text).ToArray());
            Assert.All(bledy, b => Assert.NotNull(b.ikona));
            Assert.Equal("Pole Imię jest wymagane!", Pomoc.Blad(imie, "erpShowRequired"));
            Assert.Equal("To pole jest wymagane", Pomoc.Blad(kontrahent, "erpWymagany"));

            imie.Text = "Jan";
            kontrahent.Text = "ABCD";
            Assert.Empty(InfraFormExtender.Validate(forma));
        }
    }

    [Fact]
    public void KontrolkaJestSprawdzanaRazTylkoNaSwojejFormieIDoZwolnienia()
    {
        InfraNumericEdit kwota = new InfraNumericEdit { _NazwaPola = "Kwota" };
        InfraTextBox nazwisko = new InfraTextBox { _NazwaPola = "Nazwisko" };
        InfraTextBox naInnejFormie = new InfraTextBox { _NazwaPola = "Inne" };
        using (Form forma = Pomoc.Pokaz(kwota, nazwisko))
        using (Form inna = Pomoc.Pokaz(naInnejFormie))
        {
            // Hiding and reshowing must not add Kwota twice: the sorted list below has exactly one
            // entry for each control, and none for the control on the other form.
            kwota.Visible = false;
            kwota.Visible = true;
            List<string> bledy = InfraFormExtender.Validate(forma).ConvertAll(b => b.text);
            bledy.Sort();
            Assert.Equal(new[] { "Kwota : Pole Kwota jest wymagane!", "Nazwisko : Pole Nazwisko jest wymagane!" }, bledy);

            // After disposal only the Kwota error is left.
            nazwisko.Dispose();
            Assert.Single(InfraFormExtender.Validate(forma));
        }
    }

    [Fact]
    public void BezWalidacjiAutomatycznejKontrolkaSieNieRejestruje()
    {
        InfraDopisywanieTextBox pole = new InfraDopisywanieTextBox { WalidacjaAutomatyczna = false };
        using (Form forma = Pomoc.Pokaz(pole))
        {
            pole.Visible = false;
            pole.Visible = true;
            Assert.Empty(InfraFormExtender.Validate(forma));
            // The control is still not valid, so the empty list comes from its not being checked
            // at all.
            Assert.False(pole._IsOk());
        }
    }
}
