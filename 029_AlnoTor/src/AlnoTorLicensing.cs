using System.Collections.Generic;
using SybeDorCommon;

namespace AlnoTor
{
    class AlnoTorLicensing : SybeDorPlugInLicense
    {
        public string GetLicenseInfo()
        {
            // License info and activation key are both empty strings.
            return "";
        }

        public string ActivationKey
        {
            get { return ""; }
        }

        public bool AlwaysLoad
        {
            // True, so the plugin loads regardless of license state.
            get { return true; }
        }

        /// <summary>
        /// Provides access back to this license plugin instance
        /// </summary>
        /// <param name="licenseObject"></param>
        public void SetLicenseReference(SybeDorPlugInLicenseCallback licenseObject)
        {

        }

        /// <summary>
        /// returns the config names that make it possible to use this plugin
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> GetConfigNames()
        {
            // This config name is the one the remote singleton attribute is registered under,
            // which ties them together.
            yield return "ZallenixNetPromoter";
        }

        public bool IgnoreConfigSetting
        {
            get { return false; }
        }

    }
}
