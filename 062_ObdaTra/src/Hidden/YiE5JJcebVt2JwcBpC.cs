namespace aMrMiaXUvda4PXhLkI
{
    /// <summary>
    /// The iCare client configuration, declared under the hidden name its caller
    /// (ObdaTra.ICare.SVCRequestProcessor) uses, with the members it calls: the section of the
    /// named provider under AtgLoyalty.LoyaltyProviders.
    /// </summary>
    internal class YiE5JJcebVt2JwcBpC
    {
        private readonly TelteBex.AtgSetting setting;

        public YiE5JJcebVt2JwcBpC(string providerName)
        {
            setting = TelteBex.AtgSettings.Instance.GetSettingByKey("AtgLoyalty.LoyaltyProviders." + providerName);
        }

        /// <summary>True when the provider section was found (the caller's "missing or invalid" check).</summary>
        public bool E8yOHDkHh7()
        {
            return setting != null && !string.IsNullOrEmpty(HostURL);
        }

        public string HostURL { get { return Value("HostURL"); } }

        public string WebServiceUserName { get { return Value("WebServiceUserName"); } }

        public string WebServicePassWord { get { return Value("WebServicePassword"); } }

        public string CertificatePath { get { return Value("CertificatePath"); } }

        public string CertificatePassWord { get { return Value("CertificatePassword"); } }

        private string Value(string key)
        {
            return setting == null ? string.Empty : setting.GetStringValue(key, string.Empty);
        }
    }
}
