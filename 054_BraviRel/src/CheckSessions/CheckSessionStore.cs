/*
 * Keeps the member cards attached to a check as numbered session values. Keys eFqCard1, eFqCard2
 * and so on hold serialized cards, the matching eFqCardMgr keys hold manager override text, and
 * eFqCardCnt holds how many cards are stored. All reads and writes pass through
 * GetSessionDataFromCheck and SetDataOnCheck, which log the key and hand it to the injected
 * check-data object. Adding a card fills the slot after the last filled one, deleting blanks a
 * slot and lowers the count, and reading scans slots upward until it has found as many cards as
 * the count says. Deletion can leave empty slots, so every scan skips blanks.
 */
using System;
using TelteBex;
using BraviRel;
using CardSessionSerialization;
using EFreqMemberInformation;



namespace CheckSessions
{
    /// <summary>
    /// Manages session data.
    /// </summary>
    internal class CheckSessionStore
    {
        private AlohaFOHObject mAlohaFOHObject;
        /// <summary>
        /// Shared zero-length array used in place of a missing session list, so the lookups in
        /// SetCardSessionsOnCheck run without null checks.
        /// </summary>
        private static MemberInformation[] _emptyMemberInformation = new MemberInformation[0];
        protected ILogWriter Logger { get; private set; }

        /// <summary>
        /// The logger and the check-data object are both used by every session read and write
        /// below.
        /// </summary>
        public CheckSessionStore(ILogWriter logWriter_,AlohaFOHObject alohaFOHObject_)
        {
            Logger = logWriter_;
             mAlohaFOHObject = alohaFOHObject_;
        }

        /// <summary>
        /// SetCardSessionsOnCheck
        /// Essentially adds member to existing session data.
        /// <param name="checkId_"></param>
        /// <param name="memberInformation_"></param>
        /// <param name="termNum_"></param>
        /// </summary>
        public void SetCardSessionsOnCheck(int checkId_, MemberInformation[] memberInformation_,int termNum_ )
        {
            if (!FeatureFlags.FeatureFlags.IsEnabled(504)) // Check to ignore all
                return;

            try
            {
                // A null array throws here and is caught and logged below. An empty array writes
                // nothing, not even the count.
                int numberOfMembers = memberInformation_.Length;

                if (numberOfMembers > 0)
                {
                    MemberInformation[] sessionDataInformation = null;

                    // Existing cards are read only when the next free slot is above 1, which needs
                    // a positive count and at least one filled slot. Otherwise the check is
                    // treated as having no cards.
                    int cardNumberIndex = GetNextAvailableCardnumberIndex(checkId_, termNum_);
                    if (cardNumberIndex > 1)
                    {
                        sessionDataInformation = GetCardSessions(checkId_);
                    }

                    // Changed to prevent empty set from causing a null reference exception in cases where data wasn't found or wasn't determined correctly - 20091222
                    MemberInformation[] c = sessionDataInformation;
                    if (sessionDataInformation == null)
                    {
                        c = _emptyMemberInformation;
                    }
                    // The new total starts from the non-null cards actually read back, not from
                    // the stored eFqCardCnt. A stored count larger than the cards found is
                    // therefore lowered on this write.
                    int lcardTotal = Array.FindAll(c, delegate(MemberInformation mcollEntry) { return mcollEntry != null; }).Length;


                    string[] lcardNumberInSession = Array.ConvertAll(c,
                        delegate(MemberInformation mcollEntry) { return mcollEntry == null ? null : mcollEntry.GetDisplayText(); });

                    //Adds only new cardnumber in the session - 20090916

                    foreach (MemberInformation memberToCheck in memberInformation_)
                    {
                        // Duplicates are judged here by exact, case-sensitive display text, unlike
                        // the case-insensitive IsSameCard used by update and delete.
                        bool cardExistsInSession = Array.IndexOf(lcardNumberInSession, memberToCheck.GetDisplayText()) >= 0;
                        if (!cardExistsInSession)
                        {

                            // New cards take consecutive slots from the next free index. For
                            // example, with cards in slots 1 and 3 and a count of 2, the first new
                            // card goes to eFqCard4 and the next to eFqCard5.
                            string lcardKey = "eFqCard" + Convert.ToString(cardNumberIndex);
                            string lcardMgrKey = "eFqCardMgr" + Convert.ToString(cardNumberIndex);

                            SetDataOnCheck(checkId_, lcardKey, SessionDataSerializer.Serialize(memberToCheck));

                            // Deletion clears only eFqCardN, so a reused slot can still hold the
                            // previous card's override text. Blanking it stops GetCardSessions
                            // from attaching those overrides to the new card.
                            if (!string.IsNullOrEmpty(GetSessionDataFromCheck(checkId_, lcardMgrKey, termNum_)))
                            {
                                SetDataOnCheck(checkId_, lcardMgrKey, string.Empty);
                            }

                            cardNumberIndex++;
                            lcardTotal++;
                        }
                    }

                    // The count is written once after the loop, even when no card was new; in that
                    // case the read-back total is written again.
                    SetDataOnCheck(checkId_, "eFqCardCnt", Convert.ToString(lcardTotal));
                }
            }
            catch (Exception excp)
            {
                Logger.WriteException("SetSessionDataOnCheck",excp,"SetSessionDataOnCheck", 83);
            }
        }


