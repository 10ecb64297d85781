/*
 * Sends SMS messages and voice calls through an HTTP texting service once Initialize has run. Each
 * send builds a WebTextRequest. ExecuteWebRequest XML-serializes it, encrypts it with WebCrypt
 * under fixed keys, Base64-encodes it and hands it to PostData. The Base64 reply is decoded,
 * decrypted with the same keys and deserialized into a WebTextResponse. Failures in serialization,
 * transport or the service's response are logged through the log events and reported to the caller
 * as false. Connection values come either from an AtgSetting source with defaults or from built-in
 * values.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.Threading;
using System.IO;
using System.Data.Common;
using System.Xml.Serialization;
using System.Security.Cryptography;
using TelteBex;
using AtgConnect;
using BraneRen;
using GuestManagerInterface.API;

namespace GuestManagerServices
{
    public class WebTextingConnection
    {
        /// <summary>
        /// Both constants feed WebCrypt's key and IV for every request and reply, so changing
        /// either affects both encryption of sent data and decryption of responses.
        /// </summary>
        private const string ExtendedKey = "EXTENDED_KEY_PLACEHOLDER";
        private const string BaseKey = "BASE_KEY_PLACEHOLDER";
        private static readonly Guid PelmenixApplicationGuid = new Guid("{00000000-0000-0000-0000-000000000000}");

        private string _ServiceAddress;
        private int _ServicePort;
        private string _ServiceUrlPath;
        private string _ServiceScheme;
        private string _SourcePhoneNumber;
        private int _LocalRdfId;
        private WebCrypt m_WebCrypt;

        /// <summary>
        /// ASCII is used both for WebCrypt's key hashing and for the HTTP body, which is Base64
        /// text and so fits ASCII exactly.
        /// </summary>
        private Encoding Encoding { get { return Encoding.ASCII; } }

        /// <summary>
        /// Reads each connection value from settings, falling back to the default given, and wires
        /// the four log events to the logger; DebugLog writes at Information level. The connection
        /// refuses to send until Initialize is called.
        /// </summary>
        public WebTextingConnection(ILogWriter Logger, AtgSetting settings)
        {
            _ServiceScheme = settings.GetStringValue("TextingServiceScheme", "http");
            _ServiceAddress = settings.GetStringValue("TextingServiceAddress", "msgrelay.example");
            _ServicePort = settings.GetIntValue("TextingServicePort", 80);
            _ServiceUrlPath = settings.GetStringValue("TextingServiceUrlPath", "/texting.ashx");
            _SourcePhoneNumber = settings.GetStringValue("TextingServicePhoneNumber", "555-010-0100");		// Don't use this. Instead pull from relevant table.
            _LocalRdfId = settings.GetIntValue("TextingServiceLocalRdfId", 43332);
            m_WebCrypt = new WebCrypt(BaseKey, Encoding);

            ErrorLog = (string msg) => { Logger.Write(LogSeverityLevel.Error, msg); };
            InfoLog = (string msg) => { Logger.Write(LogSeverityLevel.Information, msg); };
            WarningLog = (string msg) => { Logger.Write(LogSeverityLevel.Warning, msg); };
            DebugLog = (string msg) => { Logger.Write(LogSeverityLevel.Information, msg); };

            IsInitialized = false;
        }

        public bool IsInitialized { get; private set; }

        /// <summary>
        /// Must run before any send; it replaces the ID read from settings with the license value
        /// from the entities.
        /// </summary>
        public void Initialize(IAlohaEntities entities)
        {
            IsInitialized = true;
            _LocalRdfId = entities.License;
        }

        /// <summary>
        /// Changes the source ID stamped on later messages but does not set IsInitialized.
        /// </summary>
        public void SetRdfId(int id)
        {
            _LocalRdfId = id;
        }

        /// <summary>
        /// Uses built-in values and attaches no log handlers, so logging stays silent unless
        /// callers subscribe to the events; IsInitialized keeps its default of false.
        /// </summary>
        public WebTextingConnection()
        {
            _ServiceScheme = "http";
            _ServiceAddress = "msgrelay.example";
            _ServicePort = 80;
            _ServiceUrlPath = "/texting.ashx";
            _SourcePhoneNumber = "555-010-0199";				// Don't use this. Instead pull from relevant table.
            _LocalRdfId = 43332;
            m_WebCrypt = new WebCrypt(BaseKey, Encoding);
        }

        public string WebTextingUrl
        {
            get
            {
                return string.Format("{0}://{1}:{2}{3}", _ServiceScheme, _ServiceAddress, _ServicePort, _ServiceUrlPath);
            }
        }

        /// <summary>
        /// Sent as VoiceStyle in every request; nothing in this class changes it.
        /// </summary>
        private string _voiceType = "male";

        public bool SendVoiceCall(string DestinationPhoneNumber, string Message)
        {
            return sendWebMessage(DestinationPhoneNumber, Message, WebTextRequestType.VoiceCall);
        }

        public bool SendSmsMessage(string DestinationPhoneNumber, string Message)
        {
            return sendWebMessage(DestinationPhoneNumber, Message, WebTextRequestType.SendMessage);
        }

        /// <summary>
        /// Returns false without logging when Initialize has not run. Any exception from
        /// serialization, encryption, HTTP or parsing is caught, logged and turned into false, so
        /// callers only ever see a boolean.
        /// </summary>
        private bool sendWebMessage(string DestinationPhoneNumber, string Message, WebTextRequestType requestType)
        {
            if (!IsInitialized) return false;

            try
            {
                // Each message gets a new Guid, Status starts as UnknownError and both timestamps
                // use local time.
                WebTextRequest request = new WebTextRequest()
                {
                    RequestType = requestType,
                    Message = new WebTextMessage()
                    {
                        MessageId = Guid.NewGuid(),
                        ApplicationId = PelmenixApplicationGuid,
                        SubscriberId = Guid.Empty,
                        SourceRdfId = _LocalRdfId,
                        Text = Message,
                        DestinationPhoneNumber = DestinationPhoneNumber,
                        SourcePhoneNumber = _SourcePhoneNumber,
                        Outbound = true,
                        TimeSent = DateTime.Now,
                        Status = WebTextingStatusType.UnknownError,
                        LastModified = DateTime.Now,
                        VoiceStyle = _voiceType,
                    }
                };

                LogDebug("sendWebMessage(): Sending Message {0} to {1}. Service URL = {2}. Local RDF ID = {3}. Message ID = {4}",
                    Message, DestinationPhoneNumber, WebTextingUrl, _LocalRdfId, request.Message.MessageId);

                WebTextResponse response = ExecuteWebRequest(request);

                // A reply that arrived and decrypted but reports anything other than Success
                // counts as a failure.
                if (response.ResponseType != WebTextResponseType.Success)
                {
                    LogError("sendWebMessage(): failed: Web service returned {0}: {1}", response.ResponseType, response.ErrorMessage);
                    return false;
                }

                // The response's Message may be null, in which case question marks are logged
                // instead of its ID.
                LogDebug("sendWebMessage(): Message {0} sent to web service successfully.", response.Message == null ? "???" : response.Message.MessageId.ToString());

                // A warning does not change the result; the send still returns true.
                if (!string.IsNullOrEmpty(response.WarningMessage))
                {
                    LogWarning("sendWebMessage(): Web service warning {0}", response.WarningMessage);
                }

                return true;
            }
            catch (Exception ex)
            {
                LogError("sendMessage(): failed: {0}", ex.ToString());
                return false;
            }
        }

        private WebTextResponse ExecuteWebRequest(WebTextRequest request)
        {
            XmlSerializer requestSerializer = new XmlSerializer(typeof(WebTextRequest));
            MemoryStream ms = new MemoryStream();
            requestSerializer.Serialize(ms, request);
            byte[] Data = ms.GetBuffer();
            byte[] Encrypted = m_WebCrypt.Encrypt(Data, ExtendedKey);
            // Base64 turns the ciphertext into plain ASCII text for the request body.
            string Base64Data = Convert.ToBase64String(Encrypted);
            string Base64Response = PostData(Base64Data);

            byte[] EncryptedResponse = null;
            // Text that is not valid Base64, such as an error page, is rethrown with its content
            // so the log shows what the server sent.
            try
            {
                EncryptedResponse = Convert.FromBase64String(Base64Response);
            }
            catch (FormatException)
            {
                throw new Exception(string.Format("Texting Web Service returned an error message or mal-formed response: {0}", Base64Response));
            }
            byte[] ResponseData = m_WebCrypt.Decrypt(EncryptedResponse, ExtendedKey);

            ms = new MemoryStream(ResponseData);

            XmlSerializer responseSerializer = new XmlSerializer(typeof(WebTextResponse));

            return responseSerializer.Deserialize(ms) as WebTextResponse;
        }

        private string PostData(string Data)
        {
            HttpWebRequest Req = WebRequest.Create(WebTextingUrl) as HttpWebRequest;
            // The timeout is 15000 ms, or 15 seconds. HTTP/1.0 without keep-alive opens a new
            // connection for each message.
            Req.Timeout = 15000;
            Req.ContentType = "application/octet-stream";
            Req.KeepAlive = false;
            Req.ProtocolVersion = HttpVersion.Version10;
            Req.Method = "POST";
            Stream stream = null;
            StreamWriter sw;
            try
            {
                // The string length equals the byte count only because ASCII writes one byte per
                // character, which Base64 text satisfies.
                Req.ContentLength = Data.Length;
                stream = Req.GetRequestStream();
                sw = new StreamWriter(stream, Encoding);
                sw.Write(Data);
                sw.Flush();
            }
            finally
            {
                // The request stream must be closed before GetResponse, and the finally block
                // closes it even when writing fails.
                if (stream != null) stream.Close();
            }
            // GetResponse throws a WebException on HTTP error statuses, which sendWebMessage
            // catches and logs.
            WebResponse resp = Req.GetResponse();
            if (resp == null)
            {
                throw new Exception("SendData(): Failed to receive response.");
            }
            stream = resp.GetResponseStream();
            StreamReader sr = new StreamReader(stream, Encoding);
            string responseText = sr.ReadToEnd();
            resp.Close();
            return responseText;
        }

        #region Events and Logging

        public event Action<string> ErrorLog;
        public event Action<string> WarningLog;
        public event Action<string> InfoLog;
        public event Action<string> DebugLog;

        /// <summary>
        /// Each log helper formats its message only when a handler is attached, so levels nobody
        /// subscribes to cost nothing.
        /// </summary>
        private void LogError(string Format, params object[] Args)
        {
            if (ErrorLog != null)
            {
                ErrorLog(string.Format(Format, Args));
            }
        }
        private void LogWarning(string Format, params object[] Args)
        {
            if (WarningLog != null)
            {
                WarningLog(string.Format(Format, Args));
            }
        }
        private void LogInfo(string Format, params object[] Args)
        {
            if (InfoLog != null)
            {
                InfoLog(string.Format(Format, Args));
            }
        }
        private void LogDebug(string Format, params object[] Args)
        {
            if (DebugLog != null)
            {
                DebugLog(string.Format(Format, Args));
            }
        }

        #endregion
    }
}
