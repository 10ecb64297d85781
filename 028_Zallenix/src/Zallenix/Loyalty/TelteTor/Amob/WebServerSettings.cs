/*
 * Holds the mobile web-server switches and timeouts, preset to built-in defaults. Load overlays
 * values read from the "AmobWebServer" sub-setting of the plugin configuration.
 */
using TelteBex;
using System;
using Zallenix.Loyalty.TelteTor.Helpers;

namespace Zallenix.Loyalty.TelteTor.Amob
{
    public class WebServerSettings
    {
        private const bool Default_WebServerEnabled = true;
        private const bool Default_AmobDisableCancel = true;
        /// <summary>
        /// Milliseconds Handle waits for the plugin to push HTML (30 s).
        /// </summary>
        private const int Default_PluginProcessingTimeoutMs = 30000;
        /// <summary>
        /// Milliseconds the manager waits for the device to request the callback URL (20 s).
        /// </summary>
        private const int Default_AmobResponseTimeoutMs = 20000;
        /// <summary>
        /// Also in milliseconds, despite the name lacking the Ms suffix.
        /// </summary>
        private const int Default_UserInputTimeout = 60000;

        public bool WebServerEnabled { get; set; }
		public bool AmobDisableCancel { get; set; }
        public TimeSpan PluginProcessingTimeout { get; set; } 
        public TimeSpan AmobResponseTimeout { get; set; }

        public TimeSpan UserInputTimeout { get; set; }

        public WebServerSettings()
        {
            WebServerEnabled = Default_WebServerEnabled;
            AmobDisableCancel = Default_AmobDisableCancel;
            PluginProcessingTimeout = TimeSpan.FromMilliseconds(Default_PluginProcessingTimeoutMs);
            AmobResponseTimeout = TimeSpan.FromMilliseconds(Default_AmobResponseTimeoutMs);
            UserInputTimeout = TimeSpan.FromMilliseconds(Default_UserInputTimeout);
        }

        public static WebServerSettings Load(AtgSetting pluginClientSetting)
        {
            WebServerSettings settings = new WebServerSettings();

            // A null configuration or a missing key gives the defaults and logs a warning.
            if (pluginClientSetting == null || !pluginClientSetting.ContainsSettingKey("AmobWebServer"))
            {
                Log.Write(LogSeverityLevel.Warning, "Amob setting not found in plugin configuration. Defaults will be used");
                return settings;
            }

            AtgSetting amobSetting = pluginClientSetting.GetSettingByKey("AmobWebServer");
            // Each value falls back to its own default, so a partial section works. Example: only
            // PluginProcessingTimeout=45000 gives 45 s and leaves the rest at their defaults.
            if (amobSetting != null)
            {
                settings.WebServerEnabled = amobSetting.GetBoolValue("WebServerEnabled", Default_WebServerEnabled);
				settings.AmobDisableCancel = amobSetting.GetBoolValue("AmobDisableCancel", Default_AmobDisableCancel);
				settings.PluginProcessingTimeout = TimeSpan.FromMilliseconds(amobSetting.GetIntValue("PluginProcessingTimeout", Default_PluginProcessingTimeoutMs));
                settings.AmobResponseTimeout = TimeSpan.FromMilliseconds(amobSetting.GetIntValue("AmobResponseTimeout", Default_AmobResponseTimeoutMs));
                settings.UserInputTimeout = TimeSpan.FromMilliseconds(amobSetting.GetIntValue("UserInputTimeout", Default_UserInputTimeout));
            }

            return settings;
        }
    }
}
