/*
 * Keeps, per table id, the split-check members and the set of open checks while a check is split.
 * One lock guards every public method of the outer class. InitializeTable creates a table's record
 * once and lets the caller fill it through a callback. GetEntry and FilterEntries then look
 * members up by entry id. RemoveEntry closes checks one at a time and drops the table once none
 * remain open. CheckTable itself takes no lock.
 */
using System.Collections.Generic;
using System;
using AtgConnect;
using Checkout;
using Checkout.Status;
using Loyalty.SplitMembers;

namespace SplitCheck
{
    /// <summary>
    /// A helper class that manages information about split tables (during split checks).
    /// </summary>
    internal class SplitCheckCache
    {
        #region Constructor

        public SplitCheckCache(TelteBex.ILogWriter logWriter)
        {
            if (logWriter == null) { throw new ArgumentNullException("logWriter"); }
            _logWriter = logWriter;
            _tableInfo = new Dictionary<int, CheckTable>();
        }

        #endregion

        public void InitializeTable(int tableId, Action<CheckTable> initTable)
        {
            // This function initializes new information about checks on a table.

            lock (_lock)
            {
                // A table that is already present is left unchanged, and a second InitializeTable
                // call for the same id does not run initTable.
                if (!_tableInfo.ContainsKey(tableId))
                {
                    CheckTable newTable = new CheckTable();
                    try
                    {
                        // If initTable throws, the error is logged and the partly filled table is
                        // still stored. Later lookups then see whatever was added before the
                        // failure.
                        initTable(newTable);
                    }
                    catch (Exception e)
                    {
                        _logWriter.WriteException("SplitCheckHelper.InitializeTable", e, "InitializeTable", 71);
                    }
                    _tableInfo[tableId] = newTable;
                }
            }
        }

        public void RemoveEntry(int tableId, int checkId)
        {
            // This function marks the check as closed.
            // Once all checks are closed, the information about the table is removed.

            lock (_lock)
            {
                CheckTable tableHelper;
                if (_tableInfo.TryGetValue(tableId, out tableHelper))
                {
                    tableHelper.UnmarkEntry(checkId);
                    // With checks 1 and 2 marked, removing check 1 keeps the table. Removing check
                    // 2 then drops the table along with all its members. Unmarking an unknown
                    // check id changes nothing, but the empty test still runs.
                    if (tableHelper.IsEmpty())
                    {
                        _tableInfo.Remove(tableId);
                    }
                }
            }
        }

        public SplitCheckMember GetEntry(int tableId, int entryId)
        {
            // Return the member carried over for an entry, or null if not found.

            lock (_lock)
            {
                CheckTable tableHelper = null;
                if (_tableInfo.TryGetValue(tableId, out tableHelper))
                {
                    return tableHelper.GetMember(entryId);
                }
                // An unknown table id and an unknown entry id both give null.
                return null;
            }
        }

        /// <summary>
        /// Keeps the entries that have a split member for the table, in their original order.
        /// </summary>
        public List<T> FilterEntries<T>(int tableId, IList<T> entries, Converter<T, int> getEntryId)
        {
            List<T> result = new List<T>();
            // GetEntry takes the lock once per entry, so the table can change between entries
            // during one filter pass.
            foreach (T entry in entries)
            {
                int entryId = getEntryId(entry);
                SplitCheckMember member = GetEntry(tableId, entryId);
                if (member != null)
                {
                    result.Add(entry);
                }
            }
            return result;
        }

        #region Nested Classes

        public class CheckTable
        {
            public void AddEntry(IMemberEntryInfo memberEntry, CheckSessionManager checkSession, bool hasMobileTransaction)
            {
                // A second member with the same entry id replaces the first.
                _members[memberEntry.GetEntryId()] = new SplitCheckMember(memberEntry, checkSession, hasMobileTransaction);
            }

            public void MarkEntry(int checkId)
            {
                // Only the keys matter, so marking the same check twice still counts it once.
                _checkList[checkId] = true;
            }

            public SplitCheckMember GetMember(int entryId)
            {
                SplitCheckMember result = null;
                _members.TryGetValue(entryId, out result);
                return result;
            }

            public void UnmarkEntry(int checkId)
            {
                _checkList.Remove(checkId);
            }

            public bool IsEmpty()
            {
                // Empty means no open checks, even if members are still stored.
                return _checkList.Count == 0;
            }

            #region Variables

            private Dictionary<int, SplitCheckMember> _members = new Dictionary<int, SplitCheckMember>();
            private Dictionary<int, bool> _checkList = new Dictionary<int, bool>();

            #endregion
        }

        #endregion

        #region Variables

        private object _lock = new object();
        private Dictionary<int, CheckTable> _tableInfo;
        private TelteBex.ILogWriter _logWriter;

        #endregion
    }
}
