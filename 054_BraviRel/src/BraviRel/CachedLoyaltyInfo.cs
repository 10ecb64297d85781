/*
 * Caches loyalty settings for one check by keeping each value in a named data slot on the check,
 * through alohaFoh, and mirroring it in public fields. Slots written through PersistValueForCard
 * hold a "card;value" string. A value is therefore read back only for the card that wrote it, and
 * any other card sees the slot's default. SetValuesOnCheck and GetLoyaltyInfoFromCheck load fields
 * through GetPersistedValueForCard and write through PersistValueForCard. The two clean-up methods
 * either blank the slots or overwrite them with zero values tagged with a card.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using TelteBex;
using BraviRel;

namespace BraviRel
{
    /// <summary>
    /// An instance is a mutable holder: the load and set methods overwrite its public fields in
    /// place, so a caller keeping the object sees whatever check and card were loaded last.
    /// </summary>
    [ComVisible(false)]
    public class CachedLoyaltyInfo
    {
        /// <summary>
        /// Read from the check's eFreqAccount slot, which holds the plain number with no card
        /// prefix.
        /// </summary>
        public string LoyaltyAccountNumber;
        public int AssignmentId;
        public bool Redeem;
        public int ManagerSeriesUse;
        public int ManagerManualEntry;
        public int ManagerMaxUse;
        public bool Offline;

        /// <summary>
        /// Every read and write of cached state goes through this object's per-check data slots.
        /// </summary>
        private IAlohaFOHObject alohaFoh;
        private TelteBex.ILogWriter debout;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CachedLoyaltyInfo(ILogWriter deboutObj, IAlohaFOHObject alohaFohObject)
        {
            debout = deboutObj;
            alohaFoh = alohaFohObject;
        }
        /// <summary>
        /// Reads nothing from the check; it packs the three manager fields as they stand after the
        /// last load, passing them in the order manual entry, max use, series use.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ManagerOverrides GetManagerOverrides()
        {
            return  new ManagerOverrides(ManagerManualEntry,  ManagerMaxUse,  ManagerSeriesUse);
        }
        /// <summary>
        /// For each slot it first loads the stored value into the matching field, then writes the
        /// argument only when it differs, so unchanged values cause no write. The fields keep the
        /// values read before any write, not the arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetValuesOnCheck(int checkId, string forAGivenCard, string loyaltyAccountNumber, int assignmentId, bool redeem, int managerSeriesUse, int mangerManualEntry, int managerMaxUse, int assignmentStatus,bool offline, int termId)
        {
            debout.Write("CacheLoyaltyInfo check={0}, ForAGivenCard={1}, loyaltyAccountNumber={2}, AssignmentId= {3}, Redeem = {4}, ManagerSeriesUse = {5}, ManagerManualEntry={6}, ManagerMaxUse={7}, AssignmentStatus={8}, offline={9}", checkId, forAGivenCard, loyaltyAccountNumber, assignmentId, redeem,managerSeriesUse, mangerManualEntry, managerMaxUse, assignmentStatus, offline);
            try
            {
                LoyaltyAccountNumber = alohaFoh.GetDataFromCheck(checkId, "eFreqAccount", termId);
                // The account slot is compared as a whole string, not per card; an empty slot or a
                // different number is overwritten.
                if (string.IsNullOrEmpty(LoyaltyAccountNumber) || LoyaltyAccountNumber.CompareTo(loyaltyAccountNumber) != 0)
                {
                    alohaFoh.SetDataOnCheck(checkId, "eFreqAccount", loyaltyAccountNumber);
                }

                // Redeem defaults to true when no value exists for this card, so passing
                // redeem=false on a fresh check always leads to a write.
                Redeem = GetPersistedValueForCard<bool>(checkId, "Redeem", forAGivenCard, true, termId);
                if (Redeem != redeem)
                {
                    PersistValueForCard<bool>(checkId, "Redeem", forAGivenCard, redeem);
                }

                // Example: slot "A;7", card "A" and assignmentId 9 leave the field at 7 and
                // rewrite the slot as "A;9".
                AssignmentId = GetPersistedValueForCard<Int32>(checkId, "assignId" , forAGivenCard, -1, termId);
                if (AssignmentId != assignmentId)
                {
                    PersistValueForCard<Int32>(checkId, "assignId", forAGivenCard, assignmentId);
                }

                ManagerSeriesUse = GetPersistedValueForCard<Int32>(checkId, "MgrSerUs", forAGivenCard, 0, termId);
                if (ManagerSeriesUse != managerSeriesUse)
                {
                    PersistValueForCard<Int32>(checkId, "MgrSerUs", forAGivenCard, managerSeriesUse);
                }

                // Here manual entry and max use default to -1, while GetLoyaltyInfoFromCheck reads
                // the same slots with a default of 0.
                ManagerManualEntry = GetPersistedValueForCard<Int32>(checkId, "MgrMnlEy", forAGivenCard, -1, termId);
                if (ManagerManualEntry != mangerManualEntry)
                {
                    PersistValueForCard<Int32>(checkId, "MgrMnlEy", forAGivenCard, mangerManualEntry);
                }

                ManagerMaxUse = GetPersistedValueForCard<Int32>(checkId, "MgrMaxUs", forAGivenCard, -1, termId);
                if (ManagerMaxUse != managerMaxUse)
                {
                    PersistValueForCard<Int32>(checkId, "MgrMaxUs", forAGivenCard, managerMaxUse);
                }

                AssignmentStatus = GetPersistedValueForCard<Int32>(checkId, "Status", forAGivenCard, -1, termId);
                if (AssignmentStatus != assignmentStatus)
                {
                    PersistValueForCard<Int32>(checkId, "Status", forAGivenCard, assignmentStatus);
                }

                Offline = GetPersistedValueForCard<bool>(checkId, "Offline", forAGivenCard, false, termId);
                if (Offline != offline)
                {
                    PersistValueForCard<bool>(checkId, "Offline", forAGivenCard, offline);
                }
            }
            catch (Exception ex)
            {
                // An exception stops the sequence at that step and is only logged, so later slots
                // stay as they were and the caller cannot tell a partial update from a full one.
                debout.WriteException("SetValuesOnCheck", ex, "SetValuesOnCheck", 158);
            }
        }
        /// <summary>
        /// Loads every cached value for the given card into this instance and returns it; a slot
        /// written for another card yields its default. Returns null when an exception reaches the
        /// catch, and fields set before the failure keep their new values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CachedLoyaltyInfo GetLoyaltyInfoFromCheck(int checkId, string cardNum, int termId)
        {
            try
            {
                Redeem = GetPersistedValueForCard<bool>(checkId, "Redeem", cardNum, true, termId);
                AssignmentId = GetPersistedValueForCard<Int32>(checkId, "assignId", cardNum, -1, termId);
                ManagerSeriesUse = GetPersistedValueForCard<Int32>(checkId, "MgrSerUs", cardNum, 0, termId);
                ManagerManualEntry = GetPersistedValueForCard<Int32>(checkId, "MgrMnlEy", cardNum, 0, termId);
                ManagerMaxUse = GetPersistedValueForCard<Int32>(checkId, "MgrMaxUs", cardNum, 0, termId);
                // Read without card matching, so it reflects whichever card last set the account
                // on the check.
                LoyaltyAccountNumber = alohaFoh.GetDataFromCheck(checkId, "eFreqAccount", termId);
                AssignmentStatus = GetPersistedValueForCard<Int32>(checkId, "Status", cardNum, -1, termId);
                Offline = GetPersistedValueForCard<bool>(checkId, "Offline", cardNum, false, termId);
                return this;
            }
            catch (Exception ex)
            {
                debout.WriteException("GetLoyaltyInfoFromCheck", ex, "GetLoyaltyInfoFromCheck", 179);
            }
            return null;
        }
        private int assignmentStatus;

        public int AssignmentStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return assignmentStatus;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                assignmentStatus = value;
            }
        }
        /// <summary>
        /// Writes an empty string to each listed slot. GetPersistedValueForCard treats empty slots
        /// as missing, so later reads of them return defaults whatever the card.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CleanCachedLoyaltyInfo(int checkId)
        {
            debout.Write("RemoveCachedLoyaltyInfo for check {0}", checkId);
            try
            {
                alohaFoh.SetDataOnCheck(checkId, "eFreqAccount", "");
                alohaFoh.SetDataOnCheck(checkId, "Redeem", "");
                alohaFoh.SetDataOnCheck(checkId, "MgrSerUs", "");
                alohaFoh.SetDataOnCheck(checkId, "MgrMnlEy", "");
                alohaFoh.SetDataOnCheck(checkId, "MgrMaxUs", "");
                alohaFoh.SetDataOnCheck(checkId, "Status", "");
                alohaFoh.SetDataOnCheck(checkId, "VCHRPRNT", "");
            }
            catch (Exception ex)
            {
                debout.WriteException("RemoveCachedLoyaltyInfo", ex, "CleanCachedLoyaltyInfo", 203);
            }
        }
        /// <summary>
        /// Writes zero or false tagged with cardNum, so later reads for that card get 0 or false
        /// rather than the read defaults. With an empty card number, PersistValueForCard writes
        /// nothing, and only the account slot is cleared.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveCachedLoyaltyInfo(int checkId, string cardNum)
        {
            debout.Write("RemoveCachedLoyaltyInfo for check {0}, card={1}", checkId, cardNum);
            alohaFoh.SetDataOnCheck(checkId, "eFreqAccount", "");
            PersistValueForCard<bool>(checkId, "Redeem", cardNum, false);
            PersistValueForCard<Int32>(checkId, "MgrSerUs", cardNum, 0);
            PersistValueForCard<Int32>(checkId, "MgrMnlEy", cardNum, 0);
            PersistValueForCard<Int32>(checkId, "MgrMaxUs", cardNum, 0);
            PersistValueForCard<Int32>(checkId, "Status", cardNum, 0);
        }
        /// <summary>
        /// Stores assignmentId only when it is greater than the value cached for this card, so the
        /// stored id never decreases. With nothing cached the baseline is -1, so any id of 0 or
        /// more is written. The AssignmentId field keeps the value read, not the new one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PersistAssignId(int checkId, string cardNum, int assignmentId, int termId)
        {
            AssignmentId = GetPersistedValueForCard<Int32>(checkId, "assignId", cardNum, -1, termId);
            if (assignmentId > AssignmentId)
            {
                PersistValueForCard<Int32>(checkId, "assignId", cardNum, assignmentId);
            }
        }
        /// <summary>
        /// Returns -1 when the slot is empty, malformed or belongs to another card.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetPersistedAssignId(int checkId, string cardNumber, int termId)
        {
            return GetPersistedValueForCard<Int32>(checkId, "assignId", cardNumber, -1, termId);
        }
        /// <summary>
        /// Stores "cardNum;value" using value's default string form. For example, card "1234" with
        /// true stores "1234;True", which GetPersistedValueForCard parses back through the type's
        /// converter. A null or empty card only logs, and write errors are logged, not thrown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PersistValueForCard<T>(int checkId, string name, string cardNum, T value) where T : struct
        {
            try
            {
                if (!string.IsNullOrEmpty(cardNum))
                {
                    string newValue = cardNum+";"+value;
                    alohaFoh.SetDataOnCheck(checkId, name, newValue);
                }
                else
                {
                    debout.Write("PersistValueForCard received empty card number for checkId={0}, so name= {1}, value={2} is not stored in the translog", checkId, name,value);
                }
            }
            catch (Exception ex)
            {
                debout.WriteException("PersistValueForCard",ex, "PersistValueForCard", 259);
            }
        }
        /// <summary>
        /// Returns the slot's value only when it was stored for cardNumber; on any mismatch,
        /// malformed text or error it returns defaultValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public T GetPersistedValueForCard<T>(int checkId, string name, string cardNumber, T defaultValue, int termId) where T:struct
        {
            T retVal = defaultValue;
            try
            {
                string persistedVal = alohaFoh.GetDataFromCheck(checkId, name, termId);
                if (!string.IsNullOrEmpty(persistedVal))
                {
                    string[] valPair = persistedVal.Split(';');
                    // A card number containing ';' splits into more than two parts, so its values
                    // never match and always read back as the default.
                    if (valPair.Length == 2 && !string.IsNullOrEmpty(valPair[0]) && !string.IsNullOrEmpty(valPair[1]))
                    {
                        if (valPair[0].CompareTo(cardNumber) == 0)
                        {
                            // A failed conversion also yields defaultValue inside the helper; for
                            // example, "1234;abc" read as Int32 gives the default.
                            retVal = NullableTypeHelper.GetValueOrDefault(valPair[1], defaultValue);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                debout.WriteException("GetPersistedValueForCard", ex, "GetPersistedValueForCard", 286);
            }
            return retVal;
        }
    }
}
