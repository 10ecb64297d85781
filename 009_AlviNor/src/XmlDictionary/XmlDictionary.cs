/*
 * Makes a Dictionary XML-serializable through IXmlSerializable by writing each entry as an item
 * element with key and value children. Each instance serializes keys and values with its own
 * XmlSerializers for TKey and TValue. ToXml runs the whole object through an XmlSerializer for its
 * own type, which writes the root element and then calls WriteXml. FromXml deserializes in the
 * same way, which ends in ReadXml. A shared empty-namespace set keeps xmlns declarations out of
 * the output.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.IO;
using System.Xml;
using System.Text;
using System.Runtime.InteropServices;

namespace XmlDictionary
{
    [ComVisible( false )]
    [XmlRoot( "XmlDictionary" )]
    public class XmlDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        #region fields

        /// <summary>
        /// Built lazily by EmptyNamespaces; as a static field of a generic class, there is one per
        /// closed generic type.
        /// </summary>
        private static XmlSerializerNamespaces _emptyNamespaces;
        /// <summary>
        /// Created for each dictionary instance, including every instance built during
        /// deserialization.
        /// </summary>
        private XmlSerializer KeySerializer = new XmlSerializer( typeof( TKey ) );
        private XmlSerializer ValueSerializer = new XmlSerializer( typeof( TValue ) );
        #endregion
        #region ctors

        public XmlDictionary()
        { }
        public XmlDictionary( IDictionary<TKey, TValue> dictionary )
            : base( dictionary )
        { }
        public XmlDictionary( IEqualityComparer<TKey> comparer )
            : base( comparer )
        { }
        public XmlDictionary( int capacity )
            : base( capacity )
        { }
        public XmlDictionary( IDictionary<TKey, TValue> dictionary, IEqualityComparer<TKey> comparer )
            : base( dictionary, comparer )
        { }
        public XmlDictionary( int capacity, IEqualityComparer<TKey> comparer )
            : base( capacity, comparer )
        { }

        #endregion
        #region These methods serialize and deserialize an XmlDictionary directly

        /// <summary>
        /// Get an XML string representing this XmlDictionary
        /// </summary>
        /// <returns>String containing XML</returns>
        public string ToXml()
        {
            StringBuilder builder = new StringBuilder();
            // The serializer is built for the runtime type, so a subclass is written as that
            // subclass.
            XmlSerializer xs = new XmlSerializer( GetType() );

            // Disposing the writer flushes it into the builder before ToString runs. Writing to a
            // StringBuilder makes the XML declaration say utf-16.
            using ( XmlWriter writer = XmlWriter.Create( builder ) )
            {
                xs.Serialize( writer, this, EmptyNamespaces );
            }

            return builder.ToString();
        }

        /// <summary>
        /// Get an XML string representing this XmlDictionary
        /// </summary>
        /// <returns>String containing XML</returns>
        public string ToXml( XmlWriterSettings writeSettings )
        {
            StringBuilder builder = new StringBuilder();
            XmlSerializer xs = new XmlSerializer( GetType() );

            using ( XmlWriter writer = XmlWriter.Create( builder, writeSettings ) )
            {
                xs.Serialize( writer, this, EmptyNamespaces );
            }

            return builder.ToString();
        }

        public static XmlDictionary<TKey, TValue> FromXml( string xmlString )
        {
            object obj = null;
            XmlSerializer xs = new XmlSerializer( typeof( XmlDictionary<TKey, TValue> ) );

            using ( StringReader reader = new StringReader( xmlString ) )
            using ( XmlTextReader xReader = new XmlTextReader( reader ) )
            {
                // With a null resolver, external entities and DTDs are not fetched.
                xReader.XmlResolver = null;
                obj = xs.Deserialize( xReader );
            }

            return (XmlDictionary<TKey,TValue>)obj;
        }
        #endregion
        #region Private/Internal members

        /// <summary>
        /// Used to remove any extraneous schema namespace definitions 
        /// in the serializer
        /// </summary>
        private static XmlSerializerNamespaces EmptyNamespaces
        {
            get
            {
                if ( _emptyNamespaces == null )
                {
                    _emptyNamespaces = new XmlSerializerNamespaces();
                    // Mapping the empty prefix to the empty namespace stops the serializer from
                    // adding xsi and xsd declarations.
                    _emptyNamespaces.Add( String.Empty, String.Empty );
                }

                return _emptyNamespaces;
            }
        }
        #endregion
        #region IXmlSerializable Members

        public XmlSchema GetSchema() { return null; }

        public void WriteXml( XmlWriter writer )
        {
            // Items are written in dictionary enumeration order. The enclosing root element is
            // written by the caller.
            foreach ( TKey key in this.Keys )
            {
                writer.WriteStartElement( "item" );
                writer.WriteStartElement( "key" );
                KeySerializer.Serialize( writer, key, EmptyNamespaces );
                writer.WriteEndElement();
                writer.WriteStartElement( "value" );
                ValueSerializer.Serialize( writer, this[key], EmptyNamespaces );
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }

        public void ReadXml( XmlReader reader )
        {
            // When the reader is not on a start element, nothing is consumed and the dictionary is
            // left unchanged.
            if ( reader.IsStartElement() )
            {
                bool dictionaryIsEmpty = true;
                // Captured before Read, because after Read the reader is on the first child or
                // past an empty element.
                bool isEmptyElement = reader.IsEmptyElement;
                
                // For an empty <XmlDictionary/>, this Read moves past the element entirely, so the
                // loop and the final ReadEndElement are skipped.
                reader.Read(); // Read past the dictionary element, to the first child 
                try {
                    if ( ! reader.EOF && ! isEmptyElement )
                    {
                        //<item>
                        //  <key> stuff</key>
                        //  <value>stuff </value>
                        //</item>
                        while ( reader.NodeType != XmlNodeType.EndElement )
                        {
                            // Each pass consumes one complete item. MoveToContent skips
                            // whitespace, so the loop test sees either the next item or the
                            // dictionary's end tag.
                            reader.ReadStartElement( "item" );
                            reader.ReadStartElement( "key" );
                            TKey key = (TKey) KeySerializer.Deserialize( reader );
                            reader.ReadEndElement();
                            reader.ReadStartElement( "value" );
                            TValue value = (TValue) ValueSerializer.Deserialize( reader );
                            reader.ReadEndElement();
                            reader.ReadEndElement();
                            reader.MoveToContent(); // Moves past any whitespace
                            // Add throws ArgumentException on a duplicate key. That can only
                            // happen after a first entry exists, so the catch below rethrows it.
                            Add( key, value );
                            dictionaryIsEmpty = false; // if we get here, there was something other than whitespace in the dictionary
                        }
                        // Read past the last element in the Dictionary
                        reader.ReadEndElement();
                    }
                }
                catch ( Exception )
                {
                    // A failure before the first Add completes is swallowed, leaving the
                    // dictionary empty and the reader wherever the failure stopped it. Later
                    // failures propagate.
                    if ( ! dictionaryIsEmpty ) 
                        throw;
                }
            }
        }
        #endregion
    }
}
