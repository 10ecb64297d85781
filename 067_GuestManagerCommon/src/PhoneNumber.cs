/*
 * Describes one phone number, split into area code, number and extension, with an id and a numeric
 * type. It is a data contract with no Aloha ids.
 */
using System.Runtime.Serialization;

namespace GuestManagerCommon
{
	[DataContract( Namespace="http://GuestManagerServices" )]
	public class PhoneNumber
	{
		private long m_Id;
		private string m_AreaCode;
		private string m_Number;
		private string m_Extension;
		private long m_PhoneType;

		public PhoneNumber()
		{
			m_Id = 0;
			m_AreaCode = string.Empty;
			m_Number = string.Empty;
			m_Extension = string.Empty;
			m_PhoneType = 0;
		}

		public override string ToString()
		{
			// For example, id 7, area code 555, number 1234567, an empty extension and type 2
			// format as "PhoneNumber Id=7: 555 1234567 ext  type 2". The two spaces mark where the
			// empty extension sits.
			return string.Format( "PhoneNumber Id={0}: {1} {2} ext {3} type {4}",
				m_Id,
				m_AreaCode,
				m_Number,
				m_Extension,
				m_PhoneType );

		}

		[DataMember]
		public long Id
		{
			get { return m_Id; }
			set { m_Id = value; }
		}

		[DataMember]
		public string AreaCode
		{
			get { return m_AreaCode; }
			set { m_AreaCode = value; }
		}

		[DataMember]
		public string Number
		{
			get { return m_Number; }
			set { m_Number = value; }
		}

		[DataMember]
		public string Extension
		{
			get { return m_Extension; }
			set { m_Extension = value; }
		}

		[DataMember]
		public long PhoneType
		{
			get { return m_PhoneType; }
			set { m_PhoneType = value; }
		}
	}
}
