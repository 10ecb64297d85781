/*
 * Serves HTTP requests on one address and port, passes each to a caller-set delegate, and writes
 * the returned status, headers and body back. Each instance makes its own RSA key pair and
 * publishes the public half. SetProducerKey uses the private half to decrypt a producer's
 * symmetric key and stores it under the producer id. DecryptRequest later uses that key on request
 * bodies that are marked encrypted and name that producer in a header. Start arms the first
 * receive, and every callback arms the next one before handling its own request, so several
 * requests can be handled at once until Stop closes the listener.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using TelteBex;
using System.Globalization;

namespace SyveTix.Http
{
    public sealed class HttpConsumer : IHttpConsumer
    {
        /// <summary>
        /// Used twice with different units: 1024 bits for the RSA key, and 1024 bytes for the read
        /// buffer in DecryptRequest.
        /// </summary>
        private const int keySize = 1024;
        private HttpListener Listener = null;
        /// <summary>
        /// Makes a second Start call do nothing while running, so the prefix is not added twice;
        /// Stop clears it again.
        /// </summary>
        private bool IsStarted = false;

        private ILogWriter Debout;

        #region IHttpConsumer Members

        public override string ToString()
        {
            return string.Format("HttpConsumer AddressRaw={0}, Port={1}, GUID={2}", _addressRaw, Port, GUID);
        }

        public HttpConsumer(string address, int port, ILogWriter debout)
        {
            Debout = debout;
            _addressRaw = address;
            // An address shorter than two characters, such as the "+" from the port-only
            // constructor, is treated as a wildcard. Addresses then lists the local IPs, while
            // _addressRaw still goes into the listener prefix unchanged.
            if (address.Length < 2) {
                Addresses = AtgNetworkUtils.GetLocalIPAddressesStrings();
            } else {
                Addresses = new string[] { address };
            }

            Port = port;

            _cryptoProvider = new RSACryptoServiceProvider(keySize);
            GUID = System.Guid.NewGuid().ToString();

            // ToXmlString(false) exports only the public parameters, so the private key stays
            // inside _cryptoProvider.
            _publicKey = _cryptoProvider.ToXmlString(false);
        }

        public HttpConsumer(int port, ILogWriter debout)
            : this("+", port, debout)
        {
        }

        ~HttpConsumer()
        {
            this.Stop();
        }

        public void Start()
        {
            if (!IsStarted)
            {
                if (Listener == null)
                    Listener = new System.Net.HttpListener();

                Listener.Prefixes.Add(string.Format("http://{0}:{1}/", _addressRaw, Port));
                IsStarted = true;
                Listener.Start();
                Listener.BeginGetContext(HttpRequestCallback, Listener);
            }
        }

        public void Stop()
        {
            if (Listener != null)
            {
                Listener.Close();
                // Setting the field to null is how the callbacks learn that the listener has
                // stopped, both before and after EndGetContext.
                Listener = null;
                IsStarted = false;
            }
        }

        private void HttpRequestCallback(IAsyncResult result)
        {
            HttpListenerContext context = null;
            try
            {
                Debout.WriteFunctionStartCustom("HttpConsumer", "HttpRequestCallback", result);
                // A callback that completes after Stop returns here without touching the listener.
                if (Listener == null)
                    return;

                context = Listener.EndGetContext(result);
                // Arming the next receive before handling this request keeps a slow handler from
                // holding up later requests. It also means callbacks run concurrently.
                if (Listener != null)
                    Listener.BeginGetContext(HttpRequestCallback, Listener);

                var request = new HttpRequest(context.Request);
                if (request.EncryptContents)
                {
                    request = DecryptRequest(request);
                }
                HttpResponse response = new HttpResponse();
                // With no delegate set, every request gets 404. The empty response from the line
                // above is replaced in both branches.
                if (ReceiveHttpRequestCallback != null)
                {
                    response = ReceiveHttpRequestCallback(request);
                }
                else
                {
                    response = new HttpResponse(HttpStatusCode.NotFound);
                }

                // If Stop ran while the handler was working, nothing is written back.
                if (Listener != null)
                {
                    PushResponse(context.Response, response);
                }
            }
            catch (HttpListenerException e)
            {
                // Closing the listener makes a pending receive fail with this exception. It is
                // only logged, and no response is aborted.
                Debout.Write("HttpConsumer.HttpRequestCallback had exception {0}, probably exiting", e.Message);
                //not concerned with extra exceptions
            }
            catch (Exception e)
            {
                Debout.WriteException("HttpConsumer.HttpRequestCallback",e);
                // The context is still null if the failure came before EndGetContext returned, so
                // there is nothing to abort.
                if (context != null)
                    context.Response.Abort();
            }
            finally
            {
                Debout.WriteFunctionEndCustom("HttpConsumer", "HttpRequestCallback");
            }
        }

        internal void PushResponse(HttpListenerResponse response, HttpResponse resp)
        {
            Debout.WriteFunctionStartCustom("HttpConsumer", "PushResponse", response, resp);

            response.StatusCode = (int)resp.StatusCode;
            response.StatusDescription = resp.StatusDescription;
            foreach (string key in resp.Headers.Keys)
            {
                response.AddHeader(key, resp.Headers[key]);
            }
            response.AddHeader("Expires", System.DateTime.UtcNow.ToString("ddd, d MMM yyyy HH:mm:ss UTC", CultureInfo.InvariantCulture));

            byte[] content = resp.ContentBody;
            // A null body is sent as zero bytes, so Content-Length is 0 instead of the write
            // failing.
            if (content == null)
            {
                content = new byte[0];
            }

            response.ContentLength64 = content.Length;

            // Writes the body, blocking until it is sent, and then closes the response.
            response.Close(content, true);

            Debout.WriteFunctionEndCustom("HttpConsumer", "PushResponse");
        }

        public ReceiveHttpRequestDelegate ReceiveHttpRequestCallback { get; set; }

        private string _addressRaw;
        public string[] Addresses { get; private set; }

        public int Port { get; private set; }

        public string GUID { get; private set; }

        private string _publicKey;
        public string PublicKey
        {
            get { return _publicKey; }
        }


        
        RSACryptoServiceProvider _cryptoProvider;

        public void SetProducerKey(string producerId, byte[] encryptedProducerKey)
        {
            // Only the first key sent for a producer id is kept. Later calls with the same id are
            // ignored, even if they carry a different key. Decrypt with false uses PKCS#1 v1.5
            // padding, not OAEP.
            if (!_producerKeys.ContainsKey(producerId))
            {
                _producerKeys.TryAdd(producerId, _cryptoProvider.Decrypt(encryptedProducerKey, false));
            }
        }

        // Requests are handled on several threads at once (each callback begins the next
        // receive), so keys are added by one request while another reads them.
        private ConcurrentDictionary<string, byte[]> _producerKeys = new ConcurrentDictionary<string, byte[]>();

        private HttpRequest DecryptRequest(HttpRequest request)
        {
            Debout.WriteFunctionStartCustom("HttpConsumer", "DecryptRequest", request);
            var answer = new HttpRequest(request);
            //decrypt data if applicable
            if (answer.ContentBody != null && (request.Headers.ContainsKey("FENVIVIAProducerGUID")))
            {
                var producerGUID = request.Headers["FENVIVIAProducerGUID"];
                if (_producerKeys.ContainsKey(producerGUID))
                {
                    // The body holds a 16-byte IV followed by the ciphertext. For example, a
                    // 48-byte body gives 16 bytes of IV and 32 bytes of ciphertext.
                    var _IV = new byte[16];
                    var encrypt = new byte[answer.ContentBody.Length - 16];

                    System.Buffer.BlockCopy(answer.ContentBody, 0, _IV, 0, 16);
                    System.Buffer.BlockCopy(answer.ContentBody, 16, encrypt, 0, encrypt.Length);

                    using (RijndaelManaged dec = new RijndaelManaged())
                    {
                        dec.Padding = PaddingMode.PKCS7;

                        // The stored key must be a length Rijndael accepts, which is 16, 24 or 32
                        // bytes.
                        dec.Key = _producerKeys[producerGUID];

                        dec.IV = _IV;
                        using (var decryptor = dec.CreateDecryptor(dec.Key, dec.IV))
                        {
                            using (var inputStream = new MemoryStream(encrypt))
                            {
                                using (var cryptoStream = new CryptoStream(inputStream, decryptor, CryptoStreamMode.Read))
                                {
                                    using (var outputStream = new MemoryStream())
                                    {
                                        var buffer = new byte[keySize];
                                        // Reads the plaintext in chunks the size of the buffer
                                        // until Read returns 0, which happens after the final
                                        // padded block is stripped.
                                        int read = cryptoStream.Read(buffer, 0, buffer.Length);
                                        while (read > 0)
                                        {
                                            outputStream.Write(buffer, 0, read);
                                            read = cryptoStream.Read(buffer, 0, buffer.Length);
                                        }
                                        cryptoStream.Flush();

                                        answer.ContentBody = outputStream.ToArray();
                                    }
                                }
                            }
                        }
                    }
                    // The body's real content type comes from the FENVIVIAContentType header,
                    // which replaces the content type the encrypted request was sent with.
                    answer.ContentType = request.Headers["FENVIVIAContentType"];
                    answer.AddHeader("Content-Description", "");
                    return Debout.WriteFunctionReturningCustom("HttpConsumer", "DecryptRequest", answer);
                }
            }
            return answer;
        }

        #endregion
    }
}
