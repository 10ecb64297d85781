using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using Fenvivia.Ixtafen.Loyalty.Common.Data;
using Fenvivia.Ixtafen.Loyalty.Common.Entity;
using Fenvivia.Ixtafen.Loyalty.Common.Extensions;
using System.Diagnostics;

namespace Fenvivia.Ixtafen.Loyalty.Common.Data
{
    /// <summary>
    /// Maps ADO.NET rows onto objects by matching column names to property names, or to the name
    /// given by a FieldMapAttribute. Columns with no matching property are skipped, and properties
    /// with no matching column are left untouched.
    /// </summary>
    public static class EntityHelper
    {
        private static readonly Type nullableType;
        private static readonly Type intNullableType;
        private static readonly Type boolNullableType;
        private static readonly Type byteNullableType;
        private static readonly Type charNullableType;
        private static readonly Type dateTimeNullableType;
        private static readonly Type decimalNullableType;
        private static readonly Type doubleNullableType;
        private static readonly Type int16NullableType;
        private static readonly Type int64NullableType;
        private static readonly Type sbyteNullableType;
        private static readonly Type singleNullableType;
        private static readonly Type uint16NullableType;
        private static readonly Type uint32NullableType;
        private static readonly Type uint64NullableType;

        /// <summary>
        /// These nullable types are built once so ChangeType can compare types by reference rather
        /// than building each generic type on every value.
        /// </summary>
        static EntityHelper()
        {
            nullableType = typeof(Nullable<>);
            intNullableType = typeof(Nullable<int>);
            boolNullableType = typeof(Nullable<bool>);
            byteNullableType = typeof(Nullable<byte>);
            charNullableType = typeof(Nullable<char>);
            dateTimeNullableType = typeof(Nullable<DateTime>);
            decimalNullableType = typeof(Nullable<decimal>);
            doubleNullableType = typeof(Nullable<double>);
            int16NullableType = typeof(Nullable<Int16>);
            int64NullableType = typeof(Nullable<Int64>);
            sbyteNullableType = typeof(Nullable<sbyte>);
            singleNullableType = typeof(Nullable<Single>);
            uint16NullableType = typeof(Nullable<UInt16>);
            uint32NullableType = typeof(Nullable<UInt32>);
            uint64NullableType = typeof(Nullable<UInt64>);
        }

        // Cache for type property descriptor map.
        static Dictionary<Type, Dictionary<string, PropertyDescriptor>> _descriptorMapCache = new Dictionary<Type, Dictionary<string, PropertyDescriptor>>();

        #region  Create single entity/item methods
        
        /// <summary>
        /// Returns the first entity mapped from the table, or null when the table has no rows.
        /// Every row is still mapped, so a large table costs a full list even though only one item
        /// is used.
        /// </summary>
        public static T CreateEntity<T>(DataTable table) where T : DataEntity, new()
        {
            List<T> items = CreateEntityList<T>(table);

            if (items == null || items.Count == 0)
                return null;

            else
                return (items[0]);
        }

        public static T CreateEntity<T>(IDataReader reader) where T : DataEntity, new()
        {
            List<T> items = CreateEntityList<T>(reader);

            if (items == null || items.Count == 0)
                return null;

            else
                return (items[0]);
        }

        /// <summary>
        /// Returns the first mapped item, or default(T) when there are no rows. For a value type T,
        /// an empty result cannot be told apart from a row holding default values.
        /// </summary>
        public static T CreateItem<T>(DataTable table) where T : new()
        {
            List<T> items = CreateList<T>(table);

            if (items == null || items.Count == 0)
                return default(T);

            else
                return (items[0]);

        }

        public static T CreateItem<T>(IDataReader reader) where T : new()
        {
            List<T> items = CreateList<T>(reader);

            if (items == null || items.Count == 0)
                return default(T);

            else
                return (items[0]);

        }

        #endregion

        #region Create list methods

