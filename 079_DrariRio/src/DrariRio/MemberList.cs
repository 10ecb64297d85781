/*
 * Keeps a bindable list of loyalty member items and raises ListChanged events so bound controls
 * can follow adds, removals and replacements. It also remembers items that are removed while
 * marked as on the check. If an item with the same card number is added later, the new item is
 * marked as on the check again. The constructor loads members already on the check, with
 * m_CheckProcess set so that this lookup is skipped. BeginUpdate mutes every notification until
 * EndUpdate sends a single Reset. Add, AddNew and Remove take a private lock; the indexer setter
 * and Clear do not.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.ComponentModel;
using TelteBex;

namespace DrariRio
{
    public class MemberList : CollectionBase, IBindingList
    {
        private object _lockObject = new object();
        /// <summary>
        /// One shared Reset argument with index -1, reused by Refresh and OnClearComplete instead
        /// of being built on each call.
        /// </summary>
        private ListChangedEventArgs _resetEvent = new ListChangedEventArgs(ListChangedType.Reset, -1);
        public event ListChangedEventHandler ListChanged;
        private ILogWriter logWriter;
        /// <summary>
        /// While true, OnListChanged drops every event; nothing is queued, so EndUpdate reports the
        /// whole batch as a single Reset.
        /// </summary>
        private bool updating;
        /// <summary>
        /// True only while the constructor loads members, so OnInsertComplete skips the
        /// _onCheckList lookup for them.
        /// </summary>
        private bool m_CheckProcess = false;
        private int _checkId = 0;
        public int CheckId 
        {
            set 
            {
                _checkId = value;
            }

            get 
            {
                return _checkId;
            }
        }

        private ICardMask _cardMask = null;
        /// <summary>
        /// Items removed while IsOnCheck was true; a later insert with a matching card number takes
        /// its entry out of this list. OnClear empties it.
        /// </summary>
        private List<MemberListItem> _onCheckList = new List<MemberListItem>();
        

        /// <summary>
        /// Holds the members already on the check; they are marked as on the check and assigned.
        /// </summary>
        public MemberList(ILogWriter logWriter, ICardMask cardMask, LoyaltyMember[] members)
        {
            this.logWriter = logWriter;
            _cardMask = cardMask;
            m_CheckProcess = true;
            foreach (LoyaltyMember member in members)
            {
                Add(new MemberListItem(cardMask)
                {
                    CardNumber = member.CardNumber,
                    CardName = member.CardName,
                    IsForgottenCard = member.IsForgottenCard,
                    IsOnCheck = true,
                    IsAssignedToLoyalty = true
                });
            }
            m_CheckProcess = false;
        }

        public MemberListItem this[int index]
        {
            get
            {
                return (MemberListItem)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// Returns null rather than throwing when the list is empty.
        /// </summary>
        public MemberListItem Last
        {
            get 
            {
                if (this.Count > 0)
                {
                    return this[this.Count - 1];
                }

                return null;         
            }
        }

        public void Refresh()
        {
            OnListChanged(_resetEvent);
        }

        public void BeginUpdate()
        {
            updating = true;
        }

        public void EndUpdate()
        {
            updating = false;
            // Listeners get one Reset for everything changed since BeginUpdate.
            Refresh();
        }

        public int Add(MemberListItem value)
        {
            lock (_lockObject)
            {
                return List.Add(value);
            }
        }

        public MemberListItem AddNew()
        {
            lock (_lockObject)
            {
                // Goes through the explicit IBindingList.AddNew, whose List.Add runs
                // OnInsertComplete while this lock is still held.
                return (MemberListItem)((IBindingList)this).AddNew();
            }
        }

        public void Remove(MemberListItem value)
        {
            lock (_lockObject)
            {
                List.Remove(value);
            }
        }

        private MemberListItem[] GetItems()
        {
            MemberListItem[] items = new MemberListItem[this.Count];
            for(int i = 0; i < this.Count; i++)
            {
                items[i] = this[i];
            }
            return items;
        }

        protected virtual void OnListChanged(ListChangedEventArgs ev)
        {
            // Events are lost, not deferred, while updating is set; with no subscriber nothing is
            // raised.
            if (ListChanged != null && !updating)
            {
                this.ListChanged(this, ev);
            }
        }

        protected override void OnClear()
        {
            // CollectionBase.Clear does not run OnRemoveComplete per item, so cleared items are
            // never remembered, and this also forgets earlier removals.
            _onCheckList.Clear();
        }

        protected override void OnClearComplete()
        {
            OnListChanged(_resetEvent);
        }

        // Provides customized functionality AFTER an element is inserted.
        protected override void OnInsertComplete(int index, Object value)
        {
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
            // Example: an on-check item with card "ab12" is removed and stored; adding a new item
            // with card "AB12" matches it, because the comparison ignores case, and sets that
            // item's IsOnCheck.
            if (!m_CheckProcess)
            {
                MemberListItem member = value as MemberListItem;
                MemberListItem checkMember = MemberList.FindMember(_onCheckList, member.CardNumber);
                if (checkMember != null)
                {
                    // Dropping the stored entry means each removal can restore the on-check mark
                    // for at most one later insert.
                    _onCheckList.Remove(checkMember);
                    member.IsOnCheck = true;
                }
            }
        }

        // Provides customized functionality AFTER an element is removed.
        protected override void OnRemoveComplete(int index, Object value)
        {
            MemberListItem member = (MemberListItem)value;
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
            // Only removals of items that are on the check are remembered; other removals leave no
            // trace.
            if (member.IsOnCheck)
            {
                _onCheckList.Add(member);
            }
        }

        // Provides customized functionality AFTER an element is replaced.
        protected override void OnSetComplete(int index, Object oldValue, Object newValue)
        {
            // Compares references; a real replacement is reported as ItemAdded at the same index,
            // not as ItemChanged.
            if (oldValue != newValue)
            {
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
            }
        }

        private void OnItemChanged(MemberListItem item)
        {
            // IndexOf yields -1 when the item is no longer in the list, and that -1 is passed on
            // in the event.
            int index = List.IndexOf(item);
            OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
        }

        public MemberListItem FindMember(string cardNumber)
        {
            return FindMember(this, cardNumber);
        }

        /// <summary>
        /// Linear scan that returns the first item whose card number matches, ignoring case under
        /// the invariant culture, or null when none matches. It is static so it can search both
        /// this list and _onCheckList.
        /// </summary>
        private static MemberListItem FindMember(IEnumerable list, string cardNumber)
        {
            foreach (MemberListItem item in list)
            {
                if (String.Compare(cardNumber, item.CardNumber, true, CultureInfo.InvariantCulture) == 0)
                {
                    return item;
                }
            }
            return null;
        }

        #region IBindingList Members

        bool IBindingList.AllowEdit
        {
            get
            {
                return true;
            }
        }

        bool IBindingList.AllowNew
        {
            get
            {
                return true;
            }
        }

        bool IBindingList.AllowRemove
        {
            get
            {
                return true;
            }
        }

        bool IBindingList.SupportsChangeNotification
        {
            get
            {
                return true;
            }
        }

        object IBindingList.AddNew()
        {
            // The new item shares the list's card mask; List.Add then runs OnInsertComplete as for
            // any other insert.
            MemberListItem member = new MemberListItem(this._cardMask);
            List.Add(member);
            return member;
        }

        bool IBindingList.IsSorted
        {
            get
            {
                // Throws instead of returning false; SupportsSorting returning false is what tells
                // binders not to ask for sorting.
                throw new NotSupportedException();
            }
        }

        ListSortDirection IBindingList.SortDirection
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        PropertyDescriptor IBindingList.SortProperty
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        bool IBindingList.SupportsSearching
        {
            get
            {
                return false;
            }
        }

        bool IBindingList.SupportsSorting
        {
            get
            {
                return false;
            }
        }

        void IBindingList.AddIndex(PropertyDescriptor property)
        {
            throw new NotSupportedException();
        }

        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            throw new NotSupportedException();
        }

        int IBindingList.Find(PropertyDescriptor property, object key)
        {
            throw new NotSupportedException();
        }

        void IBindingList.RemoveIndex(PropertyDescriptor property)
        {
            throw new NotSupportedException();
        }

        void IBindingList.RemoveSort()
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
