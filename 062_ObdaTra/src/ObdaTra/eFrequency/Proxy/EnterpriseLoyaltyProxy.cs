using TelteBex;
using ObdaTra.MemberLink_v14_5;

namespace ObdaTra.eFrequency.Proxy
{
    /// <summary>
    /// The MemberLink web service of the Enterprise loyalty host and the store's identity for its
    /// requests, for DynamicComps. The service is the eFreq web service layer's; the company, store
    /// and company password are the ones enterprise.ini gives the Enterprise loyalty API.
    /// </summary>
    class EnterpriseLoyaltyProxy
    {
        private static EnterpriseLoyaltyProxy _instance;

        public static EnterpriseLoyaltyProxy GetInstance()
        {
            if (_instance == null)
            {
                _instance = new EnterpriseLoyaltyProxy();
            }
            return _instance;
        }

        /// <summary>The MemberLink proxy as the eFreq web service layer sets it up (URL, credentials, policy).</summary>
        public MemberLinkWS GetMemberLinkWebService()
        {
            return eFrequentShopperProvider.EFreqWSLayer.GetInstance().GetMemberLinkWebService();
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

        /// <summary>The user id of the eFreq web service layer.</summary>
        public string GetUserID()
        {
            return eFrequentShopperProvider.EFreqWSLayer.GetInstance().UserID;
        }
    }
}
