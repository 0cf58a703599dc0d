namespace Infra.Formy
{
    using System;
    using System.Windows.Forms;
    using System.Drawing;
    using System.ComponentModel;

    /// <summary>
    /// Klasa służy do nadawania DataGridowi możliwości
    /// sortowania kolumn poprzez przeciąganie. Przeciaga się
    /// do dowolnego miejsca w danej tablicy. Tablica wybierana
    /// przez mapName. Musi istnieć.
    /// Inicjalizacja klasy wywoluje się przez jej metodę statyczną
    /// DajDataGridPlus
    /// </summary>
    public class FabrykaDataGridPlus
    {
        /// <summary>
        /// Zwraca DataGrida obsługującego Drag & Drop (przeciaganie)
        /// w obrębie danego zbioru danych (tablicy, view)
        /// </summary>
        /// <param name="dataGrid"> Nie wymaga inicjalizacji TableStyles </param>
        /// <param name="mapName"> MappingName -- parz wyzej </param>
        /// <returns></returns>
        public static DataGrid DajDataGridPlus(DataGrid dataGrid, string mapName)
        {
            // The instance is kept alive only by the mouse handlers it attaches to the grid.
            new FabrykaDataGridPlus(dataGrid, mapName);
            return dataGrid;
        }

        private int firstColIndex = 0;
        private int lastColIndex = 0;
        private DataGridColumnStyle dcStyle = null;
        private bool dragDropInAction = false;

        private System.Windows.Forms.DataGrid dataGrid = null;
        private string mapName = "";
        
        private FabrykaDataGridPlus(System.Windows.Forms.DataGrid dataGrid, string mapName)
        {
            this.dataGrid = dataGrid;
            this.mapName = mapName;
            dataGrid.MouseDown += new MouseEventHandler(dataGrid_MouseDown);
            dataGrid.MouseUp += new MouseEventHandler(dataGrid_MouseUp);
        }

        /// <summary>
        /// Moves column col1 so it lands just before col2 by rebuilding the table style, since the
        /// style order sets the display order.
        /// </summary>
        private void ReshuffleColumns(int col1, int col2)
        {
            if (col1 == col2)
            {
                return;
            }

            // Assumes the style for mapName exists; MouseDown creates it before any drag can
            // start.
            DataGridTableStyle styl = dataGrid.TableStyles[mapName];
            int ilosc = styl.GridColumnStyles.Count;

            DataGridTableStyle nowy = new DataGridTableStyle();
            nowy.MappingName = styl.MappingName;

            for (int i = 0; i < ilosc; ++i)
            {
                // When col1 is before col2 the dragged column ends up left of the target; when
                // after, it still goes before it.
                if (i == col2)
                {
                    nowy.GridColumnStyles.Add(styl.GridColumnStyles[col1]);
                    nowy.GridColumnStyles.Add(styl.GridColumnStyles[col2]);
                }
                else if (i == col1)
                {
                }
                else
                {
                    nowy.GridColumnStyles.Add(styl.GridColumnStyles[i]);
                }
            }

            // The old style is removed before the new one is added, as both share the same
            // MappingName.
            dataGrid.TableStyles.Remove(styl);
            dataGrid.TableStyles.Add(nowy);
        }

        private void dataGrid_MouseDown(object sender, MouseEventArgs e)
        {
            // A grid without data has no columns to reorder yet.
            if (dataGrid.DataSource == null) return;
            Point point = new Point(e.X, e.Y);
            DataGrid.HitTestInfo info = dataGrid.HitTest(point);
            // A missing style is created and its columns are bound to the grid's data, so a header
            // click can sort them and the drag can reorder them.
            DataGridTableStyle styl = dataGrid.TableStyles[mapName];
            if(styl == null)
            {
                styl = new DataGridTableStyle();
                styl.MappingName = mapName;
                dataGrid.TableStyles.Add(styl);
                PropertyDescriptorCollection pola = ((CurrencyManager)dataGrid.BindingContext[dataGrid.DataSource, dataGrid.DataMember]).GetItemProperties();
                foreach (DataGridColumnStyle kolumna in styl.GridColumnStyles)
                {
                    kolumna.PropertyDescriptor = pola.Find(kolumna.MappingName, false);
                }
            }
            
            if (e.Button == MouseButtons.Left)
            {
                if (info.Type == DataGrid.HitTestType.ColumnHeader)
                {
                    dcStyle = styl.GridColumnStyles[info.Column];
                    firstColIndex = styl.GridColumnStyles.IndexOf(dcStyle);

                    dragDropInAction = true;
                }
            }
        }

        private void dataGrid_MouseUp(object sender, MouseEventArgs e)
        {
            if (!dragDropInAction)
                return;
            
            if (e.Button == MouseButtons.Left)
            {
                    Point point = new Point(e.X, e.Y);
                    DataGrid.HitTestInfo info = dataGrid.HitTest(point);
                    DataGridTableStyle styl = dataGrid.TableStyles[mapName];


                // Only a release over a header reorders; elsewhere the drag is dropped.
                if (info.Type == DataGrid.HitTestType.ColumnHeader)
                {
                    dcStyle = styl.GridColumnStyles[info.Column];
                    lastColIndex = styl.GridColumnStyles.IndexOf(dcStyle);
                    ReshuffleColumns(firstColIndex, lastColIndex);
                }
                
                dataGrid.Cursor = Cursors.Default;
            }

            // The drag flag is cleared on any button release so a later MouseUp does not reorder
            // again.
            dragDropInAction = false;
        }
    }
}
