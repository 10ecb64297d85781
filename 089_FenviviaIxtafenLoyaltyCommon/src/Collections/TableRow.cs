using System;
using System.Collections.Generic;

namespace Fenvivia.Ixtafen.Loyalty.Common.Collections
{
    /// <summary>
    /// One row of a Table: a cell per column of the table's column map at the time the row was
    /// made. When autoCreateCellContents is set, each cell starts with a new TCell.
    /// </summary>
    public class TableRow<TRowAttributes, TCell>
        where TCell : class, new()
    {
        private Dictionary<string, int> _columnIndexMap;
        private List<TableCell<TCell>> _cells;

        public int Index { get; private set; }
        public TRowAttributes Attributes { get; set; }

        public TableRow(Dictionary<string, int> columnIndexMap, int index, bool autoCreateCellContents)
        {
            _columnIndexMap = columnIndexMap;
            Index = index;
            _cells = new List<TableCell<TCell>>(columnIndexMap.Count);
            for (int i = 0; i < columnIndexMap.Count; i++)
            {
                _cells.Add(new TableCell<TCell>(index, i, autoCreateCellContents ? new TCell() : null));
            }
        }

        public TableCell<TCell> Cell(int columnIndex)
        {
            return _cells[columnIndex];
        }

        public TableCell<TCell> Cell(string columnName)
        {
            int index;
            if (!_columnIndexMap.TryGetValue(columnName, out index))
            {
                throw new Exception(String.Format("Column '{0}' does not exist in the table", columnName));
            }
            return _cells[index];
        }

        public List<TableCell<TCell>> GetCells()
        {
            return _cells;
        }
    }
}
