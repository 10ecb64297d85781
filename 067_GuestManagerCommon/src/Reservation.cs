/*
 * Defines the reservation data contracts that pass between service and clients: a full
 * Reservation, a lighter ReservationReport, a ReservationSummary with its own equality, and event
 * arguments that carry either a reservation or a block update. Reservation can be built from a
 * WaitList or rebuilt from a Guest plus a ReservationSummary. ReservationSummary can in turn be
 * built from a Reservation. Data moves between these shapes by field-by-field copies, some with
 * renamed members (EntryType and ReservationType, LastUpdateTime and LastModifiedTimeStamp).
 * Fields the source shape lacks are reset to zero, empty or default values on each conversion.
 * Only DataMember properties form the contract; computed properties such as IsActive and
 * TableSizeRequirement are left out by the data contract serializer.
 */
using System;
using System.ServiceModel;
using System.Runtime.Serialization;
using Aloha.Platform.Serialization;

namespace GuestManagerCommon
{
    /// <summary>
    /// Full reservation record. Each transmitted property carries both a DataMember attribute and a
    /// custom serialization attribute with its own member number, and new fields follow the same
    /// pattern as their neighbours.
    /// </summary>
    [AlohaSerializableClass(5501)]
    [DataContract(Namespace = "http://GuestManagerServices")]
    public class Reservation
    {
        #region Member Variables

        protected Int64 m_Id;
        protected Int64 m_GuestId;
        protected String m_GuestName;
        protected String m_GuestPhoneNumber;
        protected String m_Pager;
        protected Int32 m_SiteId;
        protected DateTime m_BusinessDate;
        protected DateTime m_CreationTime;
        protected DateTime m_ReservationTime;
        protected DateTime m_LastUpdateTime;
        protected WaitListType m_EntryType;
        /// <summary>
        /// TableSize is kept apart from PartySize; when it is zero or negative,
        /// TableSizeRequirement falls back to PartySize.
        /// </summary>
        protected Int16 m_PartySize;
        protected Int16 m_TableSize;
        protected Boolean m_Smoking;
        /// <summary>
        /// Attributes and SeatingAttributes are opaque Int64 values in this class; it only stores
        /// and transmits them.
        /// </summary>
        protected Int64 m_Attributes;
        protected Int64 m_SeatingAttributes;
        protected WaitListStatus m_Status;
        protected PartySizeRestrictions m_PartySizeRestrictions;
        protected Int64 m_RemoveReasonId;
        protected String m_Notes;
        protected Int64 m_SpecialEventId;
        protected Int64 m_RoomId;
        protected Int64 m_TableId;
        protected Int64 m_ReferralId;
        protected String m_ConfirmationNumber;
        protected Int64 m_ConfirmId;
        protected DateTime m_ConfirmTime;

        #endregion

        #region Construction

        /// <summary>
        /// Reservation constructor.
        /// </summary>
        public Reservation()
        {
            // Gives all 27 fields a starting value. Strings are empty rather than null, numbers
            // are 0 and booleans false. Times are zero ticks, the same as DateTime.MinValue. Enums
            // are Unknown, except PartySizeRestrictions, which starts as Standard.
            m_Id = 0;
            m_GuestId = 0;
            m_GuestName = String.Empty;
            m_GuestPhoneNumber = String.Empty;
            m_SiteId = 0;
            m_LastUpdateTime = new DateTime(0);
            m_BusinessDate = new DateTime(0);
            m_CreationTime = new DateTime(0);
            m_ReservationTime = new DateTime(0);
            m_EntryType = WaitListType.Unknown;
            m_PartySize = 0;
            m_TableSize = 0;
            m_Smoking = false;
            m_Attributes = 0;
            m_SeatingAttributes = 0;
            m_Status = WaitListStatus.Unknown;
            m_PartySizeRestrictions = PartySizeRestrictions.Standard;
            m_Notes = String.Empty;
            m_SpecialEventId = 0;
            m_RoomId = 0;
            m_TableId = 0;
            m_RemoveReasonId = 0;
            m_Pager = String.Empty;
            m_ReferralId = 0;
            m_ConfirmationNumber = String.Empty;
            m_ConfirmId = 0;
            m_ConfirmTime = new DateTime(0);
        }

