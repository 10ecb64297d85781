using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using TelteBex.Config.Loyalty;

namespace TelteBex
{
    /// <summary>
    /// One settings section: a key, an optional value and the nested sections under it. A key
    /// may be a dotted path ("Client.OpenItemId") into the nested sections. Keys ignore case.
    /// </summary>
    public class AtgSetting
    {
        private readonly Dictionary<string, AtgSetting> children = new Dictionary<string, AtgSetting>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> order = new List<string>();

        public AtgSetting(string key, string value)
        {
            Key = key;
            Value = value;
        }

        /// <summary>A section holding the given key/value pairs.</summary>
        public AtgSetting(Dictionary<string, string> values)
            : this(string.Empty, null)
        {
            foreach (KeyValuePair<string, string> pair in values)
            {
                Add(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// The settings of a POS .CFG file: each "[NAME]" line opens a section, each "key=value" line
        /// sets a key of the current section (or of the file, before the first section). A file that
        /// does not read gives an empty section after logging why, or throws when throwOnError.
        /// </summary>
        public AtgSetting(string file, ILogWriter log, bool throwOnError)
            : this(System.IO.Path.GetFileName(file), null)
        {
            try
            {
                AtgSetting section = this;
                foreach (string raw in System.IO.File.ReadAllLines(file))
                {
                    string line = raw.Trim();
                    int equals = line.IndexOf('=');
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        section = Add(line.Substring(1, line.Length - 2).Trim(), null);
                    }
                    else if (equals > 0 && !line.StartsWith(";"))
                    {
                        section.Add(line.Substring(0, equals).Trim(), line.Substring(equals + 1).Trim());
                    }
                }
            }
            catch (Exception e)
            {
                if (log != null)
                {
                    log.WriteException("AtgSetting", e);
                }
                if (throwOnError)
                {
                    throw;
                }
            }
        }

        public string Key { get; private set; }

        public string Value { get; set; }

        /// <summary>The nested section for the path, created when absent.</summary>
        internal AtgSetting Add(string path, string value)
        {
            AtgSetting node = this;
            foreach (string part in path.Split('.'))
            {
                AtgSetting child;
                if (!node.children.TryGetValue(part, out child))
                {
                    child = new AtgSetting(part, null);
                    node.children.Add(part, child);
                    node.order.Add(part);
                }
                node = child;
            }
            if (value != null)
            {
                node.Value = value;
            }
            return node;
        }

        /// <summary>The section at the dotted path, or null.</summary>
        public AtgSetting GetSettingByKey(string key)
        {
            if (key == null)
            {
                return null;
            }
            AtgSetting node = this;
            foreach (string part in key.Split('.'))
            {
                if (!node.children.TryGetValue(part, out node))
                {
                    return null;
                }
            }
            return node;
        }

        public bool ContainsSettingKey(string key)
        {
            return GetSettingByKey(key) != null;
        }

        /// <summary>True when the path holds a value.</summary>
        public bool ContainsValueKey(string key)
        {
            AtgSetting setting = GetSettingByKey(key);
            return setting != null && setting.Value != null;
        }

        /// <summary>The keys of the nested sections, in file order.</summary>
        public IEnumerable<string> GetSettingKeys()
        {
            return order.ToArray();
        }

        /// <summary>The keys of the nested sections that carry a value.</summary>
        public IEnumerable<string> GetValueKeys()
        {
            List<string> keys = new List<string>();
            foreach (string key in order)
            {
                if (children[key].Value != null)
                {
                    keys.Add(key);
                }
            }
            return keys;
        }

        public string GetStringValue(string key)
        {
            return GetStringValue(key, null);
        }

        /// <summary>The value at the path; defaultValue when the key or its value is missing.</summary>
        public string GetStringValue(string key, string defaultValue)
        {
            AtgSetting setting = GetSettingByKey(key);
            return setting == null || setting.Value == null ? defaultValue : setting.Value;
        }

        /// <summary>As GetStringValue, with one pair of surrounding double quotes taken off.</summary>
        /// <summary>The value at the path without its quotes; KeyNotFoundException when it has none.</summary>
        public string GetStringValueWithoutQuotes(string key)
        {
            if (!ContainsValueKey(key))
            {
                throw new KeyNotFoundException(key);
            }
            return GetStringValueWithoutQuotes(key, null);
        }

        public string GetStringValueWithoutQuotes(string key, string defaultValue)
        {
            string value = GetStringValue(key, defaultValue);
            if (value != null && value.Length >= 2 && value.StartsWith("\"") && value.EndsWith("\""))
            {
                value = value.Substring(1, value.Length - 2);
            }
            return value;
        }

        /// <summary>The "host:port" value at the path as an address and port (the host name
        /// looked up when it is not an address); null, logged, when it is missing or wrong.</summary>
        public System.Net.IPEndPoint GetIPEndPoint(string key, ILogWriter log = null)
        {
            try
            {
                string[] parts = GetStringValue(key, string.Empty).Trim().Split(':');
                System.Net.IPAddress address;
                if (!System.Net.IPAddress.TryParse(parts[0], out address))
                {
                    address = System.Net.Dns.GetHostAddresses(parts[0])[0];
                }
                return new System.Net.IPEndPoint(address, int.Parse(parts[1], CultureInfo.InvariantCulture));
            }
            catch (Exception ex)
            {
                if (log != null)
                {
                    log.WriteException("AtgSetting.GetIPEndPoint(" + key + ")", ex);
                }
                return null;
            }
        }

        public int GetIntValue(string key)
        {
            return GetIntValue(key, 0);
        }

        /// <summary>defaultValue when the key is missing or not a whole number.</summary>
        public int GetIntValue(string key, int defaultValue)
        {
            int result;
            string value = GetStringValue(key, null);
            return value != null && int.TryParse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public double GetDoubleValue(string key)
        {
            return GetDoubleValue(key, 0.0);
        }

        public double GetDoubleValue(string key, double defaultValue)
        {
            double result;
            string value = GetStringValue(key, null);
            return value != null && double.TryParse(value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public bool GetBoolValue(string key)
        {
            return GetBoolValue(key, false);
        }

        /// <summary>TRUE/FALSE, YES/NO, Y/N and 1/0 are read; anything else gives defaultValue.</summary>
        public bool GetBoolValue(string key, bool defaultValue)
        {
            string value = GetStringValue(key, null);
            if (value == null)
            {
                return defaultValue;
            }
            switch (value.Trim().ToUpperInvariant())
            {
                case "TRUE":
                case "YES":
                case "Y":
                case "1":
                    return true;
                case "FALSE":
                case "NO":
                case "N":
                case "0":
                    return false;
            }
            return defaultValue;
        }

        /// <summary>A colour name, "#RRGGBB" or "R,G,B"; defaultValue when missing or unreadable.</summary>
        public Color GetColorValue(string key, Color defaultValue)
        {
            string value = GetStringValue(key, null);
            if (string.IsNullOrEmpty(value))
            {
                return defaultValue;
            }
            try
            {
                string[] parts = value.Split(',');
                if (parts.Length == 3)
                {
                    return Color.FromArgb(int.Parse(parts[0].Trim()), int.Parse(parts[1].Trim()), int.Parse(parts[2].Trim()));
                }
                return ColorTranslator.FromHtml(value.Trim());
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        /// <summary>The font that this section describes with FontName, FontSize, FontStyle and FontFile.</summary>
        public FontItem GetFontItem()
        {
            return new FontItem(Key, GetStringValue("FontName"), GetStringValue("FontSize"), GetStringValue("FontStyle"), GetStringValue("FontFile"));
        }
    }
}
