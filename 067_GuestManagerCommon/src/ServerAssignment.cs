/*
 * Represents one server assignment as a data contract. It holds ids for the record, site,
 * description, server, station and table, plus a business date, all starting at zero.
 */
using System;

namespace GuestManagerCommon
{
	#region ServerAssignment

	[System.Runtime.Serialization.DataContractAttribute( Namespace = "http://GuestManagerServices" )]
	public class ServerAssignment
	{
		public ServerAssignment()
		{
			this.m_Id			= 0L;
			this.m_SiteId		= 0;
			this.m_DescId		= 0L;
			// A DateTime built from 0 ticks, which is midnight on 1 January of year 1.
			this.m_BusinessDate	= new DateTime( 0 );
			this.m_ServerId		= 0L;
			this.m_StationId	= 0L;
			this.m_TableId		= 0L;
		}

		/// <summary>
		/// Lists every member except DescId, so two assignments that differ only in DescId print
		/// the same text. The date is formatted with the current culture's default DateTime format,
		/// because no format provider is given.
		/// </summary>
		public override string ToString()
		{
			return String.Format( "Id={0} SiteId={1} BusinessDate={2} ServerId={3} StationId={4} TableId={5}",
				m_Id, 
				m_SiteId, 
				m_BusinessDate, 
				m_ServerId,
				m_StationId,
				m_TableId );
		}

		#region Id

		[System.Runtime.Serialization.DataMemberAttribute()]
		public long Id
		{
			get { return this.m_Id; }
			set { this.m_Id = value; }
		}

		private long m_Id;

		#endregion
		#region SiteId
		
		/// <summary>
		/// DataMember and DataMemberAttribute name the same attribute, since C# lets the Attribute
		/// suffix be dropped.
		/// </summary>
		[System.Runtime.Serialization.DataMember()]
		public int SiteId
		{
			get { return this.m_SiteId; }
			set { this.m_SiteId = value; }
		}

		private int m_SiteId;

		#endregion
		#region DescId

		[System.Runtime.Serialization.DataMemberAttribute()]
		public long DescId
		{
			get { return this.m_DescId; }
			set { this.m_DescId = value; }
		}

		private long m_DescId;

		#endregion
		#region BusinessDate

		[System.Runtime.Serialization.DataMemberAttribute()]
		public DateTime BusinessDate
		{
			get { return this.m_BusinessDate; }
			set { this.m_BusinessDate = value; }
		}

		private DateTime m_BusinessDate;

		#endregion
		#region ServerId

		[System.Runtime.Serialization.DataMember()]
		public long ServerId
		{
			get { return this.m_ServerId; }
			set { this.m_ServerId = value; }
		}

		private long m_ServerId;

		#endregion
		#region StationId

		[System.Runtime.Serialization.DataMember()]
		public long StationId
		{
			get { return this.m_StationId; }
			set { this.m_StationId = value; }
		}

		private long m_StationId;

		#endregion
		#region TableId

		[System.Runtime.Serialization.DataMember()]
		public long TableId
		{
			get { return this.m_TableId; }
			set { this.m_TableId = value; }
		}
		
		private long m_TableId;

		#endregion


	}

	#endregion


}
