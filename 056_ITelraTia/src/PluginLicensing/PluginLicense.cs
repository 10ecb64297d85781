/*
 * Supplies a plugin's license details to the host through the SybeDorPlugInLicense interface: a
 * fixed license string, a fixed activation key, one configuration name and two flags. The host
 * passes a callback to SetLicenseReference, which stores it in a static field that
 * GetLicenseCallback returns. AlwaysLoad reports the opposite of whether TelteBex.LicenseUtils
 * sees the activation key as active.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace PluginLicensing
{
    class PluginLicense : MarshalByRefObject, SybeDorCommon.SybeDorPlugInLicense
    {
        #region License Methods

        /// <summary>
        /// Static, so every instance shares the callback from the latest SetLicenseReference call,
        /// and it stays null until the first such call.
        /// </summary>
        static SybeDorCommon.SybeDorPlugInLicenseCallback licenseCallback;
[MethodImpl(MethodImplOptions.NoInlining)]
public static SybeDorCommon.SybeDorPlugInLicenseCallback GetLicenseCallback()
{
return licenseCallback;
}        [MethodImpl(MethodImplOptions.NoInlining)]
        static void SetLicenseCallback(SybeDorCommon.SybeDorPlugInLicenseCallback o)
        {
licenseCallback=o;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetLicenseInfo()
        {
            return "zallenix_bohfunctions"; // this is a unique string to identify the license
        }

        public string ActivationKey
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return "{340FD6EC-6377-492A-B3F1-842187009F64}";
            }
        }

        public bool AlwaysLoad
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return !TelteBex.LicenseUtils.IsActive(ActivationKey);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetLicenseReference(SybeDorCommon.SybeDorPlugInLicenseCallback o)
        {
            SetLicenseCallback(o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerable<string> GetConfigNames()
        {
            List<string> data = new List<string>();
            data.Add("TelraTia");
            // Each call builds a fresh list that holds exactly one name.
            return data;
        }

        public bool IgnoreConfigSetting
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // A constant false, whatever the key's state.
                return false;
            }
        }

        #endregion
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PluginLicense()
        {
        }
    }
}
