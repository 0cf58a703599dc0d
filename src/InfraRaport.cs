/*
 * Report that fills fixed header and footer fields with constant text and shows its document in a
 * modal print preview window.
 */
using System;
using C1.Win.C1Report;
using C1.Win.C1Preview;
using System.Windows.Forms;
using Infra;
using Infra.Konwersje;

namespace Infra.Formy
{
    public class InfraRaport: C1Report
    {
        public InfraRaport()
        {
        }
        /// <summary>       
        /// Metoda ustawia stałe pola nagłówka i stopki raportu
        /// </summary>
        private void DajParametryWydruku()
        {
            // Hard coding sie chlania!!!

            String wersja = "1.0";
            String serwer = "MSSQL wersja 2000";

            // Fields are looked up by name, so the loaded report definition is expected to contain
            // Firma1 to Firma3, Adres1, Operator and Program.
            Fields["Firma1"].Text="Zakład Usług Różnych";
            Fields["Firma2"].Text = "ABCD Sp. z o.o.";
            Fields["Firma3"].Text = "z siedzibą w Przykładowie";
            
            Fields["Adres1"].Text = "ul. Przykładowa 1 ";
                  
            Fields["Operator"].Text = "Tu OPERATOR";

            Fields["Program"].Text = "Wydrukowano programem INFRA-KP wersja " + wersja + " C# " + serwer;
        }


        /// <summary>
        /// Caption of the preview window; empty unless set before DrukujRaport.
        /// </summary>
        public string TxtOkna = "";
        /// <summary>
        /// Public Void DrukujRaport()
        /// </summary>
        public void DrukujRaport()
        {
            // The fixed fields are written first, before the document is handed to the preview.
            DajParametryWydruku();

            // The preview form is shown modally and disposed when the dialog closes.
            using (C1PrintPreviewForm preview = new C1PrintPreviewForm())
            {
                preview.Text=TxtOkna;
                preview.Document = this.Document;
                preview.ShowDialog();
            }
        }

    }

}
