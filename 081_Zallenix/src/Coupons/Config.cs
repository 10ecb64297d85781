using TelteBex;

namespace Coupons
{
    /// <summary>
    /// Coupon handling switches from the Givex provider's Client section of the settings.
    /// </summary>
    internal static class Config
    {
        public static bool RemoveRejectedCoupon
        {
            get { return Setting.GetBoolValue("RemoveRejectedCoupon", false); }
        }

        public static bool PassReceiptContext
        {
            get { return Setting.GetBoolValue("PassReceiptContext", false); }
        }

        private static AtgSetting Setting
        {
            get { return AtgSettings.Instance.GetClientServiceProviderSetting("Givex"); }
        }
    }
}
