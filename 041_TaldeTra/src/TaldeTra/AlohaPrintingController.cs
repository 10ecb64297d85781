using System;
using System.Text;
using System.Windows.Forms;
using System.Linq;

using TelteBex;
using AtgConnect;
using RalreTia;
using System.IO;

namespace TaldeTra
{
    /// <summary>
    /// Holds back check receipts of loyalty checks in one XML file per check under LOCALDIR until
    /// the transaction is posted.
    /// </summary>
    public class AlohaPrintingController
    {
        private readonly Pos.AlohaPosClient m_AlohaPosClient;
        private string m_PrintingStorePath;

        public AlohaPrintingController(Pos.AlohaPosClient alohaPosClient)
        {
            Debout.Log.Write("AlohaPrintingController: Initializing");
            m_AlohaPosClient = alohaPosClient;
            InitilizeSettings();
        }

        private void InitilizeSettings()
        {
            Debout.Log.Write("AlohaPrintingController: InitilizeSettings");

            // C:\LOCALDIR
            var localDirectory = Environment.GetEnvironmentVariable("LOCALDIR");
            var setting = AtgSettings.Instance.GetClientServiceProviderSetting("TeamCard").GetSettingByKey("Printing");
            var relativePath = setting != null ? setting.GetStringValue("StoreDirectory", "TeamCardPrinting") : "TeamCardPrinting";

            m_PrintingStorePath = Path.Combine(localDirectory, relativePath);
            // CreateDirectory does nothing if the folder already exists, so it is safe to run at
            // every startup.
            Directory.CreateDirectory(m_PrintingStorePath);
        }

        public string ProcessPrintXml(FOHDocumentTypes docType, string xmlIn)
        {
            Debout.Log.Write("AlohaPrintingController: ProcessPrintXml");

            // We can only handle checks
            if (docType != FOHDocumentTypes.FOHDocTypeCheck)
                return xmlIn;

            // By this point the transaction has already occured so
            // we have to hold back the check printing IF:
            // - This was a team card transaction
            // - This is a printer line, payment or promotion
            // - Normal check printing will run when the check printing is activated again.

            // HO/PS can only detect whether or not the transaction is a team card one
            // once the transaction has been completed - store this print job in a cache
            // so that after post transaction we can determine whether to release the
            // transaction or not.


            var printData = new XmlPrinterData(xmlIn);
            var checkIdElement = printData.PrintObject.FindElement(typeof(CHECKID)) as CHECKID;

            if (checkIdElement == null)
            {
                Debout.Log.Write(LogSeverityLevel.WARNING, "AlohaPrintingController: ProcessPrintXml - could not find checkId element in xml printer data");
                return xmlIn;
            }

            var checkId = (int)checkIdElement.Value;

            // Do not perveir printing if it is already a team card transaction
            bool isTCTran;
            // Only the attribute's presence is checked, not its value. Any TCTran attribute, even
            // false, lets the check print at once.
            if (m_AlohaPosClient.TryGetCheckAttribute(checkId, "TCTran", out isTCTran))
                return xmlIn;

            // We need to cache the printer data if it does not have a loyalty card number as yet
            string loyaltyCardNumber;
            if (!m_AlohaPosClient.TryGetCheckAttribute(checkId, "TCNumber", out loyaltyCardNumber))
                return xmlIn;

            // We need to cache the printer data only if a loyalty card item has been added to the check
            var teamCardOpenItemId = AtgSettings.Instance.GetClientServiceProviderSetting("TeamCard").GetIntValue("OpenItemId");
            var entries = m_AlohaPosClient.GetCheckEntries(checkId);
            var isTeamCardCheckOpen = entries.Any(e => e.Itemdata != null && e.Itemdata.Id == teamCardOpenItemId);

            if (!isTeamCardCheckOpen)
                return xmlIn;

            // We need to cache the printer data only if we are paying for this check fully in this transaction
            var checkCompleteTotal = GetCheckCompleteTotal(checkId);

            // A negative total, or a failed lookup that returns 0, does not hold back the print.
            // Only a total above zero passes this test.
            if (checkCompleteTotal <= 0)
                return xmlIn;

            // We need to cache the printer data only if we are paying for this check fully in this transaction - so wait for a zero balance
            var checkBalance = GetCheckBalance(checkId);

            // The print is held back only when the balance is zero or less, meaning the check is
            // fully paid. A failed balance lookup returns 0 and so also holds it back.
            if (checkBalance > 0)
                return xmlIn;

            //  > Here we don't want to print anything, so that post transaction takes place and run the print anyway.
            StorePrintXml(checkId, xmlIn);
            // An empty string tells the POS to print nothing now. The stored XML is printed later
            // through LoadPrintXml and Print.
            return string.Empty;
        }

        private double GetCheckCompleteTotal(int checkId)
        {
            try
            {
                return m_AlohaPosClient.GetCheckCompleteTotal(checkId);
            }
            catch (Exception ex)
            {
                Debout.Log.WriteException("AlohaPrintingController: GetCheckCompleteTotal", ex);
                return 0;
            }
        }

        private double GetCheckBalance(int checkId)
        {
            try
            {
                return m_AlohaPosClient.GetCheckBalance(checkId);
            }
            catch (Exception ex)
            {
                Debout.Log.WriteException("AlohaPrintingController: GetCheckBalance", ex);
                return 0;
            }
        }

        /// <summary>
        /// One file per check ID. Storing a second job for the same check overwrites the first, for
        /// example 42.xml.
        /// </summary>
        private string GetPrintXmlPath(int checkId)
        {
            var fileName = string.Format("{0}.xml", checkId);
            return Path.Combine(m_PrintingStorePath, fileName);
        }

        public void StorePrintXml(int checkId, string xml)
        {
            Debout.Log.WriteFunctionStart("AlohaPrintingController: StorePrintXml", checkId);

            var filePath = GetPrintXmlPath(checkId);
            File.WriteAllText(filePath, xml, Encoding.UTF8);
        }

        public string LoadPrintXml(int checkId)
        {
            Debout.Log.WriteFunctionStart("AlohaPrintingController: LoadPrintXml", checkId);
            var filePath = GetPrintXmlPath(checkId);
            // Throws FileNotFoundException if nothing was stored for this check.
            return File.ReadAllText(filePath, Encoding.UTF8);
        }

        public void DeletePrintXml(int checkId)
        {
            Debout.Log.WriteFunctionStart("AlohaPrintingController: DeletePrintXml", checkId);
            var filePath = GetPrintXmlPath(checkId);
            // File.Delete does not throw when the file is already gone.
            File.Delete(filePath);
        }

        public void Print(string xml)
        {
            Debout.Log.Write("AlohaPrintingController: Print");
            m_AlohaPosClient.PrintXml(xml);
        }
    }
}
