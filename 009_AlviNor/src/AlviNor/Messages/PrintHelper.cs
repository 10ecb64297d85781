/*
 * Turns the voucher text of a list of actions into printer XML inside PRINT/COMMANDS. Each voucher
 * first has its ini keywords filled in from the Aloha settings. Next, its %PRINT_CENTER% and
 * %PRINT_LEFT% blocks become PRINTCENTERED and PRINTLINE elements. Last, its newline and cut
 * tokens become LINEFEED and CUT elements. The results go in as raw markup, and a final linefeed
 * and full cut are added unless the last voucher already ends in a cut. ProcessActions separately
 * builds a one-action array from a Process response.
 */
using System;
using System.Collections.Generic;
using TelteBex;

namespace AlviNor.Messages
{
    class PrintHelper
    {
        /// <summary>
        /// Only the last action's text decides whether padding is added. An empty list leaves
        /// voucherText as "", which gets no padding.
        /// </summary>
        public static string PrintVoucherText(List<Action> actions)
        {
            XmlFragmentWriter writer = new XmlFragmentWriter();
            writer.StartNode("PRINT");
            writer.StartNode("COMMANDS");
            string voucherText = "";
            foreach (Action actionItem in actions)
            {
                voucherText = actionItem.VoucherText;
                voucherText = SubstituteAlohaIniKeywords(voucherText);
                voucherText = SubstitutePrintCommmands(voucherText, "%PRINT_CENTER%", "PRINTCENTERED");
                voucherText = SubstitutePrintCommmands(voucherText, "%PRINT_LEFT%", "PRINTLINE");
                voucherText = SubstituteSpecialPrintCommmands(voucherText);
                // Written raw and unescaped, so the substituted text, including values from the
                // settings, must already be well-formed XML.
                writer.WriteRaw(voucherText);
            }

            string partialCutEndTag = "</CUT>";

            // A voucher ending in "<CUT>PARTIAL</CUT>" (from %PRINT_CUT%) gets nothing more, while
            // one ending in "</PRINTLINE>" gets LINEFEED 6 and CUT FULL. Text of 6 characters or
            // fewer never gets padding.
            if ((voucherText.Length - partialCutEndTag.Length > 0) && 
                string.Compare(voucherText, voucherText.Length - partialCutEndTag.Length, partialCutEndTag, 0, partialCutEndTag.Length) != 0)
            {// pad linefeed and cut
                writer.AddElementAndData("LINEFEED", "6");
                writer.AddElementAndData("CUT", "FULL");
            }

            writer.EndNode();
            writer.EndNode();
            return writer.Done().ToString();
        }

