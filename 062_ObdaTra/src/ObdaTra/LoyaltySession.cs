/*
 * Holds loyalty state for the point of sale in a single remotely reachable object: per-check
 * sessions in a static synchronized table keyed by check id, card activation records in two static
 * tables for today and yesterday that can be loaded from and written to XML, and a pair of promo
 * tables indexed by entry id and by sequence id. A session for a check must be created before the
 * session setters and getters do anything; without one they return false, null or
 * TransactionState.Unknown, or do nothing. Activation lookups try today's table before
 * yesterday's, and a state change on a record found only in yesterday's table moves it into
 * today's. Nearly every method catches exceptions, logs them through LoyaltyLog and returns its
 * failure value rather than throwing.
 */
using System;
using System.Collections;
using TelteBex;
using TelteBex.ZallenixLoyalty;
using VelroTec;
using SybeDorServiceProxy;

namespace ObdaTra
{
    /// <summary>
    /// Deriving from MarshalByRefObject means remote callers work on this one object through a
    /// proxy instead of receiving a copy, so every session, activation and promo change made
    /// through the proxy lands in the shared tables.
    /// </summary>
    [ZallenixRemoteSingletonAttribute("DaltaDex.ILoyaltySession.rem", "ZallenixBraretecLoyalty, ZallenixFenriMexLoyalty, ZallenixGenericLoyalty")]
    public class LoyaltySession : MarshalByRefObject, DaltaDex.ILoyaltySession, IDisposable
    {
        /// <summary>
        /// Created eagerly once per process; with the constructor private, this is the only
        /// instance, so the per-instance promo tables are in effect shared by all callers too.
        /// </summary>
        private static readonly LoyaltySession _Instance = new LoyaltySession();                        
        /// <summary>
        /// Maps an int check id to its SessionData. The Synchronized wrapper locks each single Add,
        /// Remove, indexer or ContainsKey call; a ContainsKey followed by Add or by the indexer, as
        /// used below, is two separate calls.
        /// </summary>
        private static Hashtable CheckSessionTable = Hashtable.Synchronized(new Hashtable());
       
        // Table for TodaysAcivations and YesterdaysActivations respectively
        private static SerializableHashtable<DaltaDex.ActivationData> _TodaysActivationTable = new SerializableHashtable<DaltaDex.ActivationData>();

        /// <summary>
        /// Both activation tables are keyed by card number, and SetActivationTableXml may replace
        /// either one with a new object or with null.
        /// </summary>
        private static SerializableHashtable<DaltaDex.ActivationData> _YesterdaysActivationTable = new SerializableHashtable<DaltaDex.ActivationData>();
        /// <summary>
        /// Only records that Dispose ran; this class has no resources to release.
        /// </summary>
        private                bool _Disposed;
        
        //PromotionTable used to process the lastPromo lookup
        private Hashtable _processingPromoTableEntry = new Hashtable();
        /// <summary>
        /// Holds the same ProcessPromoData objects as the entry table, indexed by sequence id, so
        /// GetPromo can check that an entry id and a sequence id refer to the same promo.
        /// </summary>
        private Hashtable _processingPromoTableSequence = new Hashtable();

        /// <summary>
        /// Every non-null result is the same _Instance, so all callers share one set of sessions,
        /// activations and promos.
        /// </summary>
        public static LoyaltySession CreateObject()
        {
            LoyaltySession session = null;
            var feature_plugin = ZallenixLoyaltyLicense.LicenseObject;
            // The shared instance is returned when a licence plug-in exists but reports an
            // inactive licence, or when LicenseUtils.Contains matches the plug-in's features
            // against "braretec" or "fenrimex". In every other case the caller gets null and must
            // handle having no session object.
            if ((feature_plugin != null && !feature_plugin.IsLicenseActive()) ||
                LicenseUtils.Contains(feature_plugin.GetFeatures(), new string[] { "braretec", "fenrimex" }))
            {
                session = _Instance;
            }
            return session;
        }
        
        /// <summary>
        /// Returning null gives the remoted object an unlimited lease, so the remoting lifetime
        /// manager never disconnects it while the process runs.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Private so that CreateObject and the static _Instance are the only way to reach an
        /// instance.
        /// </summary>
        private LoyaltySession()
        {
        }

