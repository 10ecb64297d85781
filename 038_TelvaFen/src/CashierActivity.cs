/*
 * Runs SmartFuel loyalty work for a check at the cashier. It reads and writes check data through
 * SmartFuelAlohaFOHObject and sends authorization requests to a back-of-house server over a
 * remoting TCP connection. The connection and its SmartFuelFohRequestProcessor are created lazily
 * in GetLoyaltyProcessor and then reused. AssignOpenItemToCheck puts a zero-priced open item
 * holding the card number on the check and stores the transaction id. Authorize sends the request,
 * then marks the check processed, which IsReprint reads. GetSfTransactionIdFromCheck returns the
 * stored id only while a matching, unvoided open item is on the check.
 */
using TelteBex;
using RalreTia;
using VelroTec;

using System;

namespace TelvaFen
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    class CashierActivity
    {
        /// <summary>
        /// Read once when the class loads and shared by all instances. The open item id comes from
        /// here on every lookup.
        /// </summary>
        private static readonly AtgSetting m_settings = AtgSettings.Instance.GetClientServiceProviderSetting("SmartFuel");
        
        private static readonly Int32 RemotePort = 8899;
        private static readonly string RequestProcessorObjectName = "ObdaTra.SmartFuelBohProxy.rem";
        private static readonly string RequestProcessorTcpChannelName = "remoting-tcp";

        /// <summary>
        /// Check entries with this modifier code are treated as voided and skipped when searching
        /// for the open item.
        /// </summary>
        private const uint VoidModifierCode = 8;
        private const string SmartFuelSaleOpenItemPrefix = "SF:";

        //Insight tender settings
        private static readonly string InsightSfTransactionIdKey = "SMARTFUEL";
        /// <summary>
        /// Set together with m_loyaltyRequestProcessor only by a successful connection in
        /// GetLoyaltyProcessor.
        /// </summary>
        private TwoWaysClientTerminal m_terminal;
        private SmartFuelFohRequestProcessor m_loyaltyRequestProcessor;
        
        private SmartFuelAlohaFOHObject m_alohaFohObject;
        private AlohaFOHFactory m_alohaFactory;

        public CashierActivity(SmartFuelAlohaFOHObject alohaFohObject, AlohaFOHFactory alohaFactory)
        {
            m_alohaFohObject = alohaFohObject;
            m_alohaFactory = alohaFactory;

            // Connects right away. A failure is logged inside GetLoyaltyProcessor, so the object
            // is still built and later calls try the connection again.
            GetLoyaltyProcessor();
        }

        public SmartFuelRequestProcessorBase GetLoyaltyProcessor()
        {
            try
            {
                // The field is assigned only after the connection and processor are built without
                // error. After a failure it stays null, so the next call starts over.
                if (m_loyaltyRequestProcessor == null)
                {
                    string serverAddress = GetServerToConnect();
                    m_terminal = new TwoWaysClientTerminal();
                    var boh = m_terminal.Connect<ISmartFuelServerProxy>(serverAddress, RemotePort, RequestProcessorObjectName, RequestProcessorTcpChannelName);
                    m_loyaltyRequestProcessor = new SmartFuelFohRequestProcessor(boh, m_alohaFactory.GetFenviviaPrinter(), Debout.Log);
                }

                return m_loyaltyRequestProcessor;
            }
            catch (Exception ex)
            {
                Debout.Log.WriteException("GetLoyaltyProcessor", ex, "GetLoyaltyProcessor", 61);
            }
            // Returned only after an exception. Authorize calls through the result directly, so a
            // null here ends up in its catch block.
            return null;
        }

        private string GetServerToConnect()
        {
            string serverAddress = string.Empty;
            // When a back-of-house server name is configured, the configured address is used.
            // Otherwise the "server" environment variable is used, which is null when it is not
            // set.
            if (!string.IsNullOrEmpty(AtgSettings.Instance.BohServerName))
            {
                serverAddress = AtgSettings.Instance.ServerAddress;
            }
            else
            {
                serverAddress = Environment.GetEnvironmentVariable("server");
            }

            return serverAddress;
        }

        /// <summary>
        /// Check for OpenItem
        /// </summary>
        /// <param name="checkId"></param>
        /// <returns></returns>
        private bool IsValidSmartFuelOpenItemOnCheck(int checkId)
        {
            bool hasSmartFuelOpenItem = false;
            // The open item id is re-read from settings on each check, so a settings change takes
            // effect without rebuilding this object.
            int openItemId = m_settings.GetIntValue(SmartFuelConstants.OpenItemIdKey);
            var checkEntries = m_alohaFohObject.GetEntriesFromCheck(checkId);
            foreach (var checkEntry in checkEntries)
            {
                if (checkEntry.ItemId == openItemId && checkEntry.ModifierCode != VoidModifierCode)
                {
                    // Case-insensitive match of the entry's long display name against the
                    // configured pattern. The first matching entry stops the scan.
                    var match = System.Text.RegularExpressions.Regex.Match(checkEntry.LongDisplayName, SmartFuelConstants.SmartFuelOpenItemTextPattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    if (match.Success)
                    {
                        hasSmartFuelOpenItem = true;
                        break;
                    }
                }
            }

            return hasSmartFuelOpenItem;
        }

        /// <summary>
        /// Checks whether the sale is a return or not
        /// </summary>
        /// <param name="checkId"></param>
        /// <returns></returns>
        public bool IsRefundSale(int checkId)
        {
            double total = 0;
            m_alohaFohObject.GetTotalIncludingTax(checkId, ref total);
            // A zero total counts as a refund. GetTotalIncludingTax leaves total at 0 when its COM
            // call fails, so a failed read also returns true.
            return total <= 0;
        }

        public bool IsReprint(int checkId)
        {
            string exitValueFromCheckEx = m_alohaFohObject.GetDataFromCheckEx(checkId, SmartFuelConstants.SmartfuelState);
            // Authorize writes the processed state after a successful authorization, so any later
            // call for that check reports a reprint.
            if (SmartFuelConstants.SmartfuelStateProcessed.Equals(exitValueFromCheckEx))
            {
                // If the check has already been processed then it is a reprint.
                return true;
            }
            return false;
        }

        public bool AssignOpenItemToCheck(int checkId, string transactionId, string cardNumber)
        {
            // Example: card "3083123412341234" gives open item text "SF:3083123412341234".
            string openItemText = SmartFuelSaleOpenItemPrefix + cardNumber; // Needs to appear in reports. Must contain SF prefix.
            var terminalId = AtgSettings.Instance.TermNum;
            int openItemId = m_settings.GetIntValue(SmartFuelConstants.OpenItemIdKey);
            int entryId;
            bool retValue = m_alohaFohObject.AddLoyaltyItemToCheck(checkId, openItemId, openItemText, 0, out entryId); //Price of open item must be zero.

            //set Smartfuel transaction Id
            retValue = retValue && m_alohaFohObject.SetDataOnCheckEx(checkId, SmartFuelConstants.SFTXNID, transactionId);
            // The && short-circuits, so the transaction id is written only when the open item was
            // added. False means either step failed.
            return retValue;
        }

        public void AddCheckInfo(int checkId, string key, string value)
        {
            var terminalId = AtgSettings.Instance.TermNum;
            m_alohaFohObject.AddCheckInfo(terminalId, checkId, key, value);
        }
        
        /// <summary>
        /// Invoke the Smartfuel BOH to authorize the accumulation account
        /// </summary>
        public void Authorize(int checkId, SmartFuelAccumulationRequest request)
        {
            if (request == null)
            {
                Debout.Log.Write("Smartfuel - Authorize called with null request");
                return;
            }

            double totalIncludingTax = 0.0;
            try
            {
                m_alohaFohObject.GetTotalIncludingTax(checkId, ref totalIncludingTax);
                // Total in dollars becomes whole cents via Math.Round, which rounds halves to
                // even. For example, 12.34 gives "1234", and 2.125 gives 212.5, which rounds to
                // "212".
                request.SaleAmount = Math.Round(totalIncludingTax * 100.0).ToString(); // Sale amount is TOTAL in cents but charged amount is for fuel only.

                // The checksum is taken after SaleAmount is assigned, so whatever ComputeChecksum
                // reads sees the final amount.
                request.Checksum = request.ComputeChecksum();
                 
                // If the processor is null or authorization throws, control jumps to the catch
                // block. The check is then neither marked processed nor given the transaction id.
                GetLoyaltyProcessor().Authorize(request);

                m_alohaFohObject.SetDataOnCheckEx(checkId, SmartFuelConstants.SmartfuelState, SmartFuelConstants.SmartfuelStateProcessed);
                // Stores the transaction id as check info under the SMARTFUEL key, separate from
                // the check attribute that AssignOpenItemToCheck wrote.
                AddCheckInfo(checkId, InsightSfTransactionIdKey, request.SfTransactionId);
            }
            catch (Exception e)
            {
                Debout.Log.Write("Authorize", e);
            }
        }
        
        /// <summary>
        /// Retrieves the transactionId for the Smartfuel loyalty on the check. If there is no 
        /// loyalty data on the check then returns an empty string.
        /// </summary>
        /// <param name="checkId"></param>
        /// <returns></returns>
        public string GetSfTransactionIdFromCheck(int checkId)
        {
            if (IsValidSmartFuelOpenItemOnCheck(checkId))
            {
                // GetDataFromCheckEx returns an empty string if the attribute read fails, which
                // matches the no-loyalty result below.
                return m_alohaFohObject.GetDataFromCheckEx(checkId, SmartFuelConstants.SFTXNID);
            }

            return string.Empty;
        }
    }
}
