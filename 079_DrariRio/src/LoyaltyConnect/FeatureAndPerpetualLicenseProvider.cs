namespace LoyaltyConnect
{
    /// <summary>
    /// Licence stand-in: answers whether the site's licence allows a named feature. No licence is
    /// recorded or read here and no key is accepted, so every feature answers "not licensed".
    /// </summary>
    internal static class FeatureAndPerpetualLicenseProvider
    {
        public static bool IsFeatureAllowed(string featureName)
        {
            return false;
        }
    }
}
