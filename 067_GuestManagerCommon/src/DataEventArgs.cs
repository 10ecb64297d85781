/*
 * Carries an event id from the nested enum, an untyped payload and an optional Guid, all exposed
 * as read/write properties marked for both the Aloha serializer and the data-contract serializer.
 * Constructors only fill the three backing fields, and nothing checks that the payload suits the
 * event id.
 */
using System;

using Aloha.Platform.Serialization;
// (was using Aloha.Platform.Serialization.V2: no part declares it and nothing here is taken from it; the serialization attributes are Aloha.Platform.Serialization's, 003)

using DataContractV3 = System.Runtime.Serialization.DataContractAttribute;
using DataMemberV3   = System.Runtime.Serialization.DataMemberAttribute;
using EnumMemberV3   = System.Runtime.Serialization.EnumMemberAttribute;

namespace GuestManagerCommon
{
	#region DataArgs

	[Serializable]
	[DataContractV3()]
	[Aloha.Platform.Serialization.AlohaSerializableClassAttribute( (ushort)6006 )]
	public class DataEventArgs : GuestManagerEventArgs
	{
		#region DataEventId
		/// <summary>
		/// Members have implicit values counted from 0 in declaration order, so Unknown is 0 and is
		/// the enum's default. Inserting or reordering entries renumbers every member after the
		/// change.
		/// </summary>
		public enum DataEventId
        {
            Unknown,
			WaitOverride,
			ServerAssignment,
			EFrequencyStatusChange,
			ServerPlan,
			RemoveServerPlan,
			FloorPlan,
			WaitQuote,
			SingleWaitQuote,
			UpdateAvailable,
			ForceUpdate,
			Reboot,
			RemoveFloorPlan,
			SiteData,
			ForceUpdateWait,
			ForceUpdateUI,
			AddServerTableAssignment,
			RemoveServerTableAssignment,
			EmployeePagerUpdate
        }
		#endregion
		#region Constructors
		public DataEventArgs()
        {
			this.m_Data		= null;
			this.m_Guid		= Guid.Empty;
			this.m_EventId	= DataEventArgs.DataEventId.Unknown;
        }

		/// <summary>
		/// Leaves Guid as Guid.Empty, the same as the parameterless constructor.
		/// </summary>
		public DataEventArgs( DataEventArgs.DataEventId eventId, object data )
		{
			this.m_Data		= data;
			this.m_EventId	= eventId;
			this.m_Guid		= Guid.Empty;
		}

		public DataEventArgs( DataEventArgs.DataEventId eventId, object data, Guid guid )
        {
            this.m_Data = data;
			this.m_EventId = eventId;
			// Rebuilds the Guid from its string form, which yields a value equal to the argument.
			this.m_Guid = new Guid( guid.ToString() );
        }
		#endregion
		#region Data Members
		#region Data

		/// <summary>
		/// Typed as object, so any payload is accepted, including null, which the parameterless
		/// constructor sets.
		/// </summary>
		[AlohaSerializableMemberAttribute( (ushort)1001 )]
		[DataMemberV3()]
		public object Data
		{
			get { return this.m_Data; }
			set { this.m_Data = value; }
		}

		private object m_Data;

		#endregion
		#region Guid

		[AlohaSerializableMemberAttribute( (ushort)1002 )]
		[DataMemberV3()]
		public Guid Guid
		{
			get { return this.m_Guid; }
			set { this.m_Guid = value; }
		}

		private Guid m_Guid;

		#endregion
		#region EventId

		[AlohaSerializableMemberAttribute( (ushort)1003 )]
		[DataMemberV3()]
		public DataEventArgs.DataEventId EventId
		{
			get { return this.m_EventId; }
			set { this.m_EventId = value; }
		}

		private DataEventArgs.DataEventId m_EventId;

		#endregion
		#endregion
	}
	#endregion
}
