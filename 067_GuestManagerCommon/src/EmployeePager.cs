/*
 * Holds one employee's pager contact details and a message as a data-contract object for passing
 * between service endpoints. Every member is a plain field-backed property, and nothing checks the
 * values. The constructor sets every string to empty and every number to zero.
 */
using System;
using System.Runtime.Serialization;

namespace GuestManagerCommon
{
	[DataContract( Namespace = "http://GuestManagerServices" )]
	public class EmployeePager
	{
		/// <summary>
		/// Because strings start as empty rather than null, a freshly built pager formats cleanly
		/// in ToString.
		/// </summary>
		public EmployeePager()
		{
			m_Id = 0;
			m_EmployeeId = 0;
			m_EmployeeName = string.Empty;
			m_Message = string.Empty;
			m_Pager = string.Empty;
			m_Phone = string.Empty;

			m_Rank = 0;
		}

		public override string ToString()
		{
			// Rank is not included in this text.
			return String.Format( "EmployeePager: Id={0}, EmployeeId={1}, Name={2}, Message={3}, Pager={4}, Phone={5}",
				m_Id,
				m_EmployeeId,
				m_EmployeeName,
				m_Message,
				m_Pager,
				m_Phone );
		}

		[DataMember]
		public long Id
		{
			get { return m_Id; }
			set { m_Id = value; }
		}

		[DataMember]
		public long EmployeeId
		{
			get { return m_EmployeeId; }
			set { m_EmployeeId = value; }
		}

		[DataMember]
		public string EmployeeName
		{
			get { return m_EmployeeName; }
			set { m_EmployeeName = value; }
		}

		[DataMember]
		public string Message
		{
			get { return m_Message; }
			set { m_Message = value; }
		}

		[DataMember]
		public string Pager
		{
			get { return m_Pager; }
			set { m_Pager = value; }
		}

		[DataMember]
		public string Phone
		{
			get { return m_Phone; }
			set { m_Phone = value; }
		}

		[DataMember]
		public Int16 Rank
		{
			get { return m_Rank; }
			set { m_Rank = value; }
		}

		private long m_Id;
		private long m_EmployeeId;
		private string m_EmployeeName;
		private string m_Message;
		private string m_Pager;
		private string m_Phone;
		private Int16 m_Rank;
	}
}
