  /*
   * A Dictionary that writes itself to XML and reads itself back through XmlSerializer by
   * implementing IXmlSerializable. ToXml serializes the whole object, and the serializer calls
   * WriteXml to emit one item element per entry, with nested key and value elements filled by
   * serializers for TKey and TValue. FromXml runs the reverse path, and ReadXml adds entries until
   * it reaches the closing tag of the container. Namespace declarations are left out of the output
   * through a shared empty namespace set.
   */
  using System;
  using System.Collections.Generic;
  using System.Runtime.InteropServices;
  using System.Xml;
  using System.Xml.Schema;
  using System.Xml.Serialization;
  using System.Text;
  using System.IO;

namespace XmlDictionary {
  [ComVisible(false)]
  [XmlRoot("XmlDictionary")]
  public class XmlDictionary<TKey, TValue> :
      Dictionary<TKey, TValue>, IXmlSerializable
  {
      // Empty namespaces, required to force serialization without the namespaces
      private static XmlSerializerNamespaces _emptyNamespaces;

      /// <summary>
      /// Built once per dictionary instance and reused for every key and value it writes or reads.
      /// </summary>
      private XmlSerializer KeySerializer = new XmlSerializer(typeof(TKey));
      private XmlSerializer ValueSerializer = new XmlSerializer(typeof(TValue));

      public XmlDictionary()
          : base()
      {
      }

      public XmlDictionary(IDictionary<TKey, TValue> dictionary)
          : base(dictionary)
      {
      }

      public XmlDictionary(IEqualityComparer<TKey> comparer)
          : base(comparer)
      {
      }

      public XmlDictionary(int capacity)
          : base(capacity)
      {
      }

      public XmlDictionary(IDictionary<TKey, TValue> dictionary,
          IEqualityComparer<TKey> comparer)
          : base(dictionary, comparer)
      {
      }

      public XmlDictionary(int capacity, IEqualityComparer<TKey> comparer)
          : base(capacity, comparer)
      {
      }

      /// <summary>
      /// Produces an XmlDictionary root element that contains one item element per entry, in key
      /// enumeration order.
      /// </summary>
      public string ToXml() {
        StringBuilder sb = new StringBuilder();
        XmlSerializer xmlSerializer = new XmlSerializer(this.GetType());
        using (XmlWriter xw = XmlWriter.Create(sb)) {
          xmlSerializer.Serialize(xw, this, EmptyNamespaces);
        }
        return sb.ToString();
      }

      public string ToXml(XmlWriterSettings writeSettings) {
        StringBuilder sb = new StringBuilder();
        XmlSerializer xmlSerializer = new XmlSerializer(this.GetType());
        using (XmlWriter xw = XmlWriter.Create(sb, writeSettings)) {
          xmlSerializer.Serialize(xw, this, EmptyNamespaces);
        }
        return sb.ToString();
      }

      /// <summary>
      /// Throws if the text is not valid XML for this type. It never returns an instance built from
      /// another type, because the cast would fail.
      /// </summary>
      public static XmlDictionary<TKey, TValue> FromXml(string xmlString) {
        object id = null;

        XmlSerializer xmlSerializer = new XmlSerializer(typeof(XmlDictionary<TKey, TValue>));
        using (StringReader strRdr = new StringReader(xmlString)) {
          using (XmlTextReader xmlTxtReader = new XmlTextReader(strRdr)) {
            // With no resolver, external resources referenced by the document, such as a DTD, are
            // not fetched.
            xmlTxtReader.XmlResolver = null;
            id = xmlSerializer.Deserialize(xmlTxtReader);
          }
        }

        return (XmlDictionary<TKey, TValue>)id;
      }

      #region IXmlSerializable Members

      public XmlSchema GetSchema()
      {
        return null;
      }

      public void WriteXml(XmlWriter writer)
      {
          foreach (TKey key in this.Keys)
          {
              writer.WriteStartElement("item");

              writer.WriteStartElement("key");
              this.KeySerializer.Serialize(writer, key, EmptyNamespaces);
              writer.WriteEndElement();

              writer.WriteStartElement("value");
              this.ValueSerializer.Serialize(writer, this[key], EmptyNamespaces);
              writer.WriteEndElement();

              writer.WriteEndElement();
          }
      }

      /// <summary>
      /// Expects the reader to be on the container element. For each item it reads key, then value,
      /// then adds the pair, so a repeated key makes Add throw.
      /// </summary>
      public void ReadXml(XmlReader reader) {
        
        if (reader.IsStartElement())
        {
  
          bool dictionaryEmpty = true;
          // This must be captured before Read moves off the element; afterwards the reader no
          // longer reports whether the container was self-closing.
          bool isEmptyElement = reader.IsEmptyElement;

          // move past container
          reader.Read(); 

  
          try
          {
  
            if (!reader.EOF && !isEmptyElement)
            {
              while (reader.NodeType != XmlNodeType.EndElement)
              {
                  // move past item container
                  reader.ReadStartElement("item");
        
                  // move past key container and read key
                  reader.ReadStartElement("key");
                  TKey key = (TKey)this.KeySerializer.Deserialize(reader);
                  reader.ReadEndElement();
        
                  // move past value container and read value
                  reader.ReadStartElement("value");
                  TValue value = (TValue)this.ValueSerializer.Deserialize(reader);
                  reader.ReadEndElement();
        
                  // move past item container
                  reader.ReadEndElement();

                  // Skips whitespace between items, so the loop test sees either the next item or
                  // the closing container tag.
                  reader.MoveToContent();
        
                  // add to dictionary
                  this.Add(key, value);
                  dictionaryEmpty = false;
              }

              // move past container
              reader.ReadEndElement();
            }
            
          }
          catch (Exception)
          {
            // A failure before any entry was added is swallowed and leaves the dictionary empty. A
            // failure after at least one entry, such as a duplicate key in the second item, is
            // rethrown.
            if (!dictionaryEmpty)
              throw;
          }
        }


      }
      #endregion

      /// <summary>
      /// Created lazily and shared by every instance of the same closed type.
      /// </summary>
      private static XmlSerializerNamespaces EmptyNamespaces
      {
          get
          {
              if (_emptyNamespaces == null)
              {
                  _emptyNamespaces = new XmlSerializerNamespaces();
                  // Mapping the empty prefix to the empty namespace stops XmlSerializer from
                  // adding its default xsi and xsd declarations.
                  _emptyNamespaces.Add(String.Empty, String.Empty);
              }
              return _emptyNamespaces;
          }
      }
  }
}
