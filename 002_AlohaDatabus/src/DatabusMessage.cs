using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Aloha.Platform;

namespace Aloha.Databus
{
	/// <summary>
	/// An instance of this class represents a message that is sent between publishers
	/// and subscribers.  The message represent is an XML document.
	/// </summary>
	public class DatabusMessage
	{
		/// <summary>
		/// Called to construct a message instance from an XML document.
		/// This method is not normally used by applications directly but is
		/// called as needed by the Databus infrastructure.
		/// </summary>
		public DatabusMessage( XmlDocument xml )
		{
			// The document must have exactly one root element; no message type is passed, so an
			// empty document throws.
			Xml = xml;

			InitializeRootElement( null );
		}

		/// <summary>
		/// Serializes this message to a buffer containing the XML document's text
		/// without the <c>xml</c> processing instruction.
		/// </summary>
		/// <param name="buffer">The buffer.</param>
		public void Write( StringBuilder buffer )
		{
			// The buffer is cleared first, so it holds only this message afterwards.
			buffer.Length = 0;
			XmlWriter w = XmlWriter.Create( buffer, WriterSettings );
			Xml.WriteTo( w );
			w.Close();
		}
		/// <summary>Sets an attribute on the root element of this method's XML document.</summary>
		public void SetAttribute( string name, int value )
		{
			RootElement.SetAttribute( name, value.ToString() );
		}
		/// <summary>Sets an attribute on the root element of this method's XML document.</summary>
		public void SetAttribute( string name, bool value )
		{
			RootElement.SetAttribute( name, value.ToString() );
		}
		/// <summary>Sets an attribute on the root element of this method's XML document.</summary>
		public void SetAttribute( string name, DateTime value )
		{
			RootElement.SetAttribute( name, FormatDateTime( value ) );
		}
		/// <summary>Sets an attribute on the root element of this method's XML document.</summary>
		public void SetAttribute( string name, DateTime? value )
		{
			if ( value.HasValue )
			{
				RootElement.SetAttribute( name, FormatDateTime( value.Value ) );
			}
		}
		/// <summary>Sets an attribute on the root element of this method's XML document.</summary>
		public void SetAttribute( string name, Guid value )
		{
			RootElement.SetAttribute( name, value.ToString() );
		}
		/// <summary>Sets an attribute on the root element of this method's XML document.</summary>
		public void SetAttribute( string name, String value )
		{
			RootElement.SetAttribute( name, value );
		}

		/// <summary>
		/// Returns whether an attribute has been set on the root element of this method's XML document.
		/// </summary>
		public bool HasAttribute( string name )
		{
			return RootElement.HasAttribute( name );
		}
		/// <summary>
		/// Returns the value of an attribute on the root element of this method's XML document.
		/// </summary>
		public String GetAttribute( string name )
		{
			if ( !RootElement.HasAttribute( name ) )
			{
				return null;
			}
			return RootElement.GetAttribute( name );
		}
		/// <summary>
		/// Returns the value of an attribute on the root element of this method's XML document.
		/// </summary>
		public bool GetBoolAttribute( string name )
		{
			String value = GetAttribute( name );
			if ( value == null )
			{
				return false;
			}
			// Boolean.Parse accepts "True"/"False" as written by SetAttribute(bool); any other
			// text throws FormatException.
			return Boolean.Parse( value );
		}
		/// <summary>
		/// Returns the value of an attribute on the root element of this method's XML document.
		/// </summary>
		public int GetIntAttribute( string name )
		{
			String value = GetAttribute( name );
			if ( value == null )
			{
				// A missing attribute reads as 0, indistinguishable from an explicit 0.
				return 0;
			}
			return Int32.Parse( value );
		}
		/// <summary>
		/// Returns the value of an attribute on the root element of this method's XML document.
		/// </summary>
		public DateTime? GetDateTimeAttribute( string name )
		{
			String value = GetAttribute( name );
			if ( value == null )
			{
				return null;
			}
			return ParseDateTime( value );
		}
		/// <summary>
		/// Returns the value of an attribute on the root element of this method's XML document.
		/// </summary>
		public Guid GetGuidAttribute( string name )
		{
			String value = GetAttribute( name );
			if ( value == null )
			{
				return Guid.Empty;
			}
			// Malformed text throws FormatException; callers that read request ids catch it.
			return new Guid( value );
		}

