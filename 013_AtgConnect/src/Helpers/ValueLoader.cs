/*
 * Reads int, string, bool and double fields from a FenviviaObject by key and turns any exception
 * thrown by the read into a fixed default, logging it when asked. The public static methods read
 * the object directly. The IValueLoader methods first ask CanLoad whether the key is in the column
 * list loaded from the AtgConnect / AllowedColumns setting for the repository name given to the
 * constructor. Default is a shared loader built with a null repository name, so it applies no list
 * and reads every key.
 */
using System;
using System.Collections.Generic;
using TelteBex;

namespace AtgConnect.Helpers
{
    /// <summary>
    /// Reads typed fields from an FenviviaObject. When a column list is configured, keys outside it are
    /// never read and return the type's default.
    /// </summary>
    internal class ValueLoader : IValueLoader
    {
        private const string AtgConnectSettingKey = "AtgConnect";
        private const string FilterColumnsSettingKey = "AllowedColumns";

        private static IValueLoader _instance;

        /// <summary>
        /// Null means every key may be read; it is set only in the constructor, when the setting
        /// yields a non-empty string.
        /// </summary>
        private Dictionary<string, bool> _allowedColumns;
        public static IValueLoader Default
        {
            get
            {
                if(_instance == null)
                {
                    _instance = new ValueLoader(null);
                }
                return _instance;
            }
        }

        public ValueLoader(string repositoryName)
        {
            try
            {
                // Example: a setting value of "Name, Price,,Qty" splits into Name, Price and Qty
                // after the empty entry is dropped and each entry is trimmed. Lookups ignore case,
                // so "price" can be read. A missing or empty value leaves the list null and
                // nothing is filtered; an exception from LoadColumns is logged and also leaves
                // every key readable.
                String columnString = LoadColumns(repositoryName);
                if (!String.IsNullOrEmpty(columnString))
                {
                    // initalize the dictionary with a case insenstive comparitor to make searches easier
                    _allowedColumns = new Dictionary<string, bool>(StringComparer.InvariantCultureIgnoreCase);
                    String[] columns = columnString.Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries);
                    foreach (String column in columns)
                    {
                        // storing these in the dictionary gives us O(1) lookup
                        _allowedColumns[column.Trim()] = true;
                    }
                }
            }
            catch (Exception er)
            {
                AlohaEntities.Debout.WriteException("ValueLoader..ctor", er, ".ctor", 65);
            }
        }

        private string LoadColumns(string repositoryName)
        {
            AtgSettings settings = AtgSettings.Instance;
            // Returns null unless a repository name is given and both the AtgConnect setting and
            // its AllowedColumns child exist; in that case the repository name and a null fallback
            // are passed to GetStringValue.
            if (repositoryName != null && settings.ContainsSettingKey(AtgConnectSettingKey))
            {
                AtgSetting setting = settings.GetSettingByKey(AtgConnectSettingKey);
                if (setting.ContainsSettingKey(FilterColumnsSettingKey))
                {
                    return setting.GetSettingByKey(FilterColumnsSettingKey).GetStringValue(repositoryName, null);
                }
            }
            return null;
        }

        private bool CanLoad(string key)
        {
            // True for every key when no list is loaded; otherwise true only for keys in the list,
            // compared without regard to case.
            return _allowedColumns == null || _allowedColumns.ContainsKey(key);
        }



        /// <summary>
        /// Explicit implementations, reachable only through an IValueLoader reference. A
        /// filtered-out key gives the same value as a failed read, except for strings: a filtered
        /// key gives null while a failed read gives string.Empty.
        /// </summary>
        int IValueLoader.GetLongVal(AlohaFOHLib.FenviviaObject obj, string key)
        {
            return CanLoad(key) ? GetLongVal(obj, key) : 0;
        }

        int IValueLoader.GetLongVal(AlohaFOHLib.FenviviaObject obj, string key, bool logError)
        {
            return CanLoad(key) ? GetLongVal(obj, key, logError) : 0;
        }

        string IValueLoader.GetStringVal(AlohaFOHLib.FenviviaObject obj, string key)
        {
            return CanLoad(key) ? GetStringVal(obj, key) : null;
        }

        string IValueLoader.GetStringVal(AlohaFOHLib.FenviviaObject obj, string key, bool logError)
        {
            return CanLoad(key) ? GetStringVal(obj, key, logError) : null;
        }

