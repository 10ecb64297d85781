/*
 * Holds the state of one table as a data contract that is also marked for a second serializer from
 * Aloha.Platform.Serialization. It records identity and site, type and extension ids, seat counts,
 * a status with its start time, an alert level, seat and check times, current and next party ids,
 * a server id and three flags. Every property stores and returns its field without checks. Each
 * property carries both a DataMember and a numbered AlohaSerializableMember attribute, so a new
 * property needs both to travel through both serializers.
 */
using System;
using Aloha.Platform.Serialization;
using System.Runtime.Serialization;

namespace GuestManagerCommon
{
    /// <summary>
    /// The class number 5506 and the member numbers are arguments for the second serializer. The
    /// member numbers run from 1001 to 1024 without gaps or repeats, in property order. They are
    /// separate from the DataMember names, so changing one set leaves the other untouched.
    /// </summary>
    [AlohaSerializableClass(5506)]
    [DataContract(Namespace="http://GuestManagerServices")]
    public class Table
    {
        private int m_SiteId;
        private long m_Id;
        private short m_Number;
        private string m_Description;
        private long m_TableTypeId;
        private long m_ExtendTableId;
        private bool m_IsSmoking;
        private long m_Attributes;
        private long m_SeatingAttributes;
        private short m_UsualSeats;
        private short m_MaxSeats;
        /// <summary>
        /// JoinSeats is serialized with the others but is absent from ToString, so it does not show
        /// in debug output.
        /// </summary>
        private short m_JoinSeats;
        private short m_PartySize;
        private TableStatus m_Status;
        private DateTime m_StatusStartTime;
        private AlertLevel m_Alert;
        private DateTime m_SeatTime;
        private DateTime m_CheckTime;
        private long m_CurrentPartyId;
        private long m_NextPartyId;
        private long m_ServerId;
        private bool m_ShowServer;
        private bool m_ShowTimer;
        private bool m_Blocked;

        /// <summary>
        /// Starts Status at TableStatus.Unknown and Alert at AlertLevel.None, and sets the three
        /// times to new DateTime(0), zero ticks, the same value as DateTime.MinValue. An instance
        /// that DataContractSerializer creates without this constructor keeps the times equal to
        /// that value. Status and Alert, however, take their enums' zero value, which matches the
        /// choices here only if Unknown and None are zero.
        /// </summary>
        public Table()
        {
            m_SiteId = 0;
            m_Id = 0;
            m_Number = 0;
            m_Description = string.Empty;
            m_TableTypeId = 0;
            m_ExtendTableId = 0;
            m_IsSmoking = false;
            m_Attributes = 0;
            m_SeatingAttributes = 0;
            m_UsualSeats = 0;
            m_MaxSeats = 0;
            m_JoinSeats = 0;
            m_PartySize = 0;
            m_Status = TableStatus.Unknown;
            m_StatusStartTime = new DateTime(0);
            m_SeatTime = new DateTime(0);
            m_CheckTime = new DateTime(0);
            m_Alert = AlertLevel.None;
            m_CurrentPartyId = 0;
            m_NextPartyId = 0;
            m_ServerId = 0;
            m_ShowServer = false;
            m_ShowTimer = false;
            m_Blocked = false;
        }

