/*
 * Parses a filter expression with recursive descent over the whole text, read once in the
 * constructor. Precedence runs from loosest to tightest: OR, AND, NOT, then a parenthesised group
 * or a single comparison. Tokens come from CzytajSymbol, which advances pozycja, while
 * NastepnySymbol peeks by saving and restoring it. Each level returns its AND-joined parts as a
 * list and passes comparisons, alternatives and negations to the analyzer through Porownanie, Lub
 * and Nie. Parse ends with Zakoncz, so the analyzer's Result is set only after the whole text has
 * been read without error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Infra.Konwersje
{
    /// <summary>
    /// Czyta wyrazenie filtra w jezyku filtra DataView (takie, jakie przyjmuje BindingSource.Filter)
    /// i przekazuje kazde porownanie oraz sposob ich polaczenia do analizatora.
    /// </summary>
    public class FilterParser
    {
        private string tekst;
        private int pozycja = 0;
        private FilterAnalyzerImplemented analizator;

        /// <summary>
        /// Liczba NOT obejmujacych biezace porownanie; nieparzysta oznacza zaprzeczenie.
        /// </summary>
        private int zaprzeczenia = 0;

        public FilterParser(TextReader czytnik, FilterAnalyzerImplemented analizator)
        {
            this.tekst = czytnik.ReadToEnd();
            this.analizator = analizator;
        }

        /// <summary>
        /// Czyta cale wyrazenie; wyrazenie nieczytelne daje FormatException z pozycja bledu.
        /// </summary>
        public void Parse()
        {
            List<string> wynik = CzytajLub();
            // Leftover input is rejected. For example, "A = 1 )" stops at ")". On any exception
            // Zakoncz is skipped, but the per-column conditions already reported stay in the
            // analyzer.
            if (NastepnySymbol() != "")
            {
                throw Blad("oczekiwano końca wyrażenia");
            }
            analizator.Zakoncz(wynik);
        }

        #region Wyrazenia

        private List<string> CzytajLub()
        {
            List<List<string>> czesci = new List<List<string>>();
            czesci.Add(CzytajOraz());
            while (CzytajSlowo("OR"))
            {
                czesci.Add(CzytajOraz());
            }
            // A single part passes through unchanged, so top-level AND parts remain separate
            // lines. For example, "A = 1 OR B = 2 AND C = 3" becomes "A = 1 lub (B = 2 oraz C =
            // 3)".
            return czesci.Count == 1 ? czesci[0] : analizator.Lub(czesci);
        }

        private List<string> CzytajOraz()
        {
            List<string> wynik = CzytajNie();
            while (CzytajSlowo("AND"))
            {
                // AND concatenates lists, so "A = 1 AND B = 2" yields two elements.
                wynik.AddRange(CzytajNie());
            }
            return wynik;
        }

        private List<string> CzytajNie()
        {
            if (!CzytajSlowo("NOT"))
            {
                return CzytajPodstawowe();
            }
            // The counter stays raised while the operand is read, so every comparison inside is
            // reported negated when an odd number of NOTs enclose it. For example, "NOT NOT A = 1"
            // reaches Porownanie with 2 and is not negated in the column list, while the
            // description becomes "nie nie A = 1".
            zaprzeczenia++;
            // This is peeked before the operand is read, so "NOT (A = 1)" keeps its parentheses
            // even though the inner list has one element.
            bool wNawiasie = NastepnySymbol() == "(";
            List<string> czesci = CzytajNie();
            zaprzeczenia--;
            return analizator.Nie(czesci, wNawiasie);
        }

        private List<string> CzytajPodstawowe()
        {
            if (NastepnySymbol() == "(")
            {
                CzytajSymbol();
                // The group restarts at the loosest level, and its list is returned unwrapped. So
                // "(A = 1 AND B = 2) AND C = 3" merges into three elements.
                List<string> wynik = CzytajLub();
                Oczekuj(")");
                return wynik;
            }
            return CzytajPorownanie();
        }

        private List<string> CzytajPorownanie()
        {
            string kolumna = CzytajSymbol();
            // Keywords are rejected as names, and matching is case-sensitive, so "Null" is
            // accepted as a column name.
            if (!JestNazwa(kolumna))
            {
                throw Blad("oczekiwano nazwy kolumny, jest \"" + kolumna + "\"");
            }

            string operacja = CzytajSymbol();
            bool nie = false;
            if (operacja == "NOT")
            {
                nie = true;
                operacja = CzytajSymbol();
                // A postfix NOT is allowed only in "NOT LIKE" and "NOT IN".
                if (operacja != "LIKE" && operacja != "IN")
                {
                    throw Blad("po NOT oczekiwano LIKE lub IN");
                }
            }

            string wartosc;
            switch (operacja)
            {
                case "=":
                case "<>":
                case "<":
                case ">":
                case "<=":
                case ">=":
                case "LIKE":
                    wartosc = CzytajWartosc();
                    break;
                case "IN":
                    wartosc = CzytajListe();
                    break;
                case "IS":
                    // Yields "IS NULL" or "IS NOT NULL". The value is null, so Porownanie records
                    // only the operator text.
                    operacja = CzytajSlowo("NOT") ? "IS NOT NULL" : "IS NULL";
                    Oczekuj("NULL");
                    wartosc = null;
                    break;
                default:
                    throw Blad("nieznany operator \"" + operacja + "\"");
            }

            if (nie)
            {
                zaprzeczenia++;
            }
            // For "Nazwa NOT LIKE 'A%'" the column list gets "nie LIKE 'A%'". Porownanie returns
            // "Nazwa LIKE 'A%'", and the Nie call below turns it into "nie Nazwa LIKE 'A%'".
            List<string> porownanie = analizator.Porownanie(kolumna, operacja, wartosc, zaprzeczenia % 2 == 1);
            if (nie)
            {
                zaprzeczenia--;
                porownanie = analizator.Nie(porownanie, false);
            }
            return porownanie;
        }

        private string CzytajListe()
        {
            Oczekuj("(");
            List<string> wartosci = new List<string>();
            // At least one value is required, so "()" fails here. The list is rebuilt with ", "
            // separators, and numbers and dates are reformatted.
            wartosci.Add(CzytajWartosc());
            while (NastepnySymbol() == ",")
            {
                CzytajSymbol();
                wartosci.Add(CzytajWartosc());
            }
            Oczekuj(")");
            return "(" + string.Join(", ", wartosci.ToArray()) + ")";
        }

        private string CzytajWartosc()
        {
            string symbol = CzytajSymbol();
            // Quoted text is kept with its quotes. A date token loses its two # marks before Data
            // parses it.
            if (symbol.StartsWith("'"))
            {
                return symbol;
            }
            if (symbol.StartsWith("#"))
            {
                return analizator.Data(symbol.Substring(1, symbol.Length - 2));
            }
            // Keywords are uppercase only. "true" fails, because it is neither a value keyword nor
            // a number.
            if (symbol == "TRUE" || symbol == "FALSE" || symbol == "NULL")
            {
                return symbol;
            }
            // A lone "." reaches Liczba and fails there. A "-" arrives here only with a digit
            // after it.
            if (symbol.Length > 0 && (char.IsDigit(symbol[0]) || symbol[0] == '-' || symbol[0] == '.'))
            {
                return analizator.Liczba(symbol);
            }
            throw Blad("oczekiwano wartości, jest \"" + symbol + "\"");
        }

        #endregion

        #region Symbole

        private bool JestNazwa(string symbol)
        {
            if (symbol == "" || !(char.IsLetter(symbol[0]) || symbol[0] == '_'))
            {
                return false;
            }
            return Array.IndexOf(new string[] { "AND", "OR", "NOT", "LIKE", "IN", "IS", "NULL", "TRUE", "FALSE" }, symbol) < 0;
        }

        private bool CzytajSlowo(string slowo)
        {
            if (NastepnySymbol() == slowo)
            {
                CzytajSymbol();
                return true;
            }
            return false;
        }

        private void Oczekuj(string symbol)
        {
            string jest = CzytajSymbol();
            if (jest != symbol)
            {
                throw Blad("oczekiwano \"" + symbol + "\", jest \"" + jest + "\"");
            }
        }

        private string NastepnySymbol()
        {
            // Errors thrown by CzytajSymbol during a peek propagate, so a malformed token is
            // reported even when the caller is only looking ahead.
            int zapamietana = pozycja;
            string symbol = CzytajSymbol();
            pozycja = zapamietana;
            return symbol;
        }

        /// <summary>
        /// Czyta nastepny symbol: nazwe lub slowo, liczbe, 'tekst', #data#, operator albo nawias;
        /// pusty napis na koncu wyrazenia.
        /// </summary>
        private string CzytajSymbol()
        {
            while (pozycja < tekst.Length && char.IsWhiteSpace(tekst[pozycja]))
            {
                pozycja++;
            }
            if (pozycja >= tekst.Length)
            {
                return "";
            }

            int poczatek = pozycja;
            char znak = tekst[pozycja];
            if (znak == '\'')
            {
                StringBuilder wynik = new StringBuilder("'");
                pozycja++;
                while (true)
                {
                    if (pozycja >= tekst.Length)
                    {
                        // The position is reset to the opening quote so the error points at it.
                        // For "Nazwa = 'abc", the message reports position 9.
                        pozycja = poczatek;
                        throw Blad("niezamknięty tekst");
                    }
                    // '' wewnatrz tekstu to jeden apostrof; zostaje zapisany tak, jak w filtrze.
                    if (tekst[pozycja] == '\'')
                    {
                        if (pozycja + 1 < tekst.Length && tekst[pozycja + 1] == '\'')
                        {
                            wynik.Append("''");
                            // Both apostrophes are kept, so the token still uses the filter's own
                            // escaping.
                            pozycja += 2;
                            continue;
                        }
                        pozycja++;
                        return wynik.Append('\'').ToString();
                    }
                    wynik.Append(tekst[pozycja++]);
                }
            }
            if (znak == '#')
            {
                int koniec = tekst.IndexOf('#', pozycja + 1);
                if (koniec < 0)
                {
                    // pozycja is still on the '#', so the reported position is that of the opening
                    // mark.
                    throw Blad("niezamknięta data");
                }
                pozycja = koniec + 1;
                return tekst.Substring(poczatek, pozycja - poczatek);
            }
            // Names, keywords and numbers share one token rule: letters, digits, '_' and '.'.
            // "1e5" is one token, which Liczba accepts as a float. "10.5.1" is also one token,
            // which Liczba then rejects.
            if (char.IsLetterOrDigit(znak) || znak == '_' || znak == '.' || (znak == '-' && pozycja + 1 < tekst.Length && char.IsDigit(tekst[pozycja + 1])))
            {
                pozycja++;
                while (pozycja < tekst.Length && (char.IsLetterOrDigit(tekst[pozycja]) || tekst[pozycja] == '_' || tekst[pozycja] == '.'))
                {
                    pozycja++;
                }
                return tekst.Substring(poczatek, pozycja - poczatek);
            }
            // Two-character operators are tried before single characters, so "<=" is not split.
            // "=<" is read as "=" followed by "<".
            if ((znak == '<' || znak == '>') && pozycja + 1 < tekst.Length && (tekst[pozycja + 1] == '=' || (znak == '<' && tekst[pozycja + 1] == '>')))
            {
                pozycja += 2;
                return tekst.Substring(poczatek, 2);
            }
            if ("=<>(),".IndexOf(znak) >= 0)
            {
                pozycja++;
                return znak.ToString();
            }
            // Any other character, such as '*' or '"', ends parsing here.
            throw Blad("nieoczekiwany znak '" + znak + "'");
        }

        private FormatException Blad(string opis)
        {
            // Positions in messages are counted from 1.
            return new FormatException("Błąd w filtrze na pozycji " + (pozycja + 1) + ": " + opis + ".");
        }

        #endregion
    }
}