        /// <summary>
        /// Replaces the stored manager override text for the first session card matching
        /// cardNumber_, but only when that card's loaded overrides are non-null and differ from
        /// managerOvverdes_. The slot is located again with FindCardSlot because the session array
        /// is packed, so array positions are not slot numbers.
        /// </summary>
        public void UpdateCardSessionOnCheck(int checkId_, string cardNumber_, ManagerOverrides managerOvverdes_)
        {
            if (!FeatureFlags.FeatureFlags.IsEnabled(508)) // Check to ignore all
                return;

            try
            {
                MemberInformation[] sessionDataInformation = GetCardSessions(checkId_);

                // GetCardSessions returns null when the check has no readable count, and then
                // nothing is written.
                if (sessionDataInformation != null)
                {

                    for (int i = 0; i < sessionDataInformation.Length; i++)
                    {
                        if (sessionDataInformation[i] != null && SessionDataSerializer.IsSameCard(sessionDataInformation[i], cardNumber_))
                        {
                            if (sessionDataInformation[i].overrides != null &&
                                !sessionDataInformation[i].overrides.Equals(managerOvverdes_))
                            {
                                int lslot = FindCardSlot(checkId_, sessionDataInformation[i]);
                                // A slot of 0 means no slot matched the card, so nothing is
                                // written.
                                if (lslot > 0)
                                    SetDataOnCheck(checkId_, "eFqCardMgr" + Convert.ToString(lslot), managerOvverdes_.SerializeToString());
                            }

                            break;
                        }
                    }
                }
            }
            catch (Exception excp)
            {
                Logger.WriteException("SetSessionDataOnCheck(ManagerOverrides)",excp,"UpdateSessionDataOnCheck", 111);
            }
        }

        /// <summary>
        /// Rewrites the serialized text in the slot holding the same card as memberInformation_,
        /// replacing its stored mode and category. The slot number and its override key stay as
        /// they are.
        /// </summary>
        public void UpdateMemberSessionData(int checkId_, string cardNumber_, MemberInformation memberInformation_)
        {
            if (FeatureFlags.FeatureFlags.IsEnabled(512)) // Check to ignore all
                return;

            try
            {
                MemberInformation[] sessionDataInformation = GetCardSessions(checkId_);
                if (sessionDataInformation != null)
                {
                    for (int i=0;i< sessionDataInformation.Length;i++)
                    {
                        if (sessionDataInformation[i] != null && SessionDataSerializer.IsSameCard(sessionDataInformation[i], memberInformation_.GetDisplayText()))
                        {
                            int lslot = FindCardSlot(checkId_, sessionDataInformation[i]);
                            if (lslot > 0)
                                SetDataOnCheck(checkId_, "eFqCard" + Convert.ToString(lslot), SessionDataSerializer.Serialize(memberInformation_));
                            break;
                        }
                    }
                }
            }
            catch (Exception excp)
            {
                Logger.WriteException("SetSessionDataOnCheck(ManagerOverrides)", excp, "UpdateSessionDataOfMember",138);
            }
        }

        /// <summary>
        /// The first slot (1..464) holding this card, or 0. Slots are scanned, so empty slots left
        /// by deleted cards before it do not matter.
        /// </summary>
        private int FindCardSlot(int checkId_, MemberInformation card_)
        {
            for (int lslot = 1; lslot <= 464; lslot++)
            {
                // The term number comes from AtgSettings rather than a parameter, the same term
                // GetCardSessions(int) reads from.
                string lslotData = GetSessionDataFromCheck(checkId_, "eFqCard" + Convert.ToString(lslot), AtgSettings.Instance.TermNum);
                if (!string.IsNullOrEmpty(lslotData) && SessionDataSerializer.IsSameCard(card_, lslotData))
                    return lslot;
            }
            return 0;
        }

