using TelteBex;
using ObdaTra.MemberLink_v14_5;

namespace ObdaTra.eFrequency.Proxy
{
    /// <summary>
    /// The MemberLink web service of the Enterprise loyalty host and the store's identity for its
    /// requests, for DynamicComps. The service is the Efreq provider's (HostURL, web service user
    /// and password); the company, store and company password are the ones enterprise.ini gives
    /// the Enterprise loyalty API.
    /// </summary>
    class EnterpriseLoyaltyProxy
    {
        private static EnterpriseLoyaltyProxy _instance;

        private readonly MemberLinkWS memberLinkWS = new MemberLinkWS();

        public static EnterpriseLoyaltyProxy GetInstance()
        {
            if (_instance == null)
            {
                _instance = new EnterpriseLoyaltyProxy();
            }
            return _instance;
        }

        private TelteBex.Config.Loyalty.LoyaltyProviderItem Provider
        {
            get { return AtgSettings.Instance.GetLoyaltyServiceProvider("Efreq"); }
        }

        /// <summary>The proxy, pointed at the configured URL with the web service credentials.</summary>
        public MemberLinkWS GetMemberLinkWebService()
        {
            TelteBex.Config.Loyalty.LoyaltyProviderItem provider = Provider;
            if (provider != null)
            {
                memberLinkWS.Url = provider.HostURL;
                memberLinkWS.SetClientCredential(new Microsoft.Web.Services3.Security.Tokens.UsernameToken(provider.WebServiceUserName, provider.WebServicePassWord, Microsoft.Web.Services3.Security.Tokens.PasswordOption.SendPlainText));
            }
            return memberLinkWS;
        }

        public int GetStoreID()
        {
            return AtgSettings.Instance.EnterpriseIniSettings.GetIntValue("StoreID", 0);
        }

        public string GetCompanyID()
        {
            return AtgSettings.Instance.EnterpriseIniSettings.GetStringValue("CompanyID", string.Empty);
        }

        public string GetPassword()
        {
            return AtgSettings.Instance.EnterpriseIniSettings.GetStringValue("CompanyPassword", string.Empty);
        }

        /// <summary>The web service user name of the Efreq provider.</summary>
        public string GetUserID()
        {
            TelteBex.Config.Loyalty.LoyaltyProviderItem provider = Provider;
            return provider == null ? string.Empty : provider.WebServiceUserName;
        }
    }
}
