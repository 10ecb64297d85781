/*
 * Answers the host's plug-in license queries with constants: empty license info and activation
 * key, and the config setting is never ignored. The single config name comes from an iterator, and
 * SetLicenseReference discards the callback it receives.
 */
using System.Collections;
using System.Collections.Generic;

namespace ZalraDor
{
    /// <summary>
    /// License that always loads and reads the "ZallenixNetPromoter" config section.
    /// </summary>
    class ZalraDorLicense : SybeDorCommon.SybeDorPlugInLicense
    {
        public string GetLicenseInfo()
        {
            return string.Empty;
        }

        public string ActivationKey
        {
            get { return string.Empty; }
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
            yield return "ZallenixNetPromoter";
        }
        public bool IgnoreConfigSetting
        {
            get { return false; }
        }
    }
}
