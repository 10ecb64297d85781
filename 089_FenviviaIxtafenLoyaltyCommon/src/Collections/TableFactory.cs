namespace Fenvivia.Ixtafen.Loyalty.Common.Collections
{
    /// <summary>
    /// Factory for creating a table instance
    /// </summary>
    public static class TableFactory
    {
        /// <summary>
        /// Create a table instance
        /// </summary>
        /// <typeparam name="TCell">The type for each cell</typeparam>
        public static Table<DefaultRowAttributes, DefaultColumnAttributes, TCell> Create<TCell>()
            where TCell : class, new()
        {
            // Uses the default row and column attribute types for callers that only care about the
            // cell type.
            return new Table<DefaultRowAttributes, DefaultColumnAttributes, TCell>();
        }

        /// <summary>
        /// Create a table instance
        /// </summary>
        /// <typeparam name="TRowAttributes">The type for each row's attributes</typeparam>
        /// <typeparam name="TColumnAttributes">The type for each column's attributes</typeparam>
        /// <typeparam name="TCell">The type for each cell</typeparam>
        public static Table<TRowAttributes, TColumnAttributes, TCell> Create<TRowAttributes, TColumnAttributes, TCell>()
            where TRowAttributes : class, new()
            where TColumnAttributes : class, new()
            where TCell : class, new()
        {
            return new Table<TRowAttributes, TColumnAttributes, TCell>();
        }

        /// <summary>
        /// Create a table instance for cells of valueType types
        /// </summary>
        /// <typeparam name="TCellData">The value type for the cell data.  E.g., int, double</typeparam>
        public static Table<DefaultRowAttributes, DefaultColumnAttributes, ValueTypeClass<TCellData>> CreateValueType<TCellData>()
        {
            // Cells must be classes with a parameterless constructor, so a value type such as int
            // is wrapped in ValueTypeClass.
            return new Table<DefaultRowAttributes, DefaultColumnAttributes, ValueTypeClass<TCellData>>();
        }
    }
}