        bool IValueLoader.GetBoolVal(AlohaFOHLib.FenviviaObject obj, string key)
        {
            return CanLoad(key) ? GetBoolVal(obj, key) : false;
        }

        bool IValueLoader.GetBoolOrDefaultVal(AlohaFOHLib.FenviviaObject obj, string key, bool defaultValue)
        {
            // Reaches the three-argument static overload, which does not log a failed read.
            return CanLoad(key) ? GetBoolOrDefaultVal(obj, key, defaultValue) : defaultValue;
        }

        double IValueLoader.GetDoubleVal(AlohaFOHLib.FenviviaObject obj, string key)
        {
            return CanLoad(key) ? GetDoubleVal(obj, key) : 0.0;
        }

        /// <summary>
        /// The overloads without a logError argument log failures, except GetBoolOrDefaultVal,
        /// whose short form passes false.
        /// </summary>
        public static int GetLongVal(AlohaFOHLib.FenviviaObject obj, string key)
        {
            return GetLongVal(obj, key, true);
        }

        public static int GetLongVal(AlohaFOHLib.FenviviaObject obj, string key, bool logError)
        {
            try
            {
                return obj.GetLongVal(key);
            }
            catch (Exception er)
            {
                if (logError)
                {
                    AlohaEntities.Debout.Write("Error getting value for key: {0}", key);
                    AlohaEntities.Debout.WriteException("FenviviaDepotConnection.GetLongVal", er, "GetLongVal", 169);
                }
            }
            // A failed read gives 0, the same as a stored 0, so callers cannot tell the two apart.
            return 0;
        }

        public static string GetStringVal(AlohaFOHLib.FenviviaObject obj, string key)
        {
            return GetStringVal(obj, key, true);
        }

        public static string GetStringVal(AlohaFOHLib.FenviviaObject obj, string key, bool logError)
        {
            try
            {
                return obj.GetStringVal(key);
            }
            catch (Exception er)
            {
                if (logError)
                {
                    AlohaEntities.Debout.Write("Error getting value for key: {0}", key);
                    AlohaEntities.Debout.WriteException("FenviviaDepotConnection.GetStringVal", er, "GetStringVal", 191);
                }
            }
            return string.Empty;
        }

        public static bool GetBoolVal(AlohaFOHLib.FenviviaObject obj, string key)
        {
            return GetBoolVal(obj, key, true);
        }

        public static bool GetBoolVal(AlohaFOHLib.FenviviaObject obj, string key, bool logError)
        {
            return GetBoolOrDefaultVal(obj, key, false, logError);
        }

        public static bool GetBoolOrDefaultVal(AlohaFOHLib.FenviviaObject obj, string key, bool defaultValue)
        {
            return GetBoolOrDefaultVal(obj, key, defaultValue, false);
        }
        public static bool GetBoolOrDefaultVal(AlohaFOHLib.FenviviaObject obj, string key, bool defaultValue, bool logError)
        {
            try
            {
                // Only a raw value of 1 is true; 0, 2 or -1 all give false.
                return obj.GetBoolVal(key) == 1 ? true : false;
            }
            catch (Exception er)
            {
                if (logError)
                {
                    AlohaEntities.Debout.Write("Error getting value for key: {0}", key);
                    AlohaEntities.Debout.WriteException("FenviviaDepotConnection.GetBoolVal", er, "GetBoolOrDefaultVal", 223);
                }
            }
            // defaultValue is used only when the read throws; a successful read of 0 gives false
            // even when defaultValue is true.
            return defaultValue;
        }

        public static double GetDoubleVal(AlohaFOHLib.FenviviaObject obj, string key)
        {
            return GetDoubleVal(obj, key, true);
        }

        public static double GetDoubleVal(AlohaFOHLib.FenviviaObject obj, string key, bool logError)
        {
            try
            {
                return obj.GetDoubleVal(key);
            }
            catch (Exception er)
            {
                if (logError)
                {
                    AlohaEntities.Debout.Write("Error getting value for key: {0}", key);
                    AlohaEntities.Debout.WriteException("FenviviaDepotConnection.GetDoubleVal", er, "GetDoubleVal", 245);
                }
            }
            return 0;
        }

     }
}