        /// <summary>
        /// Reservation constructor.
        /// NOTE: This constructs the Reservation indirectly by converting from an internal WaitList.
        /// </summary>
        /// <param name="w">WaitList used for construction</param>
        public Reservation(WaitList w)
        {
            // Copies all 27 fields one to one from the WaitList. w must not be null: the first
            // read dereferences it and would throw NullReferenceException.
            m_Id = w.Id;
            m_GuestId = w.GuestId;
            m_GuestName = w.GuestName;
            m_GuestPhoneNumber = w.GuestPhoneNumber;
            m_SiteId = w.SiteId;
            m_BusinessDate = w.BusinessDate;
            m_CreationTime = w.CreationTime;
            m_ReservationTime = w.ReservationTime;
            m_LastUpdateTime = w.LastUpdateTime;
            m_EntryType = w.EntryType;
            m_PartySize = w.PartySize;
            m_TableSize = w.TableSize;
            m_Smoking = w.Smoking;
            m_Attributes = w.Attributes;
            m_SeatingAttributes = w.SeatingAttributes;
            m_Status = w.Status;
            m_PartySizeRestrictions = w.PartySizeRestrictions;
            m_Notes = w.Notes;
            m_SpecialEventId = w.SpecialEventId;
            m_RoomId = w.RoomId;
            m_TableId = w.TableId;
            m_RemoveReasonId = w.RemoveReasonId;
            m_Pager = w.Pager;
            m_ReferralId = w.ReferralId;
            m_ConfirmationNumber = w.ConfirmationNumber;
            m_ConfirmId = w.ConfirmId;
            m_ConfirmTime = w.ConfirmTime;
        }

