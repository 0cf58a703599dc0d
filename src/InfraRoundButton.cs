using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Infra.Formy
{
    /// <summary>
    /// Okragly przycisk zwijania i rozwijania InfraExpanderPanel; jego ksztaltem jest elipsa
    /// wpisana w jego granice.
    /// </summary>
    public class InfraRoundButton : Button
    {
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            using (GraphicsPath sciezka = new GraphicsPath())
            {
                sciezka.AddEllipse(0, 0, Width, Height);
                this.Region = new Region(sciezka);
            }
        }
    }
}
