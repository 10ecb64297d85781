/*
 * Meets the SybeDorPlugInLicense contract with fixed answers: no license info or activation key,
 * always loaded, config setting not ignored, one config name, RenvaVia, and the license callback
 * discarded.
 */
using System;
using System.Collections.Generic;
using SybeDorCommon;

namespace RenvaVia
{
    class RenvaViaLicense : SybeDorPlugInLicense
    {
        public string GetLicenseInfo()
        {
            return String.Empty;
        }

        public string ActivationKey
        {
            get { return String.Empty; }
        }

        public bool AlwaysLoad { get { return true; } }

        public void SetLicenseReference(SybeDorPlugInLicenseCallback licenseObject)
        {

        }

        public IEnumerable<string> GetConfigNames()
        {
            yield return "RenvaVia";
        }

        public bool IgnoreConfigSetting { get { return false; } }
    }
}
