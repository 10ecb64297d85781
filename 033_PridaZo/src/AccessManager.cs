/*
 * Keeps a PayPal OAuth access token current by exchanging a stored refresh token at PayPal's token
 * service. A manager is built in one of two ways. From an already parsed token response, no
 * request is sent. From settings, the refresh token is decrypted and unmasked, and Refresh runs at
 * once. Refresh is the only method here that contacts PayPal; it replaces the access token, its
 * lifetime and the update time, which the Access getter compares to decide when to call Refresh
 * again. Sandbox mode selects the sandbox endpoint and credentials and can also mirror the tokens
 * into a file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using TelteBex;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Web;
using System.IO;

namespace PridaZo
{
    public class AccessManager
    {
        /// <summary>
        /// sandbox selects the endpoint and client credentials used in Refresh; tokenFileName is
        /// only assigned in sandbox mode, and while it is null or empty no token file is written.
        /// </summary>
        private bool sandbox = false; private string tokenFileName;
        ILogWriter debout;
        /// <summary>
        /// _access and expireSeconds come from the latest token response; expireSeconds is a
        /// lifetime in seconds counted from lastUpdate.
        /// </summary>
        private string _refresh, _access; private int expireSeconds;
        private DateTime lastUpdate;

#region Constructors
        /// <summary>
        /// Takes a token response already in hand and treats it as issued now, sending no request;
        /// refresh_token, access_token and expires_in must all be present, otherwise indexing or
        /// parsing throws.
        /// </summary>
        public AccessManager(ILogWriter l, JObject info, bool isSandbox, AtgSettings settings)
        {
            if (isSandbox && settings != null)
            {
                tokenFileName = settings.GetSettingByKey("ZallenixPayPal").GetStringValue("TokenFileName", "");
            }
            debout = l; sandbox = isSandbox;
            _refresh = info["refresh_token"].ToString(); _access = info["access_token"].ToString();
            expireSeconds = int.Parse(info["expires_in"].ToString()); lastUpdate = DateTime.Now;
        }

        /// <summary>
        /// Constructing through this overload calls Refresh, so it sends a request to PayPal and
        /// lets any failure escape. Server must read exactly Sandbox for sandbox mode; any other
        /// value means live.
        /// </summary>
        public AccessManager(ILogWriter l, AtgSettings settings)
        {
            debout = l;
            sandbox = settings.GetSettingByKey("ZallenixPayPal").GetStringValue("Server") == "Sandbox";
            if (sandbox)
            {
                tokenFileName = settings.GetSettingByKey("ZallenixPayPal").GetStringValue("TokenFileName", "");
            }
            using (AtgPasswordEncryption e = new AtgPasswordEncryption())
            {
                try
                {
                    // The decrypted Token value must be the SEC1 value, one further character,
                    // then the refresh token xored with SEC1 through SEC6 joined in that order.
                    string sourceValue = e.GetDecryptedLongString(settings.GetSettingByKey("ZallenixPayPal").GetStringValue("Token"));

                    string key = settings.AlohaIniSettings.GetStringValue("SEC1");
                    string mixkeys = settings.AlohaIniSettings.GetStringValue("SEC1") + settings.AlohaIniSettings.GetStringValue("SEC2") + settings.AlohaIniSettings.GetStringValue("SEC3") +
                                     settings.AlohaIniSettings.GetStringValue("SEC4") + settings.AlohaIniSettings.GetStringValue("SEC5") + settings.AlohaIniSettings.GetStringValue("SEC6");

                    // A prefix other than SEC1 throws a plain Exception, which the
                    // KeyNotFoundException handler below does not catch, so it leaves the
                    // constructor.
                    if (!sourceValue.StartsWith(key))
                    {
                        throw new Exception("The refresh token stored in the settings file is tied to a different Aloha installation");
                    }

                    // key.Length + 1 drops the prefix and the character after it, then xorIt with
                    // the same mixed key undoes the masking; with a four-character SEC1 the masked
                    // text starts at index 5.
                    _refresh = xorIt(mixkeys, sourceValue.Substring(key.Length + 1));
                }
                catch (KeyNotFoundException)
                {
                    // When the block above raises KeyNotFoundException, the AccessToken setting is
                    // decrypted and used directly as the refresh token, with no prefix check and
                    // no unmasking.
                    try
                    {
                        string decryptedValue = e.GetDecryptedLongString(settings.GetSettingByKey("ZallenixPayPal").GetStringValue("AccessToken"));

                        _refresh = decryptedValue;
                    }
                    catch (Exception) { throw; }
                }

            }

            // Runs after either path, so the manager starts with a fresh access token and expiry.
            Refresh();
        }
#endregion

        public string RefreshToken
        {
            get
            {
                // Each read returns the refresh token freshly encrypted and Base64-encoded rather
                // than the plain value held in _refresh.
                using (AtgPasswordEncryption e = new AtgPasswordEncryption())
                {
                    return e.GetEncryptedLongStringInBase64(_refresh);
                }
            }
        }

        public AccessManager()
        {}

        public virtual string Access {
            get
            {
                // Refreshes lazily, only once strictly more than expireSeconds have passed since
                // lastUpdate: with expires_in 3600 and an update at 10:00:00, a read at 10:59:59
                // returns the cached token and a read at 11:00:01 calls Refresh first.
                if ((DateTime.Now - lastUpdate).TotalSeconds > expireSeconds)
                {
                    Refresh();
                }
                return _access;
            }
        }

        // xor two strings
        public static string xorIt(string key, string input)
        {
            // Each input character is XORed with the key character at the same index modulo the
            // key length, so key "AB" over three characters uses A, B, A. The output keeps the
            // input's length, an empty input gives an empty string, and applying the same key
            // twice restores the input; an empty key with non-empty input throws
            // DivideByZeroException.
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < input.Length; i++)
            {
                sb.Append((char)(input[i] ^ key[i % key.Length]));
            }

            var result = sb.ToString();
            return result;
        }

        /// <summary>
        /// Returns the body as compact JSON with any top-level access_token, refresh_token or
        /// id_token replaced, for logging; text that does not parse as a JSON object yields a fixed
        /// placeholder instead of the raw body.
        /// </summary>
        private static string RedactTokens(string json)
        {
            try
            {
                JObject copy = JObject.Parse(json);
                foreach (string name in new[] { "access_token", "refresh_token", "id_token" })
                {
                    if (copy[name] != null)
                    {
                        copy[name] = "<redacted>";
                    }
                }
                return copy.ToString(Formatting.None);
            }
            catch (JsonException)
            {
                return "<unparsable response>";
            }
        }

        //----------------------------------------------------------------
        public void Refresh()
        {
            // Exchanges _refresh for a new access token through a form POST with HTTP Basic
            // authentication, then updates _access, expireSeconds and lastUpdate from the reply.
            // The end-of-function log entry is written only on success.
            debout.WriteFunctionStartCustom("LogApi", "Refresh"); //LogFunctionStart
            String secret;
            using (AtgPasswordEncryption encryptDecrypt = new AtgPasswordEncryption()) //decrypt
            {
                secret = sandbox ? encryptDecrypt.GetDecryptedString("<ENCRYPTED_SANDBOX_CLIENT_SECRET>")
                                   : encryptDecrypt.GetDecryptedString("<ENCRYPTED_LIVE_CLIENT_SECRET>");
            }
            string clientId = sandbox ? "<SANDBOX_CLIENT_ID>" : "<LIVE_CLIENT_ID>";
            // The Basic credential is the Base64 form of the UTF-8 bytes of client id, a colon,
            // and the secret.
            string authId = Convert.ToBase64String(Encoding.UTF8.GetBytes(string.Format("{0}:{1}", clientId, secret)));
            debout.WriteCustom("LogApi", "Sending authId: {0}", "<redacted>");

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(sandbox ? "https://www.sandbox.paypal.com/webapps/auth/protocol/openidconnect/v1/tokenservice" : "https://www.paypal.com/webapps/auth/protocol/openidconnect/v1/tokenservice");
            request.Method = "POST";
            // Form body for the refresh_token grant; only the scope URL is URL-encoded, and the
            // other values are inserted as they are.
            string str = String.Format("refresh_token={0}&scope={1}&grant_type={2}", _refresh,
                                        HttpUtility.UrlEncode("https://uri.paypal.com/services/paypalhere"),
                                        "refresh_token");

            byte[] requestBytes = Encoding.UTF8.GetBytes(str);
            request.Headers.Add("Authorization", String.Format("Basic {0}", authId));
            request.ContentType = "application/x-www-form-urlencoded";
            // ContentLength is the UTF-8 byte count, which can exceed the character count of str.
            request.ContentLength = requestBytes.Length;

            debout.WriteCustom("LogApi", "Preparing to request new Access Token");
            debout.WriteCustom("LogApi", "Making a request to {0}", request.RequestUri);
            debout.WriteCustom("LogApi", "Request Method: {0}", request.Method);
            // Logs each request header but masks the Authorization value; the body is logged below
            // with the refresh token masked as well.
            for (int i = 0; i < request.Headers.Count; ++i)
            {
                string headerKey = request.Headers.GetKey(i);
                debout.WriteCustom("LogApi", "Header {0}: {1}", headerKey,
                    string.Equals(headerKey, "Authorization", StringComparison.OrdinalIgnoreCase) ? "<redacted>" : string.Join(",", request.Headers.GetValues(i)));
            }
            debout.WriteCustom("LogApi", "Data: {0}", String.Format("refresh_token={0}&scope={1}&grant_type={2}", "<redacted>",
                                        HttpUtility.UrlEncode("https://uri.paypal.com/services/paypalhere"),
                                        "refresh_token"));

            // The body is written before the try, so a WebException raised while opening the
            // request stream skips the error logging below and propagates directly.
            using (Stream requestStream = request.GetRequestStream())
            {
                requestStream.Write(requestBytes, 0, requestBytes.Length);
            }

            try
            {
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                using (Stream responseStream = response.GetResponseStream())
                {
                    using (StreamReader responseReader = new StreamReader(responseStream))
                    {
                        string result = responseReader.ReadToEnd();

                        debout.WriteCustom("LogApi", "Got response from PayPal, Status Code: {0}", response.StatusCode);
                        for (int i = 0; i < response.Headers.Count; ++i)
                        {
                            debout.WriteCustom("LogApi", "Header {0}: {1}", response.Headers.GetKey(i), string.Join(",", response.Headers.GetValues(i)));
                        }
                        debout.WriteCustom("LogApi", "Data: {0}", RedactTokens(result));

                        // A missing access_token throws before any field changes; a missing or
                        // non-numeric expires_in throws after _access is already replaced, leaving
                        // expireSeconds and lastUpdate as they were.
                        JObject myObject = JsonConvert.DeserializeObject<JObject>(result);
                        _access = myObject["access_token"].ToString();
                        expireSeconds = int.Parse(myObject["expires_in"].ToString());
                        lastUpdate = DateTime.Now;
                    }
                }
                // The file is recreated on each successful refresh, so it holds only the latest
                // pair: a refreshTok line, then an accessTok line followed by a tab and the local
                // time of writing.
                if (!string.IsNullOrEmpty(tokenFileName)) //write the new access token if need be
                {
                    using (FileStream fs = new FileStream(tokenFileName, FileMode.Create))
                    using (StreamWriter tw = new StreamWriter(fs))
                    {
                        tw.WriteLine(string.Format("refreshTok={0}", _refresh));
                        tw.WriteLine(string.Format("accessTok={0} \t#{1}", _access, DateTime.Now));
                    }
                }
            }
            catch (WebException exc)
            {
                debout.Write(LogSeverityLevel.error, "Got an exception trying to obtain a refresh token");
                // exc.Response is null when no HTTP reply arrived, for example on a connection
                // failure; then only the generic error line is logged.
                HttpWebResponse errorResponse = exc.Response as HttpWebResponse;
                if (errorResponse != null)
                {
                    using (Stream responseStream = errorResponse.GetResponseStream())
                    {
                        using (StreamReader reader = new StreamReader(responseStream))
                        {
                            string response = reader.ReadToEnd();
                            debout.Write(LogSeverityLevel.error, "PayPal responded: {0}", response);
                        }
                    }
                }
                // Rethrowing keeps the original stack trace, and the previous access token and
                // expiry stay in place.
                throw;
            }
            debout.WriteFunctionEndCustom("LogApi", "Refresh"); //LogFunctionEnd
        }
    }
}