        /// <summary>
        /// The router is indexed by column ordinal, so router[j] must line up with
        /// reader.GetValue(j). The factory, when given, replaces new T(). The post-load action runs
        /// after all columns are set and before the item is added to the list.
        /// </summary>
        public static List<T> CreateList<T>(IDataReader reader, Func<T> itemFactory, Action<T> postLoadAction)
            where T : new()
        {
            T item;
            PropertyDescriptor[] router = CreateDescriptorRouter<T>(reader);
            PropertyDescriptor descriptor;
            int cnt = router.Length;
            List<T> destination = new List<T>();
            object value = null;
            // Holds the ordinal of the column being set, so the error message can name the
            // property that failed.
            int i = 0; // for error reporting in case of exception

            try
            {

                while (reader.Read())
                {
                    if (itemFactory == null)
                        item = new T();
                    else
                        item = itemFactory();

                    for (int j = 0; j < cnt; j++)
                    {
                        i = j;
                        descriptor = router[j];

                        // A null router entry means the column has no matching property, and that
                        // column is skipped.
                        if (descriptor == null)
                            continue;

                        value = reader.GetValue(j);
                        descriptor.SetValue(item, ChangeType(value, descriptor.PropertyType));
                    }

                    if (postLoadAction != null)
                        postLoadAction(item);

                    destination.Add(item);
                };
            }

            catch (Exception ex)
            {
                throw new InvalidOperationException(
                    string.Format("Cannot set {0}.{1} to '{2}'", typeof(T).FullName, (i < router.Length && router[i] != null ? router[i].DisplayName : null), value), ex);
            }

            return destination;
        }

        /// <summary>
        /// Create a list of items of the specified type from the resulting IDataReader.
        /// </summary>
        /// <typeparam name="T">The type of the items to be created.</typeparam>
        /// <param name="reader">An open IDataReader.</param>
        /// <returns></returns>
        public static List<T> CreateList<T>(IDataReader reader)
            where T : new()
        {
            return (CreateList<T>(reader, null, null));
        }

        /// <summary>
        /// DataTable counterpart of the reader overload. The router is built from table.Columns, so
        /// its length equals cnt.
        /// </summary>
        public static List<T> CreateList<T>(DataTable table, Func<T> itemFactory, Action<T> postLoadAction)
            where T : new()
        {
            T item;
            PropertyDescriptor[] router = CreateDescriptorRouter<T>(table.Columns);
            PropertyDescriptor descriptor;
            int cnt = table.Columns.Count;
            // Presizing to the row count avoids the list growing repeatedly, since every row
            // becomes one item.
            List<T> destination = new List<T>(table.Rows.Count);
            object value = null;
            int i = 0; // for error reporting in case of exception

            try
            {
                foreach (DataRow row in table.Rows)
                {
                    if (itemFactory != null)
                        item = itemFactory();
                    else
                        item = new T();

                    for (int j = 0; j < cnt; j++)
                    {
                        i = j;
                        descriptor = router[j];

                        if (descriptor == null)
                            continue;

                        value = row[j];
                        descriptor.SetValue(item, ChangeType(value, descriptor.PropertyType));
                    }

                    // If we've provided a post-load action, run it
                    if (postLoadAction != null)
                        postLoadAction(item);

                    // Add the new instance to the destination list
                    destination.Add(item);
                };
            }

            catch (Exception ex)
            {
                throw new InvalidOperationException(
                    string.Format("Cannot set {0}.{1} to '{2}'", typeof(T).FullName, (i < router.Length && router[i] != null ? router[i].DisplayName : null), value), ex);
            }

            return destination;
        }

        /// <summary>
        /// Create a list of items of the specified type from the resulting DataTable.
        /// </summary>
        /// <typeparam name="T">The type of the items to be created.</typeparam>
        /// <param name="table">A populated DataTable.</param>
        /// <returns></returns>
        public static List<T> CreateList<T>(DataTable table)
            where T : new()
        {
            return (CreateList<T>(table, null, null));
        }