        // Sessions
        public bool CreateSession(int termNum, int checkId)
        {
            // Both ids are generated before the duplicate check, so when a session already exists
            // for checkId the new ids are thrown away, the existing session is kept unchanged and
            // the result is false. True means a fresh session now holds a transaction id and a POS
            // transaction id.
            try
            {
                string transactionId = DaltaDex.SessionData.GenerateTransactionId(termNum);
                string posTransactionId = DaltaDex.SessionData.GeneratePOSTransactionId(termNum, checkId);

                DaltaDex.SessionData session =
                    new DaltaDex.SessionData(transactionId, posTransactionId);
                session.CheckId = checkId;

                if (!CheckSessionTable.ContainsKey(checkId))
                {
                    CheckSessionTable.Add(checkId, session);
                    return true;
                }
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("LoyaltySession.CreateSession", e, "CreateSession", 73);
            }
            return false;
        }

        public bool RemoveSession(int checkId)
        {
            try
            {
                // Returns true only when a session was actually present and removed; removing an
                // unknown check id is not an error and gives false.
                if (CheckSessionTable.ContainsKey(checkId))
                {
                    CheckSessionTable.Remove(checkId);
                    return true;
                }
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("LoyaltySession RemoveSession", e, "RemoveSession", 90);
            }

            return false;
        }

        public void SetTransactionState(int checkId, DaltaDex.TransactionState transactionState)
        {
            try
            {
                // A missing session makes this a silent no-op; callers get no signal that the
                // state was not stored.
                if (CheckSessionTable.ContainsKey(checkId))
                {
                    DaltaDex.SessionData session =
                        CheckSessionTable[checkId] as DaltaDex.SessionData;
                    session.TransactionState = transactionState;
                }
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("LoyaltySession SetTransactionState", e, "SetTransactionState", 107);
            }
        }

        public DaltaDex.TransactionState GetTransactionState(int checkId)
        {
            try
            {
                // A stored null value makes the property read throw; that exception is logged and
                // the method falls through to Unknown.
                if (CheckSessionTable.ContainsKey(checkId))
                {
                    DaltaDex.SessionData session =
                        CheckSessionTable[checkId] as DaltaDex.SessionData;
                    return session.TransactionState;
                }
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("LoyaltySession GetTransactionState(int checkId)", e, "GetTransactionState", 123);
            }

            // Unknown is returned both when no session exists and after a logged exception, so
            // callers cannot tell these cases apart from a session that really is in the Unknown
            // state.
            return DaltaDex.TransactionState.Unknown;
        }

        public bool SetSessionInfo(int checkId, DaltaDex.SessionData session)
        {
            try
            {
                // Only replaces an existing entry and never creates one, so CreateSession must
                // have run first. The given session is stored as is; it is not checked for null or
                // for a CheckId matching the key.
                if (CheckSessionTable.ContainsKey(checkId))
                {
                    CheckSessionTable[checkId] = session;
                    return true;
                }
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("LoyaltySession SetSessionInfo", e, "SetSessionInfo", 140);
            }
            return false;
        }

        public DaltaDex.SessionData GetSessionInfo(int checkId)
        {
            try
            {
                if (CheckSessionTable.ContainsKey(checkId))
                {
                    return CheckSessionTable[checkId] as DaltaDex.SessionData;
                }
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("LoyaltySession GetSessionInfo(int checkId)", e, "GetSessionInfo", 156);
            }
            return null;
        }

        /// <summary>
        /// Scans every session in Hashtable enumeration order, which has no defined order, so if
        /// two sessions carry the same transaction id either may be returned. Enumerating while
        /// another thread changes the table raises InvalidOperationException, which is logged and
        /// gives null.
        /// </summary>
        public DaltaDex.SessionData GetSessionInfo(string transactionId)
        {
            try
            {
                foreach (DaltaDex.SessionData session in CheckSessionTable.Values)
                {
                    if (session != null && session.TransactionID == transactionId)
                        return session;
                }
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("LoyaltySession GetSessionInfo(string transactionId)", e, "GetSessionInfo", 175);
            }
            return null;
        }

