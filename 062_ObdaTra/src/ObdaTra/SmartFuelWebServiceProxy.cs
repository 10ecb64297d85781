/*
 * Sends SmartFuel accumulation requests to the configured host over HTTP and returns the parsed
 * reply. The host URL is read once from the SmartFuel loyalty provider settings when the proxy is
 * built. HandleRequest posts the form body through SendRequest, then ReceiveResponse reads the
 * reply and hands it to SmartFuelWebServiceHelper. Errors in either step are not caught here and
 * reach the caller. Ping, which Connect reuses, only reports whether the host answers.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

using TelteBex;
using VelroTec;

namespace ObdaTra
{
    public class SmartFuelWebServiceProxy : ISmartFuelServerProxy
    {
        private string m_hostUrl;

        public SmartFuelWebServiceProxy()
        {
            m_hostUrl = AtgSettings.Instance.GetLoyaltyServiceProvider("SmartFuel").HostURL;
        }

        #region ISmartFuelServerProxy implementation

        public bool Ping()
        {
            try
            {
                HttpWebRequest webRequest =(HttpWebRequest)HttpWebRequest.Create(m_hostUrl);
                webRequest.Method = "GET";
                webRequest.ContentType = "text/xml; charset=utf-8";
                using (System.IO.Stream stm = webRequest.GetResponse().GetResponseStream())
                {
                    stm.Close();
                }
            }
            catch (Exception)
            {
                // Any failure, including a non-success HTTP status that GetResponse raises as a
                // WebException, counts as the host being unreachable.
                return false;
            }
            return true;
        }

        public bool Connect()
        {
            return Ping();
        }

        public bool CloseConnection()
        {
            // No connection is held between calls, so there is nothing to close.
            return true;
        }

        private HttpWebRequest SendRequest(SmartFuelAccumulationRequest request)
        {
            //Serialize request
            string serializedRequest = SmartFuelWebServiceHelper.ToWebRequestString(request);
            global::ObdaTra.LoyaltyLog.Writer.Write("Serialized request:" + serializedRequest);

            //Initialize webRequest
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            // ASCII encoding turns any non-ASCII character into '?', and ContentLength must be set
            // from these bytes before the request stream is opened.
            byte[] data = encoding.GetBytes(serializedRequest);
            HttpWebRequest webRequest =(HttpWebRequest)HttpWebRequest.Create(m_hostUrl);
            webRequest.Method = "POST";            
            webRequest.ContentType = "application/x-www-form-urlencoded";   
            webRequest.ContentLength = data.Length;

            //Send the request
            System.IO.Stream stream = webRequest.GetRequestStream();
            stream.Write(data, 0, data.Length);
            stream.Close();
            
            // Returned so that ReceiveResponse can call GetResponse on the same request object,
            // which completes the exchange.
            return webRequest;
        }

        private SmartFuelAccumulationResponse ReceiveResponse(HttpWebRequest webRequest)
        {
            SmartFuelAccumulationResponse result = null;
            //Read response
            using (WebResponse response = webRequest.GetResponse())
            {
                using (Stream stream = response.GetResponseStream())
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        string responseString = reader.ReadToEnd();
                        result= SmartFuelWebServiceHelper.ParseSmartFuelWSResponse(responseString);
                        reader.Close();
                    }
                    stream.Close();
                }
            
                response.Close();
            }
            return result;
        }

        public SmartFuelAccumulationResponse HandleRequest(SmartFuelAccumulationRequest request)
        {
            HttpWebRequest webRequest = SendRequest(request);
            return ReceiveResponse(webRequest);
        }

        #endregion
    }
}
