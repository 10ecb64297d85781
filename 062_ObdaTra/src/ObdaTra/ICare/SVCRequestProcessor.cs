/*
 * Exposes a single remotable object that forwards XML stored-value requests to the iCare SOAP
 * service. CreateObject builds that instance once, depending on the license state, and the
 * constructor loads the "iCarePath" configuration, only logging if that fails. HandleRequest
 * checks the configuration, validates the request with SVCRequest, takes a CRC32 of it, attaches a
 * client certificate, calls processRequest on a new StoredValueService and validates the reply
 * with SVCResponse. Any exception inside HandleRequest becomes an SVCMessage XML reply with
 * ResponseCode 0, so the caller gets a string back rather than an exception.
 * ValidateServerCertificate is a static certificate callback that accepts a server certificate
 * only when it has no policy errors.
 */
using System;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.IO.Compression;
using System.Net.Security;
using System.Security.Cryptography;
using System.Collections;

namespace ObdaTra.ICare {
    [SybeDorServiceProxy.ZallenixRemoteSingleton("ObdaTra.IBribetixICareReqestProcessor.rem", "ZallenixICareLoyalty")]
    class SVCRequestProcessor : MarshalByRefObject, DaltaDex.IBribetixICareReqestProcessor {

        /// <summary>
        /// ICareClientConfig
        /// </summary>
        private ICareClientConfiguration ICareClientConfig;

        /// <summary>
        /// iCare Request Processor Singleton
        /// </summary>
        private static SVCRequestProcessor Processor = null;

        /// <summary>
        /// Read from LoyaltyLog.Writer on every access rather than cached, so it always uses
        /// whatever writer is current there.
        /// </summary>
        private static TelteBex.ILogWriter Log {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return global::ObdaTra.LoyaltyLog.Writer; }
        }

        #region private Properties

