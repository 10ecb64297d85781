/*
 * Holds a site's dated description entry, with an active flag and a floor plan id, exposed for the
 * data-contract serializer. The constructor sets zero ids, a zero-tick date and an empty
 * description.
 */
using System;

namespace GuestManagerCommon
{
	#region ServerAssignmentDesc

	[System.Runtime.Serialization.DataContractAttribute( Namespace = "http://GuestManagerServices" )]
	public class ServerAssignmentDesc
	{
		#region Constructors
		public ServerAssignmentDesc()
		{
			this.m_Id			= 0L;
			this.m_SiteId		= 0;
			// 0 ticks is midnight on 1 January of year 1.
			this.m_BusinessDate	= new DateTime( 0 );

			this.m_Description	= String.Empty;
			// Active starts false, so a new instance is inactive until the flag is set.
			this.m_Active		= false;

			this.m_FloorPlanId	= 0L;
		}
		#endregion
		#region Overrides
		/// <summary>
		/// Leaves out Active and FloorPlanId, so the text cannot tell an active entry from an
		/// inactive one. Desc is the label used for Description.
		/// </summary>
		public override string ToString()
		{
			return String.Format( "Id={0} SiteId={1} BusinessDate={2} Desc={3}",
				m_Id,
				m_SiteId,
				m_BusinessDate,
				m_Description );
		}
		#endregion
		#region Properties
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

		[System.Runtime.Serialization.DataMemberAttribute()]
		public int SiteId
		{
			get { return this.m_SiteId; }
			set { this.m_SiteId = value; }
		}

		private int m_SiteId;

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
		#region Description

		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Description
		{
			get { return this.m_Description; }
			set { this.m_Description = value; }
		}

		private string m_Description;

		#endregion
		#region Active

		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool Active
		{
			get { return this.m_Active; }
			set { this.m_Active = value; }
		}

		private bool m_Active;

		#endregion
		#region FloorPlanId

		[System.Runtime.Serialization.DataMemberAttribute()]
		public long FloorPlanId
		{
			get { return this.m_FloorPlanId; }
			set { this.m_FloorPlanId = value; }
		}

		private long m_FloorPlanId;

		#endregion
		#endregion

	}
	#endregion
}
