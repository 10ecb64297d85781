/*
 * Checks that a request string parses as XML and returns it unchanged; a parse failure is rethrown
 * as a plain Exception carrying the parser's message.
 */
using System;

namespace ObdaTra.ICare {
    /// <summary>
    /// Summary description for iCare SVC Request
    /// </summary>
    class SVCRequest {

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string iCareRequest(string message) {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // With no resolver, the parser fetches no external DTD or entity named in the input.
            doc.XmlResolver = null;
            try {
                doc.LoadXml(message);
            }
            catch (Exception e) {
                throw new Exception(string.Format("Internal error with input data: {0}", e.Message));
            }

            return message;
        }
    }
}
