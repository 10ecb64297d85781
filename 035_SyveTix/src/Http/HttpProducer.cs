/*
 * Sends HttpRequest objects to one consumer over plain HTTP and turns the reply into an
 * HttpResponse, with an optional AES encryption of the body. SendHttpRequest builds the
 * HttpWebRequest on the caller's thread through CreateWebRequest, which also writes the body and
 * encrypts it first through EncryptRequest when the request asks for it. It then runs GetResponse
 * on a static SmartThreadPool shared by every producer and waits up to Timeout milliseconds. The
 * symmetric key is generated once per producer. GetProducerKeyEncrypted hands it to the consumer
 * wrapped with the RSA key in ConsumerPublicKey, so that property must be set first.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Security.Cryptography;
using System.Threading;

using Amib.Threading;
using TelteBex;

namespace SyveTix.Http
{
    /// <summary>
    /// Code to manage correct work flow process of creating and sending a request using the http protocol
    /// </summary>
    public class HttpProducer : IHttpProducer
    {
        /// <summary>
        /// Minimum and maximum are equal, so the pool keeps 16 threads. Across all producers at
        /// most 16 requests wait for responses at once, and further requests queue.
        /// </summary>
        const int WorkThreadCount = 16;
        // Variables for HTTP headers
        private string userName;
        private string userPwd;
        private string proxyServer;
        /// <summary>
        /// Used only when proxyServer is non-empty.
        /// </summary>
        private int proxyPort;

        /// <summary>
        /// A single Trace reference, so that throughout the server context, when the tracefile is changed, 
        /// all trace logging is doen in the same file
        /// </summary>
        private ILogWriter Debout;

        /// <summary>
        /// Holds its own generated key pair until ConsumerPublicKey is set, and the consumer's
        /// public key afterwards.
        /// </summary>
        private RSACryptoServiceProvider _cryptoProvider = new RSACryptoServiceProvider();
        /// <summary>
        /// One key per producer, reused by every EncryptRequest call; only the IV changes per
        /// request.
        /// </summary>
        private byte[] _rgbKey;
        /// <summary>
        /// Milliseconds; 30 seconds unless the setting read in the constructor overrides it.
        /// </summary>
        private int _timeout = 30000;

        /// <summary>
        /// Static, so every HttpProducer shares one pool. The first constructor to run creates it.
        /// </summary>
        private static SmartThreadPool _webRequestPool;

        public HttpProducer(string HttpUserName, string HttpUserPwd, string HttpProxyServer, int HttpProxyPort, string consumerAddress, int consumerPort, string consumerGUID, ILogWriter debout)
        {
            Debout = debout;
            userName = HttpUserName;
            userPwd = HttpUserPwd;
            proxyServer = HttpProxyServer;
            proxyPort = HttpProxyPort;

            ConsumerAddress = consumerAddress;
            ConsumerPort = consumerPort;
            ConsumerGUID = consumerGUID;

            // The setting name is used as it stands. The current 30000 ms value is the fallback
            // when the setting is absent.
            Timeout = AtgSettings.Instance.GetIntValue("AlohaTransactionGateway.RestTimout", Timeout);
            Debout.Write("HttpProducer is using timeout: {0}", Timeout);

            if (_webRequestPool == null)
            {
                STPStartInfo webRequestPoolStartInfo = new STPStartInfo
                {
                    MaxWorkerThreads = WorkThreadCount,
                    MinWorkerThreads = WorkThreadCount,
                    ThreadPriority = ThreadPriority.AboveNormal
                };

                // The pool outlives any single producer; nothing shown here shuts it down.
                _webRequestPool = new SmartThreadPool(webRequestPoolStartInfo);
            }

            using (RijndaelManaged rm = new RijndaelManaged())
            {
                rm.GenerateKey();
                rm.KeySize = 256;
                _rgbKey = rm.Key;
            }
            // A new GUID per producer, sent with every encrypted request in the
            // FENVIVIAProducerGUID header.
            ProducerGUID = Guid.NewGuid().ToString();
        }

        public string ConsumerAddress { get; private set; }
        public int ConsumerPort { get; private set; }
        public string ConsumerGUID { get; private set; }
        public string ConsumerPublicKey
        {
            // Passing false exports only the public parameters, never a private key.
            get { return _cryptoProvider.ToXmlString(false); }
            set { _cryptoProvider.FromXmlString(value); }
        }

        public int Timeout 
        { 
            get { return _timeout; } 
            set { _timeout = value; } 
        }
        
        public string ProducerGUID { get; private set; }

        public byte[] GetProducerKeyEncrypted()
        {
            // fOAEP false selects PKCS#1 v1.5 padding. The key is wrapped with whatever public key
            // _cryptoProvider currently holds.
            return _cryptoProvider.Encrypt(_rgbKey, false);
        }

        /// <summary>
        /// Returns the consumer's response, including HTTP error statuses; 408 on timeout; or 500
        /// if the worker failed without a response. Exceptions raised while building the request
        /// are logged and rethrown.
        /// </summary>
        public HttpResponse SendHttpRequest(HttpRequest request)
        {
            Debout.WriteFunctionStartCustom("HttpProducer", "SendHttpRequest", request);
            // Stays 500 if the worker fails with an exception that carries no response.
            var response = new HttpResponse(HttpStatusCode.InternalServerError);
            // Guards timedOut, finished and the response variable, so that either the worker
            // publishes a result or the caller declares a timeout, never both.
            var sync = new object();
            bool timedOut = false, finished = false;
            try
            {
                // Failures here, such as a bad URI or an error writing the body, never reach the
                // pool and go to the outer catch.
                HttpWebRequest webRequest = CreateWebRequest(request, false);

                using (var start = new AutoResetEvent(false))
                {
                    using (var done = new AutoResetEvent(false))
                    {
                        _webRequestPool.QueueWorkItem(() =>
                        {
                            try
                            {
                                // Tells the caller the work item is running, so Timeout is
                                // measured from here and not from when the item was queued.
                                start.Set();
                                using (var tempResponse = (HttpWebResponse) webRequest.GetResponse())
                                {
                                    try
                                    {
                                        // The result is built outside the lock so the lock is held
                                        // only for the assignment. It is discarded if the caller
                                        // has already timed out.
                                        var result = new HttpResponse(tempResponse);
                                        lock (sync)
                                        {
                                            if (!timedOut)
                                            {
                                                response = result;
                                                finished = true;
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        // Aborting after the HttpResponse is built releases the
                                        // connection at once.
                                        webRequest.Abort();
                                    }
                                }
                            }
                            catch (WebException wex)
                            {
                                Debout.Write(LogSeverityLevel.Verbose, "WebException from {0}", webRequest.RequestUri);
                                Debout.Write(LogSeverityLevel.Verbose, "SendHttpRequest.QueueWorkItem: {0}", wex.Message);
                                // A consumer reply such as 404 or 500 arrives as a WebException
                                // carrying a Response. It becomes an ordinary HttpResponse with
                                // that status. Without a Response (refused connection, or the
                                // abort after a timeout) the shared response is left alone.
                                using (var errorResponse = wex.Response as HttpWebResponse)
                                {
                                    if (errorResponse != null)
                                    {
                                        var result = new HttpResponse(errorResponse);
                                        lock (sync)
                                        {
                                            if (!timedOut)
                                            {
                                                response = result;
                                                finished = true;
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Debout.Write(LogSeverityLevel.Error, "Exception from {0}", webRequest.RequestUri);
                                Debout.WriteException("SendHttpRequest.QueueWorkItem", ex);
                            }
                            finally
                            {
                                try
                                {
                                    // After a timeout the caller may already have left the using
                                    // block and disposed done. Set then throws
                                    // ObjectDisposedException, which the empty catch absorbs.
                                    done.Set();
                                }
                                catch { }
                            }
                        });

                        // Waits with no limit, so the caller blocks for as long as the work item
                        // sits in a busy pool.
                        start.WaitOne();
                        // On a timeout the request is aborted, and a response that arrives
                        // after the timeout is not used.
                        if (!done.WaitOne(Timeout))
                        {
                            lock (sync)
                            {
                                // The worker may store its result just after the wait expires.
                                // finished then keeps that result instead of declaring a timeout.
                                timedOut = !finished;
                            }
                            if (timedOut)
                            {
                                // Timed Out
                                Debout.Write(LogSeverityLevel.Warning, "Request for {0} Timed out", webRequest.RequestUri);
                                // Changes the default 500 response to 408. No body from the
                                // consumer is attached.
                                response.StatusCode = HttpStatusCode.RequestTimeout;
                                // Makes the pending GetResponse on the worker throw, so the pool
                                // thread is freed.
                                webRequest.Abort();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException(LogSeverityLevel.Verbose, "SendHttpRequest", ex);
                Debout.Write(LogSeverityLevel.Warning, "Problem sending request to URI {0}", request.RawUrl);
                Debout.Write(LogSeverityLevel.Warning, "Exception {0} with messsage {1}", ex.GetType().ToString(), ex.Message);
                // The original exception propagates unchanged. The finally block still logs the
                // response as it stands.
                throw;
            }
            finally
            {
                Debout.WriteFunctionReturningCustom("HttpProducer", "SendHttpRequest", response);
            }

            return response;
        }


        /// <summary>
        /// Create the web request to the consumer for the given request
        /// </summary>
        /// <param name="request">Http request to send</param>
        /// <param name="isSecure">Whether basic credentials are added</param>
        /// <returns></returns>
        private HttpWebRequest CreateWebRequest(HttpRequest request, bool isSecure)
        {
            string requestUri = string.Format("http://{0}:{1}{2}", ConsumerAddress, ConsumerPort, request.RawUrl);
            Debout.Write(LogSeverityLevel.Verbose, "Createing HttpWebRequest for {0}", requestUri);
            HttpRequestCachePolicy noCachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
            HttpWebRequest webRequest = (HttpWebRequest) WebRequest.Create(requestUri);
            webRequest.CachePolicy = noCachePolicy;
            // A new connection is used for each request.
            webRequest.KeepAlive = false;
            webRequest.Method = request.HttpMethod;

            if (request.EncryptContents)
            {
                // Runs before headers are copied, so the encrypted body's headers are the ones
                // sent.
                request = EncryptRequest(request);
            }

            // Header variables
            foreach (string headerName in request.Headers.Keys)
            {
                // Restricted headers (Accept, Connection, Content-Length, Content-Type, Expect,
                // If-Modified-Since, Referer, Transfer-Encoding, User-Agent, Host, Date, Range and
                // others) make Headers.Add throw. They are skipped here, some are set through
                // properties below, and the rest are not forwarded.
                if (!WebHeaderCollection.IsRestricted(headerName))
                {
                    string headerValue = request.Headers[headerName];
                    webRequest.Headers.Add(headerName, headerValue);
                }
            }

            //Set Header fields
            if (request.Headers.ContainsKey("Accept"))
            {
                webRequest.Accept = request.Headers["Accept"];
            }

            if (request.Headers.ContainsKey("Connection"))
            {
                string connection = request.Headers["Connection"];
                string loweredConnection = connection.ToLowerInvariant();
                // HttpWebRequest.Connection throws ArgumentException for values containing
                // keep-alive or close. Such values are dropped, and KeepAlive = false decides the
                // connection behaviour.
                if (loweredConnection.IndexOf("keep-alive") < 0 && loweredConnection.IndexOf("close") < 0)
                {
                    webRequest.Connection = connection;
                }
            }

            if (request.Headers.ContainsKey("Content-Length"))
            {
                // Must equal the number of bytes written to the request stream below.
                webRequest.ContentLength = Convert.ToInt64(request.Headers["Content-Length"]);
            }

            if (request.Headers.ContainsKey("Content-Type"))
            {
                webRequest.ContentType = request.Headers["Content-Type"];
            }

            if (request.Headers.ContainsKey("Expect"))
            {
                webRequest.Expect = request.Headers["Expect"];
            }

            // With no If-Modified-Since given, the header is left unset.
            if (request.Headers.ContainsKey("If-Modified-Since"))
            {
                // Convert.ToDateTime parses with the current culture and throws FormatException if
                // it cannot.
                webRequest.IfModifiedSince = Convert.ToDateTime(request.Headers["If-Modified-Since"]);
            }

            if (request.Headers.ContainsKey("Referer"))
            {
                webRequest.Referer = request.Headers["Referer"];
            }

            if (request.Headers.ContainsKey("Transfer-Encoding"))
            {
                webRequest.TransferEncoding = request.Headers["Transfer-Encoding"];
            }

            if (request.Headers.ContainsKey("User-Agent"))
            {
                webRequest.UserAgent = request.Headers["User-Agent"];
            }

            //Set proxy informataion
            if (proxyServer.Length > 0)
            {
                // An empty proxyServer leaves the request's default proxy in place.
                webRequest.Proxy = new WebProxy(proxyServer, proxyPort);
            }

            webRequest.AllowAutoRedirect = true;

            // Support for NOT using the cached data simply adding the headers
            webRequest.Headers.Set("pragma", "no-cache");
            webRequest.Headers.Set("cache-control", "no-cache, no-store");

            // Send request with basic credentials
            if (isSecure)
            {
                // collection of credentials
                CredentialCache myCredentialCache = new CredentialCache
                {
                    {new Uri(requestUri), "Basic", new NetworkCredential(userName, userPwd)}
                };
                // Basic credentials apply only to this exact request URI.
                webRequest.Credentials = myCredentialCache;
            }

            //Write the POST body data 
            if (request.ContentBody != null)
            {
                // Every header and property must be set before this point, because they cannot be
                // changed once the request stream is obtained. The connect and upload happen here
                // on the caller's thread, before SendHttpRequest starts its timed wait.
                using (Stream requestStream = webRequest.GetRequestStream())
                {
                    requestStream.Write(request.ContentBody, 0, request.ContentBody.Length);
                    requestStream.Close();
                }
            }

            return webRequest;
        }

        /// <summary>
        /// Subsitute the items in the body of the message for encrypted verions
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        private HttpRequest EncryptRequest(HttpRequest request)
        {
            // Works on a new HttpRequest, and the body is replaced with a new array, so the
            // caller's body bytes are not written to.
            var retVal = new HttpRequest(request);

            if (retVal.ContentBody == null)
            {
                // Nothing to encrypt
                return retVal;
            }

            // Rijndael's default 128-bit block gives the 16-byte IV copied below, and the default
            // cipher mode is CBC.
            using (var sAlg = new RijndaelManaged())
            {
                sAlg.Padding = PaddingMode.PKCS7;
                sAlg.Key = _rgbKey;
                // A fresh IV per request, so identical bodies produce different ciphertext.
                sAlg.GenerateIV();
                var sourceIV = sAlg.IV;

                // Create an encryptor to perform the stream transform.
                using (var encryptor = sAlg.CreateEncryptor(sAlg.Key, sAlg.IV))
                {
                    // Create the streams used for encryption.
                    using (var msEncrypt = new MemoryStream())
                    {
                        using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                        {
                            //Write all data to the stream.
                            csEncrypt.Write(retVal.ContentBody, 0, retVal.ContentBody.Length);
                            // FlushFinalBlock adds PKCS7 padding: a 20-byte body becomes 32
                            // ciphertext bytes and a 48-byte sent body.
                            csEncrypt.FlushFinalBlock();
                            var encryptedBytes = msEncrypt.ToArray();

                            // Create a new byte array with extra 16 bytes for the IV
                            retVal.ContentBody = new byte[16 + encryptedBytes.Length];
                            // Copy the original IV to the body, then the encrypted data to the end
                            Buffer.BlockCopy(sourceIV, 0, retVal.ContentBody, 0, 16);
                            // Copies exactly the ciphertext length, filling the array after the 16
                            // IV bytes.
                            Buffer.BlockCopy(encryptedBytes, 0, retVal.ContentBody, 16, retVal.ContentBody.Length - 16);
                        }
                    }
                }
            }
            // The original type is saved here, before the next line overwrites ContentType, so the
            // receiver can recover it.
            retVal.AddHeader("FENVIVIAContentType", retVal.ContentType);
            retVal.AddHeader("FENVIVIAProducerGUID", ProducerGUID);
            retVal.ContentType = "application/octet-stream";
            retVal.AddHeader("Content-Description", "encrypted data");
            return retVal;
        }
    }
}
