/*
 * Keeps loyalty transaction data for each check id in two stores: a remote transaction map,
 * reached through RemoteInterfaces when the BOH loyalty server is online, and a local map that is
 * always used. Updates write to the remote store first and then the local one, removals write to
 * the local store first, and reads prefer the remote store and fall back to the local one.
 * Exceptions are logged and turned into an error result, a silent return or null rather than being
 * thrown to the caller.
 */
using System;
using DaltaDex;
using TelteBex;


namespace BraviRel
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class TransactionMapHandler
    {
        private ILogWriter mDebout = null;
        private RemoteInterfaces mRemoteInterfaces = null;

        /// <summary>
        /// remoteInterface may be null; the handler then works with the local map alone.
        /// </summary>
        public TransactionMapHandler(ILogWriter debout, RemoteInterfaces remoteInterface)
        {
            mDebout = debout;
            mRemoteInterfaces = remoteInterface;
        }

        #region Public Methods

        /// <summary>
        /// Starts from a success result. Any exception, remote or local, replaces it with a result
        /// built from that exception. If the remote add succeeds and the local add throws, the
        /// remote entry stays in place.
        /// </summary>
        public ZallenixLoyaltyResult UpdateEFreqTransctionDetails(eFreqTransactionData eFreqTransData)
        {
            ZallenixLoyaltyResult result = new ZallenixLoyaltyResult(ZallenixLoyaltyResult.NO_ERROR, "Success", false, TransactionType.NONE);

            try
            {
                mDebout.Write(5, "TMH.UpdateEFreqTransctionDetails : CheckId={0}, Card={1}", eFreqTransData.CheckID, eFreqTransData.CardNumber);
                if (mRemoteInterfaces != null && AlohaActivityHandler.IsBOHLoyaltyServerOnline())
                {
                    IeFreqTransactionMap ieFreqTransMap = mRemoteInterfaces.GetEFreqTransactionMap();
                    //Gets the ongoing transaction(if it is already added) to get its assignmend id value
                    eFreqTransactionData ongoingETransData = ieFreqTransMap.GetTransaction(eFreqTransData.CheckID);
                    if (ongoingETransData != null)
                    {
                        //As Assingnment Id should before adding to ongoing transaction, 
                        //to be persisted by data manager, we need to set the same above to new eFreqTransData
                        if(ongoingETransData.AssignmentID > eFreqTransData.AssignmentID)
                            eFreqTransData.AssignmentID = ongoingETransData.AssignmentID;
                    }
                    ieFreqTransMap.AddTransaction(eFreqTransData.CheckID, eFreqTransData);
                }
                // Runs even when the server is offline, storing the same object, including any
                // raised assignment id.
                LocalTransactionMap localMap = LocalTransactionMap.CreateObject();
                localMap.AddTransaction(eFreqTransData.CheckID, eFreqTransData);
            }
            catch (Exception ex)
            {
                mDebout.WriteException("TMH.UpdateEFreqTransctionDetails threw exception : ", ex);
                result = new ZallenixLoyaltyResult(ex);
            }

            return result;
        }

        /// <summary>
        /// Unlike the update, this does nothing when IsLiveEfreq is false. The local entry goes
        /// first, so if the local removal throws, the remote entry is not removed.
        /// </summary>
        public void RemoveTransaction(uint checkId)
        {
            if (!AlohaActivityHandler.IsLiveEfreq)
                return;

            try
            {
                mDebout.Write(5, "TMH.RemoveTransaction : CheckId={0}", checkId);

                LocalTransactionMap localMap = LocalTransactionMap.CreateObject();
                localMap.RemoveTransaction(checkId);
                if (mRemoteInterfaces != null && AlohaActivityHandler.IsBOHLoyaltyServerOnline())
                {
                    IeFreqTransactionMap ieFreqTransMap = mRemoteInterfaces.GetEFreqTransactionMap();
                    ieFreqTransMap.RemoveTransaction(checkId);
                }
            }
            catch (Exception ex)
            {
                mDebout.WriteException("TMH.RemoveTransaction threw exception : ", ex);
            }
        }

        /// <summary>
        /// Uses the server when it is online and falls back to the local map only if the server
        /// call throws. A null from the server is returned as is, without checking the local map.
        /// An outer exception gives null.
        /// </summary>
        /// <summary>The check's id when the map holds a loyalty transaction for it, otherwise 0.</summary>
        public int GetCheckTransactionId(uint checkId)
        {
            // Example: check 42 with a transaction gives 42; a missing transaction or a failed
            // lookup gives 0.
            return GetTransaction(checkId) != null ? (int)checkId : 0;
        }

        public eFreqTransactionData GetTransaction(uint checkId)
        {
            mDebout.Write(5, "TMH.GetTransaction : CheckId={0}", checkId);

            eFreqTransactionData transactionData = null;
            try
            {
                 transactionData = null;

                if (mRemoteInterfaces != null && AlohaActivityHandler.IsBOHLoyaltyServerOnline())
                {
                    // Only failures of the remote lookup fall back to the local map; a null result
                    // from the server does not.
                    try
                    {
                        IeFreqTransactionMap ieFreqTransMap = mRemoteInterfaces.GetEFreqTransactionMap();
                        transactionData = ieFreqTransMap.GetTransaction(checkId);
                    }
                    catch (Exception ex)
                    {
                        mDebout.WriteException("TMH.GetTransaction", ex);
                        mDebout.Write("TMH.GetTransaction returning transactionData from LocalTransactionMap");
                        LocalTransactionMap localMap = LocalTransactionMap.CreateObject();
                        transactionData = localMap.GetTransaction(checkId);
                    }
                }
                else
                {
                    LocalTransactionMap localMap = LocalTransactionMap.CreateObject();
                    transactionData = localMap.GetTransaction(checkId);
                }

                // Logged for a null from either store, including the fallback path.
                if (transactionData == null)
                {
                    mDebout.Write(LogSeverityLevel.WARNING, "GetTransaction returning null transaction data object.");
                }
            }
            catch (Exception ex)
            {
                mDebout.WriteException("TMH.GetTransaction threw exception : ", ex);
                // Reached mainly when the local map or the logger throws, because remote failures
                // are handled by the inner catch.
                return null;
            }

            return transactionData;
        }

        #endregion
    }
}
