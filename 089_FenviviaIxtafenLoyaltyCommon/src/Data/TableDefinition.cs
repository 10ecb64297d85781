/*
 * Describes how an entity type maps to a table: the entity's Type, a table name and a list of
 * column definitions, each pairing a column name with a reflected property. The setters are
 * internal, so only code in the same assembly can fill these in.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Fenvivia.Ixtafen.Loyalty.Common.Extensions;

namespace Fenvivia.Ixtafen.Loyalty.Common.Data
{
    public class TableDefinition
    {
        private Type entityType;
        private string tableName;
        private List<ColumnDefinition> columns;

        public Type EntityType
        {
            get { return entityType; }
            internal set { entityType = value; }
        }

        public string TableName
        {
            get { return tableName; }
            internal set { tableName = value; }
        }

        public List<ColumnDefinition> Columns
        {
            get { return columns; }
            internal set { columns = value; }
        }

        /// <summary>
        /// Walks Columns in list order, matching names with EqualsCI, and returns the first match's
        /// property, or null if none matches; Columns must be set first, or the loop throws.
        /// </summary>
        public PropertyInfo GetColumnProperty(string columnName)
        {
            foreach (ColumnDefinition column in Columns)
            {
                if (column.ColumnName.EqualsCI(columnName))
                {
                    return column.Property;
                }
            }
            return null;
        }
    }
}
