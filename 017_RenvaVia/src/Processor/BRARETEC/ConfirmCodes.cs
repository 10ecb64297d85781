/*
 * Defines the XML message types for confirm codes. A ConfirmCode carries the shared CEBaseMessage
 * fields, and the request and response wrappers hold arrays of them under the root elements
 * Request and Response. Every type converts itself to and from XML through XmlPersist.
 */
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using TelteBex;

namespace RenvaVia.Processor.BRARETEC {
  [ComVisible(false)]
	public class ConfirmCode : CEBaseMessage
	{
		public string ToXmlString()
		{
			return XmlPersist.Serialize(this);
		}

		public static ConfirmCode FromXmlString(string xmlIn, ILogWriter debout)
		{
			return XmlPersist.XmlDeserialize<ConfirmCode>(xmlIn, debout);
		}
		/// <summary>
		/// Builds the copy by a round trip through ToXmlString and FromXmlString, so it holds only
		/// what that XML carries.
		/// </summary>
		public ConfirmCode Clone()
		{
			return FromXmlString(ToXmlString(), new NullLogWriter());
		}
	}

  [ComVisible(false)]
	[XmlRoot("Request")]
	public class ConfirmCodeRequest
	{
		/// <summary>
		/// Without an array wrapper, each entry becomes a repeated ConfirmCode element directly
		/// under the root.
		/// </summary>
		[XmlElement("ConfirmCode")]
		public ConfirmCode[] ConfirmCodes
		{
			get;
			set;
		}

		public string ToXmlString()
		{
			return XmlPersist.Serialize(this);
		}

		public static ConfirmCodeRequest FromXmlString(string xmlIn, ILogWriter debout)
		{
			return XmlPersist.XmlDeserialize<ConfirmCodeRequest>(xmlIn, debout);
		}
	}

  [ComVisible(false)]
	[XmlRoot("Response")]
	public class ConfirmCodeResponse
	{
		[XmlElement("ConfirmCode")]
		public ConfirmCode[] ConfirmCodes
		{
			get;
			set;
		}

		public string ToXmlString()
		{
			return XmlPersist.Serialize(this);
		}

		public static ConfirmCodeResponse FromXmlString(string xmlIn, ILogWriter debout)
		{
			return XmlPersist.XmlDeserialize<ConfirmCodeResponse>(xmlIn, debout);
		}
	}
}