        /// <summary>
        /// Prints 21 values: JoinSeats, SeatTime and CheckTime are left out, and UsualSeats appears
        /// under the label Seats. Dates are formatted with the current culture, so the text differs
        /// between machines.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Table {0}: Id={1} SiteId={2} Desc={3} TypeId={4} IsSmoking={5} Seats={6} MaxSeats={7} Attributes={8} Seating Attributes={9} Status={10} StatusStartTime={11} Alert={12} CurrentPartyId={13} NextPartyId={14} ShowServer={15} ShowTimer={16} Blocked={17} PartySize={18} ServerId={19} ExtendTableId={20}", 
                                 m_Number, m_Id, m_SiteId, m_Description, m_TableTypeId, m_IsSmoking, m_UsualSeats, m_MaxSeats, m_Attributes, m_SeatingAttributes, m_Status, m_StatusStartTime, m_Alert, m_CurrentPartyId, m_NextPartyId, m_ShowServer, m_ShowTimer, m_Blocked, m_PartySize, m_ServerId, m_ExtendTableId);
        }

        #region Data Members
        [AlohaSerializableMember(1001)]
        [DataMember]
        public int SiteId
        {
          get { return m_SiteId; }
          set { m_SiteId = value; }
        }
        [AlohaSerializableMember(1002)]  
        [DataMember]
        public long Id
        {
          get { return m_Id; }
          set { m_Id = value; }
        }
        [AlohaSerializableMember(1003)]
        [DataMember]
        public short Number
        {
          get { return m_Number; }
          set { m_Number = value; }
        }
        [AlohaSerializableMember(1004)]
        [DataMember]
        public string Description
        {
          get { return m_Description; }
          set { m_Description = value; }
        }
        [AlohaSerializableMember(1005)]
        [DataMember]
        public long TableTypeId
        {
            get { return m_TableTypeId; }
            set { m_TableTypeId = value; }
        }
        [AlohaSerializableMember(1006)]
        [DataMember]
        public long ExtendTableId
        {
            get { return m_ExtendTableId; }
            set { m_ExtendTableId = value; }
        }
        [AlohaSerializableMember(1007)]
        [DataMember]
        public bool IsSmoking
        {
          get { return m_IsSmoking; }
          set { m_IsSmoking = value; }
        }
        /// <summary>
        /// Attributes and SeatingAttributes are plain longs, stored as given with no masking.
        /// </summary>
        [AlohaSerializableMember(1008)]
        [DataMember]
        public long Attributes
        {
          get { return m_Attributes; }
          set { m_Attributes = value; }
        }
        [AlohaSerializableMember(1009)]
        [DataMember]
        public long SeatingAttributes
        {
          get { return m_SeatingAttributes; }
          set { m_SeatingAttributes = value; }
        }
        [AlohaSerializableMember(1010)]
        [DataMember]
        public short UsualSeats
        {
          get { return m_UsualSeats; }
          set { m_UsualSeats = value; }
        }
        [AlohaSerializableMember(1011)]
        [DataMember]
        public short MaxSeats
        {
          get { return m_MaxSeats; }
          set { m_MaxSeats = value; }
        }
        [AlohaSerializableMember(1012)]
        [DataMember]
        public short JoinSeats
        {
          get { return m_JoinSeats; }
          set { m_JoinSeats = value; }
        }
        [AlohaSerializableMember(1013)]
        [DataMember]
        public short PartySize
        {
          get { return m_PartySize; }
          set { m_PartySize = value; }
        }
        /// <summary>
        /// Setting Status does not touch StatusStartTime, so a caller that changes the status must
        /// also set the time if it should move.
        /// </summary>
        [AlohaSerializableMember(1014)]
        [DataMember]
        public TableStatus Status
        {
          get { return m_Status; }
          set { m_Status = value; }
        }
        [AlohaSerializableMember(1015)]
        [DataMember]
        public AlertLevel Alert
        {
          get { return m_Alert; }
          set { m_Alert = value; }
        }
        [AlohaSerializableMember(1016)]
        [DataMember]
        public DateTime StatusStartTime
        {
          get { return m_StatusStartTime; }
          set { m_StatusStartTime = value; }
        }
        [AlohaSerializableMember(1017)]
        [DataMember]
        public DateTime SeatTime
        {
          get { return m_SeatTime; }
          set { m_SeatTime = value; }
        }
        [AlohaSerializableMember(1018)]
        [DataMember]
        public DateTime CheckTime
        {
          get { return m_CheckTime; }
          set { m_CheckTime = value; }
        }
        /// <summary>
        /// CurrentPartyId and NextPartyId both default to 0, and nothing here stops them from
        /// holding the same id.
        /// </summary>
        [AlohaSerializableMember(1019)]
        [DataMember]
        public long CurrentPartyId
        {
            get { return m_CurrentPartyId; }
            set { m_CurrentPartyId = value; }
        }
        [AlohaSerializableMember(1020)]
        [DataMember]
        public long NextPartyId
        {
            get { return m_NextPartyId; }
            set { m_NextPartyId = value; }
        }
        [AlohaSerializableMember(1021)]
        [DataMember]
        public long ServerId
        {
            get { return m_ServerId; }
            set { m_ServerId = value; }
        }
        [AlohaSerializableMember(1022)]
        [DataMember]
        public bool ShowServer
        {
            get { return m_ShowServer; }
            set { m_ShowServer = value; }
        }
        [AlohaSerializableMember(1023)]
        [DataMember]
        public bool ShowTimer
        {
            get { return m_ShowTimer; }
            set { m_ShowTimer = value; }
        }
        /// <summary>
        /// Blocked is independent of Status; the class lets a table be blocked with any status.
        /// </summary>
        [AlohaSerializableMember(1024)]
        [DataMember]
        public bool Blocked
        {
          get { return m_Blocked; }
          set { m_Blocked = value; }
        }
        #endregion
    }
}
