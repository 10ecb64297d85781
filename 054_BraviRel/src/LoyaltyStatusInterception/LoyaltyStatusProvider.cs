using System;
using RalreTia;
using TelteBex;
using AlohaFOHLib;
using DaltaDex;
using BraviRel;

namespace LoyaltyStatusInterception
{
    /// <summary>
    /// Answers the POS's loyalty questions for a check and for the server. Both methods return a
    /// LoyaltyStateResult instead of throwing, so the caller always gets a state.
    /// </summary>
    class LoyaltyStatusProvider : IInterceptLoyaltyStatus
    {
        private AlohaActivityHandler alohaActivityHandler;
        private ILogWriter logWriter;

        ///  <summary>
        /// Constructor of the LoyaltyStatusProvider to New Intercept implementation interface
        /// </summary>
        /// <param name="alohaActivityHandler" type="AlohaActivityHandler">
        /// <para>
        /// alohaActivityHandler
        /// </para>
        /// </param>
        /// <param name="logWriter" type="ILogWriter">
        /// <para>
        /// logWriter
        /// </para>
        /// </param>
   
        public LoyaltyStatusProvider(AlohaActivityHandler alohaActivityHandler, ILogWriter logWriter)
        {
            // Both dependencies are required; the other methods dereference them without checking.
            if (alohaActivityHandler == null)
                throw new ArgumentNullException("alohaActivityHandler");
            
            if (logWriter == null)
                throw new ArgumentNullException("logWriter");

            this.alohaActivityHandler = alohaActivityHandler;
            this.logWriter = logWriter;
        }

        /// <summary>
        /// Looks up the check in the in-memory transaction map first. If it is not there, falls
        /// back to the TLog using the card number stored on the check. Returns null when the check
        /// has no card number, and also on any exception, which is logged here and not rethrown.
        /// </summary>
        private eFreqTransactionData GetTransactionData(int trancd, int eodcounter, int checkId)
        {
            eFreqTransactionData eFreqTransactionData = null;

            try
            {
                // The check id is cast to uint in an unchecked context, so a negative id wraps: -1
                // becomes 4294967295.
                eFreqTransactionData = alohaActivityHandler.GetCashierActivity().GetEFreqTransactionMapHandler().GetTransaction((uint)checkId);

                if (eFreqTransactionData == null)
                {
                    logWriter.Write("LoyaltyStatusProvider.GetTransactionData was null, reading from TLog");

                    string accountNumber = this.alohaActivityHandler.GetCashierActivity().AlohaFOHObj.GetLoyaltyCardNumberFromCheck(trancd, eodcounter, checkId);

                    // A check with no loyalty card number has no loyalty transaction, so the TLog
                    // is not read.
                    if (string.IsNullOrEmpty(accountNumber))
                    {
                        logWriter.Write("LoyaltyStatusProvider.GetTransactionData accountNumber = empty ", new Object[] { false });
                        return null;
                    }
                    else
                    {
                        eFreqTransactionData = this.alohaActivityHandler.GetTransactionFromTLog(checkId, accountNumber);
                    }
                }
            }
            catch (Exception ex)
            {
                logWriter.WriteException("LoyaltyStatusProvider.GetTransactionData, CheckId = " + checkId, ex, "GetTransactionData", 50);
            }
              
            return eFreqTransactionData;
        }

        /// <summary>
        /// Implements the implementation interface of LoyaltyStatus
        /// </summary>
        /// <param name="trancd_i" type="int">
        /// <para>
        /// A type integer
        /// </para>
        /// </param>
        /// <param name="eodcounter_i" type="int">
        /// <para>
        /// A type integer
        /// </para>
        /// </param>
        /// <param name="revenueCenterNumber_i" type="int">
        /// <para>
        /// A type integer
        /// </para>
        /// </param>
        /// <param name="queueID_i" type="int">
        /// <para>
        /// A type integer
        /// </para>
        /// </param>
        /// <param name="localStateId_i" type="int">
        /// <para>
        /// A type integer
        /// </para>
        /// </param>
        /// <param name="checkId_i" type="int">
        /// <para>
        /// A type integer
        /// </para>
        /// </param>
        /// <returns cref="LoyaltyStateResult">
        /// <para>
        /// Returns a type of LoyaltyStateResult
        /// </para>
        /// </returns>
        public LoyaltyStateResult InterceptCheckLoyaltyStatus(int trancd_i, int eodcounter_i, int revenueCenterNumber_i, int queueID_i, int localStateId_i, int checkId_i)
        {
            // The default is Cleared. A check stays Cleared on any exception, when the tracker
            // reports nothing pending, or when no transaction data is found.
            LoyaltyStateResult result = new LoyaltyStateResult();
            result.loyaltyState = (int)LoyaltyStates.Cleared;

            logWriter.Write("InterceptCheckLoyaltyStatus, CheckId = {0} QueuId = {1}", new Object[] { checkId_i, queueID_i });
            
            try
            {
                // Pending needs both conditions: the tracker marks the check as pending, and
                // loyalty transaction data can be resolved for it.
                bool underTransaction = Locking.LoyaltyCheckTracker.IsLoyaltyCheckPending(checkId_i);
                if (underTransaction)
                {
                    eFreqTransactionData tranData = GetTransactionData(trancd_i, eodcounter_i, checkId_i);
                        
                    if (tranData != null)
                    {
                        result.loyaltyState = (int)LoyaltyStates.Pending;
                        result.stateMessage = "Loyalty operation is pending";
                    }
                }
            }
            catch (Exception ex)
            {
                logWriter.WriteException("InterceptCheckLoyaltyStatus, CheckId = " + checkId_i, ex, "InterceptCheckLoyaltyStatus", 73);
            }
              
            return result;
        }

        /// <summary>
        /// Implements the implementation interface of LoyaltyServerStatus
        /// </summary>
        /// <param name="checkId_i" type="int">
        /// <para>
        /// A type integer
        /// </para>
        /// </param>
        /// <returns cref="LoyaltyStateResult">
        /// <para>
        /// Returns a type of LoyaltyStateResult
        /// </para>
        /// </returns>
        public LoyaltyStateResult InterceptLoyaltyServerStatus(int checkId_i)
        {
            LoyaltyStateResult result = new LoyaltyStateResult();

            // An offline server is reported as Pending rather than as a separate error state. The
            // message text is what distinguishes the two cases.
            if (AlohaActivityHandler.IsBOHLoyaltyServerOnline())
            {
                result.loyaltyState = (int)LoyaltyStates.Cleared;
                result.stateMessage = "Loyalty is online";
            }
            else
            {
                result.loyaltyState = (int)LoyaltyStates.Pending;
                result.stateMessage = "Loyalty is offline";
            }

            return result;
        }
    }
}