        /// <summary>
        /// Each Replace covers every occurrence. City, postal code and state are always replaced by
        /// a single space, and the local time uses MM/dd/yyyy HH:mm:ss.
        /// </summary>
        private static string SubstituteAlohaIniKeywords(string sVxml)
        {
            string sReturnXml = sVxml;
            if (sReturnXml.IndexOf("%KEYWORD_ADDRESS1%") != -1)
            {
                sReturnXml = sReturnXml.Replace("%KEYWORD_ADDRESS1%", AtgSettings.Instance.AlohaIniSettings.GetStringValue("Address1"));
            }
            if (sReturnXml.IndexOf("%KEYWORD_ADDRESS2%") != -1)
            {
                sReturnXml = sReturnXml.Replace("%KEYWORD_ADDRESS2%", AtgSettings.Instance.AlohaIniSettings.GetStringValue("Address2"));
            }
            if (sReturnXml.IndexOf("%KEYWORD_BIZDATE%") != -1)
            {
                sReturnXml = sReturnXml.Replace("%KEYWORD_BIZDATE%", AtgSettings.Instance.AlohaIniSettings.GetStringValue("DOB"));
            }
            if (sReturnXml.IndexOf("%KEYWORD_CITY%") != -1)
            {
                sReturnXml = sReturnXml.Replace("%KEYWORD_CITY%", " ");
            }
            if (sReturnXml.IndexOf("%KEYWORD_POSTAL%") != -1)
            {
                sReturnXml = sReturnXml.Replace("%KEYWORD_POSTAL%", " ");
            }
            if (sReturnXml.IndexOf("%KEYWORD_STATE%") != -1)
            {
                sReturnXml = sReturnXml.Replace("%KEYWORD_STATE%", " ");
            }
            if (sReturnXml.IndexOf("%KEYWORD_PHONE%") != -1)
            {
                sReturnXml = sReturnXml.Replace("%KEYWORD_PHONE%", AtgSettings.Instance.AlohaIniSettings.GetStringValue("Phone"));
            }
            if (sReturnXml.IndexOf("%KEYWORD_LOCALTIME%") != -1)
            {
                sReturnXml = sReturnXml.Replace("%KEYWORD_LOCALTIME%", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss"));
            }
            if (sReturnXml.IndexOf("%KEYWORD_UNITNAME%") != -1)
            {
                sReturnXml = sReturnXml.Replace("%KEYWORD_UNITNAME%", AtgSettings.Instance.AlohaIniSettings.GetStringValue("UnitName"));
            }
            if (sReturnXml.IndexOf("%KEYWORD_UNITNUMBER%") != -1)
            {
                sReturnXml = sReturnXml.Replace("%KEYWORD_UNITNUMBER%", AtgSettings.Instance.AlohaIniSettings.GetStringValue("UnitNumber"));
            }
            return sReturnXml;
        }

        /// <summary>
        /// Traced with "A%PRINT_CENTER%Hi%B": text before the first command ("A") is copied. The
        /// closing '%' is searched from one character past the text start, and "Hi" is wrapped as
        /// &lt;PRINTCENTERED&gt;Hi&lt;/PRINTCENTERED&gt;. The rest from the closing '%' onward
        /// ("%B") is copied, giving "A&lt;PRINTCENTERED&gt;Hi&lt;/PRINTCENTERED&gt;%B". With no
        /// closing '%', everything after the command is wrapped.
        /// </summary>
        private static string SubstitutePrintCommmands(string sVXml, string sCommand, string sPrintCommand)
        {
            // re-format text block (%PRINT_CENTER% Text, extra text %, more text at other location, %PRINT_CENTER% second part, %)
            // remove %PRINT_CENTER% in between
            string sPrintXml = sVXml;
            string sFinalPrintString = "";
            int nPrintBegin = sPrintXml.IndexOf(sCommand);
            if (nPrintBegin < 0)
            {
                return sPrintXml;
            }

            sFinalPrintString += sPrintXml.Substring(0, nPrintBegin);
            while (nPrintBegin != -1)
            {
                // Math.Min keeps the start index within the string when the command sits at the
                // very end, so IndexOf does not throw.
                int nPrintEnd = sPrintXml.IndexOf('%', Math.Min(nPrintBegin + sCommand.Length + 1, sPrintXml.Length)); //PRINT_CENTER%
                string sTempString = "";

                if (nPrintEnd == -1)
                {
                    // no over-ride commands available, move to the end.
                    sTempString = "<" + sPrintCommand + ">" + sPrintXml.Substring(nPrintBegin + sCommand.Length, sPrintXml.Length - nPrintBegin - sCommand.Length) + "</" + sPrintCommand + ">";
                    sFinalPrintString += sTempString;
                    nPrintBegin = sPrintXml.IndexOf(sCommand, nPrintBegin + 1);
                }
                else
                {
                    sTempString = "<" + sPrintCommand + ">" + sPrintXml.Substring(nPrintBegin + sCommand.Length, nPrintEnd - nPrintBegin - sCommand.Length) + "</" + sPrintCommand + ">";
                    sFinalPrintString += sTempString;
                    nPrintBegin = sPrintXml.IndexOf(sCommand, nPrintBegin + 1);
                    if (nPrintBegin == -1)
                    {
                        sTempString = sPrintXml.Substring(nPrintEnd, sPrintXml.Length - nPrintEnd);
                    }
                    else
                    {
                        sTempString = sPrintXml.Substring(nPrintEnd, nPrintBegin - nPrintEnd);
                    }
                    sFinalPrintString += sTempString;
                }

            }

            return sFinalPrintString;
        }

        /// <summary>
        /// The cut token expands to a text ending in &lt;/CUT&gt;, which is what makes
        /// PrintVoucherText skip its own trailing cut.
        /// </summary>
        private static string SubstituteSpecialPrintCommmands(string sVXml)
        {
            if (sVXml.IndexOf("%PRINT_NEWLINE%") != -1)
            {
                sVXml = sVXml.Replace("%PRINT_NEWLINE%", "<LINEFEED></LINEFEED>");
            }
            if (sVXml.IndexOf("%PRINT_CUT%") != -1)
            {
                sVXml = sVXml.Replace("%PRINT_CUT%", "<LINEFEED>6</LINEFEED><CUT>PARTIAL</CUT>");
            }
            return sVXml;
        }

        /// <summary>
        /// Acts only when Response, Process and Actions nodes are all present. It then replaces the
        /// caller's array with a single Action that carries the VoucherText value; otherwise the
        /// array is left untouched.
        /// </summary>
        private void ProcessActions(ref Action[] actions, string sResponseXml)
        {
            bool bResponse = XmlFragmentReader.IsNodeAvailable("Response", sResponseXml);
            bool bProcess = XmlFragmentReader.IsNodeAvailable("Process", sResponseXml);
            bool bActions = XmlFragmentReader.IsNodeAvailable("Actions", sResponseXml);

            if (bResponse
                && bProcess
                && bActions)
            {
                Action action = new Action();
                string sVoucherText = XmlFragmentReader.GetValueFromNode("VoucherText", sResponseXml);
                action.VoucherText = sVoucherText;
                actions = new Action[1];
                actions[0] = action;
            }
        }
    }
}
