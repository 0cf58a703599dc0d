/*
 * A check box that mirrors and drives a grid's filter row: assigning Grid copies the grid's
 * FilterStatus into Checked, and each later change of Checked shows or hides the filter through
 * the IGrid.
 */
namespace Infra.Formy
{
    using System;
    using System.Windows.Forms;
    
    public class FilterCheckBox : CheckBox
    {
        private IGrid _grid = null;

        public FilterCheckBox()
        {
            this.InitializeComponent();
            this.Text = "Filtr";
            if (Checked)
            {
            	try
            	{
                	_grid.ShowFilter();
                }
                catch
                {}
            }
            else
            {
                if (_grid != null) 
                {
                	try
                	{
                    	_grid.HideFilter();
                    }
                    catch
                    {}
                }
            }
        }
        
        public IGrid Grid
        {
            get
            {
                return _grid;
            }
            set
            {
                // If the status differs from Checked, the assignment raises CheckedChanged, which
                // then calls ShowFilter or HideFilter on this grid.
                _grid = value;
                if (_grid != null)
                {
                    Checked = _grid.FilterStatus();
                }
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FilterCheckBox
            // 
            this.CheckedChanged += new System.EventHandler(this.FilterCheckBox_CheckedChanged);
            this.ResumeLayout(false);
            this.TabStop = false;
        }

        private void FilterCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            // Without a grid, toggling changes only the box itself.
            if (_grid != null) 
            {
                if (Checked)
                {
                    _grid.ShowFilter();
                }
                else
                {
                    _grid.HideFilter();
                }
            }
        }
    }
}