        /// <summary>
        ///  Method gets the next available check index for cardnumber storage in session for saving the cardnumber 
        ///  in tranlist for card reprint , vew tenderlist  and  so on. 
        /// </summary>
        /// <param name="checkId_"></param>
        /// <param name="termNum_"></param>

        /// <returns>
        /// eFqCard1 to eFqCard465 cardnumbers can be placed in check session data. When the search limit is reached
        /// the method returns the index of the last card found, minimum is 1.
        /// </returns>
        private int GetNextAvailableCardnumberIndex(int checkId_, int termNum_)
        {

            // Remembers the last filled slot seen. It stays 1 until one is found, and it is
            // returned when the count cannot be parsed or the scan passes slot 464.
            int defaultCardNumberIndex = 1;
            int cardNumberIndex = 1;

            try
            {
                string lcardCount = GetSessionDataFromCheck(checkId_, "eFqCardCnt", termNum_);

                int numberOfCardNumbers = 0;

                // A missing or non-numeric eFqCardCnt, as after ResetSessionOnCheck, makes slot 1
                // the next slot.
                if (!int.TryParse(lcardCount, out numberOfCardNumbers))
                {
                    return defaultCardNumberIndex;
                }

                if (numberOfCardNumbers > 0)
                {
                    // Trace: with a count of 2, eFqCard1 filled, eFqCard2 empty and eFqCard3
                    // filled, the loop reads slots 1 to 3. The count reaches 0 after slot 3, and
                    // the method returns 4, the slot after the last filled one.
                    while (true)
                    {
                        //Get the cardnumber and check availability in the session data

                        string cardNumberKey = "eFqCard" + Convert.ToString(cardNumberIndex);
                        string cardNumber = GetSessionDataFromCheck(checkId_, cardNumberKey,termNum_);

                        // The limit is tested after the read, so slot 465 is read but never
                        // counted. Reaching it returns the last filled slot found instead of an
                        // index past the limit.
                        if (cardNumberIndex > 464)  // The number of cards was increased to 465
                        {
                            Logger.Write(LogSeverityLevel.Warning, "Card count index has reached {0}. Existing GetNextAvailableCardnumberIndex to prevent endless loop.", 464);
                            cardNumberIndex = defaultCardNumberIndex;
                            break;
                        }

                        if (!String.IsNullOrEmpty(cardNumber))
                        {
                            defaultCardNumberIndex = cardNumberIndex;
                            numberOfCardNumbers--;
                        }

                        cardNumberIndex++;

                        if (numberOfCardNumbers <= 0)
                        {
                            break;
                        }
                    }

                }
                else
                {
                    // A zero or negative count leaves the index at 1.
                    Logger.Write(LogSeverityLevel.Debug, "Current member count on check is 0.");
                }
            }
            catch (Exception ex)
            {
                Logger.WriteException("GetNextAvailableCardnumberIndex", ex, "GetNextAvailableCardnumberIndex",200);
            }


            return cardNumberIndex;
        }

        /// <summary>
        /// Builds a temporary MemberInformation carrying only the check id and card number, because
        /// DeleteCardFromCheck matches on those two values alone.
        /// </summary>
        public void DeleteCardByNumber(int checkId_, string cardNumber_,int termNum_)
        {
            MemberInformation memberInformation = new MemberInformation();
            memberInformation.checkId = checkId_;
            memberInformation.SetDisplayText(cardNumber_);
            DeleteCardFromCheck(memberInformation,termNum_);
        }