		/// <summary>
		/// Attributes are name/value pairs, e.g. ("Port", 80, "Name", "x") sets two attributes; an
		/// odd trailing name is ignored and null values are skipped.
		/// </summary>
		public XmlElement AddChild( string name, params Object[] attributes )
		{
			XmlElement child = Xml.CreateElement( name );
			RootElement.AppendChild( child );

			if ( attributes == null )
			{
				return child;
			}

			for ( int i = 0; i + 1 < attributes.Length; i += 2 )
			{
				String attrName = attributes[i] as String;
				Object attrValue = attributes[i + 1];
				if ( attrValue == null )
					continue;

				// Dates go through FormatDateTime so they round-trip with ParseDateTime; a boxed
				// DateTime? with a value is already matched by the DateTime test.
				if ( attrValue is DateTime )
					child.SetAttribute( attrName, FormatDateTime( (DateTime)attrValue ) );
				else if ( attrValue is DateTime? )
					child.SetAttribute( attrName, FormatDateTime( ( (DateTime? )attrValue ).Value ) );
				else
					child.SetAttribute( attrName, attrValue.ToString() );
			}

			return child;
		}

		public void SetValue( string name, Object value )
		{
			XmlElement valueElement = FindChild( RootElement, name );
			if ( valueElement == null )
			{
				AppendElement( name, value );
				return;
			}

			XmlNode valueNode;
			// Only the first child node is overwritten, so an element holding mixed content keeps
			// its other nodes.
			if ( valueElement.ChildNodes.Count > 0 )
			{
				valueNode = valueElement.ChildNodes[0];
				// A null value throws here and below; only the append path turns null into empty
				// text.
				valueNode.Value = value.ToString();
				return;
			}

			XmlText textNode = Xml.CreateTextNode( value.ToString() );
			valueElement.AppendChild( textNode );
		}

		public String GetValue( string name )
		{
			XmlElement valueElement = FindChild( RootElement, name );
			if ( valueElement == null )
			{
				return null;
			}

			try 
			{
				// An element with no children throws here, and that is reported as null, the same
				// as a missing element.
				XmlNode valueNode = valueElement.ChildNodes[0];
				return valueNode.Value;
			}
			catch
			{
				return null;
			}
		}

		public String GetText()
		{
			// Unlike Write, this output is indented and meant for logs and display.
			MemoryStream buffer = new MemoryStream();
			XmlWriter w = XmlWriter.Create( buffer, FormattedWriterSettings );
			Xml.WriteTo( w );
			w.Flush();

			buffer.Seek( 0, SeekOrigin.Begin );
			StreamReader reader = new StreamReader( buffer );
			return reader.ReadToEnd();
		}

		private void InitializeRootElement( String messageType )
		{
			// Ensure that there is a single root element and hook it up to 'RootElement'
			const String TOO_MANY_MESSAGE = "DatabusMessage must contain exactly one child node";

			// A new empty document gets a root named after the message type; a parsed document
			// must already have exactly one element child.
			if ( Xml.ChildNodes.Count == 0 && messageType != null )
			{
				// Create one
				RootElement = Xml.CreateElement( messageType );
				Xml.AppendChild( RootElement );
				return;
			}

			if ( Xml.ChildNodes.Count == 1 )
			{
				// Use it
				RootElement = Xml.ChildNodes[0] as XmlElement;
				if ( RootElement == null )
				{
					throw new ApplicationException( TOO_MANY_MESSAGE );
				}
				return;
			}

			// A parsed document with zero or several children, such as a comment beside the root,
			// is rejected.
			Logger.Error( "XML doc has {0} child nodes: {1}", Xml.ChildNodes.Count, GetText() );

			throw new ApplicationException( TOO_MANY_MESSAGE );
		}
		private XmlElement AppendElement( string name, Object value )
		{
			return AppendChildElement( RootElement, name, value );
		}
		private XmlElement AppendChildElement( XmlElement parent, string name, Object value )
		{
			XmlElement child = Xml.CreateElement( name );
			parent.AppendChild( child );

			String valueString = string.Empty;
			if ( value != null )
			{
				valueString = value.ToString();
			}
			XmlText textNode = Xml.CreateTextNode( valueString );
			child.AppendChild( textNode );

			return child;
		}
		private XmlElement FindChild( XmlElement parent, string name )
		{
			// Every child is cast to XmlElement, so a text or comment node directly under the root
			// throws InvalidCastException.
			foreach ( XmlElement node in parent.ChildNodes )
			{
				if ( node.Name == name )
				{
					return node;
				}
			}
			return null;
		}

