/*
 * Gives the loyalty integration its access to the point of sale. It reads checks and employees as
 * serialized DTOs, sends card assignment and configuration messages, applies comps and real-time
 * discounts, and keeps per-check card bookkeeping in check attributes. The constructor gathers the
 * COM helper objects from the factory, and most public methods then call one of them with the
 * terminal number taken from settings. Assignment indexes live in check attributes agnId000 to
 * agnId999, located by hashing the card number and probing; BuildRequest consumes the next index,
 * and MarkEfreqEod stamps the business date and drops the index of slots whose card has left the
 * check. The visit limit and claim text stay at their defaults until LoadLoyaltySettings runs,
 * because only that method fills those fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using AlohaFOHLib;
using TelteBex;
using AtgConnect;
using AtgConnect.Serialization;
using IxtaRo.Extensions;
using IxtaRo.Interfaces;
using IxtaRo.OfflineManagement;
using RalreTia;
using SybeDorEnterpriseLoyaltyClient;
using Newtonsoft.Json;
using Fenvivia.Ixtafen.Loyalty.Server.Api;
using Fenvivia.Ixtafen.Loyalty.Common.DataTypes;
using Aloha.Loyalty;
using Aloha;

namespace LoyaltyIntegration
{
    /// <summary>
    /// State is per terminal: terminalId is fixed at construction, and every COM call and message
    /// in this class is addressed with it.
    /// </summary>
    internal class LoyaltyDataAccess : ILoyaltyDataAccess
    {
        /// <summary>
        /// Object type passed with every check attribute read and write in this class (assignment
        /// slots, the end-of-day stamp and the coupon card number).
        /// </summary>
        private const int OBJ_CHECK = 540;

        /// <summary>
        /// Shared by every method here; the constructor also derives the "CheckFlags" prefixed
        /// writer from it.
        /// </summary>
        private ILogWriter log;
        /// <summary>
        /// Only tested for null in ApplyRealTimeEFreqDiscounts; when the factory could not supply
        /// it, that method returns false with an empty reject reason.
        /// </summary>
        private SybeDorEFreqHelper m_eFreqHelper;
        private SybeDorLoyaltyHelper m_loyaltyHelper;
        private SybeDorLoyaltyHelper2 m_loyaltyHelper2;
        private SybeDorLoyaltyHelper4 m_loyaltyHelper4;
        private SybeDorLoyaltyHelper5 m_loyaltyHelper5;
        private SybeDorMessaging m_messager;
        private IFenviviaFuncs17 m_fenviviaFuncs;
        /// <summary>
        /// Optional: RefreshCheck falls back to m_fenviviaFuncs.RefreshCheckDisplay when this is
        /// null.
        /// </summary>
        private SybeDorRefreshDisplay m_atgRefreshDialog;
        /// <summary>
        /// Optional: GetCheckEntriesNew logs an error and returns null when this is null.
        /// </summary>
        private IARadFenviviaFuncs23 m_alohaFohObject;
        private AlohaData m_alohaData;
        private IAlohaEntities m_alohaEntities;
        private int terminalId;
        /// <summary>
        /// Filled by SetInternalSettings from "delMemberReducesMaxVisits" and passed as 1 or 0 to
        /// the visit count call.
        /// </summary>
        private bool m_ExcludeMembersInDeletedCards;
        /// <summary>
        /// Zero or less disables the visit limit; it stays 0 until LoadLoyaltySettings has run.
        /// </summary>
        private int m_maximumVisitsPerDay;
        /// <summary>
        /// Null until a configuration containing "claimIDMessageText" is loaded; later loads
        /// without that key keep the previous text.
        /// </summary>
        private string m_claimIdMessageText;
        private AtgSettings m_Settings;
        /// <summary>
        /// Comp and promo lists are only held here for other code; they are null until the matching
        /// setter is called.
        /// </summary>
        private System.Collections.Generic.IList<AtgConnect.CompType> m_comps;
        private System.Collections.Generic.IList<AtgConnect.PromoType> m_promos;

        /// <summary>
        /// The POS objects come from the factory's licensed COM creation; one that cannot be had is
        /// left null, and the calls that need it fail or are skipped where they check for it.
        /// </summary>
        public LoyaltyDataAccess(ILogWriter log, IAlohaEntities alohaEntities, AlohaFOHFactoryBase factory, AtgSettings settings)
        {
            this.log = log;
            m_alohaEntities = alohaEntities;
            m_Settings = settings;
            // Read once; a terminal number change in settings after construction is not seen by
            // this instance.
            terminalId = settings.TermNum;
            // Each helper is fetched separately, so one unlicensed or failing interface leaves
            // only its own field null.
            m_eFreqHelper = GetOrNull<SybeDorEFreqHelper>(factory);
            m_loyaltyHelper = GetOrNull<SybeDorLoyaltyHelper>(factory);
            m_loyaltyHelper2 = GetOrNull<SybeDorLoyaltyHelper2>(factory);
            m_loyaltyHelper4 = GetOrNull<SybeDorLoyaltyHelper4>(factory);
            m_loyaltyHelper5 = GetOrNull<SybeDorLoyaltyHelper5>(factory);
            m_messager = GetOrNull<SybeDorMessaging>(factory);
            m_atgRefreshDialog = GetOrNull<SybeDorRefreshDisplay>(factory);
            m_alohaFohObject = GetOrNull<IARadFenviviaFuncs23>(factory);
            // Unlike the helpers, this object comes from a separate factory call; its failure is
            // logged and m_fenviviaFuncs stays null, and every check attribute method then throws
            // a NullReferenceException.
            try
            {
                m_fenviviaFuncs = factory.GetFenviviaFuncs<IFenviviaFuncs17>();
            }
            catch (Exception e)
            {
                log.WriteException("LoyaltyDataAccess", e);
            }
            m_alohaData = AlohaEntitiesFactory.GetAlohaData();
            // The flags manager shares the same AlohaData instance as this class and is built
            // last, so it exists even when some COM objects are null.
            m_CheckFlagsManager = new LoyaltyCheckCache.OfflineCheckFlagsManager(log.ProvidePrefixWriter("CheckFlags"), m_alohaData);
        }

        public System.Collections.Generic.IList<AtgConnect.CompType> GetCompTypes()
        {
            return m_comps;
        }

        public void SetCompTypes(System.Collections.Generic.IList<AtgConnect.CompType> value)
        {
            m_comps = value;
        }

        public System.Collections.Generic.IList<AtgConnect.PromoType> GetPromoTypes()
        {
            return m_promos;
        }

        public void SetPromoTypes(System.Collections.Generic.IList<AtgConnect.PromoType> value)
        {
            m_promos = value;
        }

        public string ClaimIdMessageText { get { return m_claimIdMessageText; } }

        /// <summary>
        /// Any exception from the factory is swallowed and turned into null, so a missing interface
        /// surfaces later as a null field rather than a failed construction.
        /// </summary>
        private T GetOrNull<T>(AlohaFOHFactoryBase factory) where T : class
        {
            try
            {
                return factory.GetARadAPI<T>();
            }
            catch (Exception)
            {
                return null;
            }
        }

        private IOfflineCheckFlagsManager m_CheckFlagsManager;
        public IOfflineCheckFlagsManager CheckFlagsManager { get { return m_CheckFlagsManager; } }

        /// <summary>
        /// Gets the assignment index for the specified card number
        /// </summary>
        /// <param name="checkId">Check id</param>
        public int GetAssignmentIndex(int checkId, string cardNumber)
        {
            // Read-only lookup: the probed slot name is ignored and nothing is written, so a card
            // without a slot yields 0.
            string attribute;
            string combo = FindAssignmentSlot(checkId, cardNumber, out attribute);
            return GetSlotIndex(cardNumber, combo);
        }
        /// <summary>
        /// Linear probing over the check attributes agnId000..agnId999, starting at
        /// HashInt(cardNumber). Probing stops at an empty slot, at a slot whose value starts with
        /// cardNumber (case-insensitive), or after wrapping back to the seed. attrName is the last
        /// slot probed, which is where the caller stores.
        /// </summary>
        private string FindAssignmentSlot(int checkId, string cardNumber, out string attrName)
        {
            int count;
            // Example: for cardNumber "A" the hash is 5381*33+65 = 177638, so probing starts at
            // slot 638, i.e. attribute agnId638.
            count = (int)HashInt(cardNumber);
            int firstSeed = count;

            string combo = string.Empty;
            do
            {
                // D3 pads to three digits, so slot 7 is read as agnId007; count wraps from 999 to
                // 0 after the modulo below.
                attrName = string.Format("agnId{0:D3}", count);
                // A null attribute is treated as empty, which ends the probe at the first unused
                // slot.
                combo = m_fenviviaFuncs.GetObjectAttribute(OBJ_CHECK, checkId, attrName) ?? string.Empty;
                count++;
                count %= 1000;
            }
            while (!String.IsNullOrEmpty(combo) && !combo.StartsWith(cardNumber, StringComparison.OrdinalIgnoreCase) && count != firstSeed);

            // An empty slot means this card has no entry yet. It is reported as index 0 so the
            // first increment yields 1.
            if (combo.Equals(string.Empty))
                return string.Format("{0};{1}", cardNumber, 0);
            else
                return combo;
        }
        /// <summary>
        /// Multiply-by-33-and-add hash seeded with 5381; uint arithmetic wraps silently on
        /// overflow, and each char is cut to its low byte before adding, so only the low 8 bits of
        /// a character count.
        /// </summary>
        private uint HashInt(string str)
        {
            uint hash = 5381;
            foreach (char chr in str.ToCharArray())
                hash = (hash << 5) + hash + (byte)chr;

            // The modulo keeps the result in 0..999, matching the thousand agnId slot names.
            return hash % 1000;
        }
        /// <summary>
        /// Stored format is "cardNumber;index". AssignmentSlot parses it by splitting on ';', so
        /// cardNumber must not contain ';'.
        /// </summary>
        private void StoreAssignmentSlot(int checkId, string cardNumber, string attribute, int index)
        {
            string combo = string.Format("{0};{1}", cardNumber, index);
            // Overwrites whatever the slot held, so callers must pass the attribute name returned
            // by FindAssignmentSlot to keep a card in the slot it was found in.
            m_fenviviaFuncs.SetObjectAttribute(OBJ_CHECK, checkId, attribute, combo);
        }


        /// <summary>
        /// The slot value alone determines the index. cardNumber is not consulted here.
        /// </summary>
        private static int GetSlotIndex(string cardNumber, string slotValue)
        {
            // Throws if slotValue has no ';' or a non-numeric index, since AssignmentSlot parses
            // it strictly.
            return new AssignmentSlot(slotValue).GetIndex();
           
        }

        /// <summary>
        /// Increases the next valid assignment index for the specified card number
        /// </summary>
        /// <param name="checkId">Check id</param>
        public int IncrementAssignmentIndex(int checkId, string cardNumber)
        {
            // These value are stitched together in a single attribute to avoid 
            // data upgrades in production environments
            string attribute;
            // Find, read and store run as separate COM calls with no lock here, so the slot is
            // assumed not to change between them.
            string combo = FindAssignmentSlot(checkId, cardNumber, out attribute);
            var index = GetSlotIndex(cardNumber, combo);
            // Example: slot agnId638 holding "A;2" is rewritten to "A;3" and 3 is returned; an
            // empty slot becomes "A;1" and 1 is returned.
            StoreAssignmentSlot(checkId, cardNumber, attribute, index + 1);
            return index + 1;
        }

        public void ResetAssignmentIndex(int checkId, string cardNumber)
        {
            string attribute;
            string combo = FindAssignmentSlot(checkId, cardNumber, out attribute);
            // Stores 1, not 0, so the next IncrementAssignmentIndex call returns 2;
            // ResetGhostedAssignmentSlots uses 0 instead so that a returning card restarts at 1.
            StoreAssignmentSlot(checkId, cardNumber, attribute, 1);
        }

        public TxAssignRequest BuildRequest(Aloha.Loyalty.UpdateArgs x)
        {
            TxAssignRequest assignment;
            log.Write("In BuildRequest, args.Entries.Count = {0}", x.Entries.Count);
            // Building a request has a side effect: it consumes the next assignment index for this
            // card on this check.
            var index = IncrementAssignmentIndex((int)x.CheckId, x.CardNumber);
            assignment = new TxAssignRequest()
            {
                assignmentIndex = index,
                cardNumber = x.CardNumber,
                checkID = (int)x.CheckId,
                dateOfBusiness = GetDOB()
            };

            // Wraps the card number as "?{card};"; card "A" gives "?A;".
            assignment.magStripe = string.Format("?{0};", x.CardNumber);
            assignment.managerOverrideMagCardOnly = (int)x.ManagerOverrides.MagCardOnly;
            assignment.managerOverrideMaxChecks = (int)x.ManagerOverrides.MaxChecks;
            assignment.managerOverrideSeries = (int)x.ManagerOverrides.CardSeries;

            var details = new CheckDetail
            {
                currencyDesignator = AtgSettings.Instance.AlohaIniSettings.GetIntValue("COUNTRYCURRENCYCODE", 840),
                dayPartID = System.DateTime.Now.Hour,
                employeeID = (int)x.EmployeeId,
                employeeNickname = GetEmployeeNicknameFromId(x.EmployeeId),
                openTime = new Fenvivia.Ixtafen.Loyalty.Common.DataTypes.TimeOfDay(System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second),
                queueID = (int)x.QueueId,
                tableID = (int)x.TableId,
                revenueCenterID = (int)x.RevenueCenterId,
                tableDefID = (int)x.TableDefId,
                checkItems = x.Entries.Select(e => 
                    new CheckItem{checkItemID = (int)e.Id,comp=e.IsComp, discountPrice = e.DiscountPrice, itemID = (int)e.ItemId, orderModeID = e.OrderModeId, 
                        orderTime = new TimeOfDay(e.OrderTime.Hour, e.OrderTime.Minute, e.OrderTime.Second), parentCheckItemID = ((int)e.ParentCheckItemId), price = e.Price,
                        promo = e.IsPromo, splitFactor = e.SplitFactor, splitPrimary = e.SplitPrimary}).ToList()
            };

            assignment.checkDetail = details;

            return assignment;
        }

        public TxAssignRequest GetAssignmentDetails(int checkId, int employeeId, string cardNumber)
        {
            LoyaltyUpdateRequestedDto loyaltyUpdateData;
            // The query string asks for the check together with its table, entries, comps, promos,
            // attributes, payments and loyalty members with card info, in one blob.
            byte[] blob = m_alohaData.GetObjectById("Check[Table, .entries, Comp, Promo, ObjectAttribute, Payment, .loyalty_members[.card_info]]", checkId);
            var check = CheckDto.Deserialize(blob);
            log.Write("Check Data");
            blob = m_alohaData.GetObjectById("Employee", employeeId);
            var emp = EmployeeDto.Deserialize(blob);
            log.Write("Employee Data");
            loyaltyUpdateData = new LoyaltyUpdateRequestedDto()
            {
                Check = check,
                Employee = emp,
                CheckId = (uint)checkId,
                EmployeeId = (uint)employeeId,
                TerminalId = (uint)terminalId,
                Timestamp = (ulong)DateTime.Now.ToFileTime(),
            };
            
            var updates = loyaltyUpdateData.ToAtgType(log);
            // Select is lazy and FirstOrDefault stops at the first match, so BuildRequest, and its
            // index increment, runs only for the updates up to and including the requested card;
            // null is returned when no update carries that card.
            return updates.Select(BuildRequest).FirstOrDefault(x => x.cardNumber == cardNumber);
        }

        public int GetStoreId()
        {
            // Returns whatever the enterprise ini reader gives for a missing StoreID key, since no
            // default is passed.
            return m_Settings.EnterpriseIniSettings.GetIntValue("StoreID");
        }

        public void AssignCards(int checkId, int employeeId, LoyaltyAssignmentInfo[] infos)
        {
            LoyaltyAddMembersDto request = new LoyaltyAddMembersDto();

            log.WriteFunctionStart("AssignCards", checkId, employeeId );
            request.CheckId = (uint)checkId;
            request.TerminalId = (uint)terminalId;
            request.EmployeeId = (uint)employeeId;
            request.Members = new System.Collections.Generic.List<LoyaltyMemberDto>();
            // An empty infos array still sends an Assign message, with an empty member list.
            foreach (var info in infos)
            {
                var loyaltyMemberInfo = new LoyaltyMemberDto
                {
                    CardInfo = new LoyaltyCardInfoDto
                    {
                        LoyaltyProvider = "EFREQ",
                        CardName = info.MemberName,
                        CardNumber = info.MemberId,
                        AssignmentId = 1,
                        CheckText = info.TailCheckText,
                        VoucherText = info.VoucherText,
                        GuestText = info.MemberText,
                        RedeemRewards = info.RedeemRewards
                    }
                };
                // Without an approval the three override fields keep their DTO defaults.
                if (info.ManagerApproval != null)
                {
                    loyaltyMemberInfo.CardInfo.ManagerOverrideForCardSeries = (uint)info.ManagerApproval.series;
                    loyaltyMemberInfo.CardInfo.ManagerOverrideForManualCardEntry = (uint)info.ManagerApproval.magCardOnly;
                    loyaltyMemberInfo.CardInfo.ManagerOverrideForMaxVisits = (uint)info.ManagerApproval.maxChecks;
                }

                // The online flags are read for every member before PurgeOverwriteFlags below, so
                // the purge cannot change the values carried in this request.
                loyaltyMemberInfo.IsOnline = m_CheckFlagsManager.GetCheckOnlineFlag((uint)checkId);
                loyaltyMemberInfo.IsAssignedOnline = m_CheckFlagsManager.GetCardAssignedOnlineFlag((uint)checkId, info.MemberId);
                log.Write("Storing assigned online for check {0} member {1} value {2}",
                    checkId, info.MemberId, loyaltyMemberInfo.IsAssignedOnline);
                loyaltyMemberInfo.IsForgottenCard = info.IsForgottenCard;

                request.Members.Add(loyaltyMemberInfo);
            }
            m_CheckFlagsManager.PurgeOverwriteFlags((uint)checkId);

            byte[] arr = LoyaltyAddMembersDto.SerializeToBytes(request);
            // Sent through m_messager with the Assign command; a null messager throws here, after
            // the flags have already been purged.
            m_messager.ProcessMessage(terminalId, (int)LoyaltyUpdateCommand.Assign, arr.Length, arr);

            log.WriteFunctionEnd("AssignCards");
        }
         
        public void AssignCard(int checkId, int employeeId, LoyaltyManagerApproval approval, string cardSearch, string memberName, System.Collections.Generic.IList<int> entries, LoyaltyAssignmentInfo info)
        {
            // Mutates the caller's info: memberName is used only when the info has no name of its
            // own.
            info.MemberName = info.MemberName ?? memberName;
            AssignCards(checkId, employeeId, new []{info});
        }

        public void DeleteCard(int checkId, int employeeId, LoyaltyManagerApproval approval, string cardId)
        {
            log.WriteFunctionStart("DeleteCard", checkId, employeeId, approval, cardId);
            // A one-element array is passed by ref together with a count of 1, as the COM
            // signature requires.
            AlohaFOHLib.LoyaltyMemberInfo[] toDelete = new[] { new AlohaFOHLib.LoyaltyMemberInfo() { CardNumber = cardId, Name = string.Empty } };

            log.Write("Preparing to call loyaltyHelper4.DeleteLoyaltyMemberFromCheck({0}, {1}, 1, ref toDelete)", terminalId, checkId);
            try
            {
                m_loyaltyHelper4.DeleteLoyaltyMemberFromCheck(terminalId, checkId, 1, ref toDelete);
            }
            catch (Exception e)
            {
                log.WriteException("DeleteCard", e, "DeleteCard", 315);
                // Logged, then rethrown unchanged, so callers see the original COM failure.
                throw;
            }
            log.WriteFunctionEnd("DeleteCard");
        }

        public TerminalCheck GetCheckOps(int checkId)
        {
            var terminalOps = m_alohaEntities.FindTerminalOps(terminalId);

            ICheckOps check;
            var res = terminalOps.GetCheckOps(checkId, out check);
            // Any nonzero result code is turned into a plain Exception that carries only the check
            // id.
            if (res.Code != 0) throw new Exception(string.Format("Could not find CheckOps for id {0}", checkId));
            return new TerminalCheck(check, terminalOps);
        }

        #region eFreq SybeDorLoyaltyHelper Methods

        public void SaveStoreAttributes(System.Collections.Generic.List<IKeyValuePair> settings)
        {
            // Copied to an array because the COM call takes the attributes by ref.
            IKeyValuePair[] attributes = settings.ToArray();
            m_loyaltyHelper5.SetLoyaltyStoreAttributes(terminalId, ref attributes);
        }

        public LoyaltyMemberDto[] GetLoyaltyMemberInfos(int checkId)
        {
            byte[] blob = m_alohaData.GetObjectById("Check[.loyalty_members[.card_info]]", checkId);
            CheckDto check = CheckDto.Deserialize(blob);

            // Yields an empty array, never null, when the check or its member list is missing.
            if(check != null && check.LoyaltyMembers != null)
                return check.LoyaltyMembers.ToArray();

            return new LoyaltyMemberDto[]{};

        }

        private IEnumerable<CheckDto> GetAllChecks()
        {
            var start = System.DateTime.Now;

            try
            {
                // Uses a fresh AlohaData instance rather than m_alohaData; all checks are fetched
                // in one blob with their attributes and loyalty members.
                AlohaData ad = AlohaEntitiesFactory.GetAlohaData();
                byte[] blob = ad.GetAllObjects("Check[ObjectAttribute, .loyalty_members[.card_info]]");
                var checks = CheckCollectionDto.Deserialize(blob);
                if (checks != null && checks.Items != null)
                    return checks.Items;
                else
                    return Enumerable.Empty<CheckDto>();
            }
            finally
            {
                // Runs in finally, so a slow call is logged even when fetching or deserializing
                // throws; 5000 ms is the threshold.
                log.WriteTimingOnlyIfSlow("GetAllChecks", start, 5000/*more than 5 seconds is slow*/);
            }
        }

        public IEnumerable<CheckDto> GetChecksWithLoyaltyMembers()
        {
            IEnumerable<CheckDto> allChecks = GetAllChecks();

            // The query is lazy: checks are fetched at once, but filtering runs on enumeration. A
            // check qualifies only when it is open and at least one member's card is flagged as a
            // carry-over card; CardInfo is read for every member without a null check.
            return from check in allChecks
                   where !check.IsClosed && check.LoyaltyMembers != null
                   && check.LoyaltyMembers.Any(member => member.CardInfo.IsCarryOverCard == true)
                   select check;
        }

        public bool IsEfreqEodCurrent(int checkID)
        {
            // MarkEfreqEod writes this attribute as the ticks of the business date.
            var stringdate = m_fenviviaFuncs.GetObjectAttribute(OBJ_CHECK, checkID, "newEfreqEOD");

            long lastStoreTimeUpdated;

            // A missing or non-numeric stamp counts as not current.
            if (!String.IsNullOrEmpty(stringdate) && long.TryParse(stringdate, out lastStoreTimeUpdated))
            {
                // Example: a stamp holding yesterday's business date ticks is less than today's,
                // so the check is reported as not yet processed for this day.
                return lastStoreTimeUpdated >= GetDOB().Ticks;
            }
            else
            {
                return false;
            }
        }

        public void MarkEfreqEod(CheckDto check)
        {
            // The stamp is written before the slots are reset, so a failure during the reset still
            // leaves the check marked for this business date.
            m_fenviviaFuncs.SetObjectAttribute(OBJ_CHECK, (int)check.Id,
                "newEfreqEOD", GetDOB().Ticks.ToString());

            ResetGhostedAssignmentSlots(check);
        }

        /// <summary>
        /// After end of day, slots belonging to cards no longer on the check keep their card number
        /// but drop to index 0. A card later reassigned then restarts at 1 via
        /// IncrementAssignmentIndex.
        /// </summary>
        private void ResetGhostedAssignmentSlots(CheckDto check)
        {
            // Checks with no attributes have no slots to reset; otherwise LoyaltyMembers is
            // enumerated directly, so it must be non-null here.
            if(check.Attributes != null && check.Attributes.Count > 0)
            {
                int checkId = (int)check.Id;
                // Each current member's slot name is found by live probing, which reads check
                // attributes through COM rather than from the snapshot in check.Attributes.
                var ids = from member in check.LoyaltyMembers
                    select GetCardAttributeName(checkId, member.CardInfo.CardNumber);
                var idSet = new System.Collections.Generic.HashSet<string>(ids);

                foreach(var attribute in check.Attributes)
                {
                    string key = attribute.Key;
                    if(key.StartsWith("agnId"))
                    {
                        // We keep the card number in the attribute
                        // but force the index to 0.
                        if(!idSet.Contains(key))
                        {
                            // Each leftover value must have the "card;index" form, or parsing
                            // throws and stops the loop partway.
                            var slot = new AssignmentSlot(attribute.Value);
                            StoreAssignmentSlot(checkId, slot.GetKey(), key, 0);
                        }
                    }
                }
            }
        }

        private string GetCardAttributeName(int checkId, string cardNumber)
        {
            string attribute;
            // For a card with no slot yet, the name returned is the first empty slot reached by
            // the probe.
            FindAssignmentSlot(checkId, cardNumber, out attribute);
            return attribute;
        }

        public DateTime GetDOB()
        {
            // The business date comes from settings, not the system clock; the end-of-day stamp
            // and the assignment date both depend on it.
            return m_Settings.DOB; 
        }

        public bool ReachedMaximumVisitsLimit(string cardnum)
        {
            try
            {
                if (m_maximumVisitsPerDay > 0)
                {
                    // Example: with a limit of 3, a card already counted for 3 visits has reached
                    // the limit and one with 2 has not.
                    int visits = m_loyaltyHelper2.GetNumberOfVisitsForCard(cardnum, m_ExcludeMembersInDeletedCards ? 1 : 0);
                    return visits >= m_maximumVisitsPerDay;
                }
            }
            catch (Exception e)
            {
                log.WriteException("ReachedMaximumVisitsLimit", e, "ReachedMaximumVisitsLimit", 451);
                // Count failures are logged and rethrown rather than treated as under the limit.
                throw;
            }
            return false;
        }
        
        public void ApplyCouponToCheck(int checkid, double discountprice, int complid, int employeeid, System.Collections.Generic.IEnumerable<int> entryIds)
        {
            log.WriteFunctionStart("ApplyCouponToCheck", checkid, discountprice, complid, employeeid, entryIds);
            var terminalOps = m_alohaEntities.FindTerminalOps(terminalId);
            var employee = m_alohaEntities.FindEmployee(employeeid);
            // A missing employee is only logged; the comp is still applied with a null employee.
            if (employee == null) log.Write(TelteBex.LogSeverityLevel.Error, "Could not find employee {0}", employeeid);
            ICheckOps check;
            var res = terminalOps.GetCheckOps(checkid, out check);

            if (res.Code != 0) throw new AtgConnectException(res);

            // The comp name is read below without a null check, so an unknown comp id throws a
            // NullReferenceException.
            var comp = m_alohaEntities.FindComp(complid);

            // Materialized once so the count logged and the entries passed to ApplyComp come from
            // the same sequence.
            var itemids = entryIds.ToList();
            log.Write("Preparing to call ApplyComp, coupon has {0} item entries", itemids.Count);
            // The comp's own name is passed as the display text and an empty string fills the
            // preceding text argument; each entry id is resolved on the check.
            res = check.ApplyComp(comp, employee, discountprice, string.Empty, comp.Name,
                itemids.Select(x => check.FindEntry(x)).ToList());


            if (res.Code != 0) throw new AtgConnectException(res);
            log.WriteFunctionEnd("ApplyCouponToCheck");
        }

        public System.Collections.Generic.IList<int> ItemIdsFromCheckEntries(int checkId, System.Collections.Generic.IList<int> entryIds)
        {
            var terminalOps = m_alohaEntities.FindTerminalOps(terminalId);

            AtgConnect.ICheckOps check;
            var res = terminalOps.GetCheckOps(checkId, out check);

            if (res.Code != 0) throw new AtgConnectException(res);

            // An empty entry list means "every entry on the check"; otherwise each listed entry is
            // resolved and its item id returned in the same order.
            if (entryIds.Count > 0)
                return entryIds.Select(x => (int)check.FindEntry(x).Itemdata.Id).ToList();
            else
                return check.GetEntries().Select(x => (int)x.Itemdata.Id).ToList();
        }

        public LoyaltyCouponInfo GetLoyaltyCouponInfoFromCheck(int checkid)
        {
            // The card number may be null or empty when the attribute was never set; it is passed
            // on as is.
            string cardNumber = m_fenviviaFuncs.GetObjectAttribute(OBJ_CHECK, checkid, "EFREQCOUPON");
            return new LoyaltyCouponInfo {CardNumber = cardNumber};
        }

        public string GetMemberlessCard()
        {
            // Both ini settings must be present: the feature flag first, then a non-empty prefix,
            // or an Exception explains which is missing.
            bool memberless = m_Settings.AlohaIniSettings.GetBoolValue("LOYALTYMEMBERLESSASSIGNMENT", false);
            if(!memberless)
                throw new Exception("Memberless assignment is not enabled in Aloha.Ini.  \"LOYALTYMEMBERLESSASSIGNMENT\" is not set to true");

            string prefix = m_Settings.AlohaIniSettings.GetStringValue("LOYALTYMEMBERLESSPREFIXNUM", string.Empty);
            if (string.IsNullOrEmpty(prefix))
                throw new Exception("Memberless assignment is enabled, but \"LOYALTYMEMBERLESSPREFIXNUM\" is not set to a valid 5 digit prefix value.");

            // Only emptiness of the prefix is checked. With a five-digit prefix such as "12345"
            // the result is "12345000000000", fourteen characters, the same length GetCardSeries
            // assigns to plain series.
            return string.Format("{0}{1}", prefix, new string('0', 9)); ;
        }

        public void LoadLoyaltySettings(System.Collections.Generic.IDictionary<string, string> config)
        {
            // Copied into a new dictionary, so later changes to the caller's config do not affect
            // these settings.
            var settings = new AtgSetting(new System.Collections.Generic.Dictionary<string, string>(config));
            // Internal limits are applied first, so they take effect even if the configuration
            // message below fails.
            SetInternalSettings(settings);

            LoyaltyUpdateConfigurationDto dto = new LoyaltyUpdateConfigurationDto
            {
                TerminalId = (uint)terminalId,
                AssignButtonText = settings.GetStringValue("eFrequencyButtonText", string.Empty),
                AssignButtonTextAlternate = null,
                MemberReportButtonText = settings.GetStringValue("eFrequencyReportButtonText", string.Empty),
                MaskLoyaltyCardNumbers = settings.GetBoolValue("maskCardNumber", false),
                CardSeries = GetCardSeries(settings),
                //Network-related Option
                IsOnline = true
            };

            byte[] arr = LoyaltyUpdateConfigurationDto.SerializeToBytes(dto);

            try
            {
                // A failed configuration message is logged and swallowed; the store attributes are
                // still saved afterwards.
                m_messager.ProcessMessage(terminalId, (int)LoyaltyUpdateCommand.ConfigurationUpdated, arr.Length, arr);
            }   
            catch(Exception e)
            {
                log.WriteException("LoadLoyaltySettings", e, "LoadLoyaltySettings", 558);
            }

            System.Collections.Generic.List<IKeyValuePair> kvList = new System.Collections.Generic.List<IKeyValuePair>();
            // Every config pair is forwarded as a store attribute with an empty guid, whether or
            // not it was used above.
            foreach (var key in config.Keys)
            {
                IKeyValuePair kv = new IKeyValuePair
                {
                    m_Guid = string.Empty,
                    m_Key = key,
                    m_Value = config[key]
                };
                kvList.Add(kv);
            }

            IKeyValuePair[] attributes = kvList.ToArray();
            // Unlike the configuration message, a failure here is not caught and propagates to the
            // caller.
            m_loyaltyHelper5.SetLoyaltyStoreAttributes(terminalId, ref attributes);
        }

        private void SetInternalSettings(AtgSetting settings)
        {
            m_ExcludeMembersInDeletedCards = settings.GetBoolValue("delMemberReducesMaxVisits", false);
            m_maximumVisitsPerDay = settings.GetIntValue("maxChecksPerDay", 0);
            m_claimIdMessageText = settings.GetStringValue("claimIDMessageText", m_claimIdMessageText);
            log.Write("Settings updated. ExcludeDeletedCards={0}, MaximumVisitsPerDay={1}, ClaimIDMessageText={2}",
                m_ExcludeMembersInDeletedCards, m_maximumVisitsPerDay, m_claimIdMessageText);
        }

        private System.Collections.Generic.List<LoyaltyUpdateConfigurationDto.Series> GetCardSeries(AtgSetting settings)
        {
            // The series setting is a JSON array of card series objects; a missing or empty value
            // gives an empty list.
            string raw_series = settings.GetStringValue("series", null);
            var eseries = new System.Collections.Generic.List<LoyaltyUpdateConfigurationDto.Series>();
            if (!string.IsNullOrEmpty(raw_series))
            {
                try
                {
                    // A JSON "null" gives a null array, and the foreach then throws into the catch
                    // below, so the result is an empty list.
                    LoyaltyCardSeriesInfo[] series = JsonConvert.DeserializeObject<LoyaltyCardSeriesInfo[]>(raw_series);
                    foreach (var s in series)
                    {
                        // Each prefix adds two entries. Example: prefix "600" gives ("600", 14)
                        // and ("AE600", 16), the second allowing for the two extra "AE"
                        // characters.
                        eseries.Add(new LoyaltyUpdateConfigurationDto.Series() { SeriesPrefix = s.Prefix, CardNumberLength = 14 });
                        eseries.Add(new LoyaltyUpdateConfigurationDto.Series() { SeriesPrefix = "AE" + s.Prefix, CardNumberLength = 14 + "AE".Length });

                    }
                }
                catch (Exception e)
                {
                    // On malformed JSON the error is logged and whatever entries were already
                    // added are returned.
                    log.WriteException("GetCardSeries", e, "GetCardSeries", 605);
                }
            }
            return eseries;
        }

        public void RefreshCheck(int checkId)
        {
            try
            {
                // The dedicated refresh targets this terminal and check; the fallback refreshes
                // the display without naming either. Errors are logged, never thrown.
                if (m_atgRefreshDialog != null)
                    m_atgRefreshDialog.AtgRefreshDisplay(terminalId, checkId);
                else
                    m_fenviviaFuncs.RefreshCheckDisplay();
            }
            catch (Exception e)
            {
                log.WriteException("RefreshCheck", e, "RefreshCheck", 627);
            }
        }

        private ICheckEntryNewEx[] GetCheckEntriesNew(int terminalId, int checkid)
        {
            ICheckEntryNewEx[] checkEntries = null;
            try
            {
                if (m_alohaFohObject != null)
                {
                    // Returns null when the interface is missing or the call throws; callers must
                    // handle a null array.
                    checkEntries = m_alohaFohObject.GetCheckEntriesNewEx(terminalId, checkid);
                }
                else
                    log.Write(TelteBex.LogSeverityLevel.Error, "GetCheckEntriesEx could not get IARadFenviviaFuncs23!");

            }
            catch (Exception ex)
            {
                log.WriteException("AlohaFOHObject.GetCheckEntriesEx", ex, "GetCheckEntriesEx", 647);
            }

            return checkEntries;
        }

        public bool ApplyRealTimeEFreqDiscounts(int terminalid, int checkid,
           string cardnumber, int pricelevel,
           int maxStackingLevel, int itemCount,
           ref eFreqPriceChange[] priceChanges, out string rejectReason)
        {
            log.WriteFunctionStart("ApplyRealTimeEFreqDiscounts", terminalId, terminalid, checkid, pricelevel, maxStackingLevel, itemCount);

            rejectReason = string.Empty;
            bool returnValue = false;
            try
            {
                if (m_eFreqHelper != null)
                {
                    // Both the terminal from settings and the terminalid argument are passed
                    // through to the COM call.
                    m_loyaltyHelper4.ApplyProposeDiscountForLoyaltyCardEx(terminalId, terminalid,
                        checkid, pricelevel, maxStackingLevel, itemCount,
                        ref priceChanges, cardnumber, out rejectReason);
                    log.Write("Called ApplyProposeDiscountForLoyaltyCardEx, got rejectReason \"{0}\"",
                        rejectReason ?? "null rejectReason");

                    // A non-empty reject reason from the helper means the discount was refused,
                    // and the price check below is skipped.
                    if (!String.IsNullOrEmpty(rejectReason))
                    {
                        returnValue = false;
                    }
                    else
                    {

                        // The half-second pause and the refresh run before the entries are
                        // re-read, so the comparison sees the prices after the POS has processed
                        // the change.
                        Thread.Sleep(500);

                        RefreshCheck(checkid);

                        var checkEntryInfo = GetCheckEntriesNew(terminalId, checkid);

                        // A null entry array makes this loop throw, which the general catch turns
                        // into a false return. Entries with no matching price change are not
                        // checked.
                        foreach (var checkEntry in checkEntryInfo)
                        {
                            foreach (var priceChange in priceChanges)
                            {
                                if (checkEntry.entryIdEx == priceChange.checkEntryId)
                                {
                                    // Prices are compared within a tolerance of 0.00001 to allow
                                    // for floating-point rounding; a larger difference on any
                                    // matched entry rejects the whole call.
                                    if (Math.Abs(checkEntry.fAmtEx - priceChange.newPrice) > .00001D)
                                    {
                                        log.Write("After applying eFreq discount to the item with entry id {0}, item did not have updated price, eFreq discount refused by POS.",
                                            checkEntry.entryIdEx);
                                        log.Write("Check Price: {0}, eFreq price: {1}", checkEntry.priceEx, priceChange.newPrice);

                                        // Sets the reject reason and returns at once; the finally
                                        // block still logs the result, which is still false.
                                        rejectReason = "Price change refused by POS";
                                        return false;
                                    }
                                    else
                                    {
                                        log.Write("Item with entry id {0} and name {1} has updated price {2}, eFreq discount applied.",
                                            checkEntry.entryIdEx, checkEntry.displayNameEx, checkEntry.fAmtEx);
                                        log.Write("Price change was {0}", priceChange.newPrice);
                                        log.Write("Item price was {0}", checkEntry.priceEx);
                                    }
                                }
                            }
                        }

                        log.Write("All prices updated, discount approved by POS");
                        returnValue = true;
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                // The COM HRESULT is parsed into the reject reason, so the caller sees a readable
                // reason instead of the exception.
                TelteBex.COMErrorCodeClass.ParseHResult(ex, ref rejectReason);

                log.Write(TelteBex.LogSeverityLevel.Error, "ApplyRealTimeEFreqDiscounts Error -> {0}", rejectReason);
                returnValue = false;
            }
            catch (Exception ex)
            {
                log.WriteException("ApplyRealTimeEFreqDiscounts", ex, "ApplyRealTimeEFreqDiscounts", 718);
                returnValue = false;
            }
            finally
            {
                log.WriteFunctionReturning<bool>("ApplyRealTimeEFreqDiscounts", returnValue);
            }
            return returnValue;
        }
        #endregion
        
        public string GetEmployeeNicknameFromId(uint id)
        {
            var employee = m_alohaEntities.FindEmployee((int)id);
            // Throws NullReferenceException if FindEmployee yields null for the id.
            return employee.NickName;
        }

        /// <summary>
        /// Parsed form of one agnId slot value "cardNumber;index".
        /// </summary>
        private struct AssignmentSlot
        {
            private string m_key;
            private int m_index;

            public string GetKey()
            {
                return m_key;
            }

            public void SetKey(string value)
            {
                m_key = value;
            }

            public int GetIndex()
            {
                return m_index;
            }

            public void SetIndex(int value)
            {
                m_index = value;
            }

            public AssignmentSlot(string combo)
            {
                // Assigning default first is required by C# struct rules before instance methods
                // such as SetKey can be called inside the constructor.
                this = default(AssignmentSlot);
                // A value without ';' throws IndexOutOfRangeException at parts[1], and a
                // non-numeric index throws FormatException; parts after the second are ignored.
                string[] parts = combo.Split(';');
                SetKey(parts[0]);
                SetIndex(int.Parse(parts[1]));
            }
        }
    }
}
