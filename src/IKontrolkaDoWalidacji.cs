using System.Drawing;

namespace Infra.Formy
{
    /// <summary>
    /// Obsluga zdarzenia _CustomValidation: handler wpisuje w e komunikat bledu (pusty to brak bledu).
    /// </summary>
    public delegate void ValidateControl(object sender, CustomValidationEventArgs e);

    /// <summary>
    /// Kontrolka sprawdzana przy walidacji pol formularza (InfraFormExtender.Validate).
    /// </summary>
    public interface IKontrolkaDoWalidacji
    {
        /// <summary>
        /// Ikona ostatniego bledu kontrolki
        /// </summary>
        Icon DajIkoneBledu();

        /// <summary>
        /// Sprawdza kontrolke i pokazuje ikony bledow; false gdy pole jest bledne
        /// </summary>
        bool _IsOk();

        void _ClearErrors();

        /// <summary>
        /// Komunikat pola do pokazania w oknie komunikatu ("nazwa : komunikat")
        /// </summary>
        string _GetDialogBoxErrorMessage();

        string _NazwaPola { get; set; }

        event ValidateControl _CustomValidation;

        /// <summary>
        /// Dodaje pole do walidacji pol formularza
        /// </summary>
        void RejestrujKontrolke();

        /// <summary>
        /// Usuwa pole z walidacji pol formularza
        /// </summary>
        void WyrejestrujKontrolke();
    }
}
