/*
 * Builds a demo window with several library controls and sample data, wires their events, and adds
 * buttons for print preview, printing, a report and form validation. Every control goes through
 * Dodaj, which sets its position and width and adds it to the form; any height is set afterwards
 * on the returned control. The goods grid is bound through bdsTowary, whose Filter follows the
 * hidden txtFiltr. chkFiltr reaches that text box through the nested GridZFiltrem, which toggles
 * it and reapplies the filter through UstawFiltr. Column formatting waits for OnLoad, and each
 * print action builds a fresh DrukowanieGrida from the grid and binding source.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Infra.Formy;

namespace Infra.Formy.Przyklad
{
    /// <summary>
    /// Przyklad: jedna forma z kazda kontrolka biblioteki i odrobina danych.
    /// </summary>
    public class FormaPrzykladu : Form
    {
        private InfraTextBox txtNazwisko = new InfraTextBox();
        private InfraNumericEdit numKwota = new InfraNumericEdit();
        private InfraCombo cmbMiasto = new InfraCombo();
        private InfraDopisywanieTextBox dtbKontrahent = new InfraDopisywanieTextBox();
        private InfraExpanderPanel pnlUwagi = new InfraExpanderPanel();
        private C1FlexGrid grdTowary = new C1FlexGrid();
        private BindingSource bdsTowary = new BindingSource();
        /// <summary>
        /// Holds the filter expression for bdsTowary in DataView filter syntax. Its Visible flag is
        /// also the on/off state of the filter, which both UstawFiltr and GridZFiltrem read.
        /// </summary>
        private TextBox txtFiltr = new TextBox();
        private FilterCheckBox chkFiltr = new FilterCheckBox();
        private DataGrid grdOsoby = new DataGrid();

        public FormaPrzykladu()
        {
            Text = "Infra.Formy - przykład";
            ClientSize = new Size(760, 600);

            Dodaj(new Label { Text = "Nazwisko" }, 10, 10, 90);
            txtNazwisko._NazwaPola = "Nazwisko";
            Dodaj(txtNazwisko, 110, 10, 200);
            Dodaj(new Label { Text = "Kwota" }, 10, 40, 90);
            numKwota._NazwaPola = "Kwota";
            numKwota._InfraFormat = InfraNumericEdit.InfraNumericFormatEnum.Decimal2;
            numKwota._CustomValidation += delegate (object sender, CustomValidationEventArgs e)
            {
                // ValueIsDbNull is checked first because Convert.ToDecimal throws
                // InvalidCastException on DBNull, so an empty field passes. For example, 10000
                // passes and 10000.01 sets the message.
                if (!numKwota.ValueIsDbNull && Convert.ToDecimal(numKwota.Value) > 10000m)
                {
                    e.ErrorMessage = "Kwota nie może przekroczyć 10 000";
                }
            };
            Dodaj(numKwota, 110, 40, 200);
            Dodaj(new Label { Text = "Miasto" }, 10, 70, 90);
            cmbMiasto._NazwaPola = "Miasto";
            cmbMiasto.Items.AddRange(new object[] { "Warszawa", "Kraków", "Gdańsk" });
            cmbMiasto.BtnSzukajVisible = true;
            // The search button selects index 0, which is Warszawa, the first city added above.
            cmbMiasto.BtnSzukajClick += delegate { cmbMiasto.SelectedIndex = 0; };
            Dodaj(cmbMiasto, 110, 70, 200);
            Dodaj(new Label { Text = "Kontrahent" }, 10, 100, 90);
            dtbKontrahent._NazwaPola = "Kontrahent";
            dtbKontrahent.DodajClick += delegate { dtbKontrahent.Text = "Nowy kontrahent"; };
            dtbKontrahent.SzukajClick += delegate { dtbKontrahent.Text = "ABCD Sp. z o.o."; };
            Dodaj(dtbKontrahent, 110, 100, 232);

            pnlUwagi.ZawartoscGora.Controls.Add(new Label { Text = "Uwagi (podwójne kliknięcie zwija)", AutoSize = true });
            pnlUwagi.ZawartoscRozwinieta.Controls.Add(new TextBox { Multiline = true, Dock = DockStyle.Fill, Text = "Treść uwag" });
            pnlUwagi.Rozwiniety = true;
            Dodaj(pnlUwagi, 380, 10, 360);
            // Set after Dodaj, because Dodaj sets only the location and the width.
            pnlUwagi.Height = 120;

            DataTable towary = new DataTable("Towary");
            towary.Columns.Add("Nazwa", typeof(string));
            towary.Columns.Add("Cena", typeof(decimal));
            towary.Columns.Add("Data", typeof(DateTime));
            towary.Columns.Add("Dostepny", typeof(bool));
            towary.Columns.Add("Ukryta", typeof(int));
            towary.Rows.Add("Ananas", 12.5m, new DateTime(2026, 1, 15), true, 1);
            towary.Rows.Add("Banan", 4.2m, new DateTime(2026, 2, 1), false, 2);
            towary.Rows.Add("Arbuz", 19.9m, new DateTime(2026, 3, 10), true, 1);
            bdsTowary.DataSource = towary;
            // The grid is bound to the BindingSource rather than to the table, so setting
            // bdsTowary.Filter narrows the rows the grid shows.
            grdTowary.DataSource = bdsTowary;
            Dodaj(grdTowary, 10, 140, 500).Height = 150;
            // With the three rows above, only Ananas (12.5) and Arbuz (19.9) match. Banan fails
            // both conditions.
            txtFiltr.Text = "Nazwa LIKE 'A%' AND Cena > 10";
            txtFiltr.Visible = false;
            // The text is assigned before this handler is attached and the box starts hidden, so
            // no filter is active when the form opens.
            txtFiltr.TextChanged += delegate { UstawFiltr(); };
            Dodaj(txtFiltr, 520, 170, 230);
            // The nested class gets this form so that it can reach the private txtFiltr and
            // UstawFiltr.
            chkFiltr.Grid = new GridZFiltrem(this);
            Dodaj(chkFiltr, 520, 140, 100);

            DataTable osoby = new DataTable("Osoby");
            osoby.Columns.Add("Imie");
            osoby.Columns.Add("Nazwisko");
            osoby.Columns.Add("Miasto");
            osoby.Rows.Add("Jan", "Kowalski", "Warszawa");
            osoby.Rows.Add("Anna", "Nowak", "Kraków");
            grdOsoby.DataSource = osoby;
            FabrykaDataGridPlus.DajDataGridPlus(grdOsoby, "Osoby");
            Dodaj(grdOsoby, 10, 300, 500).Height = 150;

            // Buttons sit in one row, 140 wide and 150 apart.
            Dodaj(Przycisk("Podgląd wydruku", delegate { Wydruk().PokazPodgladWydruku(); }), 10, 470, 140);
            Dodaj(Przycisk("Drukuj", delegate { Drukuj(); }), 160, 470, 140);
            Dodaj(Przycisk("Raport", delegate { Raport(); }), 310, 470, 140);
            Dodaj(Przycisk("Sprawdź formę", delegate { Sprawdz(); }), 460, 470, 140);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Kolumny gridu powstaja po podlaczeniu danych.
            grdTowary.Columns["Ukryta"].Visible = false;
            grdTowary.Columns["Data"].DefaultCellStyle.Format = "d";
            grdTowary.Columns["Cena"].DefaultCellStyle.Format = "N2";
        }

        /// <summary>
        /// Returns the same control so the caller can chain further settings, such as Height.
        /// </summary>
        private Control Dodaj(Control kontrolka, int x, int y, int szerokosc)
        {
            kontrolka.Location = new Point(x, y);
            kontrolka.Width = szerokosc;
            Controls.Add(kontrolka);
            return kontrolka;
        }

        private Button Przycisk(string tekst, EventHandler klikniecie)
        {
            Button przycisk = new Button();
            przycisk.Text = tekst;
            przycisk.Click += klikniecie;
            return przycisk;
        }

        private void UstawFiltr()
        {
            try
            {
                // Hiding the text box clears the filter (null) instead of applying stale text. The
                // show and hide paths therefore must change Visible before calling here.
                bdsTowary.Filter = txtFiltr.Visible ? txtFiltr.Text : null;
            }
            catch (Exception)
            {
                // Filtr w trakcie pisania bywa niepelny.
            }
        }

        private DrukowanieGrida Wydruk()
        {
            Dictionary<Column, object> sumy = new Dictionary<Column, object>();
            // Cols[0] is the row header, so Cols[2] is the second data column, Cena. 36.6 is 12.5
            // + 4.2 + 19.9, the prices of all three rows, given as a fixed value.
            sumy.Add(grdTowary.Cols[2], 36.6m);
            DrukowanieGrida wydruk = new DrukowanieGrida(grdTowary, bdsTowary, C1.Win.C1Report.OrientationEnum.Portrait, sumy);
            wydruk.NazwaFirmy = "ABCD Sp. z o.o.";
            wydruk.Tytul = "Towary";
            // The date is formatted in the current culture's short date pattern each time the
            // printout is built.
            wydruk.Podtytul = "Stan na dzień " + DateTime.Today.ToShortDateString();
            wydruk.Legenda = "Ceny w złotych";
            return wydruk;
        }

        private void Drukuj()
        {
            // The using block disposes the dialog. Printing runs only when the user confirms with
            // OK, using the printer settings chosen there.
            using (PrintDialog okno = new PrintDialog())
            {
                if (okno.ShowDialog(this) == DialogResult.OK)
                {
                    Wydruk().DrukujGrid(okno.PrinterSettings);
                }
            }
        }

        private void Raport()
        {
            InfraRaport raport = new InfraRaport();
            // In the page header, fields 280 high stack at tops 0, 300, 600 and 900, leaving 20
            // between them inside the 1500-high section.
            raport.ReportDefinition =
                "<Report><Section Type=\"PageHeader\" Height=\"1500\">" +
                "<Field Name=\"Firma1\" Top=\"0\" Width=\"6000\" Height=\"280\" Bold=\"true\" />" +
                "<Field Name=\"Firma2\" Top=\"300\" Width=\"6000\" Height=\"280\" />" +
                "<Field Name=\"Firma3\" Top=\"600\" Width=\"6000\" Height=\"280\" />" +
                "<Field Name=\"Adres1\" Top=\"900\" Width=\"6000\" Height=\"280\" /></Section>" +
                "<Section Type=\"Detail\" Height=\"300\"><Field Name=\"Tresc\" Width=\"9000\" Height=\"280\" Text=\"Raport przykładowy\" /></Section>" +
                "<Section Type=\"PageFooter\" Height=\"600\">" +
                "<Field Name=\"Operator\" Top=\"0\" Width=\"9000\" Height=\"280\" />" +
                "<Field Name=\"Program\" Top=\"300\" Width=\"9000\" Height=\"280\" FontSize=\"7\" /></Section></Report>";
            // A one-element recordset.
            raport.DataSource.Recordset = new object[] { 1 };
            raport.TxtOkna = "Raport przykładowy";
            raport.DrukujRaport();
        }

        private void Sprawdz()
        {
            // Checks only controls registered with InfraFormExtender whose FindForm is this form.
            // An empty list means the form is valid.
            List<BladFormy> bledy = InfraFormExtender.Validate(this);
            string tekst = "Forma jest poprawna.";
            if (bledy.Count > 0)
            {
                // Each error becomes one line of the message box.
                List<string> linie = bledy.ConvertAll(delegate (BladFormy b) { return b.text; });
                tekst = string.Join(Environment.NewLine, linie.ToArray());
            }
            MessageBox.Show(this, tekst, "Sprawdzenie formy");
        }

        /// <summary>
        /// Grid przykladu dla FilterCheckBox: filtr to pole tekstowe warunku BindingSource.
        /// </summary>
        private class GridZFiltrem : IGrid
        {
            private FormaPrzykladu forma;

            public GridZFiltrem(FormaPrzykladu forma)
            {
                this.forma = forma;
            }

            public void ShowFilter()
            {
                // Visibility is changed before UstawFiltr because UstawFiltr decides from Visible
                // whether to apply or clear the filter.
                forma.txtFiltr.Visible = true;
                forma.UstawFiltr();
            }

            public void HideFilter()
            {
                forma.txtFiltr.Visible = false;
                forma.UstawFiltr();
            }

            public bool FilterStatus()
            {
                // Reports the filter as shown exactly when the text box is visible.
                return forma.txtFiltr.Visible;
            }
        }

        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread, for example for common
        /// dialogs such as PrintDialog.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // Called before any form is created so the controls are drawn with visual styles.
            Application.EnableVisualStyles();
            Application.Run(new FormaPrzykladu());
        }
    }
}
