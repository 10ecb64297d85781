/*
 * Turns database values into C# values. IsDBNull and DbNullToNull map DBNull to a fallback or to
 * null, and the ToList overloads copy one column from every row of an IDataReader or DataTable
 * into a new List<T>. The IntList and StringList helpers pass a Converters method to the overloads
 * that take a converter. The other overloads call Converters.ObjectToAny<T> on each cell. The
 * reader-based overloads call Read themselves, so the caller should hand over a reader that has
 * not been advanced and gets it back exhausted.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace Fenvivia.Ixtafen.Loyalty.Common
{
	public class DataLib
	{

        /// <summary>
        /// Test an object.. if it is a NULL than return the default value..
        /// else return the value as is..
        /// </summary>
        /// <typeparam name="T">Type of the value</typeparam>
        /// <param name="value">The value to test</param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static T IsDBNull<T>(object value, T defaultValue)
        {
            // A C# null and DBNull both give defaultValue. Any other value is unboxed with (T), so
            // the types must match exactly: a boxed long with T as int throws InvalidCastException
            // instead of converting.
            if ((value == null) || (value is DBNull))
                return defaultValue;

            else
                return (T)value;
        }

        #region public static List<T> ToList(IDataReader reader, int columnNum) methods

        /// <summary>
        /// Delegates to the converter-taking ToList overload with Converters.ObjectToInt; the
        /// StringList forms do the same with ObjectToString.
        /// </summary>
        public static List<int> ToIntList(IDataReader reader, int columnId)
        {
            return ToList<int>(reader, columnId, Converters.ObjectToInt);
        }

        public static List<int> ToIntList(IDataReader reader, string columnName)
        {
            return ToList<int>(reader, columnName, Converters.ObjectToInt);
        }

        public static List<string> ToStringList(IDataReader reader, int columnId)
        {
            return ToList<string>(reader, columnId, Converters.ObjectToString);
        }

        public static List<string> ToStringList(IDataReader reader, string columnName)
        {
            return ToList<string>(reader, columnName, Converters.ObjectToString);
        }

        /// <summary>
        /// Calls Read until it returns false and converts the cell at columnId of each row. Rows
        /// read before this call are not included, and the reader is left past its last row without
        /// being closed. An empty result set gives an empty list, not null.
        /// </summary>
        public static List<T> ToList<T>(IDataReader reader, int columnId, Converter<object,T> converter)
        {
            List<T> list = new List<T>();

            while (reader.Read())
            {
                list.Add(converter(reader[columnId]));
            }

            return list;
        }
        
        /// <summary>
        /// Same loop as above, but each cell goes through Converters.ObjectToAny&lt;T&gt; instead
        /// of a supplied delegate.
        /// </summary>
        public static List<T> ToList<T>(IDataReader reader, int columnId)
        {
            List<T> list = new List<T>();

            while (reader.Read())
            {
                list.Add(Converters.ObjectToAny<T>(reader[columnId]));
            }

            return list;
        }

        /// <summary>
        /// Looks the column up by name on every row through the reader's string indexer, rather
        /// than resolving its ordinal once.
        /// </summary>
        public static List<T> ToList<T>(IDataReader reader, string columnName)
        {
            List<T> list = new List<T>();

            while (reader.Read())
            {
                list.Add(Converters.ObjectToAny<T>(reader[columnName]));
            }

            return list;
        }

        public static List<T> ToList<T>(IDataReader reader, string columnName, Converter<object,T> converter)
        {
            List<T> list = new List<T>();

            while (reader.Read())
            {
                list.Add(converter(reader[columnName]));
            }

            return list;
        }

        #endregion public static List<T> ToList(IDataReader reader, int columnNum) methods

        #region public static List<T> ToList(DataTable table, int columnNum) methods

        public static List<int> ToIntList(DataTable table, string columnName)
        {
            return ToList<int>(table, columnName, Converters.ObjectToInt);
        }


        public static List<int> ToIntList(DataTable table, int columnId)
        {
            return ToList<int>(table, columnId, Converters.ObjectToInt);
        }

        public static List<string> ToStringList(DataTable table, string columnName)
        {
            return ToList<string>(table, columnName, Converters.ObjectToString);
        }

        public static List<string> ToStringList(DataTable table, int columnId)
        {
            return ToList<string>(table, columnId, Converters.ObjectToString);
        }

        /// <summary>
        /// Walks table.Rows in order and converts each row's value in the named column. The table
        /// itself is not consumed, so it can be read again. A table with no rows gives an empty
        /// list.
        /// </summary>
        public static List<T> ToList<T>(DataTable table, string columnName, Converter<object /* From */, T /* To */> converter)
        {
            List<T> list = new List<T>();

            foreach (DataRow row in table.Rows)
            {
                list.Add(converter(row[columnName]));
            }

            return list;
        }

        public static List<T> ToList<T>(DataTable table, int columnId, Converter<object /* From */, T /* To */> converter)
        {
            List<T> list = new List<T>();

            foreach (DataRow row in table.Rows)
            {
                list.Add(converter(row[columnId]));
            }

            return list;
        }

        public static List<T> ToList<T>(DataTable table, int columnId)
        {
            List<T> list = new List<T>();

            foreach (DataRow row in table.Rows)
            {
                list.Add(Converters.ObjectToAny<T>(row[columnId]));
            }

            return list;
        }

        public static List<T> ToList<T>(DataTable table, string columnName)
        {
            List<T> list = new List<T>();

            foreach (DataRow row in table.Rows)
            {
                list.Add(Converters.ObjectToAny<T>(row[columnName]));
            }

            return list;
        }

        #endregion public static List<T> ToList(DataTable table, int columnNum) methods


        /// <summary>
        /// This attempts to convert a value that could be a Database Null to something that can be handled by C#
        /// </summary>
        /// <param name="value">Needs to handle a null database object.</param>
        /// <returns>Returns a value that can handled in c#.</returns>
        public static object DbNullToNull(object value)
        {
            // Only DBNull.Value becomes null; a C# null or any other value comes back unchanged,
            // with no conversion.
            if (DBNull.Value.Equals(value))
            {
                return null;
            }
            else
            {
                return value;
            }
        }
    }
}
