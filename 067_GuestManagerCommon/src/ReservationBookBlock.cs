/*
 * Defines three data-contract shapes built around reservation book blocks. The first is a stored
 * block with its own Id. The second is an update that carries a list of ids in place of a single
 * Id. The third is a request that adds a Count. All three share the site, reservation, time and
 * party-size members, start with zero values and never check those values against each other. Only
 * the update class also carries the Aloha class and member attributes, so it is the one shape here
 * set up for the Aloha serializer.
 */
using System;
using System.Collections.Generic;
using DataContractV3 = System.Runtime.Serialization.DataContractAttribute;
using DataMemberV3   = System.Runtime.Serialization.DataMemberAttribute;

namespace GuestManagerCommon
{    
	#region ReservationBookBlock
	/// <summary>
	/// Fields are protected, so a derived class can set them directly without going through the
	/// properties.
	/// </summary>
	[DataContractV3( Namespace = "http://GuestManagerServices" )]
	public class ReservationBookBlock
	{
		#region Constructors
		public ReservationBookBlock()
		{
			this.m_Id				= 0L;
			this.m_SiteId			= 0;
			this.m_ReservationId	= 0L;
			// Zero ticks is midnight on 1 January of year 1, the same value as DateTime.MinValue.
			this.m_ReservationTime	= new DateTime( 0L );
			this.m_BusinessDate		= new DateTime( 0L );
			this.m_PartySize		= 0;
			// PartySize and PartySizeMax both start at 0. The setters accept any short, so nothing
			// keeps PartySize at or below PartySizeMax.
			this.m_PartySizeMax		= 0;
		}
		#endregion
		#region Data Members
		#region Id

		[DataMemberV3()]
		public long Id
		{
			get { return this.m_Id; }
			set { this.m_Id = value; }
		}

		protected long m_Id;

		#endregion
		#region SiteId

		[DataMemberV3()]
		public int SiteId
		{
			get { return this.m_SiteId; }
			set { this.m_SiteId = value; }
		}

		protected int m_SiteId;

		#endregion
		#region ReservationTime

		[DataMemberV3()]
		public DateTime ReservationTime
		{
			get { return this.m_ReservationTime; }
			set { this.m_ReservationTime = value; }
		}

		protected DateTime m_ReservationTime;

		#endregion
		#region BusinessDate

		[DataMemberV3()]
		public DateTime BusinessDate
		{
			get { return this.m_BusinessDate; }
			set { this.m_BusinessDate = value; }
		}

		protected DateTime m_BusinessDate;

		#endregion
		#region PartySize

		[DataMemberV3()]
		public short PartySize
		{
			get { return this.m_PartySize; }
			set { this.m_PartySize = value; }
		}

		protected short m_PartySize;

		#endregion
		#region PartySizeMax

		[DataMemberV3()]
		public short PartySizeMax
		{
			get { return this.m_PartySizeMax; }
			set { this.m_PartySizeMax = value; }
		}

		protected short m_PartySizeMax;

		#endregion

		#region ReservationId

		[DataMemberV3()]
		public long ReservationId
		{
			get { return this.m_ReservationId; }
			set { this.m_ReservationId = value; }
		}

		protected long m_ReservationId;

		#endregion
		#endregion

	}
	#endregion

	#region ReservationBookBlockUpdate
	/// <summary>
	/// Unlike the other two classes, every property here also carries an
	/// AlohaSerializableMemberAttribute with its own id, so both serializers can read the members.
	/// This shape has no single Id member.
	/// </summary>
	[Aloha.Platform.Serialization.AlohaSerializableClassAttribute( (ushort)5502 )]
	[DataContractV3( Namespace = "http://GuestManagerServices" )]
	public class ReservationBookBlockUpdate
	{
		#region Constructors
		/// <summary>
		/// These defaults come only from this constructor. The data-contract serializer does not
		/// run it when reading an instance, so members absent from a message, IdList included,
		/// arrive as 0, null or the zero-tick date.
		/// </summary>
		public ReservationBookBlockUpdate()
		{
			this.m_SiteId			= 0;
			this.m_ReservationId	= 0L;
			this.m_ReservationTime	= new DateTime( 0L );
			this.m_BusinessDate		= new DateTime( 0L );
			this.m_PartySize		= 0;
			this.m_PartySizeMax		= 0;
			// IdList starts as an empty list rather than null, so callers can add to it at once.
			// The setter still accepts null, which replaces the list.
			this.m_IdList			= new List<long>();
		}
		#endregion
		#region Data Members
		#region SiteId

