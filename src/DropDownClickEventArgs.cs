/*
 * Event arguments carrying one integer action code, set once in the constructor.
 */
namespace Infra.Formy
{
    using System;
    using System.Windows.Forms;

    public class DropDownClickEventArgs : EventArgs
    {
        public readonly int Akcja = 0;
        
        public DropDownClickEventArgs(int akcja)
        {
            this.Akcja = akcja;
        }
    }
}
