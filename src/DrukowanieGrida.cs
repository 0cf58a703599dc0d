namespace Infra.Formy
{
    using System;
    using C1.Win.C1FlexGrid;
    using C1.Win.C1Report;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using System.Drawing.Printing;

    /// <summary>
    /// Turns a BindingSource filter expression into readable text, using grid column captions in
    /// place of field names.
    /// </summary>
    internal class DaneOFiltrze
    {
        private const string KolumnaUkryta = "KOLUMNA_UKRYTA";
        private const string SeparatorLinii = "oraz";
        
        private bool uwzglednijUkryteKolumny;
        
        private Infra.Konwersje.FilterAnalyzerImplemented analizer = null;
        private Infra.Konwersje.FilterParser parser = null;
        private bool jestFiltr = false;
        
        public DaneOFiltrze(BindingSource bds, C1FlexGrid grid, bool uwzglednijUkryteKolumny)
        {
            this.uwzglednijUkryteKolumny = uwzglednijUkryteKolumny;
            // With no filter the parser is never created, so JestFiltr stays false and
            // DajTekstFiltra must not be called.
            if (bds.Filter == null || bds.Filter == "")
            {
                return;
            }
            
            // Upper-casing and stripping brackets lets "[Name]" in the filter match the
            // upper-cased column names used as keys below.
            string filter = bds.Filter.ToUpper();
            filter = filter.Replace("[", "");
            filter = filter.Replace("]", "");
            
            Dictionary<string, string> dane = new Dictionary<string, string>();
            foreach (Column c in grid.Cols)
            {
                // Hidden columns keep a placeholder caption so their conditions can be recognised
                // and dropped from the text later.
                if (c.Visible | uwzglednijUkryteKolumny)
                {
                   // Two columns whose names differ only by case would throw here, because keys
                   // are upper-cased.
                   dane.Add(c.Name.ToUpper(), c.Caption);
                }
                else
                {
                    dane.Add(c.Name.ToUpper(), KolumnaUkryta);
                }
            }
            analizer = new Infra.Konwersje.FilterAnalyzerImplemented(dane, null);
            parser = new Infra.Konwersje.FilterParser(new System.IO.StringReader(filter), analizer);

            parser.Parse();
            // When hidden columns are included the filter counts as present even if its text is
            // empty; otherwise only a visible-column condition counts.
            if (uwzglednijUkryteKolumny || !string.IsNullOrEmpty(this.DajTekstFiltra()))
            {
                jestFiltr = true;
            }
        }
        
        public bool JestFiltr
        {
            get
            {
                return jestFiltr;
            }
        }
        
        public string DajTekstFiltra()
        {
            string wynik = analizer.Result;
            if (!uwzglednijUkryteKolumny)
            {
                // Drops lines for hidden columns and the old "oraz" separators, then rejoins the
                // rest with fresh separators so none dangle at the ends.
                string[] linie = wynik.Split('\n');
                List<string> nowaLista = new List<string>();
                foreach (string linia in linie)
                {
                    if (!linia.StartsWith(KolumnaUkryta) && !linia.StartsWith(SeparatorLinii))
                    {
                        nowaLista.Add(linia);
                    }
                }
                wynik = string.Join(Environment.NewLine + SeparatorLinii + Environment.NewLine, nowaLista.ToArray());
            }
            return wynik;
        }
        
        /// <summary>
        /// Returns the conditions on one column joined by ", ", or null when the column has none or
        /// the lookup throws.
        /// </summary>
        public string DajTekstFiltra(string kolumna)
        {
            string wynik = null;
            List<string> filtry = null;
            try
            {
                filtry = analizer.GetFilter(kolumna.ToUpper());
            }
            catch 
            {}
            if (filtry != null && filtry.Count > 0)
            {
                wynik = string.Join(", ", filtry.ToArray());
            }
            return wynik;
        }
    }

    /// <summary>
    /// Może służyć do wydrukowania grida. ustawia odpowiedni
    /// format kolumn.
    /// </summary>
    public class DrukowanieGrida
    {
        private RptGrid raport;
        
        private BindingSource dane;

        /// <summary>
        /// Tworzy nowe okno drukujące grida. Domyślna orientacja
        /// wydruku: Portrait
        /// </summary>
        /// <param name="grid">Grid do wydrukowania</param>
        /// <param name="bds">Podłączone źródło danych. Nie może to być
        /// dataGrid.DataSource, dataGrid.DataSource.DataSource
        /// ponieważ w tych przypadkach biegący wiersz nie ustawia się
        /// prawidłowo
        /// </param>
        public DrukowanieGrida(C1FlexGrid grid, BindingSource bds): this(grid, bds, OrientationEnum.Portrait, null)
        {
        }

        /// <summary>
        /// Tworzy wydruk, z podaną orientacją strony
        /// </summary>
        /// <param name="grid">Grid do wydrukowania</param>
        /// <param name="bds">Podłączone źródło danych. Nie może to być
        /// dataGrid.DataSource, dataGrid.DataSource.DataSource
        /// ponieważ w tych przypadkach biegący wiersz nie ustawia się
        /// prawidłowo
        /// </param>
        public DrukowanieGrida(C1FlexGrid grid, BindingSource bds, OrientationEnum orientacja): this(grid, bds, orientacja, null)
        {
        }

        /// <summary>
        /// Tworzy wydruk, z podanym sposobem formatowania kolumn
        /// </summary>
        /// <param name="grid">Grid do wydrukowania</param>
        /// <param name="bds">Podłączone źródło danych. Nie może to być
        /// dataGrid.DataSource, dataGrid.DataSource.DataSource
        /// ponieważ w tych przypadkach biegący wiersz nie ustawia się
        /// prawidłowo
        /// </param>
        /// <param name="sumy">Używane wtedy, gdy w stopce ma
        /// się wyświetlić suma wybranych kolumn. Dictionary
        /// składa się z pary: Kolumna => Wartość sumy. Dla niezdefiniowanych kolumn
        /// w stopce pojawią się puste pola. Gdy sumy nie zawiera 
        /// żadnych kolumn, to Dictionary nie jest tworzony, a stopka
        /// nie jest wyświetlana.</param>
        public DrukowanieGrida(C1FlexGrid grid, BindingSource bds, OrientationEnum orientacja, Dictionary<Column, object> sumy)
        {
            // Hidden columns are left out of the filter description so the printout only mentions
            // columns it shows.
            DaneOFiltrze filtr = new DaneOFiltrze(bds, grid, false);
            if (orientacja == OrientationEnum.Portrait)
            {
                raport = new RptGrid(filtr);
            }
            else
            {
                raport = new RptGrid(filtr, orientacja);
            }
            dane = bds;
            InicjalizujRaport(grid, sumy); 
        }
        
        public string NazwaFirmy
        {
            get
            {
                return raport.NazwaFirmy;
            }
            set
            {
                raport.NazwaFirmy = value;
            }
        }

        public string Tytul
        {
            get
            {
                return raport.TytulRaportu;
            }
            set
            {
                raport.TytulRaportu = value;
            }
        }

        public string Podtytul
        {
            get
            {
                return raport.PodtytulRaportu;
            }
            set
            {
                raport.PodtytulRaportu = value;
            }
        }

        public string Legenda
        {
            get
            {
                return raport.Legenda;
            }
            set
            {
                // An empty or null legend hides the legend field instead of printing a blank one.
                raport.PokazacLegende = !string.IsNullOrEmpty(value);
                raport.Legenda = value;
            }
        }
        
        /// <summary>
        /// Drukuje raport z użyciem podanych ustawień drukarki.
        /// </summary>
        /// <param name="ustawieniaDrukarki">Ustawienia drukarki (można użyć do tego celu 
        /// kontrolki PrintDialog</param>
        public void DrukujGrid(PrinterSettings ustawieniaDrukarki)
        {
            raport.DrukujRaport(dane, ustawieniaDrukarki);
        }

        /// <summary>
        ///  Wyświetla okno umożliwiające podgląd wydruku. Z tego poziomu
        ///  jest możliwe wydrukowanie raportu.
        /// </summary>
        public void PokazPodgladWydruku()
        {
            raport.PodgladRaportu(dane);
        }

        /// <summary>
        /// Tworzy pola potrzebne do wydrukowania raportu z gridem.
        /// </summary>
        private void InicjalizujRaport(C1FlexGrid grid, Dictionary<Column, object> sumy)
        {
            // The total counts only visible non-fixed columns, the same set added below, so each
            // column's share of the page width sums to the whole.
            int szerokoscWszystkichKolumn = 0;
            for (int i = grid.Cols.Fixed; i < grid.Cols.Count; i++)
            {
                Column col = grid.Cols[i];
                if (col.Visible)
                {
                    szerokoscWszystkichKolumn += col.WidthDisplay;
                }
            }
            
            for (int i = grid.Cols.Fixed; i < grid.Cols.Count; i++)
            {
                Column col = grid.Cols[i];
                if (col.Visible)
                {
                    string nazwaPola = col.Name;
                    int szerokosc = col.WidthDisplay;
                    object  wartoscSumyKolumny = null;
                    // Columns missing from sumy get a null sum, which leaves their footer cell
                    // empty.
                    if (sumy != null && sumy.ContainsKey(col))
                    {
                        wartoscSumyKolumny = sumy[col];
                    }
                    raport.DolaczPole(col.Caption, nazwaPola, szerokosc
                           ,szerokoscWszystkichKolumn, col.DataType
                           ,col.Format, wartoscSumyKolumny);
                }
            }
            // The totals row is shown only when at least one sum was given; an empty dictionary
            // shows no totals.
            if (sumy != null && sumy.Count > 0)
            {
                raport.PokazacSume = true;
            }
        }
    }
}
