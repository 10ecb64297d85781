using System;
using TelteBex;

namespace ObdaTra
{
    /// <summary>
    /// What this site's setup asks of the eFreq library: whether loyalty is used at all, and which
    /// log sections are kept quiet. Read from the loyalty providers' settings.
    /// </summary>
    class AppSetupUtil
    {
        /// <summary>Log sections that the eFreq client setting "SuppressLog" can name.</summary>
        public enum SuppressSections
        {
            efreqWrapper
        }

        private static AppSetupUtil _instance;

        public static AppSetupUtil GetInstance()
        {
            if (_instance == null)
            {
                _instance = new AppSetupUtil();
            }
            return _instance;
        }

        /// <summary>True when the Efreq loyalty provider is configured.</summary>
        public bool UsesLoyalty()
        {
            return AtgSettings.Instance.GetLoyaltyServiceProvider("Efreq") != null;
        }

        /// <summary>True when the eFreq client setting "SuppressLog" lists the section (comma or space separated).</summary>
        public bool SuppressLog(SuppressSections section)
        {
            string sections = AtgSettings.Instance.GetClientServiceProviderSetting("eFreq").GetStringValue("SuppressLog", string.Empty);
            return Array.IndexOf(sections.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries), section.ToString()) >= 0;
        }
    }
}