        public string GetNewPOSTransactionID(int termNum, int checkId)
        {
            try
            {
                // With an existing session only the POS transaction id is regenerated and the
                // transaction id stays as it was; without one, CreateSession builds a session with
                // both ids and the new POS id is read back from it.
                DaltaDex.SessionData session = GetSessionInfo(checkId);
                if (session != null)
                {
                    string posTransactionID = DaltaDex.SessionData.GeneratePOSTransactionId(termNum, checkId);
                    session.POSTransactionID = posTransactionID;
                    // SessionData is a class, so the change is already visible through the table;
                    // this call puts back the same reference.
                    SetSessionInfo(checkId, session);
                    return posTransactionID;
                }
                else
                {
                    // If CreateSession returns false, for example because another caller added a
                    // session for this check between the lookup and this call, the method returns
                    // null.
                    if (CreateSession(termNum, checkId))//means generate a new POStransactionId in createSession
                    {
                        return GetPOSTransactionID(checkId);
                    }
                }
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("LoyaltySession GetNewPOSTransactionID", e, "GetNewPOSTransactionID", 201);
            }

            return null;
        }

        public string GetNewTransactionId(int termNum, int checkId)
        {
            try
            {
                // Mirrors GetNewPOSTransactionID: an existing session gets only a new transaction
                // id and keeps its POS transaction id, and a missing one is created with both ids.
                DaltaDex.SessionData session = GetSessionInfo(checkId);

                if (session != null)
                {
                    string transactionID = DaltaDex.SessionData.GenerateTransactionId(termNum);
                    session.TransactionID = transactionID;
                    SetSessionInfo(checkId, session);
                    return transactionID;
                }
                else
                {
                    if (CreateSession(termNum, checkId)) //means generate a new transactionID in createSession
                    {
                        return GetTransactionId(checkId);
                    }
                }
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("LoyaltySession GetNewTransactionId", e, "GetNewTransactionId", 226);
            }

            return null;
        }
        
        /// <summary>
        /// Sets activation transId and posTransId on session level(Smart fuel needs)
        /// </summary>
        public void SetActivationIds(int checkId, string activationTrId, string activationPosTrId)
        {
            // Without a session for checkId the ids are dropped without any log entry or return
            // value.
            try
            {
                DaltaDex.SessionData session = GetSessionInfo(checkId);

                if (session != null)
                {
                    session.ActivationTransactionId = activationTrId;
                    session.ActivationPosTransactionId = activationPosTrId;
                    SetSessionInfo(checkId, session);
                }
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("LoyaltySession SetActivationIds", e, "SetActivationIds", 247);
            }
        }

        public string GetPOSTransactionID(int checkId)
        {
            try
            {
                // The id returned is whatever CreateSession, GetNewPOSTransactionID or
                // SetSessionInfo last stored; null means no session or a logged exception.
                if (CheckSessionTable.ContainsKey(checkId))
                {
                    DaltaDex.SessionData session =
                        CheckSessionTable[checkId] as DaltaDex.SessionData;
                    return session.POSTransactionID;
                }
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("LoyaltySession GetPOSTransactionID(int checkId)", e, "GetPOSTransactionID", 263);
            }
            return null;
        }

        public string GetTransactionId(int checkId)
        {
            try
            {
                // Null here covers both a missing session and a logged exception.
                if (CheckSessionTable.ContainsKey(checkId))
                {
                    DaltaDex.SessionData session =
                        CheckSessionTable[checkId] as DaltaDex.SessionData;
                    return session.TransactionID;
                }
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("LoyaltySession GetTransactionId(int checkId)", e, "GetTransactionId", 280);
            }
            return null;
        }

        public bool SetCheckInfoInSession(int checkId, DaltaDex.CheckInfo checkInfo)
        {
            try
            {
                // The session is changed in place, so storing it again under the same key changes
                // nothing in the table; false means no session existed for checkId.
                if (CheckSessionTable.ContainsKey(checkId))
                {
                    DaltaDex.SessionData session =
                        CheckSessionTable[checkId] as DaltaDex.SessionData;
                    session.CheckInformation = checkInfo;
                    CheckSessionTable[checkId] = session;
                    return true;
                }
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("LoyaltySession SetCheckInfoInSession", e, "SetCheckInfoInSession", 299);
            }
            return false;
        }

        public DaltaDex.CheckInfo GetCheckInfoFromSession(int checkId)
        {
            try
            {
                // Returns null both when no session exists and when the session has no check
                // information set.
                if (CheckSessionTable.ContainsKey(checkId))
                {
                    DaltaDex.SessionData session =
                        CheckSessionTable[checkId] as DaltaDex.SessionData;
                    return session.CheckInformation;
                }
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("LoyaltySession GetCheckInfoFromSession", e, "GetCheckInfoFromSession",
                                      316);
            }
            return null;
        }        
        /// <summary>
        /// Always true; lets a remote caller find out whether the object can be reached through its
        /// proxy.
        /// </summary>
        public bool Ping()
        {
            return true;
        }
                    