        /// <summary>
        /// Create a list of data entities of the specified type from the DataReader.
        /// </summary>
        /// <typeparam name="T">The type of the items to be created.</typeparam>
        /// <param name="reader">An open IDataReader to use as the source of the data entities.</param>
        /// <returns>A List of <see cref="DataEntity"/> items.</returns>
        public static List<T> CreateEntityList<T>(IDataReader reader, Action<T> postLoadAction)
            where T : DataEntity, new()
        {
            T item;
            PropertyDescriptor[] router = CreateDescriptorRouter<T>(reader);
            PropertyDescriptor descriptor;
            int cnt = router.Length;
            List<T> destination = new List<T>();
            object value = null;
            int i = 0; // for error reporting in case of exception

            try
            {
                while (reader.Read())
                {
                    // Create the empty entity
                    item = new T();

                    // Tell the entity to begin loading data from the source
                    item.BeginLoading();

                    for (int j = 0; j < cnt; j++)
                    {
                        i = j;
                        descriptor = router[j];

                        if (descriptor == null)
                            continue;

                        value = reader.GetValue(j);
                        descriptor.SetValue(item, ChangeType(value, descriptor.PropertyType));
                    }

                    // If we've provided a post-load action, run it
                    if (postLoadAction != null)
                        postLoadAction(item);

                    // Indicate that the entity is no longer being loaded
                    item.EndLoading();

                    // Set the item to begin editing
                    item.BeginEdit();

                    // Add the new 
                    destination.Add(item);
                };
            }

            catch (Exception ex)
            {
                throw new InvalidOperationException(
                    string.Format("Cannot set {0}.{1} to '{2}'", typeof(T).FullName, (i < router.Length && router[i] != null ? router[i].DisplayName : null), value), ex);
            }

            return destination;
        }

        /// <summary>
        /// Create a list of items of the specified type from the resulting IDataReader.
        /// </summary>
        /// <typeparam name="T">The type of the items to be created.</typeparam>
        /// <param name="reader">An open IDataReader.</param>
        /// <returns></returns>
        public static List<T> CreateEntityList<T>(IDataReader reader)
            where T : DataEntity, new()
        {
            return (CreateEntityList<T>(reader, null));
        }

        /// <summary>
        /// DataTable counterpart of the entity reader overload, with the same BeginLoading,
        /// EndLoading and BeginEdit sequence for each row.
        /// </summary>
        public static List<T> CreateEntityList<T>(DataTable table, Action<T> postLoadAction)
            where T : DataEntity, new()
        {
            T item;
            PropertyDescriptor[] router = CreateDescriptorRouter<T>(table.Columns);
            PropertyDescriptor descriptor;
            int cnt = table.Columns.Count;
            List<T> destination = new List<T>(table.Rows.Count);
            object value = null;
            int i = 0; // for error reporting in case of exception

            try
            {
                foreach (DataRow row in table.Rows)
                {
                    // Create the empty entity
                    item = new T();

                    // Tell the entity to begin loading data from the source
                    item.BeginLoading();

                    for (int j = 0; j < cnt; j++) 
                    {
                        i = j;
                        descriptor = router[j];

                        if (descriptor == null)
                            continue;

                        value = row[j];
                        descriptor.SetValue(item, ChangeType(value, descriptor.PropertyType));
                    }

                    // If we've provided a post-load action, run it
                    if (postLoadAction != null)
                        postLoadAction(item);

                    // Indicate that the entity is no longer being loaded
                    item.EndLoading();

                    // Set the item to begin editing
                    item.BeginEdit();

                    // Add the new 
                    destination.Add(item);
                };
            }

            catch (Exception ex)
            {
                throw new InvalidOperationException(
                    string.Format("Cannot set {0}.{1} to '{2}'", typeof(T).FullName, (i < router.Length && router[i] != null ? router[i].DisplayName : null), value), ex);
            }

            return destination;
        }

