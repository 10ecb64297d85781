/*
 * Exposes one remotable loyalty processor that forwards point-of-sale loyalty calls as HTTP
 * requests to the configured provider's base URL and returns the response body. HandleRequest
 * splits each incoming message into a method path and a payload, then HandleRequestInternal sends
 * it as a GET, or as a POST when a payload is present. A background SimpleMonitor calls
 * PingServer, which requests posLoyalty/getInfo, and Ping refuses callers while the last ping
 * failed. Every HTTP call holds __syncRoot, so requests, pings and Connect run one at a time.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using TelteBex;
using DaltaDex;
using SybeDorCommon;
using SybeDorServiceProxy;

namespace ObdaTra.JALLAREL
{
    [ZallenixRemoteSingleton("DaltaDex.EMN8LoyaltyRequestProcessor.rem", "ZallenixEMN8Loyalty")]
    public partial class EMN8LoyaltyRequestProcessor : MarshalByRefObject, ILoyaltyRequestProcessor, SybeDorServiceBase, IDisposable
    {
        /// <summary>
        /// Credentials and base URL come from the provider entry and become empty strings when that
        /// entry is missing.
        /// </summary>
        private string __userName;
        private string __password;
        private string __baseServiceUrl;
        /// <summary>
        /// Milliseconds, applied as HttpWebRequest.Timeout to every call.
        /// </summary>
        private int __requestTimeout;
        private SimpleMonitor __serviceMonitor;
        /// <summary>
        /// Shared by Connect, PingServer, HandleRequest and CloseConnections, so only one HTTP
        /// exchange with the provider is in flight at a time.
        /// </summary>
        private object __syncRoot;
        /// <summary>
        /// Created once per process, so callers comparing successive Ping results can tell whether
        /// they still reach the same instance.
        /// </summary>
        private Guid __serviceId;

        /// <summary>
        /// The JALLAREL provider's settings: HostURL is the base of the method URLs, sent with its
        /// web service user and password. The timeout and the monitor's intervals are named
        /// nowhere: the client setting RequestTimeout (30 s by default), and pings every 30 s while
        /// online and 10 s while offline, are the plainest choice.
        /// </summary>
        private EMN8LoyaltyRequestProcessor()
        {
            TelteBex.Config.Loyalty.LoyaltyProviderItem provider = AtgSettings.Instance.GetLoyaltyServiceProvider("JALLAREL");
            __baseServiceUrl = provider == null ? string.Empty : provider.HostURL;
            __userName = provider == null ? string.Empty : provider.WebServiceUserName;
            __password = provider == null ? string.Empty : provider.WebServicePassWord;
            __requestTimeout = AtgSettings.Instance.GetClientServiceProviderSetting("JALLAREL").GetIntValue("RequestTimeout", 30000);
            __syncRoot = new object();
            __serviceId = Guid.NewGuid();
            // The monitor starts in the offline state, so Ping throws until the first background
            // ping succeeds.
            __serviceMonitor = new SimpleMonitor(PingServer, global::ObdaTra.LoyaltyLog.Writer, "EMN8", 30000, 10000);
            __serviceMonitor.StartMonitoring();
        }

        private string BaseServiceUrl
        {
            get { return __baseServiceUrl; }
        }

        #region Loyalty Processor Singleton

        /// <summary>
        /// The instance is built by __LPRSingleton's static constructor on first access, and the
        /// runtime runs that constructor only once, even under concurrent first calls.
        /// </summary>
        public static EMN8LoyaltyRequestProcessor CreateObject()
        {
            EMN8LoyaltyRequestProcessor loyaltyRequestProcessor = null;
            loyaltyRequestProcessor = __LPRSingleton.instance;
            return loyaltyRequestProcessor;
        }

        class __LPRSingleton
        {
            internal static readonly EMN8LoyaltyRequestProcessor instance;

            static __LPRSingleton()
            {
                instance = new EMN8LoyaltyRequestProcessor();
            }
        }

        #endregion

        #region __Dispose
        public bool IsDisposed { get; private set; }

        ~EMN8LoyaltyRequestProcessor()
        {
            Dispose(false);
        }

        /// <summary>
        /// A null lease keeps the remoted singleton alive for the process lifetime instead of
        /// letting remoting expire it.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Stopping the monitor thread happens only on explicit Dispose; the finalizer path just
        /// sets the flag.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    __serviceMonitor.StopMonitoring();
                }

                IsDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region __ILoyaltyRequestProcessor Members

        /// <summary>
        /// While the monitor's last ping failed, this throws, so remote callers see an exception
        /// rather than a service id.
        /// </summary>
        public Guid Ping()
        {
            global::ObdaTra.LoyaltyLog.Writer.WriteCustom("DebugEMN8Service", LogSeverityLevel.Info, "Processor Ping");
            if (!__serviceMonitor.IsOnline)
            {
                throw new Exception("WebService is offline");
            }

            return __serviceId;
        }

        /// <summary>
        /// Runs on the monitor thread; any failure, including a non-success HTTP status, reports
        /// false so the monitor switches to the offline interval.
        /// </summary>
        private bool PingServer()
        {
            long ping0 = Stopwatch.GetTimestamp();
            bool result = false;
            try
            {
                // Ensure that the connecter is up and running by invoking a random API call
                lock (__syncRoot)
                {
                    HandleRequestInternal("posLoyalty/getInfo", null);
                }
                result = true;
            }
            catch (WebException wex)
            {
                LogWebException(wex, "Ping");
                if (wex.Response != null) wex.Response.Close();
            }
            catch (Exception ex)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("PingServer", ex);
            }

            // Elapsed ticks are converted to milliseconds, e.g. 2,500,000 ticks at a frequency of
            // 10,000,000 per second logs 250ms.
            ping0 = Stopwatch.GetTimestamp() - ping0;
            global::ObdaTra.LoyaltyLog.Writer.WriteCustom("DebugEMN8Service", LogSeverityLevel.Info, "Ping = {0} ({1}ms)", result ? "OK" : "FAIL",
                ping0 * 1000 / Stopwatch.Frequency);
            return result;
        }

        /// <summary>
        /// Succeeds only if getInfo answers and its version parses and formats; every exception is
        /// logged and yields false.
        /// </summary>
        public bool Connect(string providerName, int timeout = -1)
        {
            bool retVal = false;
            try
            {
                // lock access to the controller; prevent set provider before the Connect finish
                string responseBody;
                Version apiVersion;
                lock (__syncRoot)
                {
                    responseBody = HandleRequestInternal("posLoyalty/getInfo", null);
                    global::ObdaTra.LoyaltyLog.Writer.Write("Connect: " + responseBody);
                    apiVersion = ParseApiInfo(responseBody);
                    // ToString(3) throws when the parsed version has fewer than three parts, such
                    // as the 0.0 default, so a reply without apiVersion makes Connect return
                    // false.
                    global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Info, "LoyaltyRequestProcessor Connected. API Version: " + apiVersion.ToString(3));
                    retVal = true;
                }
            }
            catch (WebException wex)
            {
                LogWebException(wex, "Connect");
                if (wex.Response != null) wex.Response.Close();
            }
            catch (Exception ex)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("LoyaltyRequestProcessor.Connect", ex);
            }

            return retVal;
        }

        /// <summary>
        /// Finds the apiVersion value by text search rather than by JSON parsing; e.g. "01.00.00"
        /// becomes version 1.0.0.
        /// </summary>
        private static Version ParseApiInfo(string text)
        {
            Version result = new Version();

            // Server should respond with something like:
            // {"obdaTraInfo":{"apiVersion":"01.00.00"}}
            const string apiVersionToken = "\"apiVersion\":\"";
            int apiVersionTokenPos = text.IndexOf(apiVersionToken, StringComparison.InvariantCultureIgnoreCase);
            if (apiVersionTokenPos >= 0)
            {
                int apiVersionBegin = apiVersionTokenPos + apiVersionToken.Length;
                // The search starts after the token, so a found quote always lies past
                // apiVersionTokenPos; -1 when no closing quote exists, which keeps the default.
                int apiVersionEnd = text.IndexOf('"', apiVersionTokenPos + apiVersionToken.Length);
                if (apiVersionEnd > apiVersionTokenPos)
                {
                    // A value that is not a valid version throws here, and that exception reaches
                    // the caller.
                    result = new Version(text.Substring(apiVersionBegin, apiVersionEnd - apiVersionBegin));
                }
            }

            return result;
        }

        public bool CloseConnections()
        {
            bool retVal = false;
            lock (__syncRoot)
            {
            }

            return retVal;
        }

        private string GetMethodUrl(string methodName)
        {
            return BaseServiceUrl + methodName;
        }

        /// <summary>
        /// Throws on any failure, including HTTP error statuses that GetResponse turns into
        /// WebException; callers decide how to log and what to return.
        /// </summary>
        private string HandleRequestInternal(string methodName, string content)
        {
            HttpWebRequest req = WebRequest.Create(GetMethodUrl(methodName)) as HttpWebRequest;

            req.ContentType = "application/json; charset=UTF-8";
            req.ContentLength = 0;
            req.Credentials = new NetworkCredential(__userName, __password);
            req.Method = "GET";
            req.Timeout = __requestTimeout;

            if (!string.IsNullOrEmpty(content))
            {
                // create a request
                byte[] postData;
                postData = Encoding.UTF8.GetBytes(content);
                req.Method = "POST";
                // ContentLength must match the UTF-8 byte count and be set before the request
                // stream is opened.
                req.ContentLength = postData.Length;

                // Send requet payload
                Stream stream = req.GetRequestStream();
                stream.Write(postData, 0, postData.Length);
            }

            WebResponse response = null;
            string text = null;
            try
            {
                response = req.GetResponse();
                using (var stream = response.GetResponseStream())
                {
                    using (var reader = new StreamReader(stream))
                    {
                        text = reader.ReadToEnd();
                    }
                }
            }
            finally
            {
                if (response != null)
                {
                    // Closing in finally releases the connection even when reading the body fails.
                    response.Close();
                }
            }

            return text;
        }

        /// <summary>
        /// Returns the raw response body on success, or an obdaTraResult error string with
        /// WasHandled false.
        /// </summary>
        public HandleRequestResult HandleRequest(string providerName, string messageLoyalty)
        {
            HandleRequestResult result = new HandleRequestResult();
            lock (__syncRoot)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteCustom("DebugEMN8Service", LogSeverityLevel.Info, "Begin HandleRequest");
                string method = string.Empty;
                try
                {
                    Request msg = Request.ParseFromString(messageLoyalty);
                    method = msg.Method;
                    result.Message = HandleRequestInternal(msg.Method, msg.Content);
                    result.WasHandled = true;
                }
                catch (Exception ex)
                {
                    // Only signals the monitor; its ping then waits on __syncRoot until this
                    // request releases it, so a failed call prompts an early reachability check.
                    __serviceMonitor.ForcePing();
                    LogException("HandleRequest", messageLoyalty, ex);
                    result.Message = ExceptionToResponse(ex);
                    result.WasHandled = false;
                }

                // method stays empty when parsing failed before it was set.
                global::ObdaTra.LoyaltyLog.Writer.WriteCustom("DebugEMN8Service", LogSeverityLevel.Info, "Message \"" + method + "\" sent to Client ");
            }

            return result;
        }

        private void LogException(string methodName, string payload, Exception ex)
        {
            WebException webEx = ex as WebException;
            if (webEx != null)
            {
                HttpWebResponse httpResponse = webEx.Response as HttpWebResponse;
                // A 500 status also logs the whole original message as a warning before the
                // general web-exception entry.
                if (httpResponse != null && httpResponse.StatusCode == HttpStatusCode.InternalServerError)
                {
                    // JALLAREL API returns Internal server error for unsupported requests
                    global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Warn, "InternalServerError returned for: " + payload);
                }

                LogWebException(webEx, methodName);
            }
            else
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException(methodName, ex);
            }
        }

        private void LogWebException(WebException ex, string methodName)
        {
            global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Error, "{2}: WebException. Status = {0}; Message = {1} ", ex.Status,
                ex.Message, methodName);
        }

        /// <summary>
        /// If the server answered, its HTTP status is used, e.g. 404 Not Found gives
        /// {"obdaTraResult":{"statusCode":404,resultDescription:"Not Found"}}. Timeouts
        /// and connection failures have no response and get statusCode 3 with the exception type
        /// and message.
        /// </summary>
        private static string ExceptionToResponse(Exception ex)
        {
            WebException webEx = ex as WebException;
            if (webEx != null)
            {
                HttpWebResponse response = webEx.Response as HttpWebResponse;
                if (response != null)
                {
                    try
                    {
                        return string.Format("{{\"obdaTraResult\":{{\"statusCode\":{0},resultDescription:\"{1}\"}}}}",
                            (int) response.StatusCode, EscapeJsonString(response.StatusDescription));
                    }
                    finally
                    {
                        // The error response is closed here because HandleRequestInternal only
                        // closes responses it obtained itself.
                        response.Close();
                    }
                }
            }

            return string.Format("{{\"obdaTraResult\":{{\"statusCode\":{0},resultDescription:\"{1}\"}}}}",
                3, EscapeJsonString(ex.GetType().FullName + ": " + ex.Message));
        }

        /// <summary>
        /// Escapes backslash, quote, slash and the listed control characters; e.g. a"b/c becomes
        /// a\"b\/c, and other characters pass through unchanged.
        /// </summary>
        private static string EscapeJsonString(string strList)
        {
            StringBuilder result = new StringBuilder(strList.Length);

            foreach (char c in strList)
            {
                switch (c)
                {
                    case '\\':
                        result.Append("\\\\");
                        break;
                    case '"':
                        result.Append("\\\"");
                        break;
                    case '/':
                        result.Append("\\/");
                        break;
                    case '\r':
                        result.Append(@"\r");
                        break;
                    case '\n':
                        result.Append(@"\n");
                        break;
                    case '\t':
                        result.Append(@"\t");
                        break;
                    case '\b':
                        result.Append(@"\b");
                        break;
                    case '\f':
                        result.Append(@"\f");
                        break;
                    default:
                        result.Append(c);
                        break;
                }
            }

            return result.ToString();
        }

        #endregion

        private struct Request
        {
            public string Method { get; set; }

            public string Content { get; set; }

            public Request(string method, string content)
                : this()
            {
                Method = method;
                Content = content;
            }

            /// <summary>
            /// Splits on the first semicolon only, so "posLoyalty/earn;{\"a\":\"x;y\"}" gives
            /// method "posLoyalty/earn" and keeps the later semicolon in the content. Without a
            /// semicolon both parts are empty, which requests the bare base URL with GET; a
            /// trailing semicolon alone also yields a GET.
            /// </summary>
            public static Request ParseFromString(string str)
            {
                int separatorPos = str.IndexOf(';');
                string content = string.Empty;
                string method = string.Empty;
                if (separatorPos >= 0)
                {
                    content = str.Substring(separatorPos + 1);
                    method = str.Remove(separatorPos);
                }

                return new Request(method, content);
            }
        }
    }
}
