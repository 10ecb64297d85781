/*
 * Defines the XML message types for void locks. A VoidLock carries the shared CEBaseMessage
 * fields, and the request and response wrappers hold arrays of them under the root elements
 * Request and Response. Every type converts itself to and from XML through XmlPersist.
 */
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using TelteBex;

namespace RenvaVia.Processor.BRARETEC {
  [ComVisible(false)]
	public class VoidLock : CEBaseMessage
	{
		public string ToXmlString()
		{
			return XmlPersist.Serialize(this);
		}

		public static VoidLock FromXmlString(string xmlIn, ILogWriter debout)
		{
			return XmlPersist.XmlDeserialize<VoidLock>(xmlIn, debout);
		}
		/// <summary>
		/// Builds the copy by a round trip through ToXmlString and FromXmlString, so it holds only
		/// what that XML carries.
		/// </summary>
		public VoidLock Clone()
		{
			return FromXmlString(ToXmlString(), new NullLogWriter());
		}
	}

  [ComVisible(false)]
	[XmlRoot("Request")]
	public class VoidLockRequest
	{
		/// <summary>
		/// Without an array wrapper, each entry becomes a repeated VoidLock element directly under
		/// the root.
		/// </summary>
		[XmlElement("VoidLock")]
		public VoidLock[] VoidLocks
		{
			get;
			set;
		}

		public string ToXmlString()
		{
			return XmlPersist.Serialize(this);
		}

		public static VoidLockRequest FromXmlString(string xmlIn, ILogWriter debout)
		{
			return XmlPersist.XmlDeserialize<VoidLockRequest>(xmlIn, debout);
		}
	}

  [ComVisible(false)]
	[XmlRoot("Response")]
	public class VoidLockResponse
	{
		[XmlElement("VoidLock")]
		public VoidLock[] VoidLocks
		{
			get;
			set;
		}

		public string ToXmlString()
		{
			return XmlPersist.Serialize(this);
		}

		public static VoidLockResponse FromXmlString(string xmlIn, ILogWriter debout)
		{
			return XmlPersist.XmlDeserialize<VoidLockResponse>(xmlIn, debout);
		}
	}
}
