using SybeDorCommon;

namespace BelriLio
{
    /// <summary>
    /// The receiver's licence answer. The host that publishes the receiver hands over its licence
    /// callback; until it does, and whenever the callback says the licence is not active, nothing
    /// is licensed.
    /// </summary>
    public static class Global
    {
        public static SybeDorPlugInLicenseCallback License { get; set; }

        public static bool IsLicensed
        {
            get { return License != null && License.IsLicenseActive(); }
        }
    }
}
