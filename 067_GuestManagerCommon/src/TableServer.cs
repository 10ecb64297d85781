/*
 * Pairs a table id with a server id as a data contract.
 */
using System;
using System.Runtime.Serialization;

namespace GuestManagerCommon
{
	#region TableServer

	[DataContract( Namespace = "http://GuestManagerServices" )]
	public class TableServer
	{
		#region Constructors
		public TableServer()
		{
			this.m_ServerId = 0L;
			this.m_TableId = 0L;
		}

		/// <summary>
		/// Takes the table id first and the server id second, the opposite of ToString's order: new
		/// TableServer(12, 3) gives TableId 12 and ServerId 3.
		/// </summary>
		public TableServer( long tableId, long serverId )
		{
			this.m_ServerId = serverId;
			this.m_TableId = tableId;
		}
		#endregion
		#region Overrides
		/// <summary>
		/// Prints ServerId before TableId, for example ServerId=3 TableId=12.
		/// </summary>
		public override string ToString()
		{
			return String.Format( "ServerId={0} TableId={1}", m_ServerId, m_TableId );
		}
		#endregion
		#region Data Members

		#region ServerId

		[DataMember()]
		public long ServerId
		{
			get { return this.m_ServerId; }
			set { this.m_ServerId = value; }
		}
		
		private long m_ServerId;

		#endregion
		#region TableId

		[DataMember()]
		public long TableId
		{
			get { return this.m_TableId; }
			set { this.m_TableId = value; }
		}

		private long m_TableId;

		#endregion
		
		#endregion
	}
	#endregion
}
