/*
 * Plug-in license that returns fixed values: empty info and key, always load, and a single config
 * name.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Security.AccessControl;

using TelteBex;
using SybeDorCommon;

namespace AtgProxy
{
    class AtgProxyLicense : SybeDorPlugInLicense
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
        public IEnumerable<String> GetConfigNames()
        {
            // Same name as the section that AtgProxyConfigValidator checks and that
            // ProxyServerManager reads under AtgProxy.Forwards.
            yield return "AtgProxy";
        }

        public bool IgnoreConfigSetting
        {
            get { return false; }
        }
    }
}
