/*
 * Checks that a reply from the iCare service parses as XML and returns the same text unchanged. If
 * parsing fails, it logs the parser's message and throws a new Exception, which HandleRequest in
 * SVCRequestProcessor turns into an error reply.
 */
using System;

namespace ObdaTra.ICare {
    /// <summary>
    /// Used to validate responses from the iCare svc server
    /// </summary>
    class SVCResponse {

        private static TelteBex.ILogWriter Log {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return global::ObdaTra.LoyaltyLog.Writer; }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string TranslateReponse(string fromICare) {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // With no resolver, the parser does not fetch any external DTD or entity that the
            // reply names.
            doc.XmlResolver = null;
            try {
                doc.LoadXml(fromICare);
            }
            catch (Exception e) {
                Log.Write(TelteBex.LogSeverityLevel.Error, "SVCResponse.TranslateReponse Exception : Failed to parse iCare repsonse: {0}\n", e.Message);
                throw new Exception(string.Format("Invalid reponse from iCare: {0}", e.Message));
            }

            return fromICare;
        }
    }
}
