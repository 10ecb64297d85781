/*
 * Answers the plug-in host's license queries with fixed values: no license text or activation key,
 * always loaded, setting not ignored, and one configuration name.
 */
using System.Collections.Generic;
using SybeDorCommon;

namespace Zallenix.Loyalty.Givex
{
    public class License : SybeDorPlugInLicense
    {
        public string GetLicenseInfo()
        {
            return "";
        }

        public string ActivationKey
        {
            get { return ""; }
        }

        public bool AlwaysLoad
        {
            get { return true; }
        }

        /// <summary>
        /// The callback is not stored or used.
        /// </summary>
        public void SetLicenseReference(SybeDorPlugInLicenseCallback licenseObject)
        {
        }

        /// <summary>
        /// Reports a single configuration name, "LorviTo".
        /// </summary>
        public IEnumerable<string> GetConfigNames()
        {
            yield return "LorviTo";
        }

        public bool IgnoreConfigSetting
        {
            get { return false; }
        }
    }
}