        /// <summary>
        /// Create a list of data entities of the specified type from the DataTable.
        /// </summary>
        /// <typeparam name="T">The type of the items to be created.</typeparam>
        /// <param name="table">A DataTable to use as the source of the data entities.</param>
        /// <returns>A List of <see cref="DataEntity"/> items.</returns>
        public static List<T> CreateEntityList<T>(DataTable table)
            where T : DataEntity, new()
        {
            return (CreateEntityList<T>(table, null));
        }

        #endregion

        #region Public Property methods

        /// <summary>
        /// Set the property mapped to 'fieldName' to the specified value for an instance of type T.
        /// </summary>
        /// <typeparam name="T">The type of the target object.</typeparam>
        /// <param name="target">The target object.</param>
        /// <param name="fieldName">The field name mapped to a property on the target instance.</param>
        /// <param name="value">The value to set.</param>
        /// <returns>True if the set was successful.</returns>
        public static Boolean SetProperty<T>(T target, String fieldName, Object value)
        {
            PropertyDescriptor descriptor = GetMappedPropertyFromType<T>(fieldName);

            if (descriptor == null)
                return (false);

            else
            {
                descriptor.SetValue(target, ChangeType(value, descriptor.PropertyType));
                return true;
            }
        }

        /// <summary>
        /// Retrieve the display name associated with the specified database field name.
        /// </summary>
        /// <typeparam name="T">The type of the object to reflect.</typeparam>
        /// <param name="fieldname">The database (column) name to match.</param>
        /// <returns>The property name of the matching property if found; string.Empty otherwise.</returns>
        public static string GetPropertyName<T>(string fieldname)
        {
            PropertyDescriptor descriptor = GetMappedPropertyFromType<T>(fieldname);

            return (descriptor == null ? string.Empty : descriptor.DisplayName);
        }

        /// <summary>
        /// Determine if the specified property exists on the source instance.  Does not validate the value
        /// for the property.
        /// </summary>
        /// <typeparam name="T">The type of the source entity.</typeparam>
        /// <param name="source">The target instance to search.</param>
        /// <param name="fieldName">The field name to match/search for.</param>
        /// <returns>True if the specified property exists.</returns>
        public static Boolean PropertyExists<T>(T source, string fieldName)
        {
            return (GetMappedPropertyFromType<T>(fieldName) != null);
        }

        /// <summary>
        /// Retrieve the current value of the specified property from the source instance.
        /// </summary>
        /// <typeparam name="T">The type of the source entity.</typeparam>
        /// <param name="source">The source of the property value.  Cannot be null.</param>
        /// <param name="fieldName">The field name of the property to retrieve the value of.</param>
        /// <returns></returns>
        public static object GetProperty<T>(T source, string fieldName)
        {
            PropertyDescriptor descriptor = GetMappedPropertyFromType<T>(fieldName);

            if (descriptor == null)
                throw new InvalidOperationException(string.Format("Cannot find field {0} in type {1}", fieldName, typeof(T).FullName));

            return descriptor.GetValue(source);
        }

        /// <summary>
        /// Retrieve the current value of the specified property from the source instance and return it a the specified type.
        /// </summary>
        /// <typeparam name="T">The type of the source entity.</typeparam>
        /// <typeparam name="TPropertyValue">The type the specified property will be cast on return.</typeparam>
        /// <param name="source">The source of the property value.  Cannot be null.</param>
        /// <param name="fieldName">The field name of the property to retrieve the value of.</param>
        /// <returns></returns>
        public static TPropertyValue GetProperty<T, TPropertyValue>(T source, string fieldName)
        {
            return ObjectToAny<TPropertyValue>(GetProperty<T>(source, fieldName));
        }

        #endregion

        #region Mapping Utilities

