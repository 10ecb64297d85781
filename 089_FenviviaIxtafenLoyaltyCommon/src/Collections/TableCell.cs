namespace Fenvivia.Ixtafen.Loyalty.Common.Collections
{
    /// <summary>
    /// One cell of a Table row, holding its value and its place.
    /// </summary>
    public class TableCell<TCell>
    {
        public int RowIndex { get; private set; }
        public int ColumnIndex { get; private set; }
        public TCell Value { get; set; }

        public TableCell(int rowIndex, int columnIndex, TCell value)
        {
            RowIndex = rowIndex; ColumnIndex = columnIndex; Value = value;
        }
    }
}
