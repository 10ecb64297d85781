/*
 * Keeps one process-wide object that tracks loyalty transactions by check ID and member data by
 * card number, and publishes it for .NET Remoting as a MarshalByRefObject whose lease never
 * expires. CreateObject builds the instance on the first call that passes its license check and
 * returns that same instance afterwards. LoadEFreqDLL then hooks the instance to the eFreq
 * handle's configuration-updated notification and stores the native handle in a static field.
 * Callers add, read, update and remove entries through the instance. Configuration notifications
 * arrive at OnStoreConfigurationUpdated, which reloads settings and forwards the event to
 * subscribers.
 */
using System.Collections.Generic;
using System;
using System.Runtime.CompilerServices;

using DaltaDex;
using TelteBex;
using SybeDorCommon;
using efreqWrapper;
using SybeDorServiceProxy;



namespace eFrequency
{
    [ZallenixRemoteSingletonAttribute("DaltaDex.IeFreqTransactionMap.rem", "TalleNoFreqLoyalty")]
    public class TransactionMap : MarshalByRefObject, IeFreqTransactionMap, IDisposable
    {
        #region FIELDS

        /// <summary>
        /// Holds the single instance. It stays null until CreateObject's license condition holds,
        /// so callers can receive null.
        /// </summary>
        private static TransactionMap _theOneAndOnlyEfreqObject = null;
        #endregion


        #region PROPERTIES

