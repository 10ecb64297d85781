/*
 * Wraps the Aloha COM calls that the SmartFuel cashier logic needs. These cover named check
 * attributes, adding an open item, totals, check info, check entries, and whether a terminal is
 * the server terminal. The constructor fetches one IFenviviaFuncs17 object and one depot from the
 * factory, and later calls go through those. The exception is GetEntriesFromCheck, which asks the
 * factory for a RAD API object on each call. Most methods catch and log COM failures and return
 * false, an empty string, an empty array or an unchanged value instead of throwing.
 */
using System;

using TelteBex;
using RalreTia;
using AlohaFOHLib;
using System.Threading;

namespace TelvaFen
{
    class SmartFuelAlohaFOHObject : AlohaFOHObject
    {
        private const int TerminalsDepotObjectId = 780;
        /// <summary>
        /// COM error code that BeginItem raises when the database object is locked. DoBeginItem
        /// retries only on this code.
        /// </summary>
        private const int DbObjLockFailure = -1073315706;

        private ILogWriter m_debout;
        private AlohaFOHFactoryBase m_factory;
        private IFenviviaFuncs17 m_fenviviaFuncs;
        private FenviviaDepot m_fenviviaDepot;

        public SmartFuelAlohaFOHObject(AlohaFOHFactoryBase factory, ILogWriter deboutObject) : base(factory, deboutObject)
        {
            m_factory = factory;
            m_debout = deboutObject;
            // Fetched once here and reused by every check attribute, item, total and check info
            // call below.
            m_fenviviaFuncs = factory.GetFenviviaFuncs<IFenviviaFuncs17>();
            m_fenviviaDepot = factory.GetFenviviaDepot();
        }

        /// <summary>
        /// Checking whether the terminal is a Server Term or not
        /// </summary>
        /// <param name="termId"></param>
        /// <returns></returns>
        public bool IsInterfaceServer(int termId)
        {
            bool IsServerTerminal = false;
            try
            {
                // Looks up the terminal id in the TerminalsDepotObjectId collection. Only the
                // first result's SERVERTERM flag is read, and a positive value means server
                // terminal.
                FenviviaEnum terms = m_fenviviaDepot.FindObjectFromId(TerminalsDepotObjectId, termId);
                if (terms != null)
                {
                    FenviviaObject term = terms.First();
                    if (term != null)
                    {
                        IsServerTerminal = term.GetBoolVal("SERVERTERM") > 0;
                    }
                }
            }
            catch (Exception ex)
            {
                string exceptionMessage = string.Empty;
                COMErrorCodeClass.ParseHResult(ex, ref exceptionMessage);
                Debout.Log.WriteException("IsInterfaceServer", ex, "IsInterfaceServer", 54);
                Debout.Log.Write(LogSeverityLevel.Error, "IsInterfaceServer Error -> " + exceptionMessage);
            }
            // Stays false if the lookup finds nothing or throws.
            return IsServerTerminal;
        }

        public bool SetDataOnCheckEx(int checkId, string key, string value)
        {
            bool retValue = true;
            try
            {
                // Uses the same object kind as GetDataFromCheckEx, so a key written here is read
                // back there for the same check.
                m_fenviviaFuncs.SetObjectAttribute(540, checkId, key, value);
            }
            catch (Exception e)
            {
                string exceptionMessage = null;
                COMErrorCodeClass.ParseHResult(e, ref exceptionMessage);

                Debout.Log.Write(LogSeverityLevel.Error, "SetDataOnCheckEx(SetObjectAttribute) Error -> " + exceptionMessage);
                // Any failure, including a COM error, is logged and reported as false rather than
                // thrown.
                retValue = false;
            }
            return retValue;
        }

        public string GetDataFromCheckEx(int checkId, string key)
        {
            try
            {
                string retStr = m_fenviviaFuncs.GetObjectAttribute(540, checkId, key);
                Debout.Log.Write(LogSeverityLevel.Debug, string.Format("GetDataFromCheckEx(GetObjectAttribute) checkID ->{0} returning: {1}", checkId, retStr));
                return retStr;
            }
            catch (Exception e)
            {
                string exceptionMessage = null;
                COMErrorCodeClass.ParseHResult(e, ref exceptionMessage);
                Debout.Log.Write(LogSeverityLevel.Error, "GetDataFromCheckEx Error -> " + exceptionMessage);
            }
            // On failure the caller gets an empty string, the same value an empty attribute would
            // give.
            return "";
        }
        
