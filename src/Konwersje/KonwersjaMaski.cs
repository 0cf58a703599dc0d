using System.Text;

namespace Infra.Konwersje
{
    /// <summary>
    /// Zamiana maski INFRA (maska obrazkowa starszych ekranow) na maske C1.
    /// </summary>
    public static class KonwersjaMaski
    {
        /// <summary>
        /// Znaki, ktore w masce C1 maja znaczenie; jako literaly dostaja przed soba "\".
        /// </summary>
        private const string ZnakiMaskiC1 = "09#L?A&>\\";

        /// <summary>
        /// 9 cyfra, # cyfra lub znak, A litera, N litera lub cyfra, X dowolny znak,
        /// ! duze litery od tego miejsca, reszta to literaly. Np. "!AA-999" daje ">LL-000".
        /// </summary>
        public static string InfraMask2C1Mask(this string maska)
        {
            StringBuilder wynik = new StringBuilder();
            foreach (char znak in maska)
            {
                switch (znak)
                {
                    case '9': wynik.Append('0'); break;
                    case '#': wynik.Append('#'); break;
                    case 'A': wynik.Append('L'); break;
                    case 'N': wynik.Append('A'); break;
                    case 'X': wynik.Append('&'); break;
                    case '!': wynik.Append('>'); break;
                    default:
                        if (ZnakiMaskiC1.IndexOf(znak) >= 0)
                        {
                            wynik.Append('\\');
                        }
                        wynik.Append(znak);
                        break;
                }
            }
            return wynik.ToString();
        }
    }
}