        /// <summary>
        /// Reservation constructor.
        /// NOTE: This constructs the Reservation indirectly from the given Guest and ReservationSummary
        /// objects (for the purpose of reporting).
        /// </summary>
        /// <param name="guest">Guest information</param>
        /// <param name="reservationSummary">Summary reservation information</param>
        public Reservation(Guest guest, ReservationSummary reservationSummary)
        {
            // reservationSummary must not be null. It supplies identity, times, type, party size,
            // status and confirmation number. BusinessDate has no counterpart in the summary, so
            // it is reset to zero ticks, and ConfirmId is reset to 0.
            m_Id = reservationSummary.Id;
            m_SiteId = reservationSummary.SiteId;
            m_BusinessDate = new DateTime(0);
            m_CreationTime = reservationSummary.CreationTime;
            m_ReservationTime = reservationSummary.ReservationTime;
            // LastModifiedTimeStamp maps back to LastUpdateTime and ReservationType to EntryType.
            // This mirrors the ReservationSummary(Reservation) constructor, so these values
            // survive a round trip through a summary.
            m_LastUpdateTime = reservationSummary.LastModifiedTimeStamp;
            m_EntryType = reservationSummary.ReservationType;
            m_PartySize = reservationSummary.PartySize;
            m_Status = reservationSummary.Status;
            m_ConfirmationNumber = reservationSummary.ConfirmationNumber;
            m_ConfirmId = 0;

            // Guest data is optional. With a null guest, GuestId stays 0 and Smoking stays false,
            // while GuestName, GuestPhoneNumber and Notes stay null rather than empty, because
            // nothing else in this constructor assigns them.
            if (guest != null)
            {
                m_GuestId = guest.Id;
                // The name is stored last name first: LastName "A" and FirstName "B" give "A, B".
                // Notes here receives the guest's ProfileInfo text.
                m_GuestName = String.Format("{0}, {1}", guest.LastName, guest.FirstName);
                m_GuestPhoneNumber = guest.PrimaryPhoneNumber;
                m_Smoking = guest.IsSmoking;
                m_Notes = guest.ProfileInfo;
            }

            // The remaining fields have no source in either input and get the same values as the
            // parameterless constructor. TableSize and ConfirmTime are never assigned here, so
            // they keep the language defaults of 0 and zero ticks.
            m_PartySizeRestrictions = PartySizeRestrictions.Standard;
            m_Attributes = 0;
            m_SeatingAttributes = 0;
            m_SpecialEventId = 0;
            m_RoomId = 0;
            m_TableId = 0;
            m_RemoveReasonId = 0;
            m_Pager = String.Empty;
            m_ReferralId = 0;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Diagnostic text holding only the identifying fields. ReservationTime is formatted with
        /// the current culture, and a null ConfirmationNumber prints as an empty string.
        /// </summary>
        public override string ToString()
        {
            return String.Format("Reservation: Id={0} Site={1} GuestId={2} ConfirmationNumber={3} ReservationTime={4} PartySize={5} ",
                m_Id, m_SiteId, m_GuestId, m_ConfirmationNumber, m_ReservationTime, m_PartySize);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The properties below are plain pass-throughs to the fields with no validation: setters
        /// accept null strings, negative sizes and any enum value.
        /// </summary>
        [DataMember]
        [AlohaSerializableMember(1001)]
        public Int64 Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }
        [DataMember]
        [AlohaSerializableMember(1002)]
        public Int64 GuestId
        {
            get { return m_GuestId; }
            set { m_GuestId = value; }
        }
        [DataMember]
        [AlohaSerializableMember(1003)]
        public string GuestName
        {
            get { return m_GuestName; }
            set { m_GuestName = value; }
        }
        [DataMember]
        [AlohaSerializableMember(1004)]
        public string GuestPhoneNumber
        {
            get { return m_GuestPhoneNumber; }
            set { m_GuestPhoneNumber = value; }
        }
        [DataMember]
        [AlohaSerializableMember(1005)]
        public string Pager
        {
            get { return m_Pager; }
            set { m_Pager = value; }
        }
        [DataMember]
        [AlohaSerializableMember(1006)]
        public Int32 SiteId
        {
            get { return m_SiteId; }
            set { m_SiteId = value; }
        }
        [DataMember]
        [AlohaSerializableMember(1007)]
        public DateTime BusinessDate
        {
            get { return m_BusinessDate; }
            set { m_BusinessDate = value; }
        }
        [DataMember]
        [AlohaSerializableMember(1008)]
        public DateTime CreationTime
        {
            get { return m_CreationTime; }
            set { m_CreationTime = value; }
        }
        [DataMember]
        [AlohaSerializableMember(1009)]
        public DateTime ReservationTime
        {
            get { return m_ReservationTime; }
            set { m_ReservationTime = value; }
        }
        [DataMember]
        [AlohaSerializableMember(1010)]
        public WaitListType EntryType
        {
            get { return m_EntryType; }
            set { m_EntryType = value; }
        }
        [DataMember]
        [AlohaSerializableMember(1011)]
        public PartySizeRestrictions PartySizeRestrictions
        {
            get { return m_PartySizeRestrictions; }
            set { m_PartySizeRestrictions = value; }
        }
        [DataMember]
        [AlohaSerializableMember(1012)]
        public Int16 PartySize
        {
            get { return m_PartySize; }
            set { m_PartySize = value; }
        }
        [DataMember]
        [AlohaSerializableMember(1013)]
        public Int16 TableSize
        {
            get { return m_TableSize; }
            set { m_TableSize = value; }
        }
        /// <summary>
        /// Seating size to plan for. With WaitList.TrackTargetTableSize on, a positive TableSize
        /// wins: PartySize 4 with TableSize 6 gives 6, and with TableSize 0 it gives 4. With the
        /// setting off, TableSize is ignored and PartySize is returned. It is not a DataMember, so
        /// each side recomputes it from the transmitted sizes and its own static setting.
        /// </summary>
        public Int16 TableSizeRequirement
        {
            get
            {
                if (WaitList.TrackTargetTableSize)
                {
                    return ((TableSize <= 0) ? PartySize : TableSize);
                }
                return PartySize;
            }
        }
        [DataMember]
        [AlohaSerializableMember(1014)]
        public Boolean Smoking
        {
            get { return m_Smoking; }
            set { m_Smoking = value; }
        }
        [DataMember]
        [AlohaSerializableMember(1015)]
        public Int64 Attributes
        {
            get { return m_Attributes; }
            set { m_Attributes = value; }
        }
        [DataMember]
        [AlohaSerializableMember(1016)]
        public Int64 SeatingAttributes
        {
            get { return m_SeatingAttributes; }
            set { m_SeatingAttributes = value; }
        }
        [DataMember]
        [AlohaSerializableMember(1017)]
        public WaitListStatus Status
        {
            get { return m_Status; }
            set { m_Status = value; }
        }
        [DataMember]
        [AlohaSerializableMember(1018)]
        public Int64 RemoveReasonId
        {
            get { return m_RemoveReasonId; }
            set { m_RemoveReasonId = value; }
        }
        [DataMember]
        [AlohaSerializableMember(1019)]
        public string Notes
        {
            get { return m_Notes; }
            set { m_Notes = value; }
        }
        [DataMember]
        [AlohaSerializableMember(1020)]
        public Int64 SpecialEventId
        {
            get { return m_SpecialEventId; }
            set { m_SpecialEventId = value; }
        }
        [DataMember]
        [AlohaSerializableMember(1021)]
        public Int64 RoomId
        {
            get { return m_RoomId; }
            set { m_RoomId = value; }
        }
        [DataMember]
        [AlohaSerializableMember(1022)]
        public Int64 TableId
        {
            get { return m_TableId; }
            set { m_TableId = value; }
        }
        [DataMember]
        [AlohaSerializableMember(1023)]
        public Int64 ReferralId
        {
            get { return m_ReferralId; }
            set { m_ReferralId = value; }
        }
        [DataMember]
        [AlohaSerializableMember(1024)]
        public string ConfirmationNumber
        {
            get { return m_ConfirmationNumber; }
            set { m_ConfirmationNumber = value; }
        }
        [DataMember]
        [AlohaSerializableMember(1025)]
        public Int64 ConfirmId
        {
            get { return m_ConfirmId; }
            set { m_ConfirmId = value; }
        }
        [DataMember]
        [AlohaSerializableMember(1026)]
        public DateTime ConfirmTime
        {
            get { return m_ConfirmTime; }
            set { m_ConfirmTime = value; }
        }
        [DataMember]
        [AlohaSerializableMember(1027)]
        public DateTime LastUpdateTime
        {
            get { return m_LastUpdateTime; }
            set { m_LastUpdateTime = value;  }
        }
        /// <summary>
        /// Active unless the status is Cancelled, NoShow, Unknown, WalkAway or DineAtBar; any other
        /// WaitListStatus value counts as active. A freshly constructed Reservation has Status
        /// Unknown, so it stays inactive until a status is assigned.
        /// </summary>
        public Boolean IsActive
        {
            get
            {
                return ((m_Status != WaitListStatus.Cancelled) && (m_Status != WaitListStatus.NoShow) && (m_Status != WaitListStatus.Unknown) && (m_Status != WaitListStatus.WalkAway) && (m_Status != WaitListStatus.DineAtBar));
            }
        }

        #endregion
    }