        /// <summary>
        /// Performs Aloha BeginItem action. In FAST it may go into retain with error message for locked item.
        /// Since BeginItem is programatic we need to retry in code
        /// </summary>
        /// <param name="terminalId"></param>
        /// <param name="checkId"></param>
        /// <param name="itemId"></param>
        /// <param name="itemText"></param>
        /// <param name="price"></param>
        /// <returns></returns>
        private int DoBeginItem(int terminalId, int checkId, int itemId, string itemText, double price)
        {
            int retryCount = 0;
            int retValue = -1;
            bool beginItemError = true;
            // Trace: retryCount becomes 1, 2 and 3 for up to three attempts. The fourth test makes
            // it 4 and ends the loop. Each lock failure sleeps 100 ms, so three locked attempts
            // wait about 300 ms and return -1.
            while (beginItemError && (++retryCount <= 3))
            {
                try
                {
                    retValue = m_fenviviaFuncs.BeginItem(terminalId, checkId, itemId, itemText, price);
                }
                catch (System.Runtime.InteropServices.COMException cex)
                {
                    //try again for following condition.
                    if (cex.ErrorCode == DbObjLockFailure)
                    {
                        Thread.Sleep(100);
                        continue;//try again
                    }
                    // Any other COM error is rethrown to AddLoyaltyItemToCheck, which catches and
                    // logs it.
                    throw;
                }

                // Reached only when BeginItem returned, so the loop ends on the first success with
                // its entry id.
                break;
            }
            return retValue;
        }
        
        /// <summary>
        /// Adds an open item to an Aloha check
        /// </summary>
        /// <param name="checkIdValue">Aloha check Object Id</param>
        public bool AddLoyaltyItemToCheck(int checkIdValue, int openItemId, string openItemText, double amount, out int openItemEntryId)
        {
            openItemEntryId = 0;
            try
            {
                //Added Aloha Open Item
                if (openItemId == 0)
                {
                    // An open item id of 0 is treated as not configured, and nothing is added.
                    Debout.Log.Write(LogSeverityLevel.Error, "Error in Setting the openItem message on check, since OpenItemId is not found in configuration");
                    return false;
                }

                int terminalId = AtgSettings.Instance.TermNum;

                // The item is begun on this terminal number. EndItem below uses the same number to
                // close it.
                openItemEntryId = DoBeginItem(terminalId, checkIdValue, openItemId, openItemText, amount);
                // DoBeginItem returns -1 when the lock retries ran out; no item was begun.
                if (openItemEntryId == -1)
                {
                    Debout.Log.Write(LogSeverityLevel.Error, "Error in Setting the openItem message on check, BeginItem failed because the database object stayed locked");
                    return false;
                }
                m_fenviviaFuncs.EndItem(terminalId);

                // Redraws the check display after the item has been ended.
                m_fenviviaFuncs.RefreshCheckDisplay();
                return true;
            }
            catch (Exception ex)
            {
                string exceptionMessage = string.Empty;
                COMErrorCodeClass.ParseHResult(ex, ref exceptionMessage);

                Debout.Log.Write(LogSeverityLevel.Error, "Error in Setting the openItem message on check ->" + exceptionMessage + ", " + ex.Message);
            }
            return false;
        }

        public void GetTotalIncludingTax(int checkId, ref double totalInclTax)
        {
            try
            {
                double totalNoTax = 0.0;
                double tax = 0.0;
                m_fenviviaFuncs.GetCheckTotal(checkId, out totalNoTax, out tax);
                // Reached only if GetCheckTotal succeeds. On a COM error, totalInclTax keeps the
                // caller's value, and non-COM exceptions are not caught here.
                totalInclTax = totalNoTax + tax;
            }
            catch (System.Runtime.InteropServices.COMException cex)
            {
                string exceptionMessage = null;
                COMErrorCodeClass.ParseHResult(cex, ref exceptionMessage);
                Debout.Log.Write(LogSeverityLevel.Error, "GetTotal Error -> " + exceptionMessage);
            }
        }

        public void AddCheckInfo(int terminalId, int checkId, string key, string value)
        {
            try
            {
                m_fenviviaFuncs.AddCheckInfo(terminalId, checkId, key, value);
            }
            catch (Exception ex)
            {
                string exceptionMessage = string.Empty;
                COMErrorCodeClass.ParseHResult(ex, ref exceptionMessage);

                // Failures are logged through the writer given to the constructor, and nothing is
                // returned to the caller.
                m_debout.Write(LogSeverityLevel.Error, "Error in Setting check info on check ->" + exceptionMessage + ", " + ex.Message);
            }
        }

        public ICheckEntry[] GetEntriesFromCheck(int checkId)
        {
            // Starts as an empty array, which is returned when no RAD API object is available or
            // the COM call fails. Only COMException is caught.
            ICheckEntry[] entries = new ICheckEntry[0];
            
            try
            {
                // Requested from the factory on each call rather than kept in a field. With
                // AlohaFOHFactory this can be null, hence the check below.
                IARadApi7 radApi = m_factory.GetARadAPI<IARadApi7>();
                if (radApi != null)
                {
                    entries = radApi.GetCheckEntries(checkId);
                }
            }
            catch (System.Runtime.InteropServices.COMException cex)
            {
                string exceptionMessage = null;
                COMErrorCodeClass.ParseHResult(cex, ref exceptionMessage);
                Debout.Log.Write(LogSeverityLevel.Error, "GetCheckEntries Error -> " + exceptionMessage);
            }
            return entries;
        }
    }
}