		[Aloha.Platform.Serialization.AlohaSerializableMemberAttribute( (ushort)1001 )]
		[DataMemberV3()]
		public int SiteId
		{
			get { return this.m_SiteId; }
			set { this.m_SiteId = value; }
		}

		protected int m_SiteId;

		#endregion
		#region ReservationTime

		[Aloha.Platform.Serialization.AlohaSerializableMemberAttribute( (ushort)1002 )]
		[DataMemberV3()]
		public DateTime ReservationTime
		{
			get { return this.m_ReservationTime; }
			set { this.m_ReservationTime = value; }
		}

		protected DateTime m_ReservationTime;

		#endregion
		#region BusinessDate

		[Aloha.Platform.Serialization.AlohaSerializableMemberAttribute( (ushort)1003 )]
		[DataMemberV3()]
		public DateTime BusinessDate
		{
			get { return this.m_BusinessDate; }
			set { this.m_BusinessDate = value; }
		}

		protected DateTime m_BusinessDate;

		#endregion
		#region PartySize

		[Aloha.Platform.Serialization.AlohaSerializableMemberAttribute( (ushort)1004 )]
		[DataMemberV3()]
		public short PartySize
		{
			get { return this.m_PartySize; }
			set { this.m_PartySize = value; }
		}

		protected short m_PartySize;

		#endregion
		#region PartySizeMax

		[Aloha.Platform.Serialization.AlohaSerializableMemberAttribute( (ushort)1005 )]
		[DataMemberV3()]
		public short PartySizeMax
		{
			get { return this.m_PartySizeMax; }
			set { this.m_PartySizeMax = value; }
		}

		protected short m_PartySizeMax;

		#endregion
		#region ReservationId

		[Aloha.Platform.Serialization.AlohaSerializableMemberAttribute( (ushort)1006 )]
		[DataMemberV3()]
		public long ReservationId
		{
			get { return this.m_ReservationId; }
			set { this.m_ReservationId = value; }
		}

		protected long m_ReservationId;

		#endregion
		#endregion
		#region IdList

		/// <summary>
		/// The list is handed out by reference, so changes made through the getter alter this
		/// instance's contents.
		/// </summary>
		[Aloha.Platform.Serialization.AlohaSerializableMemberAttribute( (ushort)1007 )]
		[DataMemberV3()]
		public List<long> IdList
		{
			get { return this.m_IdList; }
			set { this.m_IdList = value; }
		}

		protected List<long> m_IdList;

		#endregion
	}
	#endregion

	#region ReservationBookBlockRequest
	/// <summary>
	/// Has no BusinessDate and no Id of its own. Count is a short, so it holds at most 32767.
	/// </summary>
	[DataContractV3( Namespace = "http://GuestManagerServices" )]
	public class ReservationBookBlockRequest
	{
		#region Constructors
		public ReservationBookBlockRequest()
		{
			this.m_SiteId			= 0;
			this.m_ReservationId	= 0L;
			// Only the reservation time is set here, since this shape has no business date.
			this.m_ReservationTime	= new DateTime( 0L );
			this.m_PartySize		= 0;
			this.m_PartySizeMax		= 0;
			this.m_Count			= 0;
		}
		#endregion
		#region Data Members
		#region SiteId

		[DataMemberV3()]
		public int SiteId
		{
			get { return this.m_SiteId; }
			set { this.m_SiteId = value; }
		}

		protected int m_SiteId;

		#endregion
		#region ReservationTime

		[DataMemberV3()]
		public DateTime ReservationTime
		{
			get { return this.m_ReservationTime; }
			set { this.m_ReservationTime = value; }
		}

		protected DateTime m_ReservationTime;

		#endregion
		#region PartySize

		[DataMemberV3()]
		public short PartySize
		{
			get { return this.m_PartySize; }
			set { this.m_PartySize = value; }
		}

		protected short m_PartySize;

		#endregion
		#region PartySizeMax

		[DataMemberV3()]
		public short PartySizeMax
		{
			get { return this.m_PartySizeMax; }
			set { this.m_PartySizeMax = value; }
		}

		protected short m_PartySizeMax;

		#endregion
		#region ReservationId

		[DataMemberV3()]
		public long ReservationId
		{
			get { return this.m_ReservationId; }
			set { this.m_ReservationId = value; }
		}

		protected long m_ReservationId;

		#endregion
		#region Count

		[DataMemberV3()]
		public short Count
		{
			get { return this.m_Count; }
			set { this.m_Count = value; }
		}

		protected short m_Count;

		#endregion
		#endregion
	}
	#endregion
}
