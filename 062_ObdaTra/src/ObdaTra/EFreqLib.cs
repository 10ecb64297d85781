using System;
using System.Net;
using TelteBex;

namespace ObdaTra
{
    /// <summary>
    /// Reaches the eFreq web service for the connectivity monitor.
    /// </summary>
    class EFreqLib
    {
        private static EFreqLib _instance;

        public static EFreqLib GetInstance()
        {
            if (_instance == null)
            {
                _instance = new EFreqLib();
            }
            return _instance;
        }

        /// <summary>
        /// True when the Efreq provider's HostURL answers an HTTP request (any status); false
        /// when it is not configured or gives no answer within the eFreq TimeoutForWebServiceCall.
        /// </summary>
        public bool TestWebServiceConnection()
        {
            TelteBex.Config.Loyalty.LoyaltyProviderItem provider = AtgSettings.Instance.GetLoyaltyServiceProvider("Efreq");
            if (provider == null || string.IsNullOrEmpty(provider.HostURL))
            {
                return false;
            }
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(provider.HostURL);
                request.Timeout = AtgSettings.Instance.GetClientServiceProviderSetting("eFreq").GetIntValue("TimeoutForWebServiceCall", 120000);
                using (request.GetResponse())
                {
                    return true;
                }
            }
            catch (WebException e)
            {
                // An error status is still an answer from the service.
                if (e.Response != null)
                {
                    e.Response.Close();
                    return true;
                }
                global::ObdaTra.LoyaltyLog.Writer.Write("TestWebServiceConnection: {0}", e.Message);
                return false;
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.Write("TestWebServiceConnection: {0}", e.Message);
                return false;
            }
        }
    }
}