		/// <summary>
		/// Initializes a message instance by reading and parsing the XML document from a stream.
		/// </summary>
		public static DatabusMessage FromStream( Stream stream )
		{
			StreamReader reader = new StreamReader( stream, Encoding.UTF8 );

			XmlDocument doc = new XmlDocument();
			// With no resolver, external DTDs and entities are not fetched while parsing.
			doc.XmlResolver = null;
			doc.Load( reader );
			reader.Close();

			return new DatabusMessage( doc );
		}
		/// <summary>
		/// Format an error message.
		/// </summary>
		public static DatabusMessage FromError( String format, params Object[] args )
		{
			DatabusMessage databusDocument = new DatabusMessage( TYPE_ERROR );
			databusDocument.SetValue( ATTRIBUTE_TEXT, String.Format( format, args ) );
			return databusDocument;
		}
		/// <summary>Format a DateTime for inclusion in an XML document.</summary>
		public static String FormatDateTime( DateTime value )
		{
			// The "s" format has no time zone, e.g. 2001-02-03T04:05:06; Kind is lost and
			// fractional seconds are truncated.
			return value.ToString( "s", CultureInfo.InvariantCulture ); // note: s = sortable
		}
		/// <summary>Parse a DateTime from an XML document.</summary>
		public static DateTime ParseDateTime( String value )
		{
			return DateTime.ParseExact( value, "s", CultureInfo.InvariantCulture );
		}

		public const string TYPE_DISCOVERY = "Discovery";
		public const string TYPE_UNKNOWN = "Unknown";
		public const string TYPE_ERROR = "Error";

		public const string ATTRIBUTE_TEXT = "Text";
		public const string ATTRIBUTE_REQUEST_ID = "RequestId";
		public const string ATTRIBUTE_CONVERSATION = "Conversation";
		public const string ATTRIBUTE_APPLICATION = "Application";
		public const string ATTRIBUTE_ACTION = "Action";
		public const string ATTRIBUTE_NAME = "Name";
		public const string ATTRIBUTE_IP_ADDRESS = "IPAddress";
		public const string ATTRIBUTE_PORT = "Port";
		public const string ATTRIBUTE_ID = "Id";

		public const string ACTION_REQUEST = "Request";
		public const string ACTION_RESPONSE = "Response";

		protected static readonly ILogger Logger = TraceLogger.GetNewLogger( "Aloha.Databus" );

		#region Private Members
		private XmlElement RootElement { get; set; }

		/// <summary>
		/// Ths connection on which this message arrived.  This is the property used
		/// to route the subscribe responses back to their requester.
		/// </summary>
		internal DatabusConnection SourceConnection { get; set; }

		private static XmlWriterSettings s_WriterSettings;
		private static XmlWriterSettings s_FormattedWriterSettings;
		#endregion


		#region Construction
		/// <summary>
		/// Called to construct a new message instance.
		/// </summary>
		public DatabusMessage( string type )
		{
			Xml = new XmlDocument();

			InitializeRootElement( type );
		}
		#endregion

		#region Public Properties
		public XmlDocument Xml { get; private set; }

		public string Type
		{
			get
			{
				if ( RootElement != null )
					return RootElement.Name;

				return TYPE_UNKNOWN;
			}
		}
		#endregion

		#region Private Properties
		private static XmlWriterSettings WriterSettings
		{
			get
			{
				// Lazily created without locking; a race at worst builds two equivalent settings
				// objects.
				if ( s_WriterSettings == null )
				{
					s_WriterSettings = new XmlWriterSettings();
					s_WriterSettings.OmitXmlDeclaration = true;
				}
				return s_WriterSettings;
			}
		}

		private static XmlWriterSettings FormattedWriterSettings
		{
			get
			{
				if ( s_FormattedWriterSettings == null )
				{
					s_FormattedWriterSettings = new XmlWriterSettings();
					s_FormattedWriterSettings.OmitXmlDeclaration = true;
					s_FormattedWriterSettings.Indent = true;
				}
				return s_FormattedWriterSettings;
			}
		}
		#endregion
	}
}