        // Transaction History
        public void SetLastProcessTransactionID(int checkId, string tranasactionId)
        {

            // Like SetActivationIds, this does nothing and logs nothing when checkId has no
            // session.
            try
            {
                DaltaDex.SessionData session = GetSessionInfo(checkId);

                if (session != null)
                {
                    session.LastProcessTransactionID = tranasactionId;
                    SetSessionInfo(checkId, session);
                }
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("LoyaltySession SetLastProcessTransactionID", e, "SetLastProcessTransactionID",
                                      341);
            }
        }
                
        public string GetLastProcessTransactionID(int checkId)
        {
            try
            {
                // Reads the value set by SetLastProcessTransactionID; null means no session, no
                // value set yet, or a logged exception.
                if (CheckSessionTable.ContainsKey(checkId))
                {
                    DaltaDex.SessionData session =
                        CheckSessionTable[checkId] as DaltaDex.SessionData;
                    return session.LastProcessTransactionID;
                }
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("LoyaltySession GetLastProcessTransactionID(int checkId)", e, "GetLastProcessTransactionID",
                                      357);
            }
            return null;
        }

        /// <summary>
        /// Both a null table and an empty table give an empty string, and ResetActivationTableXml
        /// turns an empty string back into a new empty table, so a save followed by a load of an
        /// empty table round-trips.
        /// </summary>
        public static string GetTodaysActivationTableXml()
        {
            if (_TodaysActivationTable!=null 
                && _TodaysActivationTable.Count>0)
            {
                return _TodaysActivationTable.ToXml();
            }
            return string.Empty;
        }

        /// <summary>
        /// Three outcomes: empty or null input gives a new empty table, XML that FromXml parses
        /// gives the parsed table, and null from FromXml or an exception gives null.
        /// </summary>
        private static SerializableHashtable<DaltaDex.ActivationData> ResetActivationTableXml(string xmlString)
        {
            
            SerializableHashtable<DaltaDex.ActivationData> activationTable = null; 
         

            try
            {
                if (!string.IsNullOrEmpty(xmlString))
                {
                    SerializableHashtable<DaltaDex.ActivationData> sHash = SerializableHashtable<DaltaDex.ActivationData>.FromXml(xmlString);
                    if (sHash!=null)
                    {
                        activationTable = sHash;
                    }
                }
                else
                {
                    // No existing cards so reset the main list
                    activationTable = new SerializableHashtable<DaltaDex.ActivationData>();
                }
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("LoyaltySession SetGivenActivationTableXml", e, "ResetActivationTableXml",
                                      424);
            }
            return activationTable;
        }
                                                                    
        /// <summary>
        /// Replaces both static tables, discarding whatever they held. If either string fails to
        /// parse, that table becomes null; the later static readers then fail inside their try
        /// blocks and return null or false, and RemoveActivationData_ checks for null.
        /// </summary>
        public static void SetActivationTableXml(string xmlToday, string xmlYesterday)
        {
            _TodaysActivationTable = ResetActivationTableXml(xmlToday);
            _YesterdaysActivationTable = ResetActivationTableXml(xmlYesterday);
        }

        // Activations
        public bool SaveActivationData(string cardNumber, DaltaDex.ActivationData activationData)
        {
            // Only records in the Activated state are accepted; any other state logs a warning and
            // returns false. An accepted record always goes to today's table, adding it or
            // overwriting an earlier one for the same card, and a record for that card in
            // yesterday's table is left in place.
            try
            {
                if (activationData.ActivationState != DaltaDex.ActivationState.Activated)
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Warning, "LoyaltySession SaveActivationData - You can only save card data with Activated state");
                }
                else
                {
                    if (!_TodaysActivationTable.ContainsKey(cardNumber))
                    {
                        _TodaysActivationTable.Add(cardNumber, activationData);
                        return true;
                    }
                    else
                    {
                        _TodaysActivationTable[cardNumber] = activationData;
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("LoyaltySession SaveActivationData", e, "SaveActivationData",
                                      482);
            }
            return false;
        }

        /// <summary>
        /// Shared by the public lookup for both tables; a missing key or a null table, whose
        /// ContainsKey call throws and is logged, both give null.
        /// </summary>
        private static DaltaDex.ActivationData GetActivationData_(SerializableHashtable<DaltaDex.ActivationData> table, string cardNumber)
        {
            try
            {
                if (table.ContainsKey(cardNumber))
                {
                    return table[cardNumber];
                }
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("LoyaltySession GetActivationData(string cardNumber)", e, "GetActivationData_",
                                      501);
            }
            return null;
        }

