/*
 * Turns the entries on a check into a list of display-board changes. GetUpdatedEntries fetches the
 * check's entries and reorders the entries around each promotion in GetEntryObjects and
 * AppendBalanceAndTax. GetEntries then keeps only the displayable types, numbers them into
 * parent/child groups through TrackerEntries.AddEntry, and sorts runs of modifiers by item
 * priority. The result is compared, by parent and child id, with the snapshot kept in
 * PreviousEntries from an earlier call, and each entry is tagged to be sent, updated, left alone
 * or deleted. PreviousEntries is the only state carried between calls, and Reset clears it so that
 * the next call treats every entry as new.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using TelteBex;
using AlohaFOHLib;

namespace RendaTro
{
    //The terminal id and control terminal for a display
    [StructLayout(LayoutKind.Sequential)]
    public struct DisplayTerminalData
    {
        public int DisplayID;
        public int InitCtrlTerm;
        public bool Connected;

        /// <summary>
        /// True only when both ids are zero; Connected plays no part, so a zeroed record reads as
        /// empty whatever its connection flag.
        /// </summary>
        public Boolean IsEmpty
        {
            get { return (DisplayID == 0) && (InitCtrlTerm == 0); }
        }
    }

    //	Gets/Sets the data for an entry on an item's check
    public class TrackerEntry : DisplayBoardEntryObject
    {
        private TrackerAction m_sendState;
        private int m_childId;
        private int m_parentId;
        private int m_priority;

        public TrackerEntry(EntryObject3 entry) : base(entry) { }
        /// <summary>
        /// Copies the tracking fields on top of the base copy, so the copy keeps its group numbers,
        /// priority and pending action.
        /// </summary>
        public TrackerEntry(TrackerEntry entry) : base(entry)
        {
            SendState = entry.SendState;
            ChildId = entry.ChildId;
            ParentId = entry.ParentId;
            Priority = entry.Priority;
        }

        /// <summary>
        /// Set by GetUpdatedEntries; entries marked DELETE_ITEM are removed from the stored
        /// snapshot at the start of the next comparison.
        /// </summary>
        public TrackerAction SendState { get { return m_sendState; } set { m_sendState = value; } }
        /// <summary>
        /// ChildId and ParentId are assigned by TrackerEntries.AddEntry, and GetUpdatedEntries uses
        /// them to pair an entry with its earlier version.
        /// </summary>
        public int ChildId { get { return m_childId; } set { m_childId = value; } }
        public int ParentId { get { return m_parentId; } set { m_parentId = value; } }
        /// <summary>
        /// Item sort order taken from the item list, used by PriorityComparer to order the
        /// modifiers under one parent.
        /// </summary>
        public int Priority { get { return m_priority; } set { m_priority = value; } }
    }

    [ClassInterface(ClassInterfaceType.None)]
    public class TrackerEntries : List<TrackerEntry>
    {
        /// <summary>
        /// Running counters for AddEntry; they start at zero and the copy constructor does not copy
        /// them, so entries added to a copy restart at parent 1.
        /// </summary>
        private int m_currentParentId;
        private int m_currentChildId;
        private double m_tax;
        private double m_balance;

        public TrackerEntries() { }
        public TrackerEntries(TrackerEntries entries)
        {
            // Copies the references to the entries, not the entries themselves, so a change to an
            // entry's SendState or ids shows in both lists.
            this.InsertRange(0, entries);
            this.Tax = entries.Tax;
            this.Balance = entries.Balance;
        }

        public double Tax { get { return m_tax; } set { m_tax = value; } }
        public double Balance { get { return m_balance; } set { m_balance = value; } }

        // Insert Modifier entry at end of list so that it stays with its parent item
        public void AddEntry(TrackerEntry entry)
        {
            // A top-level entry (Level 0) opens a new group: the parent counter goes up and child
            // numbering restarts at 0. For sale, modifier, modifier, sale the ids come out as
            // (1,0), (1,1), (1,2), (2,0); entries of a higher level seen before any Level 0 entry
            // get parent 0.
            if (entry.Level == 0 /*Entry Object Level None*/)
            {
                m_currentParentId++;
                m_currentChildId = 0;
            }
            entry.ParentId = m_currentParentId;
            entry.ChildId = m_currentChildId++;
            Add(entry);
        }
    }

    //	The order has been updated. Determine the changes.
    public class EntryTracker
    {
        /// <summary>
        /// Cached debug level shared by all instances; -1 means it has not been read yet.
        /// </summary>
        private static int m_globalLogLevel = -1;

        private ILogWriter m_debout;

        /// <summary>
        /// Snapshot stored by an earlier GetUpdatedEntries call; it includes the entries that call
        /// marked for deletion.
        /// </summary>
        private TrackerEntries m_previousEntries;

        public EntryTracker(ILogWriter logWriter)
        {
            // A missing writer is replaced, so logging calls need no null check.
            this.Debout = logWriter ?? new NullLogWriter();
        }

        // Debout for logging
        public ILogWriter Debout { get { return m_debout; } private set { m_debout = value; } }

        public TrackerEntries PreviousEntries { get { return m_previousEntries; } set { m_previousEntries = value; } }

        /// <summary>
        /// Forgets the snapshot, so the next GetUpdatedEntries call marks every entry to be sent.
        /// </summary>
        public void Reset()
        {
            PreviousEntries = null;
        }

        // Voided Entries are not reported to display board
        public bool IsVoidedEntry(EntryObject3 entry)
        {
            // Any other mod code, including 0, counts as not voided.
            switch ((ModCodes)entry.ModCode)
            {
                case ModCodes.Void:			// Return Void item
                case ModCodes.BackOut:		// Return Void item
                    return true;
            }

            return false;
        }

        //	Determine what needs to be updated on the display
        private bool DetermineEntryForDisplay(EntryObject3 entry)
        {
            // Entries flagged NoDisplay, including those hidden by AppendBalanceAndTax, and voided
            // entries are dropped before the type check; any type not listed below is dropped as
            // well.
            if (entry.NoDisplay != 0 || IsVoidedEntry(entry))
                return false;

            switch ((EntryTypes)entry.TypeValue)
            {
                case EntryTypes.EntrySale:		         // Normal Sales Item
                case EntryTypes.EntryTender:		     // Tender 
                case EntryTypes.EntrySCD:		         // SCD
                case EntryTypes.EntryAutoGratuity:       // AutoGratuity  
                case EntryTypes.EntryAppliedTax:         // Applied taxes  
                case EntryTypes.EntryPromotion:          // Promotions or automatic discounts
                case EntryTypes.EntryContainer:          // Quick Service containers (i.e. bag charge) 
                case EntryTypes.EntryComboPromotion:     // Combo promotion
                    return true;
            }
            return false;
        }

        private static bool CmpDoublesByCents(double v1, double v2)
        {
            // Scales to cents and truncates toward zero, so differences below a cent are ignored:
            // 3.125 and 3.129 both become 312 and compare equal.
            int i1 = (int)(v1 * 100.0);
            int i2 = (int)(v2 * 100.0);

            return (i1 == i2);
        }

        // Matches based on parent/child id, display name,  price, and modifiers
        private static bool CmpEntryData(TrackerEntry i, TrackerEntry o)
        {
            // Compares the position ids, item, type, level, price in whole cents and quantity;
            // names are not compared, so an entry whose name alone changed counts as unchanged.
            return ((i.ParentId == o.ParentId) &&
                    (i.ChildId == o.ChildId) &&
                    (i.ItemId == o.ItemId) &&
                    (i.TypeValue == o.TypeValue) &&
                    (i.Level == o.Level) &&
                    CmpDoublesByCents(i.Price, o.Price) &&
                    (i.Quantity == o.Quantity));
        }

        // check if the previous entries and current entries are the same, if so then no processing is needed
        private static bool CmpEntries(TrackerEntries i, TrackerEntries o)
        {
            // Check i and o entries are the same
            if (i.Count != o.Count)
                return false;

            // Compares position by position, so the same entries in a different order count as
            // changed.
            for (int index = 0; index < i.Count; index++)
            {
                if (!CmpEntryData(i[index], o[index]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the first item in the item list with that id, or the default value of the item
        /// type when there is no match or the lookup throws; any exception is swallowed here.
        /// </summary>
        private static AlohaFOHObject.Item FindItemById(int itemId)
        {
            try
            {
                IList<AlohaFOHObject.Item> items = AlohaFOHObject.GetItemList();

                return items.FirstOrDefault(item => item.id == itemId);
            }
            catch (Exception) { }

            return default(AlohaFOHObject.Item);
        }

        /// <summary>
        /// Used by GetEntries to fill TrackerEntry.Priority before the modifier runs are sorted.
        /// </summary>
        private static int GetItemPriorityById(int itemId)
        {
            return FindItemById(itemId).priority;
        }

        private string GetItemAltLongName(int itemId)
        {
            return FindItemById(itemId).altLongName;
        }

        private string GetItemAltChitName(int itemId)
        {
            return FindItemById(itemId).altChitName;
        }

        //	Modifiers may show up out of order. Make sure modifiers stay with their parents
        public TrackerEntries SortModifierEntries(TrackerEntries entries)
        {
            try
            {
                PriorityComparer priorityComparer = new PriorityComparer();

                // The list is changed in place and the same instance is returned. Only runs of
                // consecutive entries with the same modifier level and ParentId are sorted, so a
                // modifier of another level ends a run, and each level is sorted on its own.
                for (int index = 0; index < entries.Count; index++)
                {
                    if (entries[index].Level > 0 /*Modifier level*/)
                    {
                        uint modifierLevel = entries[index].Level;
                        int parentGrpId = entries[index].ParentId;
                        int modifierGrpCount = 1;
                        int parentIndex;

                        // Find consecutive items
                        for (parentIndex = index + 1; ((parentIndex < entries.Count) && (entries[parentIndex].Level == modifierLevel && entries[parentIndex].ParentId == parentGrpId)); parentIndex++)
                            modifierGrpCount++;

                        if (modifierGrpCount > 1)
                        {
                            // The first entry of the run holds the lowest ChildId because AddEntry
                            // numbers children in order; after sorting, ids are handed out again
                            // from that value. Example: ChildIds 1,2,3 with priorities 5,2,9 end
                            // up in priority order 2,5,9 and are renumbered 1,2,3.
                            int childId = entries[index].ChildId;
                            entries.Sort(index, modifierGrpCount, priorityComparer);
                            for (int fixChildId = 0; fixChildId < modifierGrpCount; fixChildId++)
                            {
                                entries[index].ChildId = childId++;
                                ++index;
                            }
                            // index now sits on the last entry of the run, and the outer loop's
                            // increment moves past it, so the run is not scanned again.
                            --index;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // On failure the list is returned as it stands, which may be partly sorted.
                Debout.WriteException("EntryTracker.SortModifierEntries", e);
            }

            return entries;
        }

        //	Move the entries that follow a promotion in front of it, leaving a hidden copy behind
        private List<EntryObject3> AppendBalanceAndTax(int balanceIndex, List<EntryObject3> entries)
        {
            // A negative index, meaning no promotion was found, leaves the list untouched.
            if (balanceIndex >= 0)
            {
                int discountIndex = balanceIndex + 1;
                // discountCount is the index of the first hidden entry at or after the one
                // following the promotion, not a count. If the promotion is the last entry, the
                // search starts at Count and finds nothing.
                int discountCount = entries.FindIndex(discountIndex, item => (item.NoDisplay != 0));

                // Entries are moved only when the entry right after the promotion has the same
                // item id as that first hidden entry.
                if ((discountCount >= 0) && (entries[discountIndex].ItemId == entries[discountCount].ItemId))
                {
                    // childCount is the gap between the first entry after the promotion and the
                    // first hidden entry, and each entry in that span is paired with the one
                    // childCount places later. With the promotion at 1 and the first hidden entry
                    // at 4, childCount is 2, so index 3 is paired with index 5. The first pair
                    // always lands on the hidden entry itself, so nothing moves for it.
                    int childCount = (discountCount - discountIndex);
                    int orgCount = discountIndex;

                    while (orgCount < discountCount)
                    {
                        int realityCount = (orgCount + childCount);
                        // A displayed entry whose item differs from its partner is flagged
                        // NoDisplay and written back in place. The value read into tmpObj before
                        // the flag was set is inserted at orgCount, ahead of the hidden span.
                        if (entries[realityCount].NoDisplay == 0 && entries[orgCount].ItemId != entries[realityCount].ItemId)
                        {
                            EntryObject3 temp = entries[realityCount];
                            EntryObject3 tmpObj = temp;
                            temp.NoDisplay = 1;
                            entries[realityCount] = temp;

                            entries.Insert(orgCount, tmpObj);

                            // The insert shifts the hidden span one place to the right, so both
                            // the end index and the gap grow by one to keep the pairing lined up.
                            ++discountCount;
                            ++childCount;
                        }
                        ++orgCount;
                    }
                }
            }
            return entries;
        }

        //	Get the entries on the check with the promotions put in display order
        private IList<EntryObject3> GetEntryObjects(int terminal, int checkId)
        {
            // Returns null when the check gives back no entry array.
            EntryObject3[] entryList = AlohaFOHObject.GetEntryObjectsOnCheck(terminal, checkId);

            if (entryList != null)
            {
                List<EntryObject3> entries = entryList.ToList();

                //The association between the discount and balance is such that the balance seems
                //to come before the discount even if the discount is applied after the balance. 
                //So, the balance and the discount will appear as if the discount was applied
                //before the balance regardless of how it was actually applied.
                int balanceIndex = entries.FindIndex(item => (item.TypeValue == (uint)EntryTypes.EntryPromotion));
                // Promotions are processed in turn. Insertions happen only after the current
                // promotion's index, so the search for the next one can start just past it.
                while (0 <= balanceIndex)
                {
                    entries = AppendBalanceAndTax(balanceIndex, entries);
                    balanceIndex = entries.FindIndex(++balanceIndex, item => (item.TypeValue == (uint)EntryTypes.EntryPromotion));
                }

                entryList = entries.ToArray();
            }

            return entryList;
        }

        //	Get the displayable entries on the check with the balance and tax
        private TrackerEntries GetEntries(int terminal, int checkId)
        {
            // An empty list, not null, is returned when balance and tax cannot be read or when the
            // check has no entries; if an exception is caught, the entries added so far are
            // returned.
            TrackerEntries entries = new TrackerEntries();

            try
            {
                double tax, balance;

                // Tax and balance are stored only when the call succeeds; otherwise both stay 0.
                if (AlohaFOHObject.GetBalanceAndTax(checkId, out balance, out tax))
                {
                    entries.Tax = tax;
                    entries.Balance = balance;

                    // Get entries on Check
                    IList<EntryObject3> entryList = GetEntryObjects(terminal, checkId);

                    if (entryList != null)
                    {
                        // Strip out entries that are not shown on the display
                        foreach (EntryObject3 entry in entryList)
                        {
                            if (DetermineEntryForDisplay(entry))
                            {
                                TrackerEntry newEntry = new TrackerEntry(entry);

                                // An entry without a long name falls back to its short display
                                // name before any modifier prefix is added.
                                if (String.IsNullOrEmpty(newEntry.DisplayLongName))
                                    newEntry.DisplayLongName = newEntry.DisplayName;

                                // Parse Modifier name
                                if (newEntry.ModCode != 0)
                                {
                                    // TrimStart(null) removes leading white space, and then the
                                    // modifier text is put in front: a ModString of NO and a name
                                    // of " Onion" give "NO Onion".
                                    String tmpStr = newEntry.DisplayLongName.TrimStart(null);
                                    newEntry.DisplayLongName = String.Format("{0} {1}", newEntry.ModString, tmpStr);
                                }

                                // Get item sort order
                                newEntry.Priority = GetItemPriorityById((int)newEntry.ItemId);

                                // Numbering follows check order after filtering, so dropped
                                // entries take no ids.
                                entries.AddEntry(newEntry);
                            }
                        }

                        // Keep modifiers with their parent items, sorted by priority
                        entries = SortModifierEntries(entries);
                    }
                }
            }
            catch (Exception e)
            {
                Debout.WriteException("EntryTracker.GetEntries", e);
            }

            return entries;
        }

        //	Compare entries when order changed to see what item(s) changed		
        private bool ParentChildCmp(TrackerEntry i, TrackerEntry o)
        {
            // Pairs entries only by their position in the group numbering, not by item, so a
            // changed entry at the same position counts as an update rather than a delete and an
            // add.
            return ((i.ParentId == o.ParentId) && (i.ChildId == o.ChildId));
        }

        //	Compare entries when order changed to see what item(s) changed		
        public TrackerEntries GetUpdatedEntries(int terminal, int checkId)
        {
            // Returns null when nothing changed since the stored snapshot. Otherwise it returns
            // the whole new list, with each entry tagged with a TrackerAction and the removed
            // entries appended at the end.
            TrackerEntries newEntries = GetEntries(terminal, checkId);

            if (newEntries == null)
            {
                Debout.Write(LogSeverityLevel.WARN, "GetUpdatedEntries : No entries found on check {0}", checkId);
            }
            else
            {
                TrackerEntries previousEntries = this.PreviousEntries;
                // This is the first call after construction or Reset, so every entry is new.
                if (previousEntries == null)
                {
                    Debout.Write(LogSeverityLevel.INFO, "GetUpdatedEntries : Started tacking new check {0}", checkId);
                    foreach (TrackerEntry entry in newEntries)
                        entry.SendState = TrackerAction.SEND_ITEM;

                    this.PreviousEntries = newEntries;
                }
                else
                {
                    //	Remove deleted entries from previous entries so check compare will not get confused
                    previousEntries.RemoveAll(i => i.SendState == TrackerAction.DELETE_ITEM);

                    // Check if entries on check have not changed
                    if (CmpEntries(newEntries, previousEntries))
                    {
                        // The snapshot keeps its content minus the entries already reported as
                        // deleted, and the null tells the caller there is nothing to send.
                        Debout.Write(LogSeverityLevel.INFO, "GetUpdatedEntries : No changes detected for check {0}", checkId);
                        newEntries = null;
                    }
                    else
                    {
                        Debout.Write(LogSeverityLevel.INFO, "GetUpdatedEntries : Updating entries for check {0}", checkId);

                        // Check if item was added or modified
                        foreach (TrackerEntry newEntry in newEntries)
                        {
                            // Matching by position ids means that removing an item shifts later
                            // groups. With previous groups (1,0) item A and (2,0) item B, removing
                            // A leaves B at (1,0), which differs from old A and is marked
                            // UPDATE_ITEM, while old (2,0) has no partner and is marked for
                            // deletion below.
                            TrackerEntry oldEntry = previousEntries.Find(item => ParentChildCmp(newEntry, item));
                            if (oldEntry == null)
                            {
                                newEntry.SendState = TrackerAction.SEND_ITEM;
                            }
                            else
                            {
                                if (CmpEntryData(newEntry, oldEntry))
                                {
                                    newEntry.SendState = TrackerAction.DO_NOTHING;
                                }
                                else
                                {
                                    newEntry.SendState = TrackerAction.UPDATE_ITEM;
                                }
                            }
                        }

                        // Check if item was deleted
                        foreach (TrackerEntry oldEntry in previousEntries)
                        {
                            // An old entry with no partner is tagged DELETE_ITEM and appended, so
                            // the caller sees it, and the next call strips it from the snapshot.
                            TrackerEntry newEntry = newEntries.Find(item => ParentChildCmp(oldEntry, item));
                            if (newEntry == null)
                            {
                                oldEntry.SendState = TrackerAction.DELETE_ITEM;
                                newEntries.Add(oldEntry);
                            }
                        }

                        // The new snapshot is the same list returned to the caller, so its
                        // SendState values are what the next call reads.
                        this.PreviousEntries = newEntries;
                    }
                }
            }

            // Debug output list of entries
            DisplayOrderEntries(newEntries);

            // Return list of changes
            return newEntries;
        }

        static private int AtgDebugLevel
        {
            get
            {
                // Read once and cached for all instances; a failed read stores 0, while a negative
                // value from the settings would be read again on the next access.
                if (m_globalLogLevel < 0)
                {
                    try { m_globalLogLevel = AtgSettings.Instance.GetSettingByKey("AtgDeboutConfig").GetIntValue("Level", 1); }
                    catch (Exception) { m_globalLogLevel = 0; }
                }
                return m_globalLogLevel;
            }
        }

        private void DisplayOrderEntries(TrackerEntries entries)
        {
            // The table is written only when the cached level is above the numeric value of WARN,
            // and each row goes out at INFO.
            if (AtgDebugLevel > (int)LogSeverityLevel.WARN)
            {
                List<string> dataList = DebugEntryData.MakeEntryLineList(entries, '|');
                if (dataList != null)
                {
                    Debout.Write(LogSeverityLevel.INFO, "==> Table of Current Order Entires <==");
                    foreach (string dataLine in dataList)
                        Debout.Write(LogSeverityLevel.INFO, "{0}", dataLine);
                }
            }
        }

        /// <summary>
        /// Orders the entries of one modifier run for SortModifierEntries by Priority, lowest
        /// first.
        /// </summary>
        public class PriorityComparer : IComparer<TrackerEntry>
        {
            public int Compare(TrackerEntry x, TrackerEntry y)
            {
                // A null sorts before a non-null entry, and two nulls compare equal.
                if ((x == null) || (y == null))
                {
                    if (x == null)
                    {
                        if (y != null)
                            return -1;
                        else
                           return 0;
                    }
                    else
                        return 1;
                }

                // Entries with equal data, as judged by CmpEntryData, compare as equal.
                if (CmpEntryData(x, y))
                    return 0;

                // Lower priority comes first: priorities 3 and 7 give -4, so x goes ahead. Equal
                // priorities with differing data return -1 rather than 0.
                int result = x.Priority - y.Priority;
                if(result == 0)
                    result = -1;	// Send old items first
                return result;
            }
        }
    }
}
