/*
 * Defines the server record and two related wire types. Server holds names, a status string and a
 * rating, and is serialized both by data contract and by Aloha member ids. ServerTurnActivity is a
 * data-contract-only tally of tables, seats and last seating time for one server id.
 * ServerEventArgs reports either a change to a Server or a seating turn. Turn events identify the
 * server only through EmployeeId, plus a time and party size, with Server left null.
 */
using System;
using System.Runtime.Serialization;
using Aloha.Platform.Serialization;

namespace GuestManagerCommon
{
    [AlohaSerializableClass( 5510 )]
    [DataContract( Namespace = "http://GuestManagerServices" )]
    public class Server
    {
        /// <summary>
        /// Status starts as "A" and Rating at 0. Every name starts empty, so ToString never prints
        /// null for a new instance.
        /// </summary>
        public Server()
        {
            m_Id = 0;
            m_FirstName = string.Empty;
            m_LastName = string.Empty;
			m_MiddleName = string.Empty;
            m_NickName = string.Empty;
			m_Rating = 0;
			m_Status = "A";
        }

        [DataMember, AlohaSerializableMember( 1001 )]
        public long Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        [DataMember, AlohaSerializableMember( 1002 )]
        public string FirstName
        {
            get { return m_FirstName; }
            set { m_FirstName = value; }
        }

        [DataMember, AlohaSerializableMember( 1003 )]
        public string LastName
        {
            get { return m_LastName; }
            set { m_LastName = value; }
        }

        [DataMember, AlohaSerializableMember( 1004 )]
		public string MiddleName
		{
			get { return m_MiddleName; }
			set { m_MiddleName = value; }
		}
		
        [DataMember, AlohaSerializableMember( 1005 )]
        public string NickName
        {
            get { return m_NickName; }
            set { m_NickName = value; }
        }

        [DataMember, AlohaSerializableMember( 1006 )]
		public string Status
		{
			get { return m_Status; }
			set { m_Status = value; }
		}

        /// <summary>
        /// Rating and Status are serialized but are not included in ToString.
        /// </summary>
        [DataMember, AlohaSerializableMember( 1007 )]
		public Int16 Rating
		{
			get { return m_Rating; }
			set { m_Rating = value; }
		}

		public override string ToString()
        {
            // The middle-name slot is always printed. For example, first "A", middle empty and
            // last "B" print "Name=A  B" with two spaces.
            return String.Format( "Server: Id={0}, Name={1} {2} {3}, NickName={4}",
                m_Id, m_FirstName, m_MiddleName, m_LastName, m_NickName );
        }

        long m_Id;
        string m_FirstName;
        string m_LastName;
		string m_MiddleName;
        string m_NickName;
        Int16 m_Rating;
		string m_Status;
    }

	[DataContract( Namespace = "http://GuestManagerServices" )]
	public class ServerTurnActivity
	{
		/// <summary>
		/// A new tally has zero tables, zero seats and DateTime.MinValue as LastSeating. Nothing in
		/// this class increments the counts; they change only through the setters.
		/// </summary>
		public ServerTurnActivity()
		{
			m_ServerId = 0;
			m_Tables = 0;
			m_Seats = 0;

			m_LastSeating = DateTime.MinValue;
		}

		public override string ToString()
		{
			return String.Format( "ServerTurnActivity: ServerId={0}, Tables={1} Seats={2} LastSeating={3}",
				m_ServerId, m_Tables, m_Seats, m_LastSeating );
		}

		[DataMember]
		public long ServerId
		{
			get { return m_ServerId; }
			set { m_ServerId = value; }
		}

		[DataMember]
		public int Tables
		{
			get { return m_Tables; }
			set { m_Tables = value; }
		}

		[DataMember]
		public int Seats
		{
			get { return m_Seats; }
			set { m_Seats = value; }
		}

		[DataMember]
		public DateTime LastSeating
		{
			get { return m_LastSeating; }
			set { m_LastSeating = value; }
		}

		private long m_ServerId;
		private int m_Tables;
		private int m_Seats;
		private DateTime m_LastSeating;
	}

    [Serializable]
    [AlohaSerializableClass( 6002 )]
    [DataContract]
    public class ServerEventArgs : GuestManagerEventArgs
    {
        /// <summary>
        /// Values 1 to 3 match GuestEventArgs.GuestEventId. ServerTurn (4) exists only in this
        /// enum.
        /// </summary>
        public enum ServerEventId
        {
            Unknown = 0,
            Add = 1,
            Update = 2,
            Delete = 3,
            ServerTurn = 4
        }

        /// <summary>
        /// The parameterless and Server constructors both leave the turn fields at
        /// DateTime.MinValue, employee id 0 and party size 0.
        /// </summary>
        public ServerEventArgs()
        {
            m_Server = null;
            m_EventId = ServerEventId.Unknown;
			m_DateTime = DateTime.MinValue;
			m_EmployeeId = 0;
			m_PartySize = 0;
        }

        public ServerEventArgs( ServerEventId eventId, Server server )
        {
            m_Server = server;
            m_EventId = eventId;
			m_DateTime = DateTime.MinValue;
			m_EmployeeId = 0;
			m_PartySize = 0;
        }

		/// <summary>
		/// Builds an event without a Server object: serverId goes into EmployeeId, turnTime into
		/// DateTime and partySize into PartySize. eventId is not checked, so any ServerEventId is
		/// accepted. For example, (ServerTurn, 12:30, 42, 4) gives Server null, EmployeeId 42 and
		/// PartySize 4.
		/// </summary>
		public ServerEventArgs( ServerEventId eventId, DateTime turnTime, long serverId, short partySize )
		{
			m_Server = null;
			m_EventId = eventId;
			m_DateTime = turnTime;
			m_EmployeeId = serverId;
			m_PartySize = partySize;
		}

        [DataMember, AlohaSerializableMember( 1001 )]
        public Server Server
        {
            get { return m_Server; }
            set { m_Server = value; }
        }

        [DataMember, AlohaSerializableMember( 1002 )]
        public ServerEventId EventId
        {
            get { return m_EventId; }
            set { m_EventId = value; }
        }

        /// <summary>
        /// EmployeeId is filled only by the turn constructor or the setter. Server-based events
        /// leave it at 0 even when Server.Id is set.
        /// </summary>
        [DataMember, AlohaSerializableMember( 1003 )]
		public long EmployeeId
		{
			get { return m_EmployeeId; }
			set { m_EmployeeId = value; }
		}

		/// <summary>
		/// Events built by the two shorter constructors leave this at DateTime.MinValue.
		/// </summary>
		[DataMember, AlohaSerializableMember( 1004 )]
		public DateTime DateTime
		{
			get { return m_DateTime; }
			set { m_DateTime = value; }
		}

		[DataMember, AlohaSerializableMember( 1005 )]
		public Int16 PartySize
		{
			get { return m_PartySize; }
			set { m_PartySize = value; }
		}

        private Server m_Server;
        private ServerEventId m_EventId;
		private DateTime m_DateTime;
		private long m_EmployeeId;
		private Int16 m_PartySize;
    }
}