        public DaltaDex.ActivationData GetActivationData(string cardNumber)
        {
            // Today's table takes priority: if a card has records in both tables, the one from
            // today is returned and yesterday's is only consulted when today has none.
            DaltaDex.ActivationData activationData = GetActivationData_(_TodaysActivationTable, cardNumber);
            if (activationData == null)
            {
                activationData = GetActivationData_(_YesterdaysActivationTable, cardNumber);
            }
            return activationData;
        }

        /// <summary>
        /// Success is judged by the count changing, for example 3 before and 2 after gives true; a
        /// missing key or a null table gives false.
        /// </summary>
        private static bool RemoveActivationData_(SerializableHashtable<DaltaDex.ActivationData> table, string cardNumber)
        {
            try
            {
                if (table!=null )
                {
                    int countBeforeDelete = table.Count;

                    if (table.ContainsKey(cardNumber))
                    {
                        table.Remove(cardNumber);
                    }

                    return countBeforeDelete != table.Count;
                }
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("LoyaltySession RemoveActivationData", e, "RemoveActivationData_",
                                      538);
            }
            return false;
        }

        public void RemoveActivationData(string cardNumber)
        {
            // Yesterday's table is only touched when nothing was removed from today's, so a card
            // present in both loses only today's record and GetActivationData then returns
            // yesterday's record.
            if (RemoveActivationData_(_TodaysActivationTable, cardNumber) == false)
            {
                RemoveActivationData_(_YesterdaysActivationTable, cardNumber);
            }
        }

        /// <summary>
        /// Writes the record back through the indexer after changing its state; returns true only
        /// when the card was found in the given table.
        /// </summary>
        private static bool SetActivationDataState_(ref SerializableHashtable<DaltaDex.ActivationData> table, string cardNumber, DaltaDex.ActivationState activationState)
        {
            try
            {
                if (table.ContainsKey(cardNumber))
                {
                    DaltaDex.ActivationData activationData = table[cardNumber];
                    activationData.ActivationState = activationState;
                    table[cardNumber] = activationData;
                    return true;
                }
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("LoyaltySession SetActivationDataState", e, "SetActivationDataState_",
                                      573);
            }
            return false;
        }

        public void SetActivationDataState(string cardNumber, DaltaDex.ActivationState activationState)
        {
            // Any state can be set here, unlike SaveActivationData, which accepts only Activated.
            if (SetActivationDataState_(ref _TodaysActivationTable, cardNumber, activationState) == false)
            {
                // When the card is found only in yesterday's table, its state is set there and the
                // record is then moved into today's table and removed from yesterday's, so later
                // calls find it in today's table first.
                if (SetActivationDataState_(ref _YesterdaysActivationTable, cardNumber, activationState) == true)
                {
                    // Need to move this to today as well
                    DaltaDex.ActivationData activationData = GetActivationData_(_YesterdaysActivationTable, cardNumber);
                    // The Add cannot meet a duplicate key from the earlier lookup, because
                    // updating today's table has just failed to find this card.
                    if (activationData != null)
                    {
                        _TodaysActivationTable.Add(cardNumber, activationData);
                        //remove from the yesterday
                        RemoveActivationData_(_YesterdaysActivationTable, cardNumber);
                    }
                }
            }
        }

        /// <summary>
        /// Only the entry table is counted; the sequence table is assumed to hold the same number
        /// of entries.
        /// </summary>
        public bool HasPromo()
        {
            //entryHash and sequenceHash should hold the same number
            return (_processingPromoTableEntry != null &&  _processingPromoTableEntry.Count > 0);
        }

        /// <summary>
        /// Empties both tables together so that no entry id or sequence id is left pointing at a
        /// removed promo.
        /// </summary>
        public void ClearPromo()
        {
            _processingPromoTableEntry.Clear();
            _processingPromoTableSequence.Clear();
        }

