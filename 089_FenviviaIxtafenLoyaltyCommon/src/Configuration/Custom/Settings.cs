/*
 * Keeps named string settings in a case-insensitive dictionary that is read from one file at the
 * combined path and written back by Save. The getters and setters call Load on first use, so a
 * derived class need not load first. The typed overloads convert through ToString and
 * Convert.ChangeType. An IOException while loading is swallowed, leaving whatever was read,
 * possibly nothing. Save does nothing until something has loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Fenvivia.Ixtafen.Loyalty.Common.Configuration.Custom
{
    /// <summary>
    /// Provides the common methods to get and set custom properties in a derived type.
    /// </summary>
    public abstract class Settings
    {
        private string _fullPath;
        protected Dictionary<string, string> _settings;

        public Settings(string filePath, string fileName)
        {
            _fullPath = Path.Combine(filePath, fileName);
        }

        #region Helpers

        protected string GetValue(string name, string defaultValue)
        {
            if (_settings == null)
                Load();

            string result;

            if (_settings.TryGetValue(name, out result))
                return (result);

            return (defaultValue);
        }

        protected T GetValue<T>(string name, T defaultValue)
        {
            // The default is converted to text and back, so a null default throws here. For
            // example, GetValue("Port", 80) gives 8080 from a stored "8080" and 80 when the key is
            // missing, while a stored "abc" throws FormatException.
            string value = GetValue(name, defaultValue.ToString());

            return (T) Convert.ChangeType(value, typeof(T));
        }

        protected void SetValue(string name, string value)
        {
            if (_settings == null)
                Load();

            if (_settings.ContainsKey(name))
            {
                _settings[name] = value;
            }

            else
            {
                _settings.Add(name, value);
            }
        }

        protected void SetValue<T>(string name, T value)
        {
            SetValue(name, value.ToString());
        }

        /// <summary>
        /// Builds a new dictionary on every call, so calling it again discards unsaved SetValue
        /// changes.
        /// </summary>
        public void Load()
        {
            try
            {
                // The dictionary is created before reading, so it is non-null even if the read
                // then fails.
                _settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                CustomPropertyHelper.ReadProperties(_settings, _fullPath);
            }
            catch (IOException)
            {
            }
        }

        public void Save()
        {
            if (_settings == null)
                return;

            CustomPropertyHelper.WriteProperties(_settings, _fullPath);
        }

        #endregion Helpers
    }
}
