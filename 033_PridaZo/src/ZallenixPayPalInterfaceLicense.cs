/*
 * Declares the plug-in's license as needing no activation: the license info and activation key are
 * empty, it always loads, the license callback is ignored, and its only configuration section is
 * the one ZallenixPayPalConfigValidate checks.
 */
using System.Collections.Generic;
using SybeDorCommon;

namespace PridaZo
{
    class ZallenixPayPalInterfaceLicense : SybeDorCommon.SybeDorPlugInLicense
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

        public void SetLicenseReference(SybeDorPlugInLicenseCallback licenseObject)
        {
        }


        public IEnumerable<string> GetConfigNames()
        {
            yield return ZallenixPayPalConfigValidate.Section;
        }


        public bool IgnoreConfigSetting
        {
            get { return false; }
        }
    }
}
