using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;

namespace Fenvivia.Ixtafen.Loyalty.Common.Extensions
{
    public static class AdoExtensions
    {
        #region Dataset VS object List conversion (poor man's toString)
        /// <summary>
        /// Returns the default value when the value is a database null, otherwise the converted value.
        /// </summary>
        private static T GetSafeValue<T>(object value, T defaultValue)
        {
            // Database nulls come back as DBNull.Value, never as a C# null, so they are checked
            // here before conversion.
            if (value == DBNull.Value)
            {
                return defaultValue;
            }
            else
            {
                return Converters.ObjectToAny<T>(value);
            }
        }

        /// <summary>
        /// Extends the .Net native System.Data object with the ability to return a typed object for a data column instead of casting it.
        /// Returns the type or a default of type.
        /// </summary>
        public static T GetField<T>(this IDataReader source, string name)
        {
            // With no default given, a database null becomes default(T), so a null int column
            // reads as 0.
            return GetSafeValue<T>(source[name], default(T));
        }
        public static T GetField<T>(this IDataReader source, string name, T defaultValue)
        {
            return GetSafeValue<T>(source[name], defaultValue);
        }
        public static T GetField<T>(this IDataReader source, int index)
        {
            return GetSafeValue<T>(source[index], default(T));
        }
        public static T GetField<T>(this IDataReader source, int index, T defaultValue)
        {
            return GetSafeValue<T>(source[index], defaultValue);
        }

        public static bool HasRecords(this DataSet source)
        {
            return !HasNoRecords(source);
        }
        public static bool HasRecords(this DataTable source)
        {
            return !HasNoRecords(source);
        }
        public static bool HasRecords(this DataRowCollection source)
        {
            return !HasNoRecords(source);
        }

        public static bool HasNoRecords(this DataSet source)
        {
            // Only the first table is checked, so rows in later tables do not count.
            return source == null || source.Tables.Count == 0 || source.Tables[0].Rows.Count == 0;
        }
        public static bool HasNoRecords(this DataTable source)
        {
            return source == null || source.Rows.Count == 0;
        }
        public static bool HasNoRecords(this DataRowCollection source)
        {
            return source == null || source.Count == 0;
        }

        public static T GetField<T>(this DataRow source, int columnIndex, T defaultValue)
        {
            // Checked here so DBNull returns the caller's default; the overloads without a default
            // pass DBNull straight to ObjectToAny.
            if (source[columnIndex] == DBNull.Value)
            {
                return defaultValue;
            }
            else
            {
                return source.GetField<T>(columnIndex);
            }
        }
        public static T GetField<T>(this DataRow source, string columnName, T defaultValue)
        {
            if (source[columnName] == DBNull.Value)
            {
                return defaultValue;
            }
            else
            {
                return source.GetField<T>(columnName);
            }
        }
        public static T GetField<T>(this DataRow source, DataColumn column, T defaultValue)
        {
            if (source[column] == DBNull.Value)
            {
                return defaultValue;
            }
            else
            {
                return source.GetField<T>(column);
            }
        }
        public static T GetField<T>(this DataRow source, int columnIndex)
        {
            return Converters.ObjectToAny<T>(source[columnIndex]);
        }
        public static T GetField<T>(this DataRow source, string columnName)
        {
            return Converters.ObjectToAny<T>(source[columnName]);
        }
        public static T GetField<T>(this DataRow source, DataColumn column)
        {
            return Converters.ObjectToAny<T>(source[column]);
        }

        /// <summary>
        /// Converts a data table's column into a list of a specified type.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="columnIndex"></param>
        /// <returns></returns>
        public static List<T> ToList<T>(this DataRowCollection source, int columnIndex)
        {
            List<T> targetList = new List<T>(source.Count);

            // DataRowCollection is a non-generic IEnumerable, so xForEach casts each element to
            // DataRow. Database nulls reach ObjectToAny unchanged.
            source.xForEach<DataRow>((x) => targetList.Add(Converters.ObjectToAny<T>(x[columnIndex])));

            return targetList;
        }

        /// <summary>
        /// Converts a data table's column into a list of a specified tyoe.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public static List<T> ToList<T>(this DataRowCollection source, string columnName)
        {
            List<T> targetList = new List<T>(source.Count);

            source.xForEach<DataRow>((x) => targetList.Add(Converters.ObjectToAny<T>(x[columnName])));

            return targetList;
        }

        /// <summary>
        /// Converts a data table's column into a list of a specified tyoe.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="column"></param>
        /// <returns></returns>
        public static List<T> ToList<T>(this DataRowCollection source, DataColumn column)
        {
            List<T> targetList = new List<T>(source.Count);

            source.xForEach<DataRow>((x) => targetList.Add(Converters.ObjectToAny<T>(x[column])));

            return targetList;
        }


        /// <summary>
        /// Converts a list of the specified type into a dataset.
        /// </summary>
        /// <typeparam name="T">The type of list data to convert.</typeparam>
        /// <param name="source">The list of type T to convert</param>
        /// <param name="dataSetName">The target dataset name</param>
        /// <param name="tableName">The target datatable name</param>
        /// <returns></returns>
        public static DataSet ToDataSet<T>(this List<T> source, string dataSetName, string tableName)
        {
            using (DataSet ds = new DataSet(dataSetName))
            {
                DataRow dr = null;

                using (DataTable dt = new DataTable(tableName))
                {
                    // Columns come from the first item's runtime type (or T for an empty list),
                    // and every item is expected to have the same properties.
                    PropertyInfo[] props = (source.Count > 0 ? source[0].GetType() : typeof(T)).GetProperties();
                    Array.ForEach(props, p =>
                                         {
                                             Type type = p.PropertyType;
                                             // DataTable columns cannot be Nullable<T>, so the
                                             // underlying type is used; nulls are stored as DBNull
                                             // instead.
                                             if (p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>)) type = type.GetGenericArguments()[0];
                                             dt.Columns.Add(p.Name, type);
                                         }
                    );

                    source.ForEach(item =>
                                       {
                                           PropertyInfo[] itemProperties = item.GetType().GetProperties();
                                           dr = dt.NewRow();
                                           Array.ForEach(itemProperties, p =>
                                                                     {
                                                                         // Null property values are skipped, so those cells
                                                                         // keep the column default, which is DBNull.
                                                                         if (p.GetValue(item, null) != null) dr[p.Name] = p.GetValue(item, null);
                                                                     }
                                           );
                                           dt.Rows.Add(dr);
                                       }
                    );

                    // The DataSet and DataTable are disposed when the using blocks exit, before
                    // the caller gets them.
                    ds.Tables.Add(dt);

                    return ds;
                }
            }
        }
        #endregion
    }
}