        /// <summary>
        /// Set only by the constructor; HandleRequest reads it on each call and rejects the call
        /// when it is null or invalid.
        /// </summary>
        private ICareClientConfiguration ICareConfiguration {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return this.ICareClientConfig;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                this.ICareClientConfig = value;
            }
        }
        #endregion

        #region MarshalByRefObject Members
        /// <summary>
        /// Returning null gives the remoted object an unlimited lease, so remoting does not
        /// disconnect the singleton while clients hold proxies.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override object InitializeLifetimeService() {
            return null;
        }
        #endregion

        #region Singleton Creator
        /// <summary>
        /// Once Processor is set, later calls return it without checking the license again; if the
        /// condition below is false, Processor stays null, null is returned, and the next call
        /// tries again.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static SVCRequestProcessor CreateObject() {
            if (Processor == null) {
                SybeDorCommon.SybeDorPlugInLicenseCallback LicenseCallback = ZallenixLoyaltyLicense.LicenseObject;
                // The instance is created when a license callback exists and reports the license
                // inactive, or when the callback's feature list contains "icare"; for example, an
                // active license whose features lack "icare" leaves Processor null.
                if (((LicenseCallback != null) && (!LicenseCallback.IsLicenseActive())) || (TelteBex.LicenseUtils.Contains(LicenseCallback.GetFeatures(), "icare"))) {
                    global::ObdaTra.LoyaltyLog.Writer.Write("Creating SVCRequestProcessor object");
                    Processor = new SVCRequestProcessor();
                }
            }
            return Processor;
        }
        #endregion

        #region Constructors

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private SVCRequestProcessor() {
            AEghgK5q7PXFsYnYhro.Kwdad05mcAZFQcQIu8t.BoWAJkpzMf1Bl();

            try {
                // Exceptions from loading the configuration are caught below and only logged, so
                // construction still succeeds and the object is published; HandleRequest then
                // refuses each request until a valid configuration exists.
                this.ICareConfiguration = new ICareClientConfiguration("iCarePath");
                if (ICareConfiguration == null || !ICareConfiguration.IsValid()) {
                    Log.Write(TelteBex.LogSeverityLevel.Error, "ObdaTra.SVCRequestProcessor \"iCarePath\" configuration is missing or invalid - check configuration file");
                }
            }
            catch (Exception x) {
                Log.Write(TelteBex.LogSeverityLevel.Error, "ObdaTra.SVCRequestProcessor Exception : {0}\n{1}", x.Message, x.StackTrace);
            }
        }
        #endregion

        #region DaltaDex.IBribetixICareReqestProcessor Members

        /// <summary>
        /// Returns true unconditionally, so a true result only shows that the call reached this
        /// object; it says nothing about the configuration or the iCare host.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Ping() {
            return true;
        }

        /// <summary>
        /// Remove end of line and form feed characters from a string.
        /// </summary>
        /// <param name="src">source</param>
        /// <returns>string</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string RemoveEndOfLine(string src)
        {
            // Splitting on both CR and LF and dropping empty pieces removes every line break and
            // joins the lines with no separator: "a\r\nb\n" becomes "ab".
            string[] substrings = src.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            foreach (string str in substrings)
            {
                builder.Append(str);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Returns true if the bit mask (From .NET documentation)
        /// </summary>
        /// <param name="sslPolicyErrors"></param>
        /// <param name="bitMask"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool IsFlagSet(System.Net.Security.SslPolicyErrors sslPolicyErrors, System.Net.Security.SslPolicyErrors bitMask)
        {
            // SslPolicyErrors is a bitmask: 
            // a certificate can have more than one error.
            return (sslPolicyErrors & bitMask) == bitMask;
        }

        /// <summary>
        /// Callback used to validate the certificate in an SSL conversation 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="certificate"></param>
        /// <param name="chain"></param>
        /// <param name="sslPolicyErrors"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // It is always OK to have no SSL policy errors...
            if (sslPolicyErrors == SslPolicyErrors.None)
                return true;

            // ...otherwise let us examine them
            StringBuilder sb = new StringBuilder(128);

            // Each flag that is set appends its text, joined by " : ", so a name mismatch with
            // chain errors gives "Remote Certificate Name Mismatch : Remote Certificate Chain
            // Errors".
            if (IsFlagSet(sslPolicyErrors, System.Net.Security.SslPolicyErrors.RemoteCertificateNotAvailable))
                sb.Append("Remote Certificate Not Available");

            if (IsFlagSet(sslPolicyErrors, System.Net.Security.SslPolicyErrors.RemoteCertificateNameMismatch))
            {
                if (sb.Length > 0) sb.Append(" : ");
                sb.Append("Remote Certificate Name Mismatch");
            }

            if (IsFlagSet(sslPolicyErrors, System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors))
            {
                if (sb.Length > 0) sb.Append(" : ");
                sb.Append("Remote Certificate Chain Errors");
            }

            string sslError = sb.ToString();
            if (string.IsNullOrEmpty(sslError))
                sslError = "UNKNOWN Remote Certificate Error"; // Fallback output if all else leaves us with an empty string

            Log.Write(TelteBex.LogSeverityLevel.Error, "ValidateServerCertificate : Invalid Certificate");
            Log.Write("Policy Errors : \"{0}\"", sslError);
            Log.Write("Make sure the sever ceritifacate has been imported into the system");

            // Every combination of policy errors is rejected after logging; only
            // SslPolicyErrors.None is accepted.
            return false;
        }

        /// <summary>
        /// On success it returns the iCare reply text as checked by SVCResponse; on any failure it
        /// returns the error SVCMessage built in the catch block.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string HandleRequest(string requestMessage) {
            string retVal = "";

            try {
                // Checked on every call because the constructor only logs a bad configuration;
                // this message ends up in the DisplayMessage of the error reply.
                if (ICareConfiguration == null || !ICareConfiguration.IsValid()) {
                    throw new Exception("AtgLoyalty Client Configuration is not loaded");
                }

                string WebServiceUserName = ICareConfiguration.WebServiceUserName;
                string WebServicePassWord = ICareConfiguration.WebServicePassWord;

                // Validate request before sending to iCare
                string message = SVCRequest.iCareRequest(requestMessage);

                global::ObdaTra.CRC32 crc = new global::ObdaTra.CRC32();
                // The CRC covers the ASCII bytes of exactly the message that is sent, and
                // characters outside ASCII are encoded as '?' before hashing; it is later sent as
                // unpadded upper-case hex, so 0x0000ABCD goes out as "ABCD".
                uint CRC = crc.GetCrc32(new System.IO.MemoryStream(System.Text.ASCIIEncoding.ASCII.GetBytes(message)));

                // A new proxy is built for each request, so the certificate and URL set below
                // never carry over from one call to the next.
                StoredValueService sv = new StoredValueService();

                string certificatePath;
                string certificatePassword;
                X509Certificate x509Certificate;
                try {
                    // Set client authentication certificate.
                    certificatePath = ICareConfiguration.CertificatePath;
                    certificatePassword = ICareConfiguration.CertificatePassWord;
                    // Loads the certificate file at CertificatePath using CertificatePassWord; a
                    // wrong path or password throws, is logged here, and then reaches the outer
                    // handler.
                    x509Certificate = new X509Certificate(certificatePath, certificatePassword);
                    sv.ClientCertificates.Add(x509Certificate);
                }
                catch (Exception e) {
                    Log.Write(TelteBex.LogSeverityLevel.Error, "Error with certificate: {0}", e.Message);
                    throw e;
                }

                // Replaces the default URL set in the StoredValueService constructor; it has to be
                // set before processRequest is called.
                sv.Url = ICareConfiguration.HostURL;
                Log.Write("Sending request of {0} to {1}", message, sv.Url);
                // The four SOAP arguments go in this order: message, user name, password, CRC hex;
                // the call blocks until the reply arrives or the call fails.
                string response = sv.processRequest(message, WebServiceUserName, WebServicePassWord, string.Format("{0:X}", CRC));
                // Line breaks are removed only for the log entry; the unmodified response is what
                // gets passed on.
                Log.Write("Received from iCare: {0}", RemoveEndOfLine(response));
                // TranslateReponse throws on a reply that is not well-formed XML, and the catch
                // below turns that into an error reply.
                retVal = SVCResponse.TranslateReponse(response);
            }
            catch (Exception e) {
                // SecurityElement.Escape turns <, >, &, quotes and apostrophes into entities, so
                // the exception text cannot break the reply XML; ResponseCode 0 marks the failure.
                retVal = "<SVCMessage><ResponseCode>0</ResponseCode><DisplayMessage>" + System.Security.SecurityElement.Escape(e.Message) + "</DisplayMessage></SVCMessage>";
                Log.Write(TelteBex.LogSeverityLevel.Error, "SVCRequestProcessor.HandleRequest Threw Exception : {0}", e.Message);
                // The inner exception is logged only when it has a non-empty message.
                if (e.InnerException != null && !string.IsNullOrEmpty(e.InnerException.Message)) {
                    Log.Write(TelteBex.LogSeverityLevel.Error, "Inner Exception : {0}", e.InnerException.Message);
                }
                if (!string.IsNullOrEmpty(e.StackTrace)) {
                    Log.Write("Stack Trace : {0}", e.StackTrace);
                }
            }

            return retVal;
        }
        #endregion
    }
}
