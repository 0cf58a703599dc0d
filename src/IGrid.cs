namespace Infra.Formy
{
    /// <summary>
    /// Grid, ktorego wiersz filtra pokazuje i ukrywa FilterCheckBox. Dostarcza go kod wywolujacy.
    /// </summary>
    public interface IGrid
    {
        void ShowFilter();

        void HideFilter();

        /// <summary>
        /// Czy filtr jest pokazany
        /// </summary>
        bool FilterStatus();
    }
}
