/*
 * Defines the reservation-book contracts: a book header, entries that describe a slot by book,
 * start minute, duration and party-size range, and summary entries that add two counts and a list
 * of ids to the same slot fields. The entry types carry value equality so lists of them can be
 * compared. ReservationBookEntry offers a full Equals and a looser SummaryEquals that ignores the
 * smoking and online flags. ReservationBookSummaryEntry's Equals also compares its counts. Each
 * GetHashCode hashes only the five slot fields, which every equality check in its class compares,
 * so equal objects always hash alike.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Runtime.Serialization;

namespace GuestManagerCommon
{
    /// <summary>
    /// Book header. Each property carries DataMember, so WCF sends the id, site id and description
    /// to clients.
    /// </summary>
    [DataContract(Namespace = "http://GuestManagerServices")]
    public class ReservationBook
    {
        private long m_Id;
        private long m_SiteId;
        private String m_Description;

        public ReservationBook()
        {
            m_Id = 0;
            m_SiteId = 0;
            m_Description = String.Empty;
        }

        [DataMember]
        public Int64 Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        [DataMember]
        public Int64 SiteId
        {
            get { return m_SiteId; }
            set { m_SiteId = value; }
        }

        [DataMember]
        public string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }
    }

    /// <summary>
    /// One slot in a book. StartTimeMinutes and DurationMinutes are Int16, so each is limited to
    /// 32767. Id is the entry's own key, and no equality method here compares it: two entries with
    /// different ids but the same slot are equal.
    /// </summary>
    [DataContract(Namespace = "http://GuestManagerServices")]
    public class ReservationBookEntry
    {
        private long m_Id;
        private long m_ResvBookId;
        private Int16 m_StartTimeMinutes;
        private Int16 m_DurationMinutes;
        private Int16 m_PartySize;
        private Int16 m_PartySizeMax;
        private Boolean m_IsSmoking;
        private Boolean m_OnlineOK;

        /// <summary>
        /// OnlineOK starts as true, while every other field starts at zero or false.
        /// </summary>
        public ReservationBookEntry()
        {
            m_Id = 0;
            m_ResvBookId = 0;
            m_StartTimeMinutes = 0;
            m_DurationMinutes = 0;
            m_PartySize = 0;
            m_PartySizeMax = 0;
            m_IsSmoking = false;
            m_OnlineOK = true;
        }

        /// <summary>
        /// This method is used to quickly compare summaries of these entries to see if there
        /// was a change that needs to be updated. Fields such as OnlineOK are not compared as
        /// posted entries cannot change to or from online status (i.e. status cannot change 
        /// or should be ignored).
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public Boolean SummaryEquals(object obj)
        {
            // Compares book id, start, duration and the party size range only. Example: two
            // entries for book 2 starting at 1080 for 90 minutes with sizes 2 to 4 match, even if
            // one is smoking and the other is not online. A null or non-entry obj returns false.
            Boolean re = false;

            try
            { 
                if (obj is ReservationBookEntry)
                {
                     ReservationBookEntry rhs = obj as ReservationBookEntry;

                     if ( m_ResvBookId == rhs.ResvBookId &&
                          m_StartTimeMinutes == rhs.StartTimeMinutes &&
                          m_DurationMinutes == rhs.DurationMinutes &&
                          m_PartySize == rhs.PartySize &&
                          m_PartySizeMax == rhs.PartySizeMax)
                     {
                         re = true;
                     }
                 }
            }
            catch (Exception)
            { }

            return re;
        }

        public override bool Equals(object obj)
        {
            // Stricter than SummaryEquals because it adds IsSmoking and OnlineOK: a flag change
            // that SummaryEquals ignores still makes Equals false. Id is still excluded.
            Boolean re = false;
            try
            {
                if (obj is ReservationBookEntry)
                {
                    ReservationBookEntry rhs = obj as ReservationBookEntry;

                    if (m_ResvBookId == rhs.ResvBookId &&
                         m_StartTimeMinutes == rhs.StartTimeMinutes &&
                         m_DurationMinutes == rhs.DurationMinutes &&
                         m_PartySize == rhs.PartySize &&
                         m_PartySizeMax == rhs.PartySizeMax &&
                         m_IsSmoking == rhs.IsSmoking &&
                         m_OnlineOK == rhs.OnlineOK)
                    {
                        re = true;
                    }
                }
            }
            catch (Exception)
            {}

            return re;
        }

        /// <summary>
        /// Hash code is built from the slot fields, which Equals also compares, so equal entries
        /// hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            // Each short field is widened to int and XOR-ed in after multiplying the running value
            // by 397, with wraparound allowed by unchecked. Leaving out IsSmoking and OnlineOK
            // keeps the hash valid for both Equals and SummaryEquals, since each compares all five
            // hashed fields. Changing these fields while the entry is a dictionary key or set
            // member hides it from lookups.
            unchecked
            {
                int hash = m_ResvBookId.GetHashCode();
                hash = (hash * 397) ^ m_StartTimeMinutes;
                hash = (hash * 397) ^ m_DurationMinutes;
                hash = (hash * 397) ^ m_PartySize;
                hash = (hash * 397) ^ m_PartySizeMax;
                return hash;
            }
        }

        [DataMember]
        public Int64 Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        [DataMember]
        public Int64 ResvBookId
        {
            get { return m_ResvBookId; }
            set { m_ResvBookId = value; }
        }

        [DataMember]
        public short StartTimeMinutes
        {
            get { return m_StartTimeMinutes; }
            set { m_StartTimeMinutes = value; }
        }

        [DataMember]
        public short DurationMinutes
        {
            get { return m_DurationMinutes; }
            set { m_DurationMinutes = value; }
        }

        [DataMember]
        public short PartySize
        {
            get { return m_PartySize; }
            set { m_PartySize = value; }
        }

        [DataMember]
        public short PartySizeMax
        {
            get { return m_PartySizeMax; }
            set { m_PartySizeMax = value; }
        }

        [DataMember]
        public Boolean IsSmoking
        {
            get { return m_IsSmoking; }
            set { m_IsSmoking = value; }
        }

        [DataMember]
        public Boolean OnlineOK
        {
            get { return m_OnlineOK; }
            set { m_OnlineOK = value; }
        }
    }

    /// <summary>
    /// Slot description plus two counters and a list of entry ids. IdList starts as an empty list,
    /// but its setter accepts any list, including null.
    /// </summary>
    [DataContract(Namespace = "http://GuestManagerServices")]
    public class ReservationBookSummaryEntry
    {
        private long m_ResvBookId;
        private Int16 m_StartTimeMinutes;
        private Int16 m_DurationMinutes;
        private Int16 m_PartySize;
        private Int16 m_PartySizeMax;
        private Int16 m_EntryCount;
        private Int16 m_OnlineEntryCount;
        private List<long> m_IdList;

        public ReservationBookSummaryEntry()
        {
            m_ResvBookId = 0;
            m_StartTimeMinutes = 0;
            m_DurationMinutes = 0;
            m_PartySize = 0;
            m_PartySizeMax = 0;
            m_EntryCount = 0;
            m_OnlineEntryCount = 0;
            m_IdList = new List<long>();
        }

        public override bool Equals(object obj)
        {
            // Matches on the slot fields plus EntryCount and OnlineEntryCount, but not IdList. Two
            // summaries with the same counts but different ids are therefore equal.
            Boolean re = false;
            try
            {
                if (obj is ReservationBookSummaryEntry)
                {
                    ReservationBookSummaryEntry rhs = obj as ReservationBookSummaryEntry;

                    if (m_ResvBookId == rhs.ResvBookId &&
                         m_StartTimeMinutes == rhs.StartTimeMinutes &&
                         m_DurationMinutes == rhs.DurationMinutes &&
                         m_PartySize == rhs.PartySize &&
                         m_PartySizeMax == rhs.PartySizeMax &&
                         m_EntryCount == rhs.EntryCount &&
                         m_OnlineEntryCount == rhs.OnlineEntryCount)
                    {
                        re = true;
                    }
                }
            }
            catch (Exception)
            { }

            return re;
        }

        public override int GetHashCode()
        {
            // The counts are left out of the hash. This stays consistent because Equals compares
            // every hashed field and more, so equal summaries still hash alike.
            unchecked
            {
                int hash = m_ResvBookId.GetHashCode();
                hash = (hash * 397) ^ m_StartTimeMinutes;
                hash = (hash * 397) ^ m_DurationMinutes;
                hash = (hash * 397) ^ m_PartySize;
                hash = (hash * 397) ^ m_PartySizeMax;
                return hash;
            }
        }

        [DataMember]
        public Int64 ResvBookId
        {
            get { return m_ResvBookId; }
            set { m_ResvBookId = value; }
        }

        [DataMember]
        public short StartTimeMinutes
        {
            get { return m_StartTimeMinutes; }
            set { m_StartTimeMinutes = value; }
        }

        [DataMember]
        public short DurationMinutes
        {
            get { return m_DurationMinutes; }
            set { m_DurationMinutes = value; }
        }

        [DataMember]
        public short PartySize
        {
            get { return m_PartySize; }
            set { m_PartySize = value; }
        }

        [DataMember]
        public short PartySizeMax
        {
            get { return m_PartySizeMax; }
            set { m_PartySizeMax = value; }
        }

        [DataMember]
        public Int16 EntryCount
        {
            get { return m_EntryCount; }
            set { m_EntryCount = value; }
        }

        [DataMember]
        public Int16 OnlineEntryCount
        {
            get { return m_OnlineEntryCount; }
            set { m_OnlineEntryCount = value; }
        }

        [DataMember]
        public List<long> IdList
        {
            get { return m_IdList; }
            set { m_IdList = value; }
        }
    }
}