        /// <summary>
        /// DeleteCardFromCheck
        /// Removes a member from existing session data.
        /// <param name="memberInformation_"></param>
        /// <param name="termNum_"></param>
        /// </summary>
        public void DeleteCardFromCheck(MemberInformation memberInformation_,int termNum_)
        {
            if (FeatureFlags.FeatureFlags.IsEnabled(516))
                return;

            if (memberInformation_ == null)
            {
                return;
            }

            // Invalid input is only logged; the search still runs with it.
            if (memberInformation_.checkId <= 0 || string.IsNullOrEmpty(memberInformation_.GetDisplayText()))
            {
                Logger.Write(LogSeverityLevel.Warning, "DeleteSessionDataFromCheck CheckId - {0}, Card number - {1}", memberInformation_.checkId, memberInformation_.GetDisplayText());
            }

            try
            {
                string lcardCount = GetSessionDataFromCheck(memberInformation_.checkId, "eFqCardCnt",termNum_);

                int lnumberOfCardNumbers = 0;

                if (!int.TryParse(lcardCount, out lnumberOfCardNumbers))
                {
                    lnumberOfCardNumbers = 0;
                }

                int lindex = 1;
                
                if (lnumberOfCardNumbers > 0)
                {
                    // lnumCards counts down only on filled slots that do not match. The scan stops
                    // once every counted card has been checked, and empty slots left by earlier
                    // deletes do not use it up.
                    int lnumCards = lnumberOfCardNumbers;
                    while (true)
                    {
                        string lcardKey = "eFqCard" + Convert.ToString(lindex);
                        string lcardNumber = GetSessionDataFromCheck(memberInformation_.checkId, lcardKey,termNum_);

                        if (lindex > 464) // The number of cards was increased to 465
                        {
                            Logger.Write(LogSeverityLevel.Information, "Max card search index was reached.");
                            break;
                        }

                        if (String.IsNullOrEmpty(lcardNumber))
                        {
                            lindex++;
                            continue;
                        }

                        // Example: count 2 with "A" in slot 1 and "B" in slot 3. Deleting "B"
                        // passes slot 1 (lnumCards becomes 1), skips empty slot 2, matches slot 3,
                        // blanks eFqCard3 and writes a count of 1. The slot's eFqCardMgr value is
                        // not cleared here.
                        if (SessionDataSerializer.IsSameCard(memberInformation_, lcardNumber))
                        {
                            //Clean the cardnumber & reduce the card count 

                            SetDataOnCheck(memberInformation_.checkId, lcardKey, string.Empty);
                            // The count is lowered by one from the stored value, and only the
                            // first matching slot is cleared.
                            SetDataOnCheck(memberInformation_.checkId, "eFqCardCnt", Convert.ToString(lnumberOfCardNumbers - 1));

                            break;
                        }
                        else
                        {
                            //eFqCardCnt --, Reduce the count and process the next card. 

                            lnumCards--;
                            if (lnumCards <= 0)
                                break;
                        }

                        lindex++;
                    }
                }
                else
                {
                    Logger.Write(LogSeverityLevel.Debug, "Current member count on check is 0.");
                }

            }
            catch (Exception excp)
            {
                Logger.WriteException("DeleteSessionDataFromCheck",excp,"DeleteSessionDataFromCheck", 289);
            }
        }

        /// <summary>
        /// Every session write in this class goes through here, and while flag 520 is enabled all
        /// of them are dropped. Keys longer than 12 characters and values longer than 40 are logged
        /// as warnings but still passed on unchanged.
        /// </summary>
        private void SetDataOnCheck(int checkId_, string key_, string value_)
        {
            if (FeatureFlags.FeatureFlags.IsEnabled(520)) // Check to ignore all
                return;

            try
            {
                Logger.Write(3, "Writing Session Data name: {0}, value {1}", key_, value_);
                if (!string.IsNullOrEmpty(key_) && key_.Length > 12)
                {
                    Logger.Write(LogSeverityLevel.Warning, "SessionData name is length {0}, max 12", key_.Length);
                }
                if (!string.IsNullOrEmpty(value_) && value_.Length > 40)
                {
                    Logger.Write(LogSeverityLevel.Warning, "SessionData value is length {0}, max 40", value_.Length);
                }
                mAlohaFOHObject.SetDataOnCheck(checkId_, key_, value_);
            }
            catch(Exception excp)
            {
                Logger.WriteException("SetSessionDataOnCheck",excp,"SetSessionDataOnCheck", 313);            
            }
        }

        /// <summary>
        /// Reads the session list for the term number held in AtgSettings.
        /// </summary>
        public MemberInformation[] GetCardSessions(int checkId_)
        {
            return GetCardSessions(AtgSettings.Instance.TermNum, checkId_);
        }