        /// <summary>
        /// Lists only properties declared directly on T, so inherited properties are left out here
        /// even though GetPropertyDescriptorMap includes them. Static properties are listed too.
        /// </summary>
        public static List<string> GetFieldNames<T>()
        {
            List<string> fieldNames = new List<string>();
            PropertyInfo[] properties = typeof(T).GetProperties(BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);

            foreach (PropertyInfo propInfo in properties)
            {
                object[] customAttributes = propInfo.GetCustomAttributes(false);
                string fld = customAttributes.Where(a => a is FieldMapAttribute).Select(a => ((FieldMapAttribute)a).DbFieldName).FirstOrDefault();
                fieldNames.Add(fld ?? propInfo.Name);
            }

            return fieldNames;
        }

        public static List<string> GetColumnNames(IDataReader reader)
        {
            // Reads the "ColumnName" column of the reader's schema table, in ordinal order.
            return AdoExtensions.ToList<string>(reader.GetSchemaTable().Rows, "ColumnName");
        }

        public static List<string> GetColumnNames(DataTable table)
        {
            return (from DataColumn d in table.Columns
                    select d.ColumnName).ToList();
        }

        public static List<Tuple<string, string>> GetMap <T>(IDataReader reader)
        {
            return GetMap<T>(GetColumnNames(reader));
        }

        public static List<Tuple<string, string>> GetMap <T>(DataTable table)
        {
            return GetMap<T>(GetColumnNames(table));
        }

        public static void DumpMap<T>(IDataReader reader)
        {
            DumpMap<T>(GetMap<T>(GetColumnNames(reader)));
        }

        public static void DumpMap<T>(DataTable table)
        {
            DumpMap<T>(GetMap<T>(GetColumnNames(table)));
        }

        #endregion

        #region Private Utility methods

        /// <summary>
        /// Builds (property, column) pairs. An empty Item2 means a property with no column, and an
        /// empty Item1 means a column with no property. Columns are compared case-sensitively.
        /// </summary>
        private static List<Tuple<string, string>> GetMap<T>(List<string> columns)
        {
            List<string> fields = GetFieldNames<T>();
            List<Tuple<string, string>> allHits = new List<Tuple<string, string>>();

            // First get the matching entity and datatable columns for all matches
            foreach (string fld in fields)
            {
                if (columns.Contains(fld))
                {
                    // GetPropertyName returns the descriptor's DisplayName, which can differ from
                    // the property name when a DisplayName attribute is applied.
                    allHits.Add(new Tuple<string, string>(GetPropertyName<T>(fld), fld));
                }

                else
                {
                    allHits.Add(new Tuple<string, string>(fld, ""));
                }
            }

            // Now get any that are left over
            foreach (string dataFieldName in columns)
            {
                if (allHits.Any(i => i.Item2 == dataFieldName))
                    continue;

                allHits.Add(new Tuple<string, string>("", dataFieldName));
            }

            // Return results ordered by property name
            return (from i in allHits
                    orderby i.Item1
                    select i).ToList();
        }

        /// <summary>
        /// Writes the map to the debug output only, so nothing appears in builds without DEBUG
        /// defined. Each row is 30 characters, a 4-character arrow and 30 characters, inside the
        /// 66-column header.
        /// </summary>
        private static void DumpMap<T>(List<Tuple<string, string>> map)
        {
            string field1 = "";
            string field2 = "";
            string separator = "";
            string header = string.Format("Map for {0}", typeof(T).FullName);

            Debug.Print(header.Center(66));
            Debug.Print(new string('-', 66));
            Debug.Print("{0, 30}      {1, -30}", typeof(T).Name, "Data table");

            foreach (Tuple<string, string> hit in (from i in map orderby i.Item1 select i))
            {
                if (string.IsNullOrEmpty(hit.Item1))
                {
                    field1 = "__na__";
                    separator = " -->";
                    field2 = string.Format("[{0}]", hit.Item2);
                }

                else if (string.IsNullOrEmpty(hit.Item2))
                {
                    field1 = string.Format("[{0}]", hit.Item1);
                    separator = "<-- ";
                    field2 = "__na__";
                }

                else
                {
                    field1 = hit.Item1;
                    separator = "<-->";
                    field2 = hit.Item2;
                }

                Debug.Print("{0,30} {1,4} {2,-30}", field1, separator, field2);
            }
        }

