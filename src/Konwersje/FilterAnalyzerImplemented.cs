using System;
using System.Collections.Generic;
using System.Globalization;

namespace Infra.Konwersje
{
    /// <summary>
    /// Sklada czytelny opis filtra z porownan, ktore zglasza FilterParser: nazwy pol zastepuje
    /// podpisami kolumn, liczby i daty zapisuje w podanym formacie.
    /// </summary>
    public class FilterAnalyzerImplemented
    {
        private const string Oraz = "oraz";
        private const string SeparatorLub = " lub ";
        private const string PrzedrostekNie = "nie ";

        private Dictionary<string, string> kolumny;
        private IFormatProvider format;
        private Dictionary<string, List<string>> filtryKolumn = new Dictionary<string, List<string>>();
        private string wynik = "";

        /// <param name="kolumny">Nazwa pola => podpis kolumny</param>
        /// <param name="format">Format liczb i dat w opisie; null to biezaca kultura</param>
        public FilterAnalyzerImplemented(Dictionary<string, string> kolumny, IFormatProvider format)
        {
            this.kolumny = kolumny;
            this.format = format ?? CultureInfo.CurrentCulture;
        }

        /// <summary>
        /// Opis calego filtra: warunki polaczone AND na najwyzszym poziomie stoja w osobnych
        /// liniach, przedzielonych linia "oraz".
        /// </summary>
        public string Result
        {
            get
            {
                return wynik;
            }
        }

        /// <summary>
        /// Warunki danej kolumny, kazdy jako "operator wartosc"; pusta lista, gdy ich nie ma.
        /// </summary>
        public List<string> GetFilter(string kolumna)
        {
            List<string> filtry;
            if (filtryKolumn.TryGetValue(kolumna, out filtry))
            {
                return filtry;
            }
            return new List<string>();
        }

        #region Zgloszenia parsera

        // Kazda czesc wyrazenia to lista warunkow polaczonych AND.

        internal List<string> Porownanie(string kolumna, string operacja, string wartosc, bool zaprzeczone)
        {
            string warunek = wartosc == null ? operacja : operacja + " " + wartosc;
            if (!filtryKolumn.ContainsKey(kolumna))
            {
                filtryKolumn.Add(kolumna, new List<string>());
            }
            filtryKolumn[kolumna].Add(zaprzeczone ? PrzedrostekNie + warunek : warunek);

            string podpis;
            if (!kolumny.TryGetValue(kolumna, out podpis))
            {
                podpis = kolumna;
            }
            return new List<string>(new string[] { podpis + " " + warunek });
        }

        internal List<string> Lub(List<List<string>> czesci)
        {
            List<string> linia = new List<string>();
            foreach (List<string> czesc in czesci)
            {
                linia.Add(czesc.Count == 1 ? czesc[0] : WNawiasie(czesc));
            }
            return new List<string>(new string[] { string.Join(SeparatorLub, linia.ToArray()) });
        }

        internal List<string> Nie(List<string> czesc, bool wNawiasie)
        {
            return new List<string>(new string[] { PrzedrostekNie + (wNawiasie || czesc.Count > 1 ? WNawiasie(czesc) : czesc[0]) });
        }

        internal void Zakoncz(List<string> czesc)
        {
            wynik = string.Join("\n" + Oraz + "\n", czesc.ToArray());
        }

        /// <summary>
        /// Liczba zapisana w filtrze w kulturze niezmiennej, np. 10.5
        /// </summary>
        internal string Liczba(string tekst)
        {
            decimal liczba;
            if (!decimal.TryParse(tekst, NumberStyles.Float, CultureInfo.InvariantCulture, out liczba))
            {
                throw new FormatException("Błąd w filtrze: \"" + tekst + "\" nie jest liczbą.");
            }
            return liczba.ToString(format);
        }

        /// <summary>
        /// Data zapisana w filtrze miedzy # w kulturze niezmiennej, np. #12/31/2020#
        /// </summary>
        internal string Data(string tekst)
        {
            DateTime data;
            if (!DateTime.TryParse(tekst, CultureInfo.InvariantCulture, DateTimeStyles.None, out data))
            {
                throw new FormatException("Błąd w filtrze: \"" + tekst + "\" nie jest datą.");
            }
            return data.ToString(data.TimeOfDay == TimeSpan.Zero ? "d" : "g", format);
        }

        #endregion

        private static string WNawiasie(List<string> czesc)
        {
            return "(" + string.Join(" " + Oraz + " ", czesc.ToArray()) + ")";
        }
    }
}