        /// <summary>
        /// A repeated entryId is ignored silently. A repeated sequenceId with a new entryId
        /// overwrites the sequence slot: AddPromo(1,5,9) then AddPromo(2,5,7) leaves entry 1 and
        /// entry 2 each holding its own promo, while sequence 5 holds only the second, so
        /// GetPromo(1,5) returns null.
        /// </summary>
        public void AddPromo(int entryId, int sequenceId, int promoId)
        {
            try
            {
                if (!_processingPromoTableEntry.ContainsKey(entryId))
                {
                    DaltaDex.ProcessPromoData promo = new DaltaDex.ProcessPromoData(entryId,sequenceId,promoId);
                    _processingPromoTableEntry[entryId] = promo;
                    _processingPromoTableSequence[sequenceId] = promo;
                }          
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("LoyaltySession AddPromo", e, "AddPromo",
                                      634);
            }
        }

        /// <summary>
        /// Each table is cleaned on its own key, so passing an entryId and a sequenceId from
        /// different promos removes one half of each and leaves the other halves in place.
        /// </summary>
        public void RemovePromo(int entryId, int sequenceId)
        {
            try
            {
                if (_processingPromoTableEntry.ContainsKey(entryId))
                {
                    _processingPromoTableEntry.Remove(entryId);
                }
                if (_processingPromoTableSequence.ContainsKey(sequenceId))
                {
                    _processingPromoTableSequence.Remove(sequenceId);
                }
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("LoyaltySession RemovePromo", e, "RemovePromo",
                                      655);
            }
        }
        
        /// <summary>
        /// Returns the promo stored for entryId and leaves both tables unchanged; null if the entry
        /// id is unknown.
        /// </summary>
        public DaltaDex.ProcessPromoData DeletePromo(int entryId)
        {
            try
            {
                if (_processingPromoTableEntry.ContainsKey(entryId))
                {
                    return _processingPromoTableEntry[entryId] as DaltaDex.ProcessPromoData;
                }
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("LoyaltySession DeletePromo", e, "DeletePromo",
                                      671);
            }
            return null;
        }
                
        /// <summary>
        /// Looks only at the entry table, so it can return a promo whose sequence slot has since
        /// been overwritten or removed.
        /// </summary>
        public DaltaDex.ProcessPromoData GetPromoFromEntryId(int entryId)
        {
            try
            {
                if (_processingPromoTableEntry.ContainsKey(entryId))
                {
                    return _processingPromoTableEntry[entryId] as DaltaDex.ProcessPromoData;
                }
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("LoyaltySession GetPromoFromEntryId", e, "GetPromoFromEntryId",
                                      688);
            }
            return null;
        }
        
        /// <summary>
        /// Looks only at the sequence table; with the example at AddPromo, sequence 5 gives the
        /// promo added last.
        /// </summary>
        public DaltaDex.ProcessPromoData GetPromoFromSequenceId(int sequenceId)
        {
            try
            {
                if (_processingPromoTableSequence.ContainsKey(sequenceId))
                {
                    return _processingPromoTableSequence[sequenceId] as DaltaDex.ProcessPromoData;
                }
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("LoyaltySession GetPromoFromSequenceId", e, "GetPromoFromSequenceId",
                                      705);
            }
            return null;
        }
        
        /// <summary>
        /// Returns a promo only when both ids are present and point to the very same object, so a
        /// pair left mismatched by AddPromo or RemovePromo gives null.
        /// </summary>
        public DaltaDex.ProcessPromoData GetPromo(int entryId, int sequenceId)
        {
            try
            {
                //check both entry and sequence first to insure that they are the same.
                if (_processingPromoTableEntry.ContainsKey(entryId) && _processingPromoTableSequence.ContainsKey(sequenceId))
                {
                    DaltaDex.ProcessPromoData foundEntry = _processingPromoTableEntry[entryId] as DaltaDex.ProcessPromoData;
                    //For safty, we also check to insure that the entry is the same we want.
                    if(ReferenceEquals(foundEntry, _processingPromoTableSequence[sequenceId] as DaltaDex.ProcessPromoData))
                        return foundEntry;
                }
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("LoyaltySession GetPromo", e, "GetPromo",
                                      726);
            }
            return null;
        }
        // IDispose
        public void Dispose()
        {
            // Finalization is suppressed because Dispose only sets the flag, and after that the
            // finalizer would do nothing more.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposing argument is not used; both the Dispose and finalizer paths only set
        /// _Disposed, and the promo and activation tables stay as they are.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                _Disposed = true;
            }
        }

        /// <summary>
        /// Runs only if Dispose was never called, and then only marks the object as disposed.
        /// </summary>
        ~LoyaltySession()
        {
            Dispose(false);
        }
    }
}