        /// <summary>
        /// Create the descriptor router to use when we need to load datatable data (IDataReader)
        /// into an entity.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reader"></param>
        /// <returns></returns>
        private static PropertyDescriptor[] CreateDescriptorRouter<T>(IDataReader reader)
        {
            // The schema table has one row per result column, in ordinal order, so row i describes
            // GetValue(i).
            DataTable schemaTable = reader.GetSchemaTable();
            // Preset the router to the length of the columns from the schema table.  If there is no
            // match between a schematable column and the property name on the target, or the target
            // is not entity-based (and no attribute is specified), the router entry will be null
            PropertyDescriptor[] descriptors = new PropertyDescriptor[schemaTable.Rows.Count];
            Dictionary<string, PropertyDescriptor> map = GetPropertyDescriptorMap<T>();
            PropertyDescriptor descriptor;

            for (int i = 0; i < schemaTable.Rows.Count; i++)
            {
                // Column names are matched case-sensitively, because the map uses the default
                // string comparer.
                if (map.TryGetValue(schemaTable.Rows[i]["ColumnName"].ToString(), out descriptor))
                    descriptors[i] = descriptor;

                else
                    descriptors[i] = null;
            }

            return descriptors;
        }

        /// <summary>
        /// Create the descriptor router to use when we need to load datatable data (DataColumnCollection)
        /// into an entity.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="columns"></param>
        /// <returns></returns>
        private static PropertyDescriptor[] CreateDescriptorRouter<T>(DataColumnCollection columns)
        {
            // Preset the router to the length of the columns from the schema table.  If there is no
            // match between a schematable column and the property name on the target, or the target
            // is not entity-based (and no attribute is specified), the router entry will be null
            PropertyDescriptor[] descriptors = new PropertyDescriptor[columns.Count];
            Dictionary<string, PropertyDescriptor> map = GetPropertyDescriptorMap<T>();
            PropertyDescriptor descriptor;

            for (int i = 0; i < columns.Count; i++)
            {
                if (map.TryGetValue(columns[i].ColumnName, out descriptor))
                    descriptors[i] = descriptor;

                else
                    descriptors[i] = null;
            }

            return descriptors;
        }

        private static T ObjectToAny<T>(Object value)
        {
            return ((T)ChangeType(value, typeof(T)));
        }

        /// <summary>
        /// Null and DBNull both become null. That null cannot be assigned to a non-nullable
        /// value-type property, so such a column holding DBNull fails the row.
        /// </summary>
        private static object ChangeType(object value, Type conversionType)
        {
            if (conversionType == null)
                throw new ArgumentNullException("conversionType");

            if (value == null)
                return null;

            if (value == DBNull.Value)
                return null;

            // Only an exact type match returns the value unchanged. For example, an Int32 value
            // bound to an Int64 property still goes through Convert.
            if (value.GetType() == conversionType)
                return value;

