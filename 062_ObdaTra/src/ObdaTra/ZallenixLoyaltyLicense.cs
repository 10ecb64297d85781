/*
 * Plugin license descriptor whose SetLicenseReference stores the host's license callback in a
 * static property, which AlohaActivityReceiver.CreateObject reads; until it is set, that property
 * is null and no receiver is built.
 */
using System;
using System.Collections.Generic;
using SybeDorCommon;


namespace ObdaTra
{
    class ZallenixLoyaltyLicense : MarshalByRefObject, SybeDorPlugInLicense
    {
        public static SybeDorPlugInLicenseCallback LicenseObject { get; private set; }

        public string GetLicenseInfo()
        {
            return "zallenix_loyaltyserver";
        }

        public string ActivationKey
        {
            get { return "{BD08E9F0-CFF6-442E-B0DA-B45BC9340737}"; }
        }

        public bool AlwaysLoad
        {
            // Loads regardless of licensing when LicenseUtils reports the activation key inactive.
            get { return !TelteBex.LicenseUtils.IsActive(this.ActivationKey); }
        }

        public void SetLicenseReference(SybeDorPlugInLicenseCallback licenseObject)
        {
            LicenseObject = licenseObject;
        }

        public IEnumerable<string> GetConfigNames()
        {
            // Each call returns a new list of the eight config names.
            return new List<string>() { "ZallenixBraretecLoyalty", "ZallenixBJsLoyalty",
                                          "RalriNixLoyalty", "TalleNoFreqLoyalty",
                                          "ZallenixICareLoyalty", "ZallenixSmartFuelLoyalty", 
                                          "ZallenixEMN8Loyalty", "EvreRioLoyalty" };
        }

        public bool IgnoreConfigSetting
        {
            get { return false; }
        }
    }
}
