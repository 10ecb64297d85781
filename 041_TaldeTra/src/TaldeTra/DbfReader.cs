/*
 * Reads a DBF table into typed records. The file is named after the record type and sits in the
 * given directory. The typed ReadTable wraps the untyped one, which maps columns to public
 * properties by name, ignoring case. Both are iterators, so the file is opened only when the
 * result is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace TaldeTra
{
    public class DbfReader
    {
        private string m_DbfDataDir;

        public DbfReader(string dbfDataDir)
        {
            m_DbfDataDir = dbfDataDir;
        }

        /// <summary>
        /// Lazy: nothing is read, and no error is raised, until the caller enumerates the result.
        /// </summary>
        public IEnumerable<TTable> ReadTable<TTable>() where TTable : ITable
        {
            foreach (var row in ReadTable(typeof(TTable)))
            {
                yield return (TTable)row;
            }
        }

        public IEnumerable<ITable> ReadTable(Type tTable)
        {
            // Because this is an iterator, the type check also runs only on first enumeration.
            if (!typeof(ITable).IsAssignableFrom(tTable))
            {
                throw new Exception(string.Format("The '{0}' is not an {1}.", tTable.Name, typeof(ITable).Name));
            }

            var dataset = GetDataSet(tTable);
            var dataColumns = new Dictionary<string, DataColumn>(StringComparer.OrdinalIgnoreCase);

            // A table with no columns yields no records.
            if (dataset != null && dataset.Tables != null && dataset.Tables.Count > 0 && dataset.Tables[0].Columns != null && dataset.Tables[0].Columns.Count > 0)
            {
                foreach (DataColumn column in dataset.Tables[0].Columns)
                {
                    dataColumns[column.ColumnName] = column;
                }

                foreach (DataRow dataRow in dataset.Tables[0].Rows)
                {
                    // The record type needs a public parameterless constructor for
                    // Activator.CreateInstance.
                    var record = (ITable)Activator.CreateInstance(tTable);

                    foreach (var property in tTable.GetProperties())
                    {
                        if (dataColumns.ContainsKey(property.Name))
                        {
                            var value = dataRow[dataColumns[property.Name]];

                            // Null and DBNull cells leave the property at its default value.
                            if (value != null && value.GetType() != typeof(DBNull))
                            {
                                // Values are converted to the underlying type of nullable
                                // properties. For example, an int? property receives
                                // Convert.ChangeType(value, int).
                                property.SetValue(record, Convert.ChangeType(value, GetNonNullableType(property.PropertyType)), null);
                            }
                        }
                    }
                    yield return record;
                }
            }
        }

        private DataSet GetDataSet(Type tTable)
        {
            var set = new DataSet();
            // For the TeamCard type, this opens "TeamCard.DBF" in the data directory.
            var datatable = ParseDBF.ReadDBF(Path.Combine(m_DbfDataDir, string.Format("{0}.DBF", tTable.Name)));
            set.Tables.Add(datatable);

            return set;
        }

        /// <summary>
        /// Returns T for Nullable&lt;T&gt; and returns any other type unchanged.
        /// </summary>
        private Type GetNonNullableType(Type nullableType)
        {
            if (nullableType == null)
            {
                throw new ArgumentNullException("nullableType");
            }

            var result = nullableType;

            if (nullableType.IsGenericType && !nullableType.IsGenericTypeDefinition && nullableType.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                result = nullableType.GetGenericArguments()[0];
            }

            return result;
        }
    }
}
