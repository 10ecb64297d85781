/*
 * Describes a floor plan for data-contract exchange as an id, a site id and a description, which
 * start as 0, 0 and an empty string.
 */
using System;
using System.Runtime.Serialization;

namespace GuestManagerCommon
{
	#region FloorPlan
	[DataContract( Namespace = "http://GuestManagerServices" )]
	public class FloorPlan
	{
		public FloorPlan()
		{
			this.m_Id			= 0L;
			this.m_SiteId		= 0;
			this.m_Description	= String.Empty;
		}

		/// <summary>
		/// Produces one line with all three members: Id 4, SiteId 2 and Description Patio give
		/// FloorPlanId=4 SiteId=2 Description=Patio.
		/// </summary>
		public override string ToString()
		{
			return String.Format( "FloorPlanId={0} SiteId={1} Description={2}", 
				this.m_Id,
				this.m_SiteId,
				this.m_Description );
		}

		#region Id

		[DataMember()]
		public long Id
		{
			get { return this.m_Id; }
			set { this.m_Id = value; }
		}

		private long m_Id;

		#endregion
		#region SiteId

		[DataMember()]
		public int SiteId
		{
			get { return this.m_SiteId; }
			set { this.m_SiteId = value; }
		}

		private int m_SiteId;

		#endregion
		#region Description

		[DataMember()]
		public string Description
		{
			get { return this.m_Description; }
			set { this.m_Description = value; }
		}

		private string m_Description;

		#endregion
	}
	#endregion
}
