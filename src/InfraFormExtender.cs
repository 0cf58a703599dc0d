using System.Collections.Generic;
using System.Windows.Forms;

namespace Infra.Formy
{
    /// <summary>
    /// Walidacja pol formularza: przechowuje zarejestrowane kontrolki i sprawdza te, ktore stoja
    /// na danej formie.
    /// </summary>
    public static class InfraFormExtender
    {
        private static List<IKontrolkaDoWalidacji> kontrolki = new List<IKontrolkaDoWalidacji>();

        /// <summary>
        /// Dodaje kontrolke do walidacji; kontrolka jest zarejestrowana tylko raz.
        /// </summary>
        public static void Rejestruj(IKontrolkaDoWalidacji kontrolka)
        {
            if (!kontrolki.Contains(kontrolka))
            {
                kontrolki.Add(kontrolka);
            }
        }

        /// <summary>
        /// Usuwa kontrolke z walidacji.
        /// </summary>
        public static void Wyrejestruj(IKontrolkaDoWalidacji kontrolka)
        {
            kontrolki.Remove(kontrolka);
        }

        /// <summary>
        /// Sprawdza kazda zarejestrowana kontrolke formy i zwraca bledy tych, ktore nie przeszly;
        /// pusta lista oznacza poprawna forme.
        /// </summary>
        public static List<BladFormy> Validate(Form forma)
        {
            List<BladFormy> bledy = new List<BladFormy>();
            foreach (IKontrolkaDoWalidacji kontrolka in kontrolki.ToArray())
            {
                Control c = kontrolka as Control;
                if (c != null && c.FindForm() == forma && !kontrolka._IsOk())
                {
                    bledy.Add(new BladFormy(kontrolka.DajIkoneBledu(), kontrolka._GetDialogBoxErrorMessage()));
                }
            }
            return bledy;
        }
    }
}
