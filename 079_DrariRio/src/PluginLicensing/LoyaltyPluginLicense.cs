using System.Collections.Generic;
using SybeDorCommon;

namespace PluginLicensing
{
    class LoyaltyPluginLicense : SybeDorPlugInLicense
    {
        #region SybeDorPlugInLicense Members

        /// <summary>
        /// No license data or activation key is supplied; loading rests on AlwaysLoad.
        /// </summary>
        public string GetLicenseInfo() { return ""; }

        public string ActivationKey => "";

        /// <summary>
        /// The plugin loads no matter what license state is reported.
        /// </summary>
        public bool AlwaysLoad => true;

        /// <summary>
        /// The callback is ignored, so license changes never reach this class.
        /// </summary>
        public void SetLicenseReference(SybeDorPlugInLicenseCallback plugInLicenseCallback)
        {

        }
        #endregion
        #region SybeDorAlohaPlugInNotification Members

        public IEnumerable<string> GetConfigNames()
        {
            // The single settings group name this plugin registers for.
            yield return "IxtaRo";
        }

        /// <summary>
        /// This property is to be used for debug purposes ONLY.   
        /// If it is true then no matter what the setting to load the plugin, it will load.
        /// This is dangerous but needed if there is a setting that is being filtered out that 
        /// we need the plugin to load from.
        /// IF THIS IS TRUE THEN THE SYSTEM COULD CRASH.   USE WITH CAUTION
        /// </summary>
        public bool IgnoreConfigSetting => false;

        #endregion
    }
}
