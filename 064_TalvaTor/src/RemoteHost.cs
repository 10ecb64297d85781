/*
 * Talks to a remote web service over HTTP to fetch the shop's customer check-ins and to post
 * completed transactions as JSON. Each call builds a route under the trimmed host URL, with the
 * API key (and, for check-ins, the shop id) in the query. CreateGetRequest writes the body at
 * once, then FetchResponseContent reads the whole reply for Newtonsoft.Json to deserialize.
 * Failures are logged, not thrown: GetCustomers falls back to an empty list and SendCommitMessage
 * to an error response. Route strings are built once per instance and reused.
 */
using TelteBex;
using Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace TalvaTor
{
    /// <summary>
    /// Class designed to send data to a remote host via HTTP post
    /// </summary>
    public class RemoteHost : IRemoteHost
    {
        private int _port;
        private string _hostUrl;
        private int _shopId;
        private string _apiKey;

        /// <summary>
        /// Filled by the first call to the matching route method. The key and shop id they embed
        /// are only set in the constructor.
        /// </summary>
        private string _cachedGetStub;
        private string _cachedPostStub;

        public RemoteHost(string hostUrl, int port, int shopId, string apiKey)
        {
            // The routes begin with '/', so a trailing slash here would otherwise give
            // "//Account".
            _hostUrl = SanitizeFinalSlash(hostUrl);
            _port = port;
            _shopId = shopId;
            _apiKey = apiKey;
        }

        private string SanitizeFinalSlash(string hostUrl)
        {
            if (hostUrl.Length > 1 && hostUrl[hostUrl.Length - 1] == '/')
            {
                return hostUrl.Substring(0, hostUrl.Length - 1);
            }
            return hostUrl;
        }

        public IList<Customer> GetCustomers()
        {
            // Returned as is if anything below throws, so callers get an empty list rather than an
            // exception.
            IList<Customer> customers = new List<Customer>();

            try
            {

                // Sends an empty body, because the shop and key travel in the query string.
                WebRequest request = CreateGetRequest(GetRequestRoute(), string.Empty);
                string rawResponse = FetchResponseContent(request);
                customers = JsonConvert.DeserializeObject<List<Customer>>(rawResponse);
            }
            catch (Exception ex)
            {
                LogProvider.GetLogWriter().WriteException("GetCustomers", ex, "GetCustomers", 53);
                //there is nothing else which can be done if 
                // this fails. Well log the exception and move on
            }

            return customers;
        }

        public PosTransactionCompleteResponse SendCommitMessage(PosTransactionCompleteRequest request)
        {
			LogProvider.GetLogWriter().WriteFunctionStart(nameof(SendCommitMessage), request);
			PosTransactionCompleteResponse response;

            try
            {
				JsonSerializerSettings settings = new JsonSerializerSettings();
				settings.StringEscapeHandling = StringEscapeHandling.Default;

				string req = JsonConvert.SerializeObject(request);
                String postRoute = GetPostRoute();
				// Logs only the path before '?', so the query with the API key stays out of the
				// log.
				LogProvider.GetLogWriter().WriteFunctionStart(nameof(SendCommitMessage), string.Format("txn params: {0}", postRoute.Split('?')[0]));
				LogProvider.GetLogWriter().WriteFunctionStart(nameof(SendCommitMessage), string.Format("sending contents: {0}", req));

				WebRequest commitMessageRequest = CreateGetRequest(postRoute, req);

                string rawResponse = FetchResponseContent(commitMessageRequest);
				LogProvider.GetLogWriter().WriteFunctionStart(nameof(SendCommitMessage), string.Format("response: {0}", rawResponse));

				response = JsonConvert.DeserializeObject<PosTransactionCompleteResponse>(rawResponse);
            }
            catch (Exception ex)
            {
                // Turns the failure into a response with ErrorId kException and the exception's
                // message, so the caller handles success and failure through one type.
                response = BuildResponseFromException(request.CustomerId, ex);
                LogProvider.GetLogWriter().WriteException("SendCommitMessage", ex, "SendCommitMessage", 82);
            }
			finally
			{
				// Runs on both paths, closing the start entry written above.
				LogProvider.GetLogWriter().WriteFunctionEnd(nameof(SendCommitMessage));
			}

            return response;
        }

        private PosTransactionCompleteResponse BuildResponseFromException(string memberId, Exception ex)
        {
            return new PosTransactionCompleteResponse
            {
                CustomerId = memberId,
                Message = "Exception: " + ex.Message,
                Timestamp = string.Empty,
                ErrorId = (int)SeldaLioWebServiceErrors.kException
            };
        }

        private string FetchResponseContent(WebRequest request)
        {
            string rawResponse;

            // GetResponse throws on an HTTP error status, and that exception reaches the caller's
            // catch block.
            using (WebResponse response = request.GetResponse())
            {
                using (Stream dataStream = response.GetResponseStream())
                {
                    using (StreamReader responseReader = new StreamReader(dataStream))
                    {
                        rawResponse = responseReader.ReadToEnd();
                        responseReader.Close();
                    }
                    dataStream.Close();
                }
                response.Close();
            }

            return rawResponse;
        }


        private WebRequest CreateGetRequest(string route, string content)
        {
            // The configured port applies where the host URL names none; without one (HostPort
            // missing, 0) the URL's own scheme port stays.
            var uriBuilder = new UriBuilder(_hostUrl + route);
            if (_port > 0 && uriBuilder.Uri.IsDefaultPort)
            {
                uriBuilder.Port = _port;
            }
            var request = (HttpWebRequest)WebRequest.Create(uriBuilder.Uri);
            // Every request built here is a POST with the content as its body, including the
            // check-ins one.
            request.Method = "POST";
            request.ContentType = "application/json; charset=utf-8";
            byte[] requestData = EncodeRequest(content);
            // This is the byte count, not the character count ("é" counts 2). It has to be set
            // before GetRequestStream.
            request.ContentLength = requestData.Length;
            Stream requestStream = request.GetRequestStream();
            requestStream.Write(requestData, 0, requestData.Length);
            // Closing the stream completes the body before FetchResponseContent calls GetResponse.
            requestStream.Close();

            return request;
        }

        private string GetRequestRoute()
        {
            if (_cachedGetStub == null)
            {
                StringBuilder stub = new StringBuilder();

                stub.Append("/Account/GetCheckins?");

                stub.Append(SeldaLioConstants.ApiKey).Append('=').Append(_apiKey).Append('&');
                // Yields "/Account/GetCheckins?APIKey=<key>&shop_id=<id>". The values are appended
                // as they are.
                stub.Append(SeldaLioConstants.HHShopId).Append('=').Append(_shopId);

                _cachedGetStub = stub.ToString();
            }

            return _cachedGetStub;
        }        

        private string GetPostRoute()
        {
            if (_cachedPostStub == null)
            {
                StringBuilder stub = new StringBuilder();

                stub.Append("/Account/transaction_complete?");
                // Yields "/Account/transaction_complete?APIKey=<key>". The shop id goes in the
                // JSON body instead.
                stub.Append(SeldaLioConstants.ApiKey).Append('=').Append(_apiKey);

                _cachedPostStub = stub.ToString();
            }

            return _cachedPostStub;
        }
        
        private byte[] EncodeRequest(string content)
        {
            return Encoding.UTF8.GetBytes(content);
        }

    }
}
