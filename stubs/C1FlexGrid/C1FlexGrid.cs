// Stand-in for the ComponentOne C1FlexGrid library (C1.Win.C1FlexGrid), which no registry serves
// here: a DataGridView with the Cols collection the project reads. Column 0 is the fixed row header.
using System;
using System.Collections;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public class C1FlexGrid : DataGridView
    {
        private ColumnCollection cols;

        public C1FlexGrid()
        {
            cols = new ColumnCollection(this);
        }

        public ColumnCollection Cols { get { return cols; } }
    }

    public class ColumnCollection : IEnumerable
    {
        private C1FlexGrid grid;
        private Column naglowekWierszy;

        internal ColumnCollection(C1FlexGrid grid)
        {
            this.grid = grid;
            naglowekWierszy = new Column(grid, null);
        }

        /// <summary>
        /// The fixed columns at the front: the row header.
        /// </summary>
        public int Fixed { get { return 1; } }

        public int Count { get { return Fixed + grid.Columns.Count; } }

        public Column this[int index]
        {
            get { return index < Fixed ? naglowekWierszy : new Column(grid, grid.Columns[index - Fixed]); }
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
            {
                yield return this[i];
            }
        }
    }

    /// <summary>
    /// A grid column; it stands for the DataGridViewColumn beneath it (null for the row header).
    /// </summary>
    public class Column
    {
        private C1FlexGrid grid;
        private DataGridViewColumn kolumna;

        internal Column(C1FlexGrid grid, DataGridViewColumn kolumna)
        {
            this.grid = grid;
            this.kolumna = kolumna;
        }

        public string Name
        {
            get { return kolumna == null ? "" : (kolumna.DataPropertyName != "" ? kolumna.DataPropertyName : kolumna.Name); }
        }

        public string Caption
        {
            get { return kolumna == null ? "" : kolumna.HeaderText; }
        }

        public bool Visible
        {
            get { return kolumna == null ? grid.RowHeadersVisible : kolumna.Visible; }
        }

        public int WidthDisplay
        {
            get { return kolumna == null ? grid.RowHeadersWidth : kolumna.Width; }
        }

        public Type DataType
        {
            get { return kolumna == null ? null : kolumna.ValueType; }
        }

        public string Format
        {
            get { return kolumna == null ? "" : kolumna.DefaultCellStyle.Format; }
        }

        public override bool Equals(object obj)
        {
            Column inna = obj as Column;
            return inna != null && inna.grid == grid && inna.kolumna == kolumna;
        }

        public override int GetHashCode()
        {
            return kolumna == null ? grid.GetHashCode() : kolumna.GetHashCode();
        }
    }
}
