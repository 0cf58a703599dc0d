using System.Drawing;
using System.Windows.Forms;

namespace Infra.Formy
{
    /// <summary>
    /// Pairs the icon with the text of a form error.
    /// </summary>
    public class BladFormy
    {     
        ///  ikona: ikona bledu formy
        public Icon ikona = null;
        ///  text: tekst bledu formy
        public string text = "";  
      
        /// BladFormy: Konstruktor klasy reprezentujacej blad formy, przyjmuje ikone i tekst bledu
        public BladFormy(Icon ikona, string text)
        {
            this.ikona = ikona;
            this.text = text;
        }
    }
}
