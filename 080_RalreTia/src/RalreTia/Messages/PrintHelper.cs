/*
 * Turns voucher text from gateway messages into printer markup. The string overload fills in site
 * keywords and wraps the text in a PRINT element. The list overload builds a PRINT/COMMANDS
 * fragment from each action's text and adds a trailing cut when needed. For each text it
 * substitutes keywords, turns %PRINT_CENTER% and %PRINT_LEFT% sections into PRINTCENTERED and
 * PRINTLINE elements, and expands newline and cut markers. Keyword values come from the shared
 * AtgSettings Aloha INI settings.
 */
using System;
using System.Collections.Generic;
using TelteBex;

namespace RalreTia.Messages
{
    public class PrintHelper
    {
        /// <summary>
        /// Substitutes AlohaIni data 
        /// </summary>
        /// <param name="sFenviviaFriendlyPrintStream"></param>
        /// <param name="deboutObj"></param>
        /// <returns></returns>
        static public string PrintVoucherText(string sFenviviaFriendlyPrintStream, ILogWriter deboutObj)
        {
            deboutObj.Write(DebugLevel.Detailed, "#~~~#");
            try
            {
                if (!string.IsNullOrEmpty(sFenviviaFriendlyPrintStream))
                {
                    string sPrintVoucherText = sFenviviaFriendlyPrintStream;
                    sPrintVoucherText = SubstituteAlohaIniKeywords(sPrintVoucherText);
                    // Text that already starts with <PRINT> is not wrapped again; the test is
                    // case-sensitive, and text with whitespace before <PRINT> is wrapped again.
                    if (!string.IsNullOrEmpty(sPrintVoucherText) && ! sPrintVoucherText.StartsWith("<PRINT>"))
                    {
                        sPrintVoucherText = "<PRINT>" + sPrintVoucherText + "</PRINT>";
                    }
                    deboutObj.Write("PrintVoucherText ready for printing");
                    deboutObj.Write(DebugLevel.Detailed, "PrintVoucherText: \r\n{0}", sPrintVoucherText);
                    return sPrintVoucherText;
                }
            }
            catch (Exception e)
            {
                deboutObj.WriteException("PrintVoucherText(string sFenviviaFriendlyPrintStream... threw Exception: ", e, "PrintVoucherText");
            }
            deboutObj.Write(DebugLevel.Detailed, "#~~~#");
            return sFenviviaFriendlyPrintStream;
        }

