/*
 * Turns an XML loyalty request string into the outbound request text. It loads the XML with
 * external resolution disabled, and stores the transaction ID and request kind in static fields of
 * LoyaltyRequestMessageHandler. It then runs the request XSLT into compact output with no XML
 * declaration and puts an 8-character transaction ID in front. Because those fields are static,
 * each request overwrites the last one's values, and a message lacking a match leaves the earlier
 * value in place.
 */
using System;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Text;
using System.IO;
using System.Resources;

namespace ObdaTra
{
    class LoyaltyRequest
    {
        private string message;

        public LoyaltyRequest(string message)
        {
            this.message = message;
            global::ObdaTra.LoyaltyLog.Writer.Write(TelteBex.LogSeverityLevel.Debug,"LoyaltyRequest created ");

        }

        public string Message
        {
            get { return message; }
        }

        /// <summary>
        /// Checks element names in a fixed order and stops at the first one found at any depth, so
        /// a message holding both Assign and Process counts as Assign. If none is found,
        /// MessageType keeps its previous value.
        /// </summary>
        private void ParseHeader(ref XmlDocument xdoc)
        {
			XmlNode node = null;
            node = xdoc.SelectSingleNode("//TransactionID");
            if (node != null)
                LoyaltyRequestMessageHandler.TransactionID = node.InnerText;

            if (xdoc.SelectSingleNode("//Assign") != null)
            {
                LoyaltyRequestMessageHandler.MessageType = LoyaltyRequestType.Assign;
                return;
            }
            else if (xdoc.SelectSingleNode("//Process") != null)
            {
                LoyaltyRequestMessageHandler.MessageType = LoyaltyRequestType.Process;
                return;
            }
            else if (xdoc.SelectSingleNode("//Callback") != null)
            {
                LoyaltyRequestMessageHandler.MessageType = LoyaltyRequestType.Callback;
                return;
            }
            else if (xdoc.SelectSingleNode("//Finalize") != null)
            {
                LoyaltyRequestMessageHandler.MessageType = LoyaltyRequestType.Finalize;
                return;
            }
            else if (xdoc.SelectSingleNode("//BalanceInquiry") != null)
            {
                LoyaltyRequestMessageHandler.MessageType = LoyaltyRequestType.BalanceInquiry;
                return;
            }
            else if (xdoc.SelectSingleNode("//LoyaltyActivation") != null)
            {
                LoyaltyRequestMessageHandler.MessageType = LoyaltyRequestType.LoyaltyActivation;
                return;
            }
            else if (xdoc.SelectSingleNode("//VoidLoyalty") != null)
            {
                LoyaltyRequestMessageHandler.MessageType = LoyaltyRequestType.VoidLoyalty;
                return;
            }
            else if (xdoc.SelectSingleNode("//FilterAccount") != null)
            {
                LoyaltyRequestMessageHandler.MessageType = LoyaltyRequestType.FilterAccount;
                return;
            }
            else if (xdoc.SelectSingleNode("//MemberLookup") != null)
            {
                LoyaltyRequestMessageHandler.MessageType = LoyaltyRequestType.MemberLookup;
                return;
            }
        }

        /// <summary>
        /// Forces the transaction ID to exactly 8 characters: "1234567890" keeps its last 8 as
        /// "34567890", and "42" is padded to "00000042". The trimmed transform output follows that
        /// prefix. If TransactionID is null, nothing is appended and an empty string is returned.
        /// </summary>
        private string AppendTransID(ref StringBuilder input)
        {
            global::ObdaTra.LoyaltyLog.Writer.WriteFunctionStart("AppendTransID");
            StringBuilder builder = new StringBuilder();
            string trimmedSB = input.ToString().Trim();

            if (LoyaltyRequestMessageHandler.TransactionID != null)
            {
                string initialTransactionIdSubstring;
                int loyaltyTransIDLength = LoyaltyRequestMessageHandler.TransactionID.Length;
                if (loyaltyTransIDLength > 8)
                {
                    initialTransactionIdSubstring = LoyaltyRequestMessageHandler.TransactionID.Substring(loyaltyTransIDLength - 8, 8);
                }
                else
                {
                    initialTransactionIdSubstring = LoyaltyRequestMessageHandler.TransactionID.PadLeft(8, '0'); // fill with leading zeroes.
                }
                builder.AppendFormat("{0}{1}", initialTransactionIdSubstring, trimmedSB);
            }
            return global::ObdaTra.LoyaltyLog.Writer.WriteFunctionReturning("AppendTransID", builder.ToString());
        }

        public string Transform()
        {
            XmlDocument xdoc = new XmlDocument();
            // With no resolver, DTDs or external entities named in the incoming message are not
            // fetched.
            xdoc.XmlResolver = null;
            try
            {
                xdoc.LoadXml(message);
                global::ObdaTra.LoyaltyLog.Writer.Write(TelteBex.LogSeverityLevel.Info, "AtgLoyaltyRequest, loaded xml = {0}", xdoc.OuterXml);
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.Write(TelteBex.LogSeverityLevel.Error, String.Format("Internal error with input data: {0}", e.Message));
                // Parse failures reach the caller as a plain Exception that carries only the
                // parser's message.
                throw new Exception(String.Format("Internal error with input data: {0}", e.Message));
            }
            // Must run before AppendTransID, which builds its prefix from the TransactionID stored
            // here.
            ParseHeader(ref xdoc);

            StringBuilder resultBuilder = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();

            settings.Indent = false;
            // Without the declaration, the output starts with transformed content, so the ID
            // prefix sits directly before it.
            settings.OmitXmlDeclaration = true;
            using (XmlWriter w = XmlWriter.Create(resultBuilder, settings))
            {
                global::ObdaTra.LoyaltyLog.Writer.Write(TelteBex.LogSeverityLevel.Debug, "Begin AtgLoyaltyRequest transforming");
                XsltArgumentList args = new XsltArgumentList();
                // The empty argument list means the stylesheet gets no parameters.
                XsltUtilities.RequestTransform.Transform(xdoc, args, w);
                global::ObdaTra.LoyaltyLog.Writer.Write(TelteBex.LogSeverityLevel.Debug, "AtgLoyaltyRequest, transformed request = {0}", resultBuilder.ToString());
            }

            // The writer was disposed on leaving the using block, which flushes any buffered
            // output into resultBuilder before it is read here.
            return AppendTransID(ref resultBuilder);
        }

    }
}
