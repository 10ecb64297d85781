/*
 * Converts the loyalty processor's XML response text into another XML form by loading it with
 * external resolution disabled and running the shared response XSLT, then returning the written
 * text.
 */
using System.Xml;

using TelteBex;
using System;
using System.Text;
using System.Xml.XPath;

namespace ObdaTra
{
    class LoyaltyResponseTransform
    {

        // Translate Native Format loyalty resonse to FOH.
        public static string TranslateReponse(string fromLoyaltyProcessor)
        {
            global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Debug, "Begin TranslateReponse");
            string response = fromLoyaltyProcessor;

            // Create our working xml-friendly data structure
            XmlDocument responseDoc = new XmlDocument();
            responseDoc.XmlResolver = null;

            try
            {
                responseDoc.LoadXml(response);
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Error, string.Format("Invalid response from AtgLoyalty: {0}\n", e.Message));
                // Malformed responses are logged and rethrown as a plain Exception carrying the
                // parse message.
                throw new Exception(string.Format("Invalid response from AtgLoyalty: {0}", e.Message));
            }

            StringBuilder resultBuilder = new StringBuilder();
            // Default writer settings are used here, unlike the request side, so the output may
            // carry an XML declaration.
            using (XmlWriter writer = XmlWriter.Create(resultBuilder))
            {
                XsltUtilities.ResponseTransform.Transform(responseDoc, writer);
            }

            // Read after the using block has disposed the writer, so all output has been flushed
            // into resultBuilder.
            global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Debug, string.Format("Returning to FOH: {0}\n", resultBuilder.ToString()));
            return resultBuilder.ToString();
        }
    }
}
