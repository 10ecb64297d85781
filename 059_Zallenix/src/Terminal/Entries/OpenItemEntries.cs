using TelteBex;
using AtgConnect;
using App.Connection;
using App.MemberEntries;
using Checkout.Status;

namespace Terminal.Entries
{
    internal partial class OpenItemEntries : IMemberEntries
    {
        private IConnectionHost m_atgConnect;
        private int m_openItemId;
        private ILogWriter m_logWriter;

        private ITerminalOps LocalTerminalOps
        {
            get { return m_atgConnect.GetTerminalOps(); }
        }

        private IAlohaEntities AlohaEntities
        {
            get { return m_atgConnect.GetEntities(); }
        }

        public ILogWriter GetLogWriter()
        {
            return m_logWriter;
        }

        /// <summary>
        /// EntryId holds the check's member entry id, and GetEntryId returns it, so the validate
        /// and store calls below work on that number. GetMemberEntry puts the check id in CheckId.
        /// </summary>
        private class MemberEntry : IMemberEntryInfo
        {
            public int EntryId;
            public int Sequence;
            public int CheckId;
            public Entry Member;
            public Item Item;

            public int GetEntryId()
            {
                return EntryId;
            }
        }

        /// <summary>
        /// openItemId must be at least 1; zero or a negative value throws.
        /// </summary>
        public OpenItemEntries(IConnectionHost atgConnect, int openItemId, ILogWriter logWriter)
        {
            if (atgConnect == null)
            {
                throw new System.ArgumentNullException("atgConnect");
            }

            if (openItemId <= 0)
            {
                throw new System.ArgumentException("OpenItemId has to be positive non-zero value", "openItemId");
            }

            if (logWriter == null)
            {
                throw new System.ArgumentNullException("logWriter");
            }

            m_atgConnect = atgConnect;
            m_openItemId = openItemId;
            m_logWriter = logWriter;
        }

        public void RemoveMemberEntry(IMemberEntryInfo entryInfo)
        {
            // The cast yields null both for a null argument and for any other IMemberEntryInfo
            // type, so both cases only log a warning and remove nothing.
            MemberEntry concreteEntryInfo = entryInfo as MemberEntry;

            if (concreteEntryInfo == null)
            {
                GetLogWriter().Write(LogSeverityLevel.Warning, "entryInfo is null or has wrong type in RemoveMemberEntry.");
                return;
            }

            // The fields are cleared only when RemoveMember reports success; on failure the entry
            // keeps its values.
            if (RemoveMember(concreteEntryInfo.CheckId, concreteEntryInfo.Member, concreteEntryInfo.EntryId))
            {
                concreteEntryInfo.Member = null;
                concreteEntryInfo.Item = null;
                concreteEntryInfo.EntryId = 0;
                concreteEntryInfo.Sequence = 0;
                concreteEntryInfo.CheckId = 0;
            }
        }

        #region Get/Set member accounts

        /// <summary>
        /// Returns if member account is known for particular check id.
        /// </summary>
        public bool HasMemberAccount(int checkId)
        {
            return (GetAccountValueForCheck(checkId) != null);
        }

        /// <summary>
        /// Returns if member account is set for particular check id and if that member is valid.
        /// </summary>
        public bool HasValidMemberAccount(int checkId)
        {
            int? accountValue = GetAccountValueForCheck(checkId);
            // Unlike HasMemberAccount, a stored account counts only if it still passes
            // IsValidAccountValue.
            return (accountValue != null && IsValidAccountValue(checkId, accountValue.Value));
        }

        public bool IsValidMemberEntry(int checkId, IMemberEntryInfo memberInfo)
        {
            return (memberInfo != null && IsValidAccountValue(checkId, memberInfo.GetEntryId()));
        }

        /// <summary>
        /// Sets member account for particular check id if that member is valid.
        /// </summary>
        public bool TrySetMemberAccount(int checkId, IMemberEntryInfo memberInfo)
        {
            // A null or invalid memberInfo leaves the check's stored account untouched and returns
            // false.
            if (memberInfo != null && IsValidAccountValue(checkId, memberInfo.GetEntryId()))
            {
                SetAccountValueForCheck(checkId, memberInfo.GetEntryId());
                return true;
            }

            return false;
        }

        public void LoadAttributes(int checkId, System.Collections.Generic.List<Zallenix.Loyalty.JALLAREL.ObjectAttributeElement> list)
        {
            int? memberAccount = GetAccountValueForCheck(checkId);
            // The list is touched only when the check has an account; otherwise nothing is added.
            if (memberAccount != null)
            {
                list.Add(new Zallenix.Loyalty.JALLAREL.ObjectAttributeElement("emn8oie", memberAccount.Value.ToString()));
            }
        }

        #endregion

        // Take check id and return suitable member info.
        public IMemberEntryInfo GetMemberEntry(int checkId)
        {
            int? accountId = GetAccountValueForCheck(checkId);

            if (accountId != null)
            {
                // Only EntryId and CheckId are set; Sequence, Member and Item keep their defaults.
                return new MemberEntry { EntryId = accountId.Value, CheckId = checkId };
            }

            return null;
        }

        /// <summary>
        /// Clears member account for given check if it is no longer valid.
        /// </summary>
        public bool 
            ClearInvalidMemberAccount(int checkId)
        {
            // Returns true only when an account was stored and failed validation, after clearing
            // it. No account, or a valid one, returns false and changes nothing.
            int? account = GetAccountValueForCheck(checkId);
            if (account != null && !IsValidAccountValue(checkId, account.Value))
            {
                SetAccountValueForCheck(checkId, null);
                return true;
            }

            return false;
        }
    }
}
