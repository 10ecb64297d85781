using System;
using System.Collections.Generic;
using System.Configuration;

namespace TelteBex
{
    /// <summary>
    /// Checks that a plug-in's settings are present, step by step: ValidateSection goes into a
    /// section, ValidateEachSubsection applies the following checks to every section beneath,
    /// EndSection goes back out, Also starts over on other settings. The first missing section,
    /// key or wrong value throws a ConfigurationErrorsException that names it; Finish then
    /// answers true.
    /// </summary>
    public class AtgSettingsSectionValidator
    {
        private readonly Stack<KeyValuePair<string, List<AtgSetting>>> levels = new Stack<KeyValuePair<string, List<AtgSetting>>>();

        public AtgSettingsSectionValidator(AtgSetting settings, string section)
        {
            // The section under the gateway's settings, or a settings file of its own (an ini file's values), which is the section itself.
            AtgSetting start = settings == null ? null : settings.GetSettingByKey(section) ?? (settings is AtgSettings ? null : settings);
            if (start == null)
            {
                throw new ConfigurationErrorsException(string.Format("Missing settings section {0}", section));
            }
            levels.Push(new KeyValuePair<string, List<AtgSetting>>(section, new List<AtgSetting> { start }));
        }

        public AtgSettingsSectionValidator ValidateSection(string name)
        {
            List<AtgSetting> sections = new List<AtgSetting>();
            foreach (AtgSetting setting in levels.Peek().Value)
            {
                AtgSetting section = setting.GetSettingByKey(name);
                if (section == null)
                {
                    throw new ConfigurationErrorsException(string.Format("Missing settings section {0}.{1}", levels.Peek().Key, name));
                }
                sections.Add(section);
            }
            levels.Push(new KeyValuePair<string, List<AtgSetting>>(levels.Peek().Key + "." + name, sections));
            return this;
        }

        public AtgSettingsSectionValidator ValidateEachSubsection()
        {
            List<AtgSetting> sections = new List<AtgSetting>();
            foreach (AtgSetting setting in levels.Peek().Value)
            {
                foreach (string key in setting.GetSettingKeys())
                {
                    sections.Add(setting.GetSettingByKey(key));
                }
            }
            levels.Push(new KeyValuePair<string, List<AtgSetting>>(levels.Peek().Key + ".*", sections));
            return this;
        }

        public AtgSettingsSectionValidator EndSection()
        {
            if (levels.Count > 1)
            {
                levels.Pop();
            }
            return this;
        }

        public AtgSettingsSectionValidator ValidateKey(string key)
        {
            foreach (AtgSetting setting in levels.Peek().Value)
            {
                if (setting.GetStringValue(key) == null)
                {
                    throw new ConfigurationErrorsException(string.Format("Missing setting {0}.{1}", levels.Peek().Key, key));
                }
            }
            return this;
        }

        /// <summary>The value that read gives must print as expected (case ignored).</summary>
        public AtgSettingsSectionValidator ValidateValue<T>(string key, Func<AtgSetting, T> read, string expected)
        {
            foreach (AtgSetting setting in levels.Peek().Value)
            {
                string actual = Convert.ToString(read(setting));
                if (!string.Equals(actual, expected, StringComparison.OrdinalIgnoreCase))
                {
                    throw new ConfigurationErrorsException(string.Format("Setting {0}.{1} is {2}, expected {3}", levels.Peek().Key, key, actual, expected));
                }
            }
            return this;
        }

        public AtgSettingsSectionValidator Also(AtgSetting settings, string name)
        {
            if (settings == null)
            {
                throw new ConfigurationErrorsException(string.Format("Missing settings {0}", name));
            }
            levels.Clear();
            levels.Push(new KeyValuePair<string, List<AtgSetting>>(name, new List<AtgSetting> { settings }));
            return this;
        }

        public bool Finish()
        {
            return true;
        }
    }
}