        /// <summary>
        /// Returns a print string for receipts
        /// </summary>
        /// <param name="actions"></param>
        /// <returns></returns>
        static public string PrintVoucherText(List<Action> actions)
        {

            // Each action's text goes through keyword substitution, centered sections, left
            // sections and then newline and cut markers, in that order, before being written raw
            // into COMMANDS. Running GetNewlineText first would remove the % of newline markers
            // and so lengthen the sections GetCenteredText finds.
            XmlFragmentWriter xmlr = new XmlFragmentWriter();
            xmlr.StartNode("PRINT");
            xmlr.StartNode("COMMANDS");
            // After the loop this holds only the last action's processed text, which decides the
            // cut below; with an empty list it stays empty.
            string voucherText = "";
            foreach (Action action in actions)
            {
                voucherText = action.VoucherText;
                voucherText = SubstituteAlohaIniKeywords(voucherText);
                voucherText = GetCenteredText(voucherText, "%PRINT_CENTER%", "PRINTCENTERED");
                voucherText = GetCenteredText(voucherText, "%PRINT_LEFT%", "PRINTLINE");
                voucherText = GetNewlineText(voucherText);
                xmlr.WriteRaw(voucherText);
            }
            // Terminate if the last one if not a cut
            string sCutText = "</CUT>";
            // A LINEFEED of 6 and a FULL cut are added when the last text is longer than the six
            // characters of </CUT> and does not end with it. An empty list, or a last text of six
            // characters or fewer, adds nothing. A %PRINT_CUT% at the end expands to text ending
            // in </CUT> and so suppresses the extra cut.
            if (voucherText.Length - sCutText.Length > 0 && String.Compare(voucherText, voucherText.Length - sCutText.Length, sCutText, 0, sCutText.Length) != 0)
            {
                xmlr.AddElementAndData("LINEFEED", "6");
                xmlr.AddElementAndData("CUT", "FULL");
            }
            xmlr.EndNode();	// ending COMMANDS
            xmlr.EndNode();	// ending PRINT            
            return xmlr.Done().ToString();
        }
        /// <summary>
        /// Replaces Aloha Ini Keywords with data for the AlohaFOH connect printing
        /// </summary>
        /// <param name="sVxml"></param>
        /// <returns></returns>
        static public string SubstituteAlohaIniKeywords(string sVxml)
        {
            // Replaces two placeholder styles, %KEYWORD_X% and ~*FenviviaXML_KEYWORD X*~, with
            // values from the Aloha INI settings or the clock; null or empty input is returned as
            // given. Each IndexOf test only skips a Replace when the placeholder is absent, and
            // Replace covers every occurrence.
            if (string.IsNullOrEmpty(sVxml))
            {
                return sVxml;
            }
            string outPut = sVxml;
            if (outPut.IndexOf("%KEYWORD_ADDRESS1%") != -1)
            {
                outPut = outPut.Replace("%KEYWORD_ADDRESS1%", AtgSettings.Instance.AlohaIniSettings.GetStringValue("Address1"));
            }
            if (outPut.IndexOf("~*FenviviaXML_KEYWORD ADDRESS1*~") != -1)
            {
                outPut = outPut.Replace("~*FenviviaXML_KEYWORD ADDRESS1*~", AtgSettings.Instance.AlohaIniSettings.GetStringValue("Address1"));
            }
            if (outPut.IndexOf("%KEYWORD_ADDRESS2%") != -1)
            {
                outPut = outPut.Replace("%KEYWORD_ADDRESS2%", AtgSettings.Instance.AlohaIniSettings.GetStringValue("Address2"));
            }
            if (outPut.IndexOf("~*FenviviaXML_KEYWORD ADDRESS2*~") != -1)
            {
                outPut = outPut.Replace("~*FenviviaXML_KEYWORD ADDRESS2*~", AtgSettings.Instance.AlohaIniSettings.GetStringValue("Address2"));
            }
            // Both business-date placeholders take the DOB setting as stored; no date formatting
            // is applied here.
            if (outPut.IndexOf("%KEYWORD_BIZDATE%") != -1)
            {
                outPut = outPut.Replace("%KEYWORD_BIZDATE%", AtgSettings.Instance.AlohaIniSettings.GetStringValue("DOB"));
            }
            if (outPut.IndexOf("~*FenviviaXML_KEYWORD DOBFormatted*~") != -1)
            {
                outPut = outPut.Replace("~*FenviviaXML_KEYWORD DOBFormatted*~", AtgSettings.Instance.AlohaIniSettings.GetStringValue("DOB"));
            }
            if (outPut.IndexOf("~*FenviviaXML_KEYWORD LocalSystemTime*~") != -1)
            {
                // The two time placeholders differ: this one gives only HH:mm:ss, while
                // %KEYWORD_LOCALTIME% below gives MM/dd/yyyy HH:mm:ss.
                string sLocaltime = DateTime.Now.ToString("HH:mm:ss");
                outPut = outPut.Replace("~*FenviviaXML_KEYWORD LocalSystemTime*~", sLocaltime);
            }
            // City, postal code and state placeholders are replaced by a single space, not by a
            // setting.
            if (outPut.IndexOf("%KEYWORD_CITY%") != -1)
            {
                outPut = outPut.Replace("%KEYWORD_CITY%", " ");
            }
            if (outPut.IndexOf("%KEYWORD_POSTAL%") != -1)
            {
                outPut = outPut.Replace("%KEYWORD_POSTAL%", " ");
            }
            if (outPut.IndexOf("%KEYWORD_STATE%") != -1)
            {
                outPut = outPut.Replace("%KEYWORD_STATE%", " ");
            }
            if (outPut.IndexOf("%KEYWORD_PHONE%") != -1)
            {
                outPut = outPut.Replace("%KEYWORD_PHONE%", AtgSettings.Instance.AlohaIniSettings.GetStringValue("Phone"));
            }
            if (outPut.IndexOf("~*FenviviaXML_KEYWORD PHONE*~") != -1)
            {
                outPut = outPut.Replace("~*FenviviaXML_KEYWORD PHONE*~", AtgSettings.Instance.AlohaIniSettings.GetStringValue("Phone"));
            }
            if (outPut.IndexOf("%KEYWORD_LOCALTIME%") != -1)
            {
                outPut = outPut.Replace("%KEYWORD_LOCALTIME%", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss"));
            }
            if (outPut.IndexOf("%KEYWORD_UNITNAME%") != -1)
            {
                outPut = outPut.Replace("%KEYWORD_UNITNAME%", AtgSettings.Instance.AlohaIniSettings.GetStringValue("UnitName"));
            }
            if (outPut.IndexOf("~*FenviviaXML_KEYWORD UNITNAME*~") != -1)
            {
                outPut = outPut.Replace("~*FenviviaXML_KEYWORD UNITNAME*~", AtgSettings.Instance.AlohaIniSettings.GetStringValue("UnitName"));
            }
            if (outPut.IndexOf("%KEYWORD_UNITNUMBER%") != -1)
            {
                outPut = outPut.Replace("%KEYWORD_UNITNUMBER%", AtgSettings.Instance.AlohaIniSettings.GetStringValue("UnitNumber"));
            }
            return outPut;
        }

        /// <summary>
        /// Wraps the text after each searchString, up to the next %, in tagName elements and keeps
        /// everything else, including the % that ends a section. Example with %PRINT_CENTER% and
        /// PRINTCENTERED: "A%PRINT_CENTER%Hi%PRINT_LEFT%B" becomes
        /// "A&lt;PRINTCENTERED&gt;Hi&lt;/PRINTCENTERED&gt;%PRINT_LEFT%B", leaving the left marker
        /// for the next call.
        /// </summary>
        private static string GetCenteredText(string inputString, string searchString, string tagName)
        {
           int  intOccurrence;

           string returnString,
               newStr;

            returnString = inputString;
            newStr = "";

            intOccurrence = returnString.IndexOf(searchString);
            // Without a marker the input is returned unchanged.
            if (intOccurrence < 0)
                return returnString;

            newStr += returnString.Substring(0, intOccurrence);//get Everything up to print Cenetered
            while (intOccurrence != -1)
            {
                // The search for the closing % starts one character past the end of the marker. It
                // is clamped to the string length so IndexOf never gets an index beyond the end.
                int nextPercentSign = returnString.IndexOf('%', Math.Min(intOccurrence + searchString.Length + 1, returnString.Length));
                string tmpStr = "";

                // No later % means the rest of the text forms the section. Since markers contain
                // %, no further marker can follow, so the next search ends the loop.
                if (nextPercentSign == -1)
                {
                    tmpStr = "<" + tagName + ">" + returnString.Substring(intOccurrence + searchString.Length, returnString.Length - intOccurrence - searchString.Length) + "</" + tagName + ">";
                    newStr += tmpStr;

                    intOccurrence = returnString.IndexOf(searchString, intOccurrence + 1);
                }
                else
                {
                    //get 1 or more lines
                    tmpStr = "<" + tagName + ">" + returnString.Substring(intOccurrence + searchString.Length, nextPercentSign - intOccurrence - searchString.Length) + "</" + tagName + ">";
                    newStr += tmpStr;

                    //see if there are more occurrances of print centered
                    intOccurrence = returnString.IndexOf(searchString, intOccurrence + 1);
                    if (intOccurrence == -1)//no more occurrances
                        tmpStr = returnString.Substring(nextPercentSign, returnString.Length - nextPercentSign);//append rest of string
                    else //more occurrances
                        tmpStr = returnString.Substring(nextPercentSign, intOccurrence - nextPercentSign);//append string between the two
                    // The text between the closing % and the next marker, or to the end, is copied
                    // unchanged, so other markers in it survive for later passes.
                    newStr += tmpStr;
                }

            }
            return newStr;
        }

        /// <summary>
        /// Gets returnstring and adds <LINEFEED></LINEFEED> for newline; <LINEFEED>6</LINEFEED><CUT>PARTIAL</CUT> for cut
        /// </summary>
        /// <param name="inputString"></param>
        /// <returns></returns>
        private static string GetNewlineText(string inputString)
        {
            string outputString = inputString;

            if (outputString.IndexOf("%PRINT_NEWLINE%") != -1)
                outputString = outputString.Replace("%PRINT_NEWLINE%", "<LINEFEED></LINEFEED>");
            if (outputString.IndexOf("%PRINT_CUT%") != -1)
                outputString = outputString.Replace("%PRINT_CUT%", "<LINEFEED>6</LINEFEED><CUT>PARTIAL</CUT>");

            return outputString;
        }
        /// <summary>
        /// Reads a single Action from a Process response. Only when Response, Process and Actions
        /// nodes are all found is the caller's array replaced by a new one-element array holding
        /// the VoucherText value; otherwise the array passed in is left as it was.
        /// </summary>
        void GetMessageActions(ref Action[] actions, string responseText)
        {
            bool isResponseMessageType = XmlFragmentReader.IsNodeAvailable("Response", responseText);
            bool isProcessType = XmlFragmentReader.IsNodeAvailable("Process", responseText);
            bool isActionsPresent = XmlFragmentReader.IsNodeAvailable("Actions", responseText);
           
            if (isResponseMessageType && isProcessType && isActionsPresent)
            {
                Action action = new Action();
                string voucherTxt = XmlFragmentReader.GetValueFromNode("VoucherText", responseText);
                action.VoucherText = voucherTxt;
                actions = new Action[1];
                actions[0] = action;
            }
        }
    }
}