        public bool ConnectionStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Returns false whenever the proxy field is null, before IsConnected is read, so a
                // missing proxy never throws here.
                return m_eFreqProxy != null && m_eFreqProxy.IsConnected;
            }
        }
       
		#endregion

        #region FIELDS
         /// <summary>
         /// Maps a check ID to its transaction data. IsCardAssignedInThisStore, AddTransaction and
         /// GetTransaction lock on this dictionary itself.
         /// </summary>
         private readonly Dictionary<uint, eFreqTransactionData> m_transactionMap;
         /// <summary>
         /// Maps a card number to member data, one entry per card; a later add for the same card
         /// replaces the earlier one.
         /// </summary>
         private readonly Dictionary<string, MemberInfo> m_storedMemberMap;
         private bool disposed;
        /// <summary>
        /// Native handle obtained in LoadEFreqDLL. It keeps its previous value, IntPtr.Zero at
        /// start, if getting the handle throws.
        /// </summary>
        public static IntPtr efreqDLLPtr;
		#endregion

        #region COM INTERFACE FIELDS

        //com
        AtgServiceProxyCom m_eFreqProxy = null;

        #endregion

        /// <summary>
        /// Raised from OnStoreConfigurationUpdated after settings are reloaded; a subscriber whose
        /// handler throws is unsubscribed there.
        /// </summary>
        public event StoreConfigurationUpdatedDelegate StoreConfigurationUpdated;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LoadEFreqDLL(TransactionMap transactionMap)
        {
            try
            {
                if (transactionMap != null)
                {
                    // Subscribes before fetching the handle, so the notification hookup remains
                    // even when GetHandle below throws.
                    global::ObdaTra.EFreqDllHandle.GetInstance().OnStoreConfigurationUpdatedHandler += new global::ObdaTra.EFreqDllHandle.OnStoreConfigurationUpdated(transactionMap.OnStoreConfigurationUpdated);
                }

                // Load eFrequency DLL
                efreqDLLPtr = global::ObdaTra.EFreqDllHandle.GetInstance().GetHandle();
            }
            catch (Exception e)
            {
                // The failure is logged and swallowed, so CreateObject still stores and returns
                // the new instance.
                global::ObdaTra.LoyaltyLog.Writer.WriteException("Error Loading eFreq DLL", e, "LoadEFreqDLL", 101);
            }
        }

        /// <summary>
        /// Private, so instances come only from CreateObject; both maps start empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private TransactionMap()
        {
            m_transactionMap = new Dictionary<uint, eFreqTransactionData>();
            m_storedMemberMap = new Dictionary<string, MemberInfo>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        ~TransactionMap()
        {
            // Passes false because this runs from the finalizer; Dispose(bool) only sets the flag
            // either way.
            Dispose(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Dispose(bool disposing)
        {
            // Second and later calls return early; the flag is the only state this method changes.
            if (disposed)
            {
                return;
            }

            disposed = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            Dispose(true);
            // Keeps the finalizer from running after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// we create the object here inside of eFrequency
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TransactionMap CreateObject()
        {
            // Builds the instance only on the first call whose license check passes; later calls
            // skip the check and return the stored instance.
            if (_theOneAndOnlyEfreqObject == null)
            {
                // create the required data objects

                SybeDorPlugInLicenseCallback sybeDorPlugInLicenseCallback = ObdaTra.ZallenixLoyaltyLicense.LicenseObject;
                if ( ( sybeDorPlugInLicenseCallback != null && !sybeDorPlugInLicenseCallback.IsLicenseActive() )
                    || LicenseUtils.Contains( sybeDorPlugInLicenseCallback.GetFeatures(), "efreq" ) )
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write("TranactionMap CreateObject called");
                    _theOneAndOnlyEfreqObject = new TransactionMap();
                    LoadEFreqDLL(_theOneAndOnlyEfreqObject);
                }
            }

            // Null when the license check failed, and a later call tries again.
            return _theOneAndOnlyEfreqObject;
        }

        // Remoting: we want to avoid timing out our class when it sits around
        // doing nothing (it can also cause problems with MarshalByRefObject objects passed out of this object)
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object InitializeLifetimeService()
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Ping()
        {
            // A remote caller that gets true back knows the singleton is reachable.
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClearDictionary()
        {
            // Empties both maps and logs each step; any exception is logged and not rethrown.
            try
            {
                global::ObdaTra.LoyaltyLog.Writer.Write("ClearDictionary called");
                if (m_transactionMap != null)
                {
                    m_transactionMap.Clear();
                    global::ObdaTra.LoyaltyLog.Writer.Write("ClearDictionary cleared the Transaction dictionary");
                }
                if (m_storedMemberMap != null)
                {
                    m_storedMemberMap.Clear();
                    global::ObdaTra.LoyaltyLog.Writer.Write("ClearDictionary cleared the MemberInfo map");
                }
            }
            catch (Exception ex)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("Error in ClearDictionary ", ex, "ClearDictionary", 161);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddMemberInfo(string cardNumber, MemberInfo memberData )
        {
            // if it already exists then set it, otherwise add it

            if(m_storedMemberMap.ContainsKey(cardNumber))
            {
                m_storedMemberMap[cardNumber] = memberData;
            }
            else
            {
                m_storedMemberMap.Add(cardNumber, memberData);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MemberInfo GetMemberInfoFromMap(string cardNumber)
        {
            MemberInfo memberInfo;
            // TryGetValue leaves memberInfo at its default value when the card is absent, so a
            // missing card returns that default after the log line.
            bool foundIt = m_storedMemberMap.TryGetValue(cardNumber, out memberInfo);
            if ( !foundIt )
            {
                global::ObdaTra.LoyaltyLog.Writer.Write("Could not find MemberInfo for card " + cardNumber + " in the stored member map.");
            }
            return memberInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveMemberFromMap(string cardNumber)
        {
            // An unknown card leaves the map unchanged.
            if(m_storedMemberMap.ContainsKey(cardNumber))
            {
                m_storedMemberMap.Remove(cardNumber);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsCardAssignedInThisStore(string cardNumber, out int checkId)
        {
            global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.TRACE, "IsCardAssignedInThisStore cardNumber = {0}", cardNumber);
            bool isAssigned = false;
            // checkId stays 0 when no check holds the card.
            checkId = 0;
            lock (m_transactionMap)
            {
                // Linear scan over every check. The first match in the dictionary's enumeration
                // order wins, so a card on two checks can report either check ID.
                foreach (eFreqTransactionData transData in m_transactionMap.Values)
                {
                    // string.CompareTo uses the current culture's comparison, not an ordinal one.
                    if (transData.CardNumber.CompareTo(cardNumber) == 0)
                    {
                        isAssigned = true;
                        checkId = (int)transData.CheckID;
                        global::ObdaTra.LoyaltyLog.Writer.Write("IsCardAssignedInThisStore for card={0}, check={1}, returning = {2} ", cardNumber, checkId, isAssigned);
                        return isAssigned;
                    }
                }
            }
            global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.TRACE, "IsCardAssignedInThisStore for returning = {0} ", isAssigned);
            return isAssigned;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddTransaction(uint checkID, eFreqTransactionData transactionData)
        {
            global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.DEBUG, "AddTransaction checkId == {0}, transactionData.AssignmentID == {1}", checkID, transactionData.AssignmentID);
            lock (m_transactionMap)
            {
                // key already exists -- update the status not the previous info?
                if (m_transactionMap.ContainsKey(checkID))
                {
                    // check if the assignment ID is valid before overwriting in the dictionary
                    if (transactionData.AssignmentID != 0)
                    {
                        // Only a non-zero incoming ID is compared. With a stored ID of 7, incoming
                        // 5 logs an error, while incoming 0 or 9 logs nothing.
                        if (transactionData.AssignmentID < m_transactionMap[checkID].AssignmentID)
                        {
                            // transaction with invalid assignment ID is found
                            global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.ERROR,
                                                   "Transaction with Invalid Assignment ID found, incoming == {0} and existing == {1} for check={2}, cardNum ={3}",
                                                   transactionData.AssignmentID,
                                                   m_transactionMap[checkID].AssignmentID,
                                                   checkID,
                                                   transactionData.CardNumber);
                        }
                    }
                    // The entry is replaced whether or not the error above was logged.
                    m_transactionMap[checkID] = transactionData;
                }
                // it's not in there -- add it
                else
                {
                    m_transactionMap.Add(checkID, transactionData);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public eFreqTransactionData GetTransaction(uint checkID)
        {
            eFreqTransactionData eFreqTrans = null;

            lock (m_transactionMap)
            {
                // Returns null for an unknown check ID, after a TRACE log.
                if (!m_transactionMap.TryGetValue(checkID, out eFreqTrans))
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.TRACE, "Unable to retrieve transaction - Could not find transaction for checkID {0} in the transaction map.", checkID);
                }
                else
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.DEBUG, "Returning transaction for CheckId == {0}, card number {1}, AssignmentId == {2}", checkID, eFreqTrans.CardNumber, eFreqTrans.AssignmentID);
                }
            }

            return eFreqTrans;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveTransaction(uint checkID)
        {
            // remove it
            if (m_transactionMap.ContainsKey(checkID))
            {
                global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.DEBUG, "RemoveTransaction checkId == {0}", checkID);
                // Logs and removes only when the key exists; an unknown check ID is a no-op.
                m_transactionMap.Remove(checkID);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateTransactionStatus(TransactionStatus status, uint checkID)
        {
            global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.DEBUG, "UpdateTransactionStatus checkId == {0}", checkID);

            // add it to the list
            eFreqTransactionData transData = GetTransaction(checkID);
            // An unknown check ID returns here, so a status update never creates an entry.
            if (transData == null)
            {
                return;
            }
            // transData is the object held in the map, so setting Status already changes the
            // stored entry. AddTransaction then writes the same object back, and because its
            // AssignmentID equals the stored one, no error is logged.
            transData.Status = status;
            AddTransaction(checkID, transData);

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnStoreConfigurationUpdated(global::ObdaTra.EFreqDllHandle sender)
        {
            try
            {
                // Reloads settings first so that handlers run against the new configuration.
                AtgSettings.Instance.Reload();
                if (StoreConfigurationUpdated != null)
                {
                    // Invoking each delegate separately lets one failing subscriber be removed
                    // without stopping the rest. The array is a snapshot, so unsubscribing inside
                    // the loop does not disturb the iteration.
                    Delegate[] invocationList = StoreConfigurationUpdated.GetInvocationList();
                    if (invocationList != null)
                    {
                        foreach (Delegate item in invocationList)
                        {
                            StoreConfigurationUpdatedDelegate handler = (StoreConfigurationUpdatedDelegate)item;
                            try
                            {
                                handler();
                            }
                            catch (Exception ex)
                            {
                                // Drops the handler that threw so later notifications skip it.
                                StoreConfigurationUpdated -= handler;
                                global::ObdaTra.LoyaltyLog.Writer.Write("Exception in event call: {0}", ex.Message);
                                global::ObdaTra.LoyaltyLog.Writer.Write("Likely client disconnected from server");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from Reload or from reading the invocation list are logged and
                // swallowed, so the notifying handle never sees them.
                global::ObdaTra.LoyaltyLog.Writer.WriteException("OnStoreConfigurationUpdated", ex, "OnStoreConfigurationUpdated", 327);
            }
        }
    }
}
