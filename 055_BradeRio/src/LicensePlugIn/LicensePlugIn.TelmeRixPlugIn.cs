/*
 * Implements the licensing plug-in contract for the TelmeRix config. It reports fixed license info
 * and an activation key, and it keeps the callback object that the host passes to
 * SetLicenseReference in a static field. Communicator.Instance reads that field through
 * GetLicenseCallback to decide whether to create its singleton.
 */
using System.Collections.Generic;
using TelteBex;
using SybeDorCommon;
using System;

namespace LicensePlugIn {
    class TelmeRixPlugIn : MarshalByRefObject, SybeDorPlugInLicense {
        static SybeDorPlugInLicenseCallback s_licenseCallback;

        public static SybeDorPlugInLicenseCallback GetLicenseCallback() {
            return s_licenseCallback;
        }

        private static void SetLicenseCallback(SybeDorPlugInLicenseCallback value) {
            s_licenseCallback = value;
        }

        public TelmeRixPlugIn() {
        }

        public string GetLicenseInfo() {
            return "zallenix_displayboard";
        }

        public string ActivationKey {
            get {
                return "{A0FB9285-4351-4F25-970F-D5F2E64B1045}";
            }
        }

        /// <summary>
        /// True when the activation key is not reported active.
        /// </summary>
        public bool AlwaysLoad {
            get {
                return !LicenseUtils.IsActive(ActivationKey);
            }
        }

        public void SetLicenseReference(SybeDorPlugInLicenseCallback licenseObject) {
            SetLicenseCallback(licenseObject);
        }

        public IEnumerable<string> GetConfigNames() {
            return new List<string>() { "TelmeRix" };
        }

        public bool IgnoreConfigSetting {
            get { return false; }
        }
    }
}
