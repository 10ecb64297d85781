/*
 * Supplies fixed license answers for the plug-in: the license name, an empty activation key,
 * always-load and ignore-config flags, and a single config name. The callback passed to
 * SetLicenseReference is kept in a static property, so it can be read without an instance.
 */
using System;
using System.Collections.Generic;
using SybeDorCommon;

namespace AtgConnect
{
    class AtgConnectLicenseInfo : MarshalByRefObject, SybeDorPlugInLicense
    {
        public static SybeDorPlugInLicenseCallback LicenseObject { get; private set; }

        public string GetLicenseInfo()
        {
            return "atg_connect";
        }

        public string ActivationKey { get { return string.Empty; } }

        public bool AlwaysLoad { get { return true; } }

        public void SetLicenseReference(SybeDorPlugInLicenseCallback licenseObject)
        {
            LicenseObject = licenseObject;
        }

        public IEnumerable<string> GetConfigNames()
        {
            return new List<string>() { "AtgConnect" };
        }

        public bool IgnoreConfigSetting { get { return true; } }
    }
}
