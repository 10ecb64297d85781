/*
 * Describes a site for the data-contract serializer by its id, description, phone and email, which
 * start at 0 and empty strings.
 */
using System;

namespace GuestManagerCommon
{
	#region SiteInfo

	[System.Runtime.Serialization.DataContractAttribute( Namespace = "http://GuestManagerServices" )]
	public class SiteInfo
	{
		#region Constructors
		public SiteInfo()
		{
			this.m_SiteId			= 0;
			this.m_Description		= String.Empty;
			this.m_Phone			= String.Empty;
			this.m_EmailAddress		= String.Empty;
		}
		#endregion
		#region Overrides
		/// <summary>
		/// Prints all four members, for example SiteId=3 Description=Main Phone= Email= for a site
		/// that has only an id and a description.
		/// </summary>
		public override string ToString()
		{
			return String.Format( "SiteId={0} Description={1} Phone={2} Email={3}",
				this.m_SiteId,
				this.m_Description,
				this.m_Phone,
				this.m_EmailAddress );
		}
		#endregion
		#region Data Members
		#region SiteId

		[System.Runtime.Serialization.DataMemberAttribute()]
		public int SiteId
		{
			get { return this.m_SiteId; }
			set { this.m_SiteId = value; }
		}

		private int m_SiteId;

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
		#region Phone

		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Phone
		{
			get { return this.m_Phone; }
			set { this.m_Phone = value; }
		}

		private string m_Phone;

		#endregion
		#region Email

		/// <summary>
		/// The property is backed by m_EmailAddress. Because the DataMember sets no Name, the
		/// serialized member is called Email after the property.
		/// </summary>
		[System.Runtime.Serialization.DataMemberAttribute()]
		public string Email
		{
			get { return this.m_EmailAddress; }
			set { this.m_EmailAddress = value; }
		}

		private string m_EmailAddress;

		#endregion
		#endregion
	}
	#endregion
}
