using System;
using System.Net;
using DaltaDex;
using Newtonsoft.Json.Linq;
using SyveTix.Http;
using SyveTix.REST;

namespace CyreRo
{
    public partial class CyreRoHandler
    {
        /// <summary>
        /// Sends the answer to a loyalty callback request to the server; the server acknowledges
        /// with 204, any other status is raised to the caller.
        /// </summary>
        public void LoyaltyCallbackComplete(LoyaltyCallbackResponse response)
        {
            Debout.WriteFunctionStart("LoyaltyCallbackComplete", response);
            try {
                string uri = BuildUri("LoyaltyCallbackComplete");
                JObject obj = new JObject();
                obj["response"] = JToken.FromObject(response);
                HttpRequest hRequest = new HttpRequest("POST", uri, obj);
                HttpResponse hResponse = Producer.SendHttpRequest(hRequest);
                if (hResponse.StatusCode != HttpStatusCode.NoContent) {
                    throw new RESTException(hResponse.StatusCode);
                }
            }
            catch (Exception e) {
                Debout.WriteException("LoyaltyCallbackComplete", e);
                throw;
            }
            finally {
                Debout.WriteFunctionEnd("LoyaltyCallbackComplete");
            }
        }
    }
}