    /// <summary>
    /// Reporting view holding a subset of Reservation's fields: no site, business date, creation or
    /// update times, room, pager or confirm data. It has DataContract attributes only.
    /// </summary>
    [DataContract(Namespace = "http://GuestManagerServices")]
    public class ReservationReport
    {
        #region Member Variables

        protected long m_Id;
        protected long m_GuestId;
        protected String m_GuestName;
        protected String m_GuestPhoneNumber;
        protected DateTime m_ReservationTime;
        protected WaitListType m_EntryType;
        protected Int16 m_PartySize;
        protected long m_Attributes;
        protected long m_SeatingAttributes;
        protected WaitListStatus m_Status;
        protected long m_RemoveReasonId;
        protected String m_Notes;
        protected long m_SpecialEventId;
        protected long m_TableId;
        protected long m_ReferralId;
        protected String m_ConfirmationNumber;

        #endregion

        #region Construction

        /// <summary>
        /// ReservationReport constructor.
        /// </summary>
        public ReservationReport()
        {
            // Same starting values as the matching fields of Reservation's parameterless
            // constructor: empty strings, zeros, zero-tick time and Unknown enums.
            m_Id = 0;
            m_GuestId = 0;
            m_GuestName = String.Empty;
            m_GuestPhoneNumber = String.Empty;
            m_ReservationTime = new DateTime(0);
            m_EntryType = WaitListType.Unknown;
            m_PartySize = 0;
            m_Attributes = 0;
            m_SeatingAttributes = 0;
            m_Status = WaitListStatus.Unknown;
            m_Notes = String.Empty;
            m_SpecialEventId = 0;
            m_TableId = 0;
            m_RemoveReasonId = 0;
            m_ReferralId = 0;
            m_ConfirmationNumber = String.Empty;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Unlike Reservation.ToString, this includes Notes in full and omits the site.
        /// </summary>
        public override string ToString()
        {
            return String.Format("Reservation: Id={0} GuestId={1} ConfirmationNumber={2} ReservationTime={3} PartySize={4} Notes={5}",
                m_Id, m_GuestId, m_ConfirmationNumber, m_ReservationTime, m_PartySize, m_Notes);
        }

        #endregion

        #region Properties

        [DataMember]
        public long Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }
        [DataMember]
        public long GuestId
        {
            get { return m_GuestId; }
            set { m_GuestId = value; }
        }
        [DataMember]
        public string GuestName
        {
            get { return m_GuestName; }
            set { m_GuestName = value; }
        }
        [DataMember]
        public string GuestPhoneNumber
        {
            get { return m_GuestPhoneNumber; }
            set { m_GuestPhoneNumber = value; }
        }
        [DataMember]
        public DateTime ReservationTime
        {
            get { return m_ReservationTime; }
            set { m_ReservationTime = value; }
        }
        [DataMember]
        public WaitListType EntryType
        {
            get { return m_EntryType; }
            set { m_EntryType = value; }
        }
        [DataMember]
        public Int16 PartySize
        {
            get { return m_PartySize; }
            set { m_PartySize = value; }
        }
        [DataMember]
        public long Attributes
        {
            get { return m_Attributes; }
            set { m_Attributes = value; }
        }
        [DataMember]
        public long SeatingAttributes
        {
            get { return m_SeatingAttributes; }
            set { m_SeatingAttributes = value; }
        }
        [DataMember]
        public WaitListStatus Status
        {
            get { return m_Status; }
            set { m_Status = value; }
        }
        [DataMember]
        public long RemoveReasonId
        {
            get { return m_RemoveReasonId; }
            set { m_RemoveReasonId = value; }
        }
        [DataMember]
        public string Notes
        {
            get { return m_Notes; }
            set { m_Notes = value; }
        }
        [DataMember]
        public long SpecialEventId
        {
            get { return m_SpecialEventId; }
            set { m_SpecialEventId = value; }
        }
        [DataMember]
        public long TableId
        {
            get { return m_TableId; }
            set { m_TableId = value; }
        }
        [DataMember]
        public long ReferralId
        {
            get { return m_ReferralId; }
            set { m_ReferralId = value; }
        }
        [DataMember]
        public string ConfirmationNumber
        {
            get { return m_ConfirmationNumber; }
            set { m_ConfirmationNumber = value; }
        }
        /// <summary>
        /// Uses the same five excluded statuses as Reservation.IsActive. The two lists are written
        /// out separately, so changing only one makes the classes disagree about the same status.
        /// </summary>
        public Boolean IsActive
        {
            get
            {
                return ((m_Status != WaitListStatus.Cancelled) && (m_Status != WaitListStatus.NoShow) && (m_Status != WaitListStatus.Unknown) && (m_Status != WaitListStatus.WalkAway) && (m_Status != WaitListStatus.DineAtBar));
            }
        }

