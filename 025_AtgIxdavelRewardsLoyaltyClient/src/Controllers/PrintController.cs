/*
 * Adds a loyalty footer to printed order checks. ProcessPrintXml returns every other document type
 * untouched and reads the check id from the print XML. It adds the footer only when that check has
 * exactly one non-voided loyalty open item and an HRLNumber attribute. AddPrintXmlFooter then
 * inserts the configured footer with a masked card number. If any piece is missing or an exception
 * occurs, the input XML is returned unchanged, so a result is always returned.
 */
using TelteBex;
using System;
using System.Linq;
using AtgConnect;
using AtgConnect.Helpers;

namespace AtgIxdavelRewardsLoyaltyClient.Controllers
{
    public class PrintController
    {
        #region Fields

        private readonly ILogWriter m_LogWriter;
        private readonly PosController m_PosController;

        #endregion

        #region Constructors

        public PrintController(PosController posController)
        {
            m_LogWriter = DeboutWriter.ProvideLogWriter("PrintController", "WELVITRA.AtgIxdavelRewardsLoyaltyClient");
            m_LogWriter.WriteFunctionStart("Initilize");

            m_PosController = posController;

            m_LogWriter.WriteFunctionEnd("Initilize");
        }

        #endregion

        #region Methods

        public string ProcessPrintXml(FOHDocumentTypes docType, string xmlIn)
        {
            m_LogWriter.Write(nameof(ProcessPrintXml));

            try
            {
                if (docType != FOHDocumentTypes.eOrderCheck) { return xmlIn; }

                var xmlPrinterData = new XmlPrinterData(xmlIn);
                var checkId = xmlPrinterData.PrintObject.FindElement(typeof(CHECKID)) as CHECKID;

                if (checkId == null)
                {
                    m_LogWriter.Write(LogSeverityLevel.Info, $"{nameof(ProcessPrintXml)} - could not find checkId element in xml printer data");
                    return xmlIn;
                }

                var checkID = (int)checkId.Value;

                int openItemId = AtgSettings.Instance.GetClientServiceProviderSetting("IxdavelRewards").GetIntValue("OpenItemId");
                // SingleOrDefault throws if the check holds two live loyalty items. The catch
                // below then returns the input XML without a footer.
                var openItem = m_PosController.GetCheckEntries(checkID).SingleOrDefault(e => e.Itemdata != null && e.Itemdata.Id == openItemId && !m_PosController.IsCheckEntryVoided(e));

                if (openItem == null) { return xmlIn; }
                // The open item alone is not enough: the footer needs the number stored in the
                // attribute, and unassignment removes that attribute.
                if (!m_PosController.TryGetCheckAttribute(checkID, "HRLNumber", out string cardNumber)) { return xmlIn; }

                return AddPrintXmlFooter(xmlIn, cardNumber);
            }
            catch (Exception ex)
            {
                m_LogWriter.WriteException(nameof(ProcessPrintXml), ex);
                return xmlIn;
            }
        }

        private string AddPrintXmlFooter(string xmlIn, string cardNumber)
        {
            m_LogWriter.Write(nameof(AddPrintXmlFooter));

            try
            {
                var setting = AtgSettings.Instance.GetClientServiceProviderSetting("IxdavelRewards").GetSettingByKey("Printing");
                // The default text is used when the Printing group or its FooterText key is
                // missing.
                string footerText = setting != null ? setting.GetStringValue("FooterText", "$NewLine$IXLEDEX Loyalty Card Nr. $CardNumber$") : "$NewLine$IXLEDEX Loyalty Card Nr. $CardNumber$";

                // Each "$NewLine$"-separated part becomes its own centered line. Example: the
                // default text gives an empty centered line and then "IXLEDEX Loyalty Card Nr. "
                // with the masked number.
                var footerElementsText = string.Join(string.Empty,
                    footerText
                            .Split(new[] {"$NewLine$"}, StringSplitOptions.None)
                            .Select(line => $"<PRINTCENTERED>{line}</PRINTCENTERED>").ToArray())
                        .Replace("$CardNumber$", Utils.MaskCreditCardNumber(cardNumber));

                // The footer is added after every "--- Check Closed ---" centered line. If the XML
                // has no such line, Replace changes nothing and no footer is printed.
                return xmlIn.Replace("<PRINTCENTERED>--- Check Closed ---</PRINTCENTERED>", "<PRINTCENTERED>--- Check Closed ---</PRINTCENTERED>" + footerElementsText);
            }
            catch (Exception ex)
            {
                m_LogWriter.WriteException(nameof(AddPrintXmlFooter), ex);
                return xmlIn;
            }
        }

        #endregion
    }
}
