using System.Collections.Generic;

namespace SybeDorCommon
{
    /// <summary>
    /// Implemented once by each back-office plug-in assembly. The host hands it the licence
    /// callback and decides from AlwaysLoad, GetConfigNames and IgnoreConfigSetting whether the
    /// plug-in is loaded.
    /// </summary>
    public interface SybeDorPlugInLicense
    {
        string GetLicenseInfo();
        string ActivationKey { get; }
        bool AlwaysLoad { get; }
        void SetLicenseReference(SybeDorPlugInLicenseCallback licenseObject);
        IEnumerable<string> GetConfigNames();
        bool IgnoreConfigSetting { get; }
    }

    /// <summary>
    /// The host's licence answer, handed to each plug-in through SetLicenseReference.
    /// </summary>
    public interface SybeDorPlugInLicenseCallback
    {
        bool IsLicenseActive();
        string[] GetFeatures();
    }
}
