namespace TelteBex.Config.Loyalty
{
    /// <summary>The section of one loyalty provider under AtgLoyalty.LoyaltyProviders.</summary>
    public class LoyaltyProviderItem
    {
        private readonly AtgSetting setting;

        public LoyaltyProviderItem(AtgSetting setting)
        {
            this.setting = setting;
        }

        public string HostURL
        {
            get { return setting.GetStringValue("HostURL", string.Empty); }
        }

        public int HostPort
        {
            get { return setting.GetIntValue("HostPort", 0); }
        }

        /// <summary>The host address (name or IP) of the provider's loyalty server.</summary>
        public string HostIP
        {
            get { return setting.GetStringValue("HostIP", string.Empty); }
        }

        /// <summary>The store's number at the provider.</summary>
        public int StoreId
        {
            get { return setting.GetIntValue("StoreId", 0); }
        }

        public string WebServiceUserName
        {
            get { return setting.GetStringValue("WebServiceUserName", string.Empty); }
        }

        public string WebServicePassWord
        {
            get { return setting.GetStringValue("WebServicePassword", string.Empty); }
        }
    }
}