            // As an optimization, special case converting generic nullable types                
            if (conversionType.IsGenericType)
            {
                // The Convert methods follow Convert's rules, so a string such as "12" becomes 12
                // and a value out of range throws OverflowException. For example, 300 converted to
                // byte? throws.
                if (conversionType == intNullableType)
                    return Convert.ToInt32(value);

                if (conversionType == dateTimeNullableType)
                    return Convert.ToDateTime(value);

                if (conversionType == decimalNullableType)
                    return Convert.ToDecimal(value);

                if (conversionType == int16NullableType)
                    return Convert.ToInt16(value);

                if (conversionType == int64NullableType)
                    return Convert.ToInt64(value);

                if (conversionType == doubleNullableType)
                    return Convert.ToDouble(value);

                if (conversionType == boolNullableType)
                    return Convert.ToBoolean(value);

                if (conversionType == byteNullableType)
                    return Convert.ToByte(value);

                if (conversionType == charNullableType)
                    return Convert.ToChar(value);

                if (conversionType == sbyteNullableType)
                    return Convert.ToSByte(value);

                if (conversionType == singleNullableType)
                    return Convert.ToSingle(value);

                if (conversionType == uint16NullableType)
                    return Convert.ToUInt16(value);

                if (conversionType == uint32NullableType)
                    return Convert.ToUInt32(value);

                if (conversionType == uint64NullableType)
                    return Convert.ToUInt64(value);

                // Handles the remaining nullable types, such as enums or Guid, which have no case
                // above.
                if (conversionType.GetGenericTypeDefinition().Equals(nullableType))
                {
                    Type underlyingType = Nullable.GetUnderlyingType(conversionType);
                    if (underlyingType.IsEnum && !(value is string))
                        return Enum.ToObject(underlyingType, value);
                    return new NullableConverter(conversionType).ConvertFrom(value);
                }
            }

            // Conversion to an enumerated type requires special handling
            if (conversionType.IsEnum)
            {
                // Enum.ToObject accepts integral values only, so a string column mapped to an enum
                // property throws here.
                return Enum.ToObject(conversionType, value);
            }

            // As a final convenience case, leverage the IConvertible interface and the ChangeType method
            // on the supplied type.
            return Convert.ChangeType(value, conversionType);
        }

        /// <summary>
        /// Create a map with an entry for each property name in the target entity of type T.  
        /// </summary>
        /// <typeparam name="T">The target entity type.</typeparam>
        /// <returns>A Dictionary containing the database fieldname as the key and the associated PropertyDescriptor as the value.</returns>
        private static Dictionary<string, PropertyDescriptor> GetPropertyDescriptorMap<T>()
        {
            Dictionary<string, PropertyDescriptor> map;

            // Attempt to load a previously created map type from cache
            lock (_descriptorMapCache)
            {
                if (_descriptorMapCache.TryGetValue(typeof(T), out map))
                    return (map);
            }

            // Otherwise, create a new map...  This basically consits of the property name as the key and the associated
            // property descriptor instance as the value.  This is superior to reflection as the PropertyDescriptor
            // already contains the type conversion we need to perform on insertion.
            map = new Dictionary<string, PropertyDescriptor>();

            // loop through all the properties of the target as PropertyDescriptor instances
            foreach (PropertyDescriptor descriptor in TypeDescriptor.GetProperties(typeof(T)))
            {
                string destinationFieldName = descriptor.Name;

                // determine if this property has a field map attribute and set to value the map key
                // if it exists
                Attribute attr = descriptor.Attributes[typeof(FieldMapAttribute)];

                // if we have a field map attribute, assign the mapped db fieldname
                if (attr != null)
                {
                    destinationFieldName = ((FieldMapAttribute)attr).DbFieldName;
                }
                // Add the descriptor under its mapped field name
                map.Add(destinationFieldName, descriptor);
            }

            // Add the new cache entry
            lock (_descriptorMapCache)
            {
                Dictionary<string, PropertyDescriptor> cached;
                // On the unlikely chance this is an entry from another thread, use that one.
                if (_descriptorMapCache.TryGetValue(typeof(T), out cached))
                    return (cached);
                _descriptorMapCache.Add(typeof(T), map);
            }

            // Return the new map
            return (map);
        }

        /// <summary>
        /// Returns null when nothing maps to fieldName. Callers decide whether that is an error.
        /// </summary>
        private static PropertyDescriptor GetMappedPropertyFromType<T>(String fieldName)
        {
            PropertyDescriptor descriptor;

            if (GetPropertyDescriptorMap<T>().TryGetValue(fieldName, out descriptor))
                return (descriptor);

            return null;
        }

        #endregion
    }
}