        #endregion
    }

    /// <summary>
    /// Compact reservation record in its own contract namespace. Besides carrying data, it defines
    /// value equality over site, creation time, reservation time and type, so two summaries can
    /// match even when their Ids differ.
    /// </summary>
    [DataContract(Namespace = "http://GuestManagerEFrequencyServices")]
    public class ReservationSummary
    {
        #region Member Variables
        private Int64 m_Id;
        private Int32 m_SiteId;
        private Int16 m_PartySize;
        private DateTime m_CreationTime;
        private DateTime m_ReservationTime;
        private WaitListStatus m_Status;
        private WaitListType m_ReservationType;
        private String m_ConfirmationNumber;
        private Int32 m_LastModifiedReference;
        private DateTime m_LastModifiedTimeStamp;

        #endregion

        #region Constructors

        /// <summary>
        /// ReservationSummary constructor.
        /// </summary>
        public ReservationSummary()
        {
            m_Id = 0;
            m_SiteId = 0;
            m_PartySize = 0;
            m_CreationTime = new DateTime(0);
            m_ReservationTime = new DateTime(0);
            m_Status = WaitListStatus.Unknown;
            m_ReservationType = WaitListType.Unknown;
            m_ConfirmationNumber = String.Empty;
            m_LastModifiedReference = 0;
            m_LastModifiedTimeStamp = new DateTime(0);
        }

