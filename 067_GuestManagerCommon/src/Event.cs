/*
 * Declares the payloads the guest-management server broadcasts and exchanges: event arguments for
 * table, wait-list and wait-quote changes, the wait-list entry itself, wait-time statistics, and a
 * three-level tree of wait-quote seating data. The table and wait-list event classes pair an event
 * id with an optional entity and copy that entity's Id into their own id field when the entity is
 * present. WaitList holds a static switch, TrackTargetTableSize, which WaitTimeSummary reads to
 * decide whether table size or party size gives its table requirement. The remaining small classes
 * are plain public-field holders for per-party-size turn and wait settings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Melbevia.GuestManager.GuestManagerCommon;
using Aloha.Platform.Serialization;

namespace GuestManagerCommon
{
    #region TableEventArgs

    /// <summary>
    /// This class is used by the server to broadcast table service
    /// notifications when a table event occurs.  The table id is
    /// used to store the specific item.  It is set with the
    /// enclosed set function.
    /// </summary>
    [Serializable()]
    [DataContract]
    [AlohaSerializableClass(6007)]
    public class TableEventArgs : GuestManagerEventArgs
    {
        /// <summary>
        /// Members have no explicit values, so they number 0 to 8 in declaration order, with
        /// Unknown at 0. Inserting a member anywhere but the end renumbers every member after it,
        /// which changes any value stored or sent as a number.
        /// </summary>
        public enum TableEventId
        {
            Unknown, Add, Update, Delete, StatusUpdate, ServerUpdate, ExternalStatusUpdate, Moved, ResetMove
        }
        /// <summary>
        /// Number starts at -1 rather than 0 and String at empty rather than null, so neither slot
        /// needs a null check when read. EventTime stays at DateTime.MinValue.
        /// </summary>
        public TableEventArgs()
        {
            TableId = 0;

            m_Table = null;

            m_EventTime = new DateTime();

            m_EventId = TableEventId.Unknown;

            m_Number = -1;

            m_String = String.Empty;
        }

        /// <summary>
        /// TableId is copied from table.Id only when table is not null; with a null table it keeps
        /// the field default of 0. EventTime is not stamped here and stays at DateTime.MinValue
        /// until the sender sets it.
        /// </summary>
        public TableEventArgs(TableEventId eventId, Table table)
        {
            m_EventId = eventId;

            m_Table = table;

            if (table != null)
                TableId = table.Id;

            m_EventTime = new DateTime();

            m_Number = -1;

            m_String = String.Empty;
        }

        [AlohaSerializableMember(1001), DataMember]
        public TableEventId EventId
        {
            get
            { 
                return m_EventId;
            }
            set
            {
                m_EventId = value;
            }
        }
        /// <summary>
        /// Setting Table does not touch TableId, so after a later assignment the two can refer to
        /// different tables.
        /// </summary>
        [DataMember, AlohaSerializableMember(1002)]
        public Table Table
        {
            get
            {
                return m_Table;
            }
            set
            {
                m_Table = value;
            }
        }

        [AlohaSerializableMember(1003), DataMember]
        public DateTime EventTime
        {
            get
            {
                return m_EventTime;
            }
            set
            {
                m_EventTime = value;
            }
        }

        /// <summary>
        /// A separate data member from Table, so the id still travels when Table is null.
        /// </summary>
        [DataMember, AlohaSerializableMember(1004)]
        public long TableId
        {
            get
            { 
                return m_TableId;
            }
            set
            {
                m_TableId = value;
            }
        }
        [AlohaSerializableMember(1005), DataMember]
        public long Number
        {
            get
            { 
                return m_Number;
            }
            set
            {
                m_Number = value;
            }
        }
        [DataMember, AlohaSerializableMember(1006)]
        public String String
        {
            get
            { 
                return m_String;
            }
            set
            {
                m_String = value;
            }
        }

        private Table m_Table;

        private TableEventId m_EventId;

        private DateTime m_EventTime;

        private long m_TableId;
        private long m_Number;
        private String m_String;
    }
    #endregion
}
namespace GuestManagerCommon
{
    #region WaitListEventArgs

    /// <summary>
    /// This class is used by the server to broadcast wait list service
    /// notifications when a waitlist event occurs.  The waitlist id is
    /// used to store the specific item.  It is set with the
    /// enclosed set function.
    /// </summary>
    [Serializable()]
    [DataContract]
    [AlohaSerializableClass(6008)]
    public class WaitListEventArgs : GuestManagerEventArgs
    {
        /// <summary>
        /// Implicitly numbered 0 to 12 in declaration order, with PhoneNumberUpdated last at 12.
        /// New members added at the end leave the existing numbers unchanged.
        /// </summary>
        public enum WaitListEventId
        {
            Unknown, Add, Update, Delete, Arrived, Seated, StatusUpdate, 
            TableAssigned, RoomAssigned, WaitMinutesUpdated, SeatingPrefUpdated, PagedCountIncremented,
            PhoneNumberUpdated
        }
        public WaitListEventArgs()
        {
            WaitListId = 0;

            m_WaitList = null;

            m_EventTime = new DateTime();

            m_EventId = WaitListEventId.Unknown;

            m_Number = -1;

            m_String = String.Empty;
        }

        /// <summary>
        /// Works like the table event constructor. WaitListId comes from waitList.Id only for a
        /// non-null entry and otherwise stays 0, and EventTime is left at DateTime.MinValue for the
        /// caller to set.
        /// </summary>
        public WaitListEventArgs(WaitListEventId eventId, WaitList waitList)
        {
            m_EventId = eventId;

            m_WaitList = waitList;

            if (waitList != null)
                WaitListId = waitList.Id;

            m_EventTime = new DateTime();

            m_Number = -1;

            m_String = String.Empty;
        }

        [AlohaSerializableMember(1001), DataMember]
        public WaitListEventId EventId
        {
            get
            { 
                return m_EventId;
            }
            set
            {
                m_EventId = value;
            }
        }
        /// <summary>
        /// Setting WaitList leaves WaitListId as it was, so the object and the id can diverge if
        /// only one is assigned.
        /// </summary>
        [AlohaSerializableMember(1002), DataMember]
        public WaitList WaitList
        {
            get
            {
                return m_WaitList;
            }
            set
            {
                m_WaitList = value;
            }
        }

        [AlohaSerializableMember(1003), DataMember]
        public DateTime EventTime
        {
            get
            {
                return m_EventTime;
            }
            set
            {
                m_EventTime = value;
            }
        }

        /// <summary>
        /// Kept apart from the WaitList object, so a receiver can still identify the entry when the
        /// object itself is null.
        /// </summary>
        [DataMember, AlohaSerializableMember(1004)]
        public long WaitListId
        {
            get
            { 
                return m_WaitListId;
            }
            set
            {
                m_WaitListId = value;
            }
        }
        [DataMember, AlohaSerializableMember(1005)]
        public long Number
        {
            get
            { 
                return m_Number;
            }
            set
            {
                m_Number = value;
            }
        }
        [DataMember, AlohaSerializableMember(1006)]
        public String String
        {
            get
            { 
                return m_String;
            }
            set
            {
                m_String = value;
            }
        }

        private WaitList m_WaitList;

        private WaitListEventId m_EventId;

        private DateTime m_EventTime;

        private long m_WaitListId;
        private long m_Number;
        private String m_String;
    }
    #endregion
}
namespace GuestManagerCommon
{
/// <summary>
/// Plain holder pairing a party size with a minimum turn count. Both fields start at 0 and carry no
/// serialization attributes, unlike the contract classes around it.
/// </summary>
public class TableTurnCount
{
    public int PartySize;
    public int MinimumTurnCount;

    public TableTurnCount()
    {
        PartySize = 0;
        MinimumTurnCount = 0;
    }
};
}
namespace GuestManagerCommon
{
    /// <summary>
    /// Pairs a party size with a wait time; both start at 0, and neither has serialization
    /// attributes.
    /// </summary>
    public class PartyCountWait
    {
        public int PartySize;
        public int WaitTime;

        public PartyCountWait()
        {
            PartySize = 0;
            WaitTime = 0;
        }
    };
}
namespace GuestManagerCommon
{
    /// <summary>
    /// Holds a party size with lower and upper party-size values, all starting at 0. The class
    /// enforces no ordering between the two bounds.
    /// </summary>
    public class TableTurnTolerance
    {
        public int PartySize;
        public int LowerPartySize;
        public int UpperPartySize;

        public TableTurnTolerance()
        {
            PartySize = 0;
            LowerPartySize = 0;
            UpperPartySize = 0;
        }
    };

    /// <summary>
    /// Carries a party size, an upper party size and minimum and maximum minutes. All four start at
    /// 0, and no relation between minimum and maximum is enforced.
    /// </summary>
    public class TableTurnMinMax
    {
        public int PartySize;
        public int UpperPartySize;
        public int MinimumMinutes;
        public int MaximumMinutes;

        public TableTurnMinMax()
        {
            PartySize = 0;
            UpperPartySize = 0;
            MinimumMinutes = 0;
            MaximumMinutes = 0;
        }
    };
}
namespace GuestManagerCommon
{
    #region WaitList
    /// <summary>
    /// A wait-list entry that extends Reservation with arrival, quote, seating, paging, hold and
    /// unlisted data. Id, GuestId, GuestName, PartySize, Status, Notes and EntryType come from the
    /// base class.
    /// </summary>
    [AlohaSerializableClass(5505)]
    [DataContractAttribute(Namespace = "http://GuestManagerServices")]
    public class WaitList : Reservation
    {
        /// <summary>
        /// Both wait-minute fields start at -1, which keeps an unset quote distinct from a real
        /// zero-minute quote. Both times start at DateTime.MinValue, and the count and flags start
        /// at zero and false.
        /// </summary>
        public WaitList() : base()
        {
            m_ArrivalTime = new DateTime();

            m_AutoSuggestedWaitMinutes = -1;

            m_QuotedWaitMinutes = -1;

            m_SeatedTime = new DateTime();

            m_PagedCount = 0;

            m_Hold = false;

            m_Unlisted = false;
        }

        /// <summary>
        /// Diagnostic text covering the identity, party, status and flag fields. The quote minutes,
        /// seated time and paged count are left out.
        /// </summary>
        public override string ToString()
        {
            return String.Format("WaitList: Id={0} GuestId={1} GuestName={2} ArrivalTime={3} PartySize={4} Status={5} Hold={6} Unlisted={7} Notes={8}",
                Id, GuestId, GuestName, m_ArrivalTime, PartySize, Status, m_Hold, m_Unlisted, Notes);
        }

        [AlohaSerializableMember(1001), DataMember]
        public DateTime ArrivalTime
        {
            get { return m_ArrivalTime; }
            set { m_ArrivalTime = value; }
        }
        /// <summary>
        /// Int16 limits the minutes to 32767. The value -1 from the constructor stays until
        /// something assigns a real suggestion.
        /// </summary>
        [DataMember, AlohaSerializableMember(1002)]
        public Int16 AutoSuggestedWaitMinutes
        {
            get { return m_AutoSuggestedWaitMinutes; }
            set { m_AutoSuggestedWaitMinutes = value; }
        }
        [AlohaSerializableMember(1003), DataMember]
        public Int16 QuotedWaitMinutes
        {
            get { return m_QuotedWaitMinutes; }
            set { m_QuotedWaitMinutes = value; }
        }
        [AlohaSerializableMember(1004), DataMember]
        public DateTime SeatedTime
        {
            get { return m_SeatedTime; }
            set { m_SeatedTime = value; }
        }
        [AlohaSerializableMember(1005), DataMember]
        public Int16 PagedCount
        {
            get { return m_PagedCount; }
            set { m_PagedCount = value; }
        }

        /// <summary>
        /// Computed from the inherited EntryType on each read and carries no serialization
        /// attribute, so it is not a data member. It is true for store or online reservations and
        /// false for every other entry type.
        /// </summary>
        public Boolean IsReservation
        {
            get
            {
                return EntryType == WaitListType.ReservationStore || EntryType == WaitListType.ReservationOnline;
            }
        }

        [AlohaSerializableMember(1006), DataMember]
        public Boolean Hold
        {
            get { return m_Hold; }
            set { m_Hold = value; }
        }

        [AlohaSerializableMember(1007), DataMember]
        public Boolean Unlisted
        {
            get { return m_Unlisted; }
            set { m_Unlisted = value; }
        }

        /// <summary>
        /// Static, so one value is shared by every WaitList and every WaitTimeSummary in the
        /// process. It has no serialization attribute, so each process sets its own copy.
        /// WaitTimeSummary.TableSizeRequirement reads it.
        /// </summary>
        static public Boolean TrackTargetTableSize { get; set; }


        private DateTime m_ArrivalTime;
        private Int16 m_AutoSuggestedWaitMinutes;
        private Int16 m_QuotedWaitMinutes;
        private DateTime m_SeatedTime;
        private Int16 m_PagedCount;
        private Boolean m_Hold;

        private Boolean m_Unlisted;
    }
    #endregion

    #region WaitTimeSummary
    /// <summary>
    /// Holds a day-of-week, hour and minute slot together with party size, table size, wait minutes
    /// and wait count. Every field starts at 0.
    /// </summary>
    [DataContractAttribute(Namespace = "http://GuestManagerServices")]
    public class WaitTimeSummary
    {
        public WaitTimeSummary()
        {
            m_DayOfWeek = 0;
            m_Hour = 0;
            m_Minute = 0;
            m_PartySize = 0;
            _TableSize = 0;
            m_WaitMinutes = 0;
            m_WaitCount = 0;
        }

        /// <summary>
        /// TableSize is not included in this text.
        /// </summary>
        public override string ToString()
        {
            return String.Format("DayOfWeek={0} Hour={1} Minute={2} PartySize={3} WaitMinutes={4} WaitCount={5}",
                m_DayOfWeek,
                m_Hour,
                m_Minute,
                m_PartySize,
                m_WaitMinutes,
                m_WaitCount);
        }

        [DataMember]
        public Int16 DayOfWeek
        {
            get { return m_DayOfWeek; }
            set { m_DayOfWeek = value; }
        }
        [DataMember]
        public Int16 Hour
        {
            get { return m_Hour; }
            set { m_Hour = value; }
        }
        [DataMember]
        public Int16 Minute
        {
            get { return m_Minute; }
            set { m_Minute = value; }
        }
        [DataMember]
        public Int16 PartySize
        {
            get { return m_PartySize; }
            set { m_PartySize = value; }
        }
        [DataMember]
        public Int32 WaitMinutes
        {
            get { return m_WaitMinutes; }
            set { m_WaitMinutes = value; }
        }
        [DataMember]
        public Int32 WaitCount
        {
            get { return m_WaitCount; }
            set { m_WaitCount = value; }
        }

        [DataMember]
        public Int16 TableSize
        {
            get { return _TableSize; }
            set { _TableSize = value; }
        }

        /// <summary>
        /// Derived on each read and not a data member. With TrackTargetTableSize true, PartySize 4
        /// and TableSize 6, it returns 6. With TableSize 0 or negative it falls back to 4, and with
        /// the switch false it returns 4 whatever TableSize holds.
        /// </summary>
        public Int16 TableSizeRequirement
        {
            get
            {
                //
                // If we are tracking table size then if we have it return it 
                // otherwise return the PartySize
                //
                if (WaitList.TrackTargetTableSize)
                {
                    if (TableSize <= 0)
                        return PartySize;
                    else
                        return TableSize;
                }
                else
                    return PartySize;
            }
        }

        private Int16 m_DayOfWeek;
        private Int16 m_Hour;
        private Int16 m_Minute;
        private Int16 m_PartySize;
        private Int16 _TableSize;
        private Int32 m_WaitMinutes;
        private Int32 m_WaitCount;
    }
    #endregion

    #region Wait Time Estimation
    /// <summary>
    /// Uses the same hour, minute and party-size slot as WaitTimeSummary but splits wait minutes
    /// and count into an overall pair and a today pair. It has no day-of-week or table-size field.
    /// </summary>
    [DataContractAttribute(Namespace = "http://GuestManagerServices")]
    public class WaitTimeInfo
    {
        public WaitTimeInfo()
        {
            m_Hour = 0;
            m_Minute = 0;
            m_PartySize = 0;
            m_WaitMinutes = 0;
            m_WaitCount = 0;
            m_WaitMinutesToday = 0;
            m_WaitCountToday = 0;
        }

        /// <summary>
        /// The last two values printed are WaitMinutesToday and WaitCountToday.
        /// </summary>
        public override string ToString()
        {
            return String.Format("Hour={0} Minute={1} PartySize={2} WaitMinutes={3} WaitCount={4} WaitMinutes={5} WaitCount={6}",
                    m_Hour,
                    m_Minute,
                    m_PartySize,
                    m_WaitMinutes,
                    m_WaitCount,
                    m_WaitMinutesToday,
                    m_WaitCountToday);
        }

        [DataMember]
        public Int16 Hour
        {
            get { return m_Hour; }
            set { m_Hour = value; }
        }
        [DataMember]
        public Int16 Minute
        {
            get { return m_Minute; }
            set { m_Minute = value; }
        }
        [DataMember]
        public Int16 PartySize
        {
            get { return m_PartySize; }
            set { m_PartySize = value; }
        }
        [DataMember]
        public Int32 WaitMinutes
        {
            get { return m_WaitMinutes; }
            set { m_WaitMinutes = value; }
        }
        [DataMember]
        public Int32 WaitCount
        {
            get { return m_WaitCount; }
            set { m_WaitCount = value; }
        }
        [DataMember]
        public Int32 WaitMinutesToday
        {
            get { return m_WaitMinutesToday; }
            set { m_WaitMinutesToday = value; }
        }
        [DataMember]
        public Int32 WaitCountToday
        {
            get { return m_WaitCountToday; }
            set { m_WaitCountToday = value; }
        }

        private Int16 m_Hour;
        private Int16 m_Minute;
        private Int16 m_PartySize;
        private Int32 m_WaitMinutes;
        private Int32 m_WaitCount;
        private Int32 m_WaitMinutesToday;
        private Int32 m_WaitCountToday;
    }
    #endregion

    #region Wait Quotes

/// <summary>
/// Root of a three-level quote tree: a start tick value, a party size and a quote, with a list of
/// TableBinarySeating that each hold their own BinarySeating list. The constructor creates an empty
/// list, so QuoteSeatings can be appended to straight away, though the setter accepts null.
/// </summary>
[AlohaSerializableClass(5507)]
[DataContractAttribute(Namespace = "http://GuestManagerServices")]
public class QuoteBinary
{
    public QuoteBinary()
    {
        m_StartTicks = 0;
        m_PartySize = 0;
        m_WaitQuote = 0;
        m_QuoteSeatings = new List<TableBinarySeating>();
    }

    [AlohaSerializableMember(1001), DataMember]
    public Int64 StartTicks
    {
        get { return m_StartTicks; }
        set { m_StartTicks = value; }
    }
    [DataMember, AlohaSerializableMember(1002)]
    public Int16 PartySize
    {
        get { return m_PartySize; }
        set { m_PartySize = value; }
    }
    [AlohaSerializableMember(1003), DataMember]
    public Int32 WaitQuote
    {
        get { return m_WaitQuote; }
        set { m_WaitQuote = value; }
    }
    [AlohaSerializableMember(1004), DataMember]
    public List<TableBinarySeating> QuoteSeatings
    {
        get { return m_QuoteSeatings; }
        set { m_QuoteSeatings = value; }
    }

    private Int64 m_StartTicks;
    private Int16 m_PartySize;
    private Int32 m_WaitQuote;
    private List<TableBinarySeating> m_QuoteSeatings;
}

/// <summary>
/// Middle level of the tree: a table id with its list of seatings, which starts empty and non-null.
/// </summary>
[AlohaSerializableClass(5508)]
[DataContractAttribute(Namespace = "http://GuestManagerServices")]
public class TableBinarySeating
{
    public TableBinarySeating()
    {
        m_TableId = 0;
        m_TableSeatings = new List<BinarySeating>();
    }

    [AlohaSerializableMember(1001), DataMember]
    public Int64 TableId
    {
        get { return m_TableId; }
        set { m_TableId = value; }
    }
    [AlohaSerializableMember(1002), DataMember]
    public List<BinarySeating> TableSeatings
    {
        get { return m_TableSeatings; }
        set { m_TableSeatings = value; }
    }

    private Int64 m_TableId;
    private List<BinarySeating> m_TableSeatings;
}

/// <summary>
/// Leaf level of the tree: a start tick value, added minutes, a wait-list entry id and a party
/// size, all starting at 0.
/// </summary>
[AlohaSerializableClass(5509)]
[DataContractAttribute(Namespace = "http://GuestManagerServices")]
public class BinarySeating
{
    public BinarySeating()
    {
        m_StartTicks = 0;
        m_AddMinutes = 0;
        m_WaitListId = 0;
        m_PartySize = 0;
    }

    [AlohaSerializableMember(1001), DataMember]
    public Int64 StartTicks
    {
        get { return m_StartTicks; }
        set { m_StartTicks = value; }
    }
    [AlohaSerializableMember(1002), DataMember]
    public Int16 AddMinutes
    {
        get { return m_AddMinutes; }
        set { m_AddMinutes = value; }
    }
    [AlohaSerializableMember(1003), DataMember]
    public Int64 WaitListId
    {
        get { return m_WaitListId; }
        set { m_WaitListId = value; }
    }
    [AlohaSerializableMember(1004), DataMember]
    public Int16 PartySize
    {
        get { return m_PartySize; }
        set { m_PartySize = value; }
    }

    private Int64 m_StartTicks;
    private Int16 m_AddMinutes;
    private Int64 m_WaitListId;
    private Int16 m_PartySize;
}
    #endregion

    #region WaitQuoteEventArgs

    /// <summary>
    /// This class is used by the server to broadcast wait quote
    /// notifications.  It carries either the small, medium and large
    /// quotes or a single quote or the quote data, tagged with the
    /// requesting guid.
    /// </summary>
    [Serializable()]
    [DataContract]
    [AlohaSerializableClass(6009)]
    public class WaitQuoteEventArgs : GuestManagerEventArgs
    {
        /// <summary>
        /// Implicitly numbered 0 to 3. No constructor checks its id against the payload it fills:
        /// each one stores whatever id it is given, and the fields it does not fill stay at 0, null
        /// or Guid.Empty.
        /// </summary>
        public enum WaitQuoteEventId
        {
            Unknown, WaitQuote, SingleWaitQuote, WaitQuoteData
        }
        public WaitQuoteEventArgs()
        {
            m_Small = 0;
            m_Medium = 0;
            m_Large = 0;

            m_QuoteData = null;

            m_Guid = System.Guid.Empty;

            m_EventId = WaitQuoteEventId.Unknown;
        }

        /// <summary>
        /// Quote-data form. The QuoteBinary reference is stored as given, not cloned, so later
        /// changes to that object show through this event. Small, Medium and Large stay 0.
        /// </summary>
        public WaitQuoteEventArgs(WaitQuoteEventId eventId, QuoteBinary qb, System.Guid guid)
        {
            m_Small = 0;
            m_Medium = 0;
            m_Large = 0;

            m_QuoteData = qb;

            m_EventId = eventId;

            m_Guid = new System.Guid(guid.ToString()); // Copy to be safe
        }

        /// <summary>
        /// Single-quote form. The one value goes into Small, Medium and Large stay 0, and there is
        /// no quote data.
        /// </summary>
        public WaitQuoteEventArgs(WaitQuoteEventId eventId, int quote, System.Guid guid)
        {
            m_Small = quote;
            m_Medium = 0;
            m_Large = 0;

            m_QuoteData = null;

            m_EventId = eventId;

            m_Guid = new System.Guid(guid.ToString()); // Copy to be safe
        }

        /// <summary>
        /// Three-quote form with no requester, so Guid is Guid.Empty and QuoteData is null. For
        /// example, (id, 10, 15, 25) sets Small to 10, Medium to 15 and Large to 25.
        /// </summary>
        public WaitQuoteEventArgs(WaitQuoteEventId eventId, int small, int medium, int large)
        {
            m_Small = small;
            m_Medium = medium;
            m_Large = large;

            m_QuoteData = null;

            m_EventId = eventId;

            m_Guid = System.Guid.Empty;
        }

        [AlohaSerializableMember(1001), DataMember]
        public QuoteBinary QuoteData
        {
            get
            {
                return m_QuoteData;
            }
            set
            {
                m_QuoteData = value;
            }
        }

        /// <summary>
        /// Empty in the default and three-quote forms. The quote-data and single-quote constructors
        /// fill it from the caller's value.
        /// </summary>
        [DataMember, AlohaSerializableMember(1002)]
        public System.Guid Guid
        {
            get { return m_Guid; }
            set { m_Guid = value; }
        }

        [AlohaSerializableMember(1003), DataMember]
        public WaitQuoteEventId EventId
        {
            get
            { 
                return m_EventId;
            }
            set
            {
                m_EventId = value;
            }
        }
        [AlohaSerializableMember(1004), DataMember]
        public int Small
        {
            get
            {
                return m_Small;
            }
            set
            {
                m_Small = value;
            }
        }
        [AlohaSerializableMember(1005), DataMember]
        public int Medium
        {
            get
            {
                return m_Medium;
            }
            set
            {
                m_Medium = value;
            }
        }
        [AlohaSerializableMember(1006), DataMember]
        public int Large
        {
            get
            {
                return m_Large;
            }
            set
            {
                m_Large = value;
            }
        }

        private int m_Small;
        private int m_Medium;
        private int m_Large;

        private QuoteBinary m_QuoteData;
        private Guid m_Guid;

        private WaitQuoteEventId m_EventId;
    }
    #endregion
}
