namespace ObdaTra.ICare
{
    /// <summary>
    /// The iCare client configuration, with the members its caller
    /// (ObdaTra.ICare.SVCRequestProcessor) calls: the section of the
    /// named provider under AtgLoyalty.LoyaltyProviders.
    /// </summary>
    internal class ICareClientConfiguration
    {
        private readonly TelteBex.AtgSetting setting;
        private readonly TelteBex.Config.Loyalty.LoyaltyProviderItem provider;

        public ICareClientConfiguration(string providerName)
        {
            setting = TelteBex.AtgSettings.Instance.GetSettingByKey("AtgLoyalty.LoyaltyProviders." + providerName);
            provider = TelteBex.AtgSettings.Instance.GetLoyaltyServiceProvider(providerName);
        }

        /// <summary>True when the provider section was found (the caller's "missing or invalid" check).</summary>
        public bool IsValid()
        {
            return setting != null && !string.IsNullOrEmpty(HostURL);
        }

        public string HostURL { get { return provider == null ? string.Empty : provider.HostURL; } }

        public string WebServiceUserName { get { return provider == null ? string.Empty : provider.WebServiceUserName; } }

        public string WebServicePassWord { get { return provider == null ? string.Empty : provider.WebServicePassWord; } }

        public string CertificatePath { get { return Value("CertificatePath"); } }

        public string CertificatePassWord { get { return Value("CertificatePassword"); } }

        private string Value(string key)
        {
            return setting == null ? string.Empty : setting.GetStringValue(key, string.Empty);
        }
    }
}