        /// <summary>
        /// Returns null when checkId_ is not positive or eFqCardCnt is missing, non-numeric, zero
        /// or negative. Otherwise the array has exactly count entries, filled from the front in
        /// slot order. Entries not found stay null, so callers skip null entries.
        /// </summary>
        public MemberInformation[] GetCardSessions(int termNum_ , int checkId_)
        {
            MemberInformation[] lcollEntries = null;

            try
            {
                if (checkId_ > 0)
                {
                    int lnumberOfCardNumbers = 0;
                    int lindex = 0;

                    string lcardCount = GetSessionDataFromCheck(checkId_, "eFqCardCnt",termNum_);
                    if (!int.TryParse(lcardCount, out lnumberOfCardNumbers))
                    {
                        lnumberOfCardNumbers = 0;
                        Logger.Write(LogSeverityLevel.Debug, "Current member count on check is 0.");
                        return lcollEntries;
                    }

                    if (lnumberOfCardNumbers > 0)
                    {
                        //Allocate the collection memory to the world xml data 
                        lcollEntries = new MemberInformation[lnumberOfCardNumbers];

                        // Trace: with a count of 2, "A" in slot 1, slot 2 empty and "B" in slot 3,
                        // the result is [A, B]. A's overrides come from eFqCardMgr1 and B's from
                        // eFqCardMgr3.
                        int lcurrentCardsIndex = 1;
                        while (true)
                        {
                            string lcardKey = "eFqCard" + Convert.ToString(lcurrentCardsIndex);

                            if (lcurrentCardsIndex > 464)  // The number of cards was increased to 465
                            {
                                Logger.Write(LogSeverityLevel.Warning, "Card count index has reached {0}. Existing GetSessionFromCheck to prevent endless loop.", 464);
                                Logger.Write(LogSeverityLevel.Warning, "Found {0} out of  {1} in session information", lindex + 1, lnumberOfCardNumbers);
                                break;
                            }

                            if (string.IsNullOrEmpty(lcardKey))
                            {
                                lcurrentCardsIndex++;
                                continue;
                            }

                            MemberInformation lmemberInfo = new MemberInformation();
                            string lcardMgrKey = "eFqCardMgr" + Convert.ToString(lcurrentCardsIndex);


                            lmemberInfo.checkId = checkId_;

                            string sessionData = GetSessionDataFromCheck(checkId_, lcardKey,termNum_);

                            // The index advances before the empty check, so a blank slot moves the
                            // scan on instead of being read again.
                            lcurrentCardsIndex++;

                            if (string.IsNullOrEmpty(sessionData))
                            {
                                continue;
                            }

                            SessionDataSerializer.Deserialize(lmemberInfo, sessionData);
                            
                            //Ensure the card is not in the list yet.
                            if (Array.FindIndex(lcollEntries, delegate(MemberInformation collEntry) { return collEntry != null && collEntry.GetDisplayText() == lmemberInfo.GetDisplayText(); }) == -1)
                            {
                                // A repeated display text (exact, case-sensitive match) is dropped
                                // without taking a place, and the scan continues past it. Only
                                // kept cards get overrides, read from the eFqCardMgr key of the
                                // same slot.
                                lmemberInfo.overrides.DeserializeFromString(GetSessionDataFromCheck(checkId_, lcardMgrKey,termNum_));
                                lcollEntries[lindex] = lmemberInfo;
                                lindex++;
                            }

                            // Kill the loop. break, break. kill, kill
                            if (lindex >= lnumberOfCardNumbers)
                            {

                                // Stopping when lindex reaches the count also keeps
                                // lcollEntries[lindex] inside the array.
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception excp)
            {
                Logger.WriteException("GetSessionFromCheck",excp,"GetSessionFromCheck", 401);
            }

            return lcollEntries;
        }


        /// <summary>
        /// Every session read in this class goes through here. Flag 524 suppresses only the call
        /// trace and the key-length warning, never the read itself, and the value read is logged at
        /// level 3 either way.
        /// </summary>
        private string GetSessionDataFromCheck(int checkId_, string key_,int termNum_)
        {
            string lvalue;

            if (!FeatureFlags.FeatureFlags.IsEnabled(524))
            {
                Logger.Write(3, "GetSessionDataFromCheck(checkId={0}, name={1}) called", checkId_, key_);
                if (key_.Length > 12)
                {
                    Logger.Write(LogSeverityLevel.Warning, "SessionData name is length {0}, max 12", key_.Length);
                }
            }
            
            lvalue = mAlohaFOHObject.GetDataFromCheck(checkId_, key_,termNum_);
            Logger.Write(3, "GetSessionDataFromCheck(...) returning : {0}", lvalue);

            return lvalue;
        }

        /// <summary>
        /// Blanks only eFqCardCnt and leaves the eFqCardN and eFqCardMgrN values in place. With the
        /// count empty, GetCardSessions returns null, and the next add starts again at slot 1,
        /// clearing each reused slot's override key as it goes.
        /// </summary>
        public void ResetSessionOnCheck(int checkId_)
        {
            try
            {
                    SetDataOnCheck(checkId_, "eFqCardCnt", string.Empty);
            }
            catch (Exception excp)
            {
                Logger.WriteException("ResetSessionOnCheck",excp,"ResetSessionOnCheck", 429);
            }
        }
    }
}
