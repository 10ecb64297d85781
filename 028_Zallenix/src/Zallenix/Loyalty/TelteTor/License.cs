/*
 * Describes a plugin license with empty info and activation key that always loads and names one
 * configuration.
 */
using System.Collections.Generic;
using TelteBex;
using SybeDorCommon;

namespace Zallenix.Loyalty.TelteTor
{
    public class License : SybeDorPlugInLicense
    {
        public string GetLicenseInfo()
        {
            return "";
        }


        public string ActivationKey
        {
            get
            {
                return "";
            }
        }

        public bool AlwaysLoad
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// The license callback object is ignored.
        /// </summary>
        public void SetLicenseReference(SybeDorPlugInLicenseCallback licenseObject)
        {
        }

        public IEnumerable<string> GetConfigNames()
        {
            // This single config name matches the handler's UriPrefix.
            yield return "EvreRioLoyalty";
        }

        public bool IgnoreConfigSetting
        {
            get { return false; }
        }
    }
}
