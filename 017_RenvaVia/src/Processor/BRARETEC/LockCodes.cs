/*
 * Defines the XML message types for lock codes. A LockCode carries the shared CEBaseMessage
 * fields, and the request and response wrappers each hold a single LockCode under the root
 * elements Request and Response. Each type converts to and from XML through XmlPersist.
 */
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using TelteBex;

namespace RenvaVia.Processor.BRARETEC
{
  [ComVisible(false)]
	public class LockCode : CEBaseMessage
	{
		public string ToXmlString()
		{
			return XmlPersist.Serialize(this);
		}

		public static LockCode FromXmlString(string xmlIn, ILogWriter debout)
		{
			return XmlPersist.XmlDeserialize<LockCode>(xmlIn, debout);
		}
		/// <summary>
		/// Builds the copy by a round trip through ToXmlString and FromXmlString, so it holds only
		/// what that XML carries.
		/// </summary>
		public LockCode Clone()
		{
			return FromXmlString(ToXmlString(), new NullLogWriter());
		}
	}

  [ComVisible(false)]
  [XmlRoot("Request")]
	public class LockCodeRequest
	{
    /// <summary>
    /// Unlike the confirm and void messages, a lock request or response holds one LockCode, not an
    /// array.
    /// </summary>
    [XmlElement("LockCode")]
		public LockCode LockCode
		{
			get;
			set;
		}

		public string ToXmlString()
		{
			return XmlPersist.Serialize(this);
		}

		public static LockCodeRequest FromXmlString(string xmlIn, ILogWriter debout)
		{
			return XmlPersist.XmlDeserialize<LockCodeRequest>(xmlIn, debout);
		}
	}

  [ComVisible(false)]
	[XmlRoot("Response")]
	public class LockCodeResponse
	{
    [XmlElement("LockCode")]
		public LockCode LockCode
		{
			get;
			set;
		}

		public string ToXmlString()
		{
			return XmlPersist.Serialize(this);
		}

		public static LockCodeResponse FromXmlString(string xmlIn, ILogWriter debout)
		{
			return XmlPersist.XmlDeserialize<LockCodeResponse>(xmlIn, debout);
		}
	}
}
