using System;
using System.Collections.Generic;

namespace Fenvivia.Ixtafen.Loyalty.Common.Collections
{
    /// <summary>
    /// Grid of rows and columns addressed by zero-based index or case-insensitive name. All columns
    /// must be defined before the first row is added, because each row is built from the column map
    /// at that moment.
    /// </summary>
    public class Table<TRowAttributes, TColumnAttributes, TCell>
        where TRowAttributes : class, new()
        where TColumnAttributes : class, new()
        where TCell : class, new()
    {
        #region Fields

        private List<TableColumn<TColumnAttributes>> _columns;
        private List<TableRow<TRowAttributes, TCell>> _rows;
        private bool _autoCreateCellContents;

        #endregion

        #region Properties

        /// <summary>
        /// Maps column names to their indexes, ignoring case under the current culture. It is
        /// shared with every row, so it must never change after rows exist.
        /// </summary>
        private Dictionary<string, int> ColumnIndexMap;

        /// <summary>
        /// Returns the number of columns in the table
        /// </summary>
        public int ColumnCount
        {
            get { return _columns.Count; }
        }

        /// <summary>
        /// Returns the number of rows in the table
        /// </summary>
        public int RowCount
        {
            get { return _rows.Count; }
        }

        #endregion

        #region Constructors

        public Table()
        {

            _columns = new List<TableColumn<TColumnAttributes>>();
            _rows = new List<TableRow<TRowAttributes, TCell>>();
            ColumnIndexMap = new Dictionary<string, int>(StringComparer.CurrentCultureIgnoreCase);
            // By default, new rows fill each cell with a new TCell instance.
            _autoCreateCellContents = true;
        }


        public Table(bool autoCreateCellContents)
            : this()
        {
            _autoCreateCellContents = autoCreateCellContents;
        }

        #endregion

        #region Public Methods

        #region Column Methods

        /// <summary>
        /// Add a column to the table
        /// </summary>
        /// <param name="name">The case-insensitive name of the column to add</param>
        public void AddColumn(string name)
        {
            AddColumn(name, new TColumnAttributes());
        }

        /// <summary>
        /// Add a column to the table
        /// </summary>
        /// <param name="name">The case-insensitive name of the column to add</param>
        /// <param name="columnData">Extra data to be stored with the column</param>
        public void AddColumn(string name, TColumnAttributes columnData)
        {
            int index = _columns.Count;
            // Rows take their shape from ColumnIndexMap when they are created, so adding a column
            // afterwards would leave existing rows short a cell.
            if (_rows.Count > 0)
            {
                throw new Exception("Cannot add new columns after rows have been added to the table");
            }
            if (ColumnIndexMap.ContainsKey(name))
            {
                throw new Exception(String.Format("Column '{0}' already exists in the table", name));
            }
            _columns.Add(new TableColumn<TColumnAttributes>(name, index, columnData));
            ColumnIndexMap.Add(name, index);

        }
        /// <summary>
        /// Find columns by using a predicate
        /// </summary>
        /// <param name="match">The predicate to use for the search</param>
        /// <returns></returns>
        public List<TableColumn<TColumnAttributes>> FindColumns(Predicate<TableColumn<TColumnAttributes>> match)
        {
            return _columns.FindAll(match);
        }

        /// <summary>
        /// Returns all of the columns in the table
        /// </summary>
        /// <returns></returns>
        public List<TableColumn<TColumnAttributes>> GetColumns()
        {
            // Returns the internal list itself, not a copy, so changing it bypasses the duplicate
            // and row-count checks.
            return _columns;
        }

        /// <summary>
        /// Find rows that match a search pattern
        /// </summary>
        /// <param name="match">The predicate (search pattern) to use in the search</param>
        /// <returns>A list of Row objects that match the search pattern</returns>
        public List<TableRow<TRowAttributes, TCell>> FindRows(Predicate<TableRow<TRowAttributes, TCell>> match)
        {
            return _rows.FindAll(match);
        }

        /// <summary>
        /// Finds cells in the table that match the search pattern.  Note that temporary objects are created as a result of this routine so use only if needed
        /// </summary>
        /// <param name="match">The predicate (search pattern) to use in the search</param>
        /// <returns>A list of Cell objects that match the search pattern</returns>
        public List<TableCell<TCell>> FindCells(Predicate<TableCell<TCell>> match)
        {
            
            // GetCells gathers every cell of every row into a new list on each call, which costs
            // rows × columns.
            return GetCells().FindAll(match);
        }
        #endregion

        #region Row Methods

        /// <summary>
        /// Returns all of the rows in the table
        /// </summary>
        /// <returns></returns>
        public List<TableRow<TRowAttributes, TCell>> GetRows()
        {
            // Returns the internal list itself, so rows added through it skip the column check and
            // get no index.
            return _rows;
        }

        /// <summary>
        /// Returns a column object based on its zero-based index
        /// </summary>
        /// <param name="index">The zero-based index of the column to return</param>
        /// <returns></returns>
        public TableColumn<TColumnAttributes> Column(int index)
        {
            CheckColumnExists(index);
            return _columns[index];
        }

        /// <summary>
        /// Returns a column object based on its name
        /// </summary>
        /// <param name="name">The case-insensitive name of the column to return</param>
        /// <returns></returns>
        public TableColumn<TColumnAttributes> Column(string name)
        {
            CheckColumnExists(name);
            // A linear search by name, matched with the same case rule as ColumnIndexMap, so it
            // agrees with CheckColumnExists.
            return _columns.Find(x => string.Equals(x.Name, name, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Returns all the cells in the table
        /// </summary>
        /// <returns></returns>
        public List<TableCell<TCell>> GetCells()
        {
            List<TableCell<TCell>> returnList = new List<TableCell<TCell>>();
            _rows.ForEach(r => returnList.AddRange(r.GetCells()));
            return returnList;
        }

        #endregion


        #region Cell Methods

        /// <summary>
        /// Returns the cells in the specified column
        /// </summary>
        /// <param name="columnIndex">The zero-based index of the column for which all of its cells will be returned</param>
        /// <returns></returns>
        public List<TableCell<TCell>> GetCells(int columnIndex)
        {
            List<TableCell<TCell>> cellList = new List<TableCell<TCell>>();
            CheckColumnExists(columnIndex);
            // With no rows, this returns an empty list.
            _rows.ForEach(r => cellList.Add(r.Cell(columnIndex)));
            return cellList;
        }

        /// <summary>
        /// Returns the cells in the specified column
        /// </summary>
        /// <param name="columnName">The case-insensitive name of the column for which all of its cells will be returned</param>
        /// <returns></returns>
        public List<TableCell<TCell>> GetCells(string columnName)
        {
            return GetCells(GetColumnIndex(columnName));
        }
        #endregion

        #region Cell Methods

        /// <summary>
        /// Returns a row object based on its zero-based index
        /// </summary>
        /// <param name="index">The zero-based index of the row to return</param>
        /// <returns></returns>
        public TableRow<TRowAttributes, TCell> Row(int index)
        {
            CheckRowExists(index);
            return _rows[index];
        }

        /// <summary>
        /// Returns a cell object based on its column name and zero-based index
        /// </summary>
        /// <param name="rowIndex">The zero-based index of the row containing the cell</param>
        /// <param name="columnName">The case-insensitive name of the column containing the cell to return</param>
        /// <returns></returns>
        public TableCell<TCell> Cell(int rowIndex, string columnName)
        {
            CheckColumnExists(columnName);
            CheckRowExists(rowIndex);
            return _rows[rowIndex].Cell(columnName);

        }

        /// <summary>
        /// Returns a cell object based on its column and row zero-based index 
        /// </summary>
        /// <param name="rowIndex">The zero-based index of the row containing the cell</param>
        /// <param name="columnIndex">The zero-based index of the column containing the cell to return</param>
        /// <returns></returns>
        public TableCell<TCell> Cell(int rowIndex, int columnIndex)
        {
            CheckColumnExists(columnIndex);
            CheckRowExists(rowIndex);
            return _rows[rowIndex].Cell(columnIndex);
        }

        #endregion

        #region Row Methods

        /// <summary>
        /// Adds a new row to the table.  If rows are added, all cells in the row will be of type TCell
        /// </summary>
        public TableRow<TRowAttributes, TCell> AddRow()
        {
            if (_columns.Count == 0)
            {
                throw new Exception("No columns have been added.  Define columns before adding rows");
            }
            // The row's index is its position at the time it is added, for example 3 when three
            // rows already exist.
            TableRow<TRowAttributes, TCell> row = new TableRow<TRowAttributes, TCell>(ColumnIndexMap, _rows.Count, _autoCreateCellContents);
            _rows.Add(row);
            return row;
        }

        /// <summary>
        /// Adds a new row to the table, also adding row meta-data.  If rows are added, all cells in the row will be of type TCell
        /// </summary>
        public TableRow<TRowAttributes, TCell> AddRow(TRowAttributes attributes)
        {
            if (_columns.Count == 0)
            {
                throw new Exception("No columns have been added.  Define columns before adding rows");
            }
            TableRow<TRowAttributes, TCell> row = new TableRow<TRowAttributes, TCell>(ColumnIndexMap, _rows.Count, _autoCreateCellContents);
            row.Attributes = attributes;
            _rows.Add(row);
            return row;
        }

        /// <summary>
        /// Adds rows to the table.  If rows are added all cells in the row will be of type TCell
        /// </summary>
        /// <param name="rowCount">The number of rows to add</param>
        public void AddRows(int rowCount)
        {
            for (int i = 0; i < rowCount; i++)
            {
                AddRow();
            }
        }
        
        #endregion

        #region Column Methods

        /// <summary>
        /// Add one or more columns to the table
        /// </summary>
        /// <param name="columnNames">The case-insensitive names of the columns to add</param>
        public void AddColumns(params string[] columnNames)
        {
            foreach (string name in columnNames)
            {
                AddColumn(name);
            }

        }
        /// <summary>
        /// Add one or more columns to the table
        /// </summary>
        /// <param name="columnCount">Number of columns to add.  Columns are named Colx where x = 0, 1, 2...</param>
        public void AddColumns(int columnCount)
        {
            for (int i = 0; i < columnCount; i++)
            {
                // Numbering restarts at Col0 on every call, so calling this twice throws because
                // of the duplicate names.
                AddColumn(String.Format("Col{0}", i));
            }
        }
        #endregion

        #endregion

        #region Private Methods
        /// <summary>
        /// Check if a column exists
        /// </summary>
        /// <param name="columnName"></param>
        private void CheckColumnExists(string columnName)
        {
            if (!ColumnIndexMap.ContainsKey(columnName))
            {
                throw new Exception(String.Format("Column '{0}' does not exist in the table", columnName));
            }

        }

        /// <summary>
        /// Check if a column exists
        /// </summary>
        /// <param name="index"></param>
        private void CheckColumnExists(int index)
        {
            // Only the upper bound is checked, so a negative index gets past this check and fails
            // later in List indexing.
            if (index >= ColumnIndexMap.Count)
            {
                throw new Exception(String.Format("Column index '{0}' does not exist in the table", index));
            }
        }

        /// <summary>
        /// Check if a row exists in the table
        /// </summary>
        /// <param name="index"></param>
        private void CheckRowExists(int index)
        {
            // Only the upper bound is checked here as well, so negative row indexes are not
            // rejected at this point.
            if (index >= _rows.Count)
            {
                throw new Exception(String.Format("Row index '{0}' does not exist in the table", index));
            }
        }

        private int GetColumnIndex(string columnName)
        {
            CheckColumnExists(columnName);
            return ColumnIndexMap[columnName];
        }



        #endregion
    }
}
