/*
 * Defines three data-contract records, each carrying its own Id plus other ids. The first is a
 * plan with a site id and a floor plan id. The second is a numbered station with a server plan id.
 * The third is a table entry with a station id and a table id. Nothing in these classes links the
 * records or checks that the ids exist, and each record has a ToString that prints its members.
 */
using System;
using System.Runtime.Serialization;

using Aloha.Platform.Serialization;
// (was using Aloha.Platform.Serialization.V2: no part declares it and nothing here is taken from it; the serialization attributes are Aloha.Platform.Serialization's, 003)

namespace GuestManagerCommon
{
	#region ServerPlan

	[System.Runtime.Serialization.DataContractAttribute( Namespace = "http://GuestManagerServices" )]
	public class ServerPlan
	{
		#region Constructors
		public ServerPlan()
		{
			// Description starts as an empty string rather than null, so string methods can be
			// called on a new instance without a null check.
			this.m_Id				= 0L;
			this.m_SiteId			= 0;
			this.m_FloorPlanId		= 0L;
			this.m_Description		= String.Empty;
		}
		#endregion
		#region Overrides
		/// <summary>
		/// FloorPlanId is not in the text, so two plans for different floor plans can print alike.
		/// </summary>
		public override string ToString()
		{
			return String.Format( "Id={0} SiteId={1} Description={2}",
				this.m_Id,
				this.m_SiteId,
				this.m_Description );
		}
		#endregion
		#region Data Members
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
		#region FloorPlanId

		[DataMember()]
		public long FloorPlanId
		{
			get { return this.m_FloorPlanId; }
			set { this.m_FloorPlanId = value; }
		}

		private long m_FloorPlanId;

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
		
		#endregion
	}
	#endregion

	#region ServerPlanStation

	[System.Runtime.Serialization.DataContractAttribute( Namespace = "http://GuestManagerServices" )]
	public class ServerPlanStation
	{
		#region Constructors
		/// <summary>
		/// Number is an int separate from Id and starts at 0. Nothing here keeps numbers unique
		/// within a plan.
		/// </summary>
		public ServerPlanStation()
		{
			this.m_Id				= 0L;
			this.m_ServerPlanId		= 0L;
			this.m_Number			= 0;
			this.m_Description		= String.Empty;
		}
		#endregion
		#region Overrides
		/// <summary>
		/// Prints every member in declaration order, for example Id=5 ServerPlanId=1 Number=3
		/// Description=Bar.
		/// </summary>
		public override string ToString()
		{
			return String.Format( "Id={0} ServerPlanId={1} Number={2} Description={3}",
				this.m_Id,
				this.m_ServerPlanId,
				this.m_Number,
				this.m_Description );
		}
		#endregion
		#region Data Members
		#region Id

		[DataMember()]
		public long Id
		{
			get { return this.m_Id; }
			set { this.m_Id = value; }
		}

		private long m_Id;

		#endregion
		#region ServerPlanId

		[DataMember()]
		public long ServerPlanId
		{
			get { return this.m_ServerPlanId; }
			set { this.m_ServerPlanId = value; }
		}

		private long m_ServerPlanId;

		#endregion
		#region Number

		[DataMember()]
		public int Number
		{
			get { return this.m_Number; }
			set { this.m_Number = value; }
		}

		private int m_Number;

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
		
		#endregion

	}
	#endregion

	#region ServerPlanTable

	/// <summary>
	/// Mixes the fully qualified DataMemberAttribute with the short form. Both resolve to the
	/// System.Runtime.Serialization attribute through the using directive.
	/// </summary>
	[System.Runtime.Serialization.DataContractAttribute( Namespace = "http://GuestManagerServices" )]
	public class ServerPlanTable
	{
		#region Constructors
		public ServerPlanTable()
		{
			this.m_Id		= 0L;
			this.m_StationId	= 0L;
			this.m_TableId		= 0L;
		}

		/// <summary>
		/// Prints all three ids, for example Id=7 StationId=2 TableId=15.
		/// </summary>
		public override string ToString()
		{
			return String.Format( "Id={0} StationId={1} TableId={2}",
				this.m_Id,
				this.m_StationId,
				this.m_TableId );
		}
		#endregion
		#region Data Members
		#region Id

		[System.Runtime.Serialization.DataMemberAttribute()]
		public long Id
		{
			get { return this.m_Id; }
			set { this.m_Id = value; }
		}

		private long m_Id;

		#endregion
		#region StationId

		[DataMemberAttribute()]
		public long StationId
		{
			get { return this.m_StationId; }
			set { this.m_StationId = value; }
		}

		private long m_StationId;

		#endregion
		#region TableId

		[DataMemberAttribute()]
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
