/*
 * Keeps, for each check id, the entry id of the open item that shows a loyalty member's summary on
 * that check, in a map guarded by a lock. ShowMemberSummary orders the open item on the check and
 * records the new entry id. IsValidAccountValue tests whether a recorded id still matches an entry
 * on the check. RemoveMember deletes that entry and clears the record. Both methods that change a
 * check open its check ops through LocalTerminalOps and close them in a finally block, so a failed
 * add or delete still releases the check.
 */
using System.Collections.Generic;
using TelteBex;
using AtgConnect;

namespace Terminal.Entries
{
    /// <summary>
    /// The member account of a check is the id of the open item (OpenItemId) entry that shows the
    /// loyalty member on the check; it is kept per check while the FOH runs.
    /// </summary>
    internal partial class OpenItemEntries
    {
        /// <summary>
        /// Maps check id to member entry id; every access in this file goes through a lock on this
        /// map.
        /// </summary>
        private readonly Dictionary<int, int> m_accounts = new Dictionary<int, int>();

        /// <summary>
        /// Returns null when the check has no record, so callers can tell "no member" apart from a
        /// stored entry id.
        /// </summary>
        private int? GetAccountValueForCheck(int checkId)
        {
            int entryId;
            lock (m_accounts)
            {
                if (m_accounts.TryGetValue(checkId, out entryId))
                {
                    return entryId;
                }
            }
            return null;
        }

        private void SetAccountValueForCheck(int checkId, int? entryId)
        {
            lock (m_accounts)
            {
                // A null entry id clears the check's record; removing a key that is not there has
                // no effect, so clearing twice is harmless.
                if (entryId == null)
                {
                    m_accounts.Remove(checkId);
                }
                else
                {
                    m_accounts[checkId] = entryId.Value;
                }
            }
        }

        /// <summary>
        /// An account is valid while the member entry is still on the check.
        /// </summary>
        private bool IsValidAccountValue(int checkId, int entryId)
        {
            // Ids of zero or below never count as valid, and no id counts when terminal ops are
            // unavailable.
            if (entryId <= 0 || LocalTerminalOps == null)
            {
                return false;
            }
            IList<Entry> entries = LocalTerminalOps.GetCheckEntries(checkId);
            if (entries == null)
            {
                return false;
            }
            // Linear scan. For example, id 42 is valid only while some entry on the check still
            // has id 42, and it turns false once that entry is gone.
            foreach (Entry entry in entries)
            {
                if (entry.Id == entryId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Deletes the member entry from the check and forgets the check's account.
        /// </summary>
        private bool RemoveMember(int checkId, Entry member, int entryId)
        {
            ICheckOps checkOps;
            AtgResult result = LocalTerminalOps.GetCheckOps(checkId, out checkOps);
            if (AtgResult.Failed(result) || checkOps == null)
            {
                GetLogWriter().Write(LogSeverityLevel.Warning, "RemoveMember: check {0} could not be opened.", checkId);
                return false;
            }
            try
            {
                // With no entry object passed in, the entry is looked up by id. If several entries
                // match, the last one wins; if none match, nothing is deleted.
                if (member == null)
                {
                    foreach (Entry entry in LocalTerminalOps.GetCheckEntries(checkId) ?? new List<Entry>())
                    {
                        if (entry.Id == entryId)
                        {
                            member = entry;
                        }
                    }
                }
                // When no member entry is found, the record is still cleared and true is returned.
                if (member != null)
                {
                    result = checkOps.DeleteEntry(member);
                    if (AtgResult.Failed(result))
                    {
                        GetLogWriter().Write(LogSeverityLevel.Warning, "RemoveMember: entry {0} was not deleted: {1}", entryId, result.Message);
                        return false;
                    }
                }
                // Reached only after a successful delete, or when there was nothing to delete; a
                // failed delete returns false and keeps the record.
                SetAccountValueForCheck(checkId, null);
                return true;
            }
            finally
            {
                // Runs on every path after a successful open, including the early false return.
                LocalTerminalOps.CloseCheckOps(checkOps);
            }
        }

        /// <summary>
        /// Orders the open item with the member's summary as its text and keeps its entry as the
        /// check's member account.
        /// </summary>
        public void ShowMemberSummary(int checkId, string customerLine, string pointsLine)
        {
            Item item = AlohaEntities == null ? null : AlohaEntities.FindItem(m_openItemId);
            // Both the open item definition and terminal ops are required; if either is missing,
            // only a warning is logged.
            if (item == null || LocalTerminalOps == null)
            {
                GetLogWriter().Write(LogSeverityLevel.Warning, "ShowMemberSummary: open item {0} is not available.", m_openItemId);
                return;
            }
            ICheckOps checkOps;
            AtgResult result = LocalTerminalOps.GetCheckOps(checkId, out checkOps);
            if (AtgResult.Failed(result) || checkOps == null)
            {
                GetLogWriter().Write(LogSeverityLevel.Warning, "ShowMemberSummary: check {0} could not be opened.", checkId);
                return;
            }
            try
            {
                int entryId;
                // The entry text is the two lines joined by one space, so "Gold member" and "120
                // pts" give "Gold member 120 pts".
                result = checkOps.AddOpenItem(item, customerLine + " " + pointsLine, 0.0, out entryId);
                // Only a successful add overwrites the check's record; on failure, any earlier
                // entry id stays in place.
                if (AtgResult.Succeeded(result))
                {
                    SetAccountValueForCheck(checkId, entryId);
                }
                else
                {
                    GetLogWriter().Write(LogSeverityLevel.Warning, "ShowMemberSummary: open item was not added: {0}", result.Message);
                }
            }
            finally
            {
                LocalTerminalOps.CloseCheckOps(checkOps);
            }
        }
    }
}
