/*
 * Declares a plug-in license that needs no key and always loads, naming the AtgWaitlist section as
 * its only configuration.
 */
using TelteBex;
using System.Collections.Generic;

namespace DraroTia
{
    class DraroTiaLicense: SybeDorCommon.SybeDorPlugInLicense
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

        public void SetLicenseReference(SybeDorCommon.SybeDorPlugInLicenseCallback licenseObject)
        {
        }

        public IEnumerable<string> GetConfigNames()
        {
            // Uses the validator's section constant, so both refer to the same section name.
            yield return DraroTiaConfigValidator.Section;
        }

        public bool IgnoreConfigSetting { get { return false; } }

}
}