        /// <summary>
        /// ReservationSummary constructor.
        /// NOTE: This constructs the ReservationSummary indirectly from the given Reservation
        /// object (for the purpose of reporting).
        /// </summary>
        /// <param name="reservation">Reservation information</param>
        public ReservationSummary(Reservation reservation)
        {
            // reservation must not be null. EntryType becomes ReservationType and LastUpdateTime
            // becomes LastModifiedTimeStamp. LastModifiedReference has no Reservation counterpart
            // and starts at 0.
            m_Id = reservation.Id;
            m_SiteId = reservation.SiteId;
            m_PartySize = reservation.PartySize;
            m_CreationTime = reservation.CreationTime;
            m_ReservationTime = reservation.ReservationTime;
            m_Status = reservation.Status;
            m_ReservationType = reservation.EntryType;
            m_ConfirmationNumber = reservation.ConfirmationNumber;
            m_LastModifiedReference = 0;
            m_LastModifiedTimeStamp = reservation.LastUpdateTime;
        }

       #endregion

        #region Properties

        [DataMember]
        public Int64 Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }
        [DataMember]
        public Int32 SiteId
        {
            get { return m_SiteId; }
            set { m_SiteId = value; }
        }
        [DataMember]
        public Int16 PartySize
        {
            get { return m_PartySize; }
            set { m_PartySize = value; }
        }
        [DataMember]
        public DateTime CreationTime
        {
            get { return m_CreationTime; }
            set { m_CreationTime = value; }
        }
        [DataMember]
        public DateTime ReservationTime
        {
            get { return m_ReservationTime; }
            set { m_ReservationTime = value; }
        }
        [DataMember]
        public WaitListStatus Status
        {
            get { return m_Status; }
            set { m_Status = value; }
        }
        [DataMember]
        public WaitListType ReservationType
        {
            get { return m_ReservationType; }
            set { m_ReservationType = value; }
        }
        [DataMember]
        public string ConfirmationNumber
        {
            get { return m_ConfirmationNumber; }
            set { m_ConfirmationNumber = value; }
        }
        [DataMember]
        public Int32 LastModifiedReference
        {
            get { return m_LastModifiedReference; }
            set { m_LastModifiedReference = value; }
        }
        [DataMember]
        public DateTime LastModifiedTimeStamp
        {
            get { return m_LastModifiedTimeStamp; }
            set { m_LastModifiedTimeStamp = value; }
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// Override of inherited Equals method.
        /// NOTE: This compares ReservationSummary objects to see if they have the same pertinent 
        /// information. This is not necessarily a "deep" comparison as in comparing all fields.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // True only when obj is a ReservationSummary with equal SiteId, CreationTime,
            // ReservationTime and ReservationType. Id, PartySize, Status, ConfirmationNumber and
            // both last-modified fields are ignored. A null obj fails the is test and yields
            // false. Example: two summaries at site 3 with identical times and type compare equal
            // even with Ids 10 and 11. DateTime equality compares ticks only, so a difference in
            // Kind alone does not matter.
            bool re = false;

            try
            {
                if (obj is ReservationSummary)
                {
                    ReservationSummary rhs = obj as ReservationSummary;

                    if ((m_SiteId == rhs.SiteId) &&
                        (m_CreationTime == rhs.CreationTime) &&
                        (m_ReservationTime == rhs.ReservationTime) &&
                        (m_ReservationType == rhs.ReservationType))
                    {
                        re = true;
                    }
                }
            }
            catch (Exception)
            { }

            return re;
        }

        /// <summary>
        /// Hash code is built from the same fields that Equals compares, so equal summaries
        /// hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            // Combines the four fields that Equals compares: the running value is multiplied by
            // 397 and XOR-ed with the next field's hash. unchecked lets the multiply wrap instead
            // of throwing in a checked build. The fields are mutable, so a summary changed while
            // it is a dictionary key or set member can no longer be found there.
            unchecked
            {
                int hash = m_SiteId.GetHashCode();
                hash = (hash * 397) ^ m_CreationTime.GetHashCode();
                hash = (hash * 397) ^ m_ReservationTime.GetHashCode();
                hash = (hash * 397) ^ m_ReservationType.GetHashCode();
                return hash;
            }
        }

        #endregion
    }

    /// <summary>
    /// Event payload for reservation changes. Each two-argument constructor sets one payload,
    /// Reservation or BlockUpdate, and nulls the other. The parameterless constructor leaves both
    /// null with EventId Unknown until the properties are set.
    /// </summary>
    [DataContract, AlohaSerializableClass(6005)]
    [Serializable]
    public class ReservationEventArgs : GuestManagerEventArgs
    {
        /// <summary>
        /// Unknown is 0, the default value; the other members take 1 through 6 in declaration
        /// order. Inserting a member in the middle renumbers every later one for any code that
        /// stores or compares the numeric value.
        /// </summary>
        public enum ReservationEventId
        {
            Unknown = 0,
            Add,
            Update,
            Delete,
            Block,
            Unblock,
            BlockUpdate
        }
        #region Member Variables

        private Reservation m_Reservation;
        private ReservationBookBlockUpdate m_BlockUpdate;
        private ReservationEventId m_EventId;

        #endregion

        #region Properties

        [DataMember]
        [AlohaSerializableMember(1001)]
        public Reservation Reservation
        {
            get { return m_Reservation; }
            set { m_Reservation = value; }
        }
        [DataMember]
        [AlohaSerializableMember(1002)]
        public ReservationBookBlockUpdate BlockUpdate
        {
            get { return m_BlockUpdate; }
            set { m_BlockUpdate = value; }
        }
        [DataMember]
        [AlohaSerializableMember(1003)]
        public ReservationEventId EventId
        {
            get { return m_EventId; }
            set { m_EventId = value; }
        }


        #endregion

        #region Constructors
        public ReservationEventArgs()
        {
            m_EventId = ReservationEventId.Unknown;
            m_Reservation = null;
            m_BlockUpdate = null;
        }
        /// <summary>
        /// eventId is not checked against the payload kind; any id is accepted alongside a
        /// reservation, and r may be null.
        /// </summary>
        public ReservationEventArgs(ReservationEventId eventId, Reservation r)
        {
            m_EventId = eventId;
            m_Reservation = r;
            m_BlockUpdate = null;
        }
        /// <summary>
        /// Block payload variant: Reservation is left null, so handlers must read whichever
        /// property matches EventId.
        /// </summary>
        public ReservationEventArgs(ReservationEventId eventId, ReservationBookBlockUpdate blockUpdate)
        {
            m_EventId = eventId;
            m_Reservation = null;
            m_BlockUpdate = blockUpdate;
        }


        #endregion

    }
}
