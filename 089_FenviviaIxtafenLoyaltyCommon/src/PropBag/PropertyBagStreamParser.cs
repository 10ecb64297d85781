using System;

namespace Fenvivia.Ixtafen.Loyalty.Common.PropBag
{
    /// <summary>
    /// To parse arbitrary PropertyBag data. Using this parser, one can step through an InputStream that is encoded using the appropriate BinaryInputStream
    /// classes (which are available for each version of the PropBag binary serialization).
    /// </summary>
    public class PropertyBagStreamParser
    {
        /// <summary>
        /// One parser reads one stream. Each call to consume advances the stream, so it cannot be
        /// replayed.
        /// </summary>
        ParserListener m_listener;
        PropertyBagInputStream m_in;
        int m_version;

        /// <summary>
        /// Creates an instance of PropertyBagStreamParser with the specified ParserListener, input stream, and data version.
        /// </summary>
        /// <param name="listener">A ParserListener to be notified (via callbacks) of parsing activity</param>
        /// <param name="input">An input stream that contains PropertyBag data serialized using the specified version</param>
        /// <param name="version">The version of the incoming PropertyBag data</param>
        public PropertyBagStreamParser(ParserListener listener, PropertyBagInputStream input, int version)
        {
            m_listener = listener;
            m_in = input;
            // The version is stored but not read anywhere in this class.
            m_version = version;
        }

        /// <summary>
        /// Consumes a property bag for reading and reports events to the ParserListener.
        /// The expected encoding is to encode the number of child fields in the PropertyBag,
        /// followed by the fields themselves.  This means that when considering 1 byte for the
        /// number of fields there are at most 255 fields in a property bag.  This also means that
        /// the parser assumes that any subsequent data from the stream belongs to this property bag.
        /// </summary>
        public void consume(string outerName, object outerContext)
        {
            // The count is read as a short even though the summary speaks of one byte; the real
            // limit depends on readShort.
            int numChildFields = m_in.readShort();
            // The returned context belongs to the listener; it is handed back to every child
            // callback and to endPropertyBag so the listener can nest bags.
            object bagContext = m_listener.beginPropertyBag(outerName, numChildFields, outerContext);

            for (int i = 0; i < numChildFields; ++i)
            {
                // Each field is a name followed by a type byte and value. The order must match the
                // writer exactly, since nothing resynchronizes.
                String fieldName = m_in.readString();
                consumeDataType(fieldName, bagContext);
            }

            m_listener.endPropertyBag(bagContext, outerName, numChildFields, outerContext);
        }

        private void consumeDataType(String name, object context)
        {
            byte dataType = m_in.readByte();
            switch (dataType)
            {
                case PropertyBag.DT_BOOL:
                    m_listener.onNamedValuePair(name, dataType, m_in.readBoolean(), context);
                    break;
                case PropertyBag.DT_STRING:
                    m_listener.onNamedValuePair(name, dataType, m_in.readString(), context);
                    break;
                case PropertyBag.DT_TIME_OF_DAY:
                    m_listener.onNamedValuePair(name, dataType, m_in.readTime(), context);
                    break;
                case PropertyBag.DT_TIME_EX:
                    m_listener.onNamedValuePair(name, dataType, m_in.readTimeEx(), context);
                    break;
                case PropertyBag.DT_CHAR:
                    m_listener.onNamedValuePair(name, dataType, m_in.readChar(), context);
                    break;
                case PropertyBag.DT_UINT:
                    m_listener.onNamedValuePair(name, dataType, m_in.readUint(), context);
                    break;
                case PropertyBag.DT_BYTE:
                    m_listener.onNamedValuePair(name, dataType, m_in.readByte(), context);
                    break;
                case PropertyBag.DT_LONG:
                    m_listener.onNamedValuePair(name, dataType, m_in.readLong(), context);
                    break;
                case PropertyBag.DT_FLOAT:
                    m_listener.onNamedValuePair(name, dataType, m_in.readFloat(), context);
                    break;
                case PropertyBag.DT_DOUBLE:
                    m_listener.onNamedValuePair(name, dataType, m_in.readDouble(), context);
                    break;
                // Currency is stored as a double on the wire, just like DT_DOUBLE.
                case PropertyBag.DT_CURRENCY:
                    m_listener.onNamedValuePair(name, dataType, m_in.readDouble(), context);
                    break;
                case PropertyBag.DT_DATE:
                    m_listener.onNamedValuePair(name, dataType, m_in.readDate(), context);
                    break;
                case PropertyBag.DT_PROPERTY_BAG:
                    // A nested bag recurses with the field name as the bag name and the parent
                    // context as the outer context; deep nesting uses up the call stack.
                    consume(name, context);
                    break;
                case PropertyBag.DT_ARRAY: 
                    int numElements = m_in.readShort();
                    object arrayContext = m_listener.beginArray(name, numElements, context);
                    // Each array element has its own type byte, so mixed element types are
                    // possible. Every element is reported under the array's name.
                    for (int i = 0; i < numElements; ++i)
                    {
                        consumeDataType(name, arrayContext);
                    }
                    m_listener.endArray(arrayContext, name, numElements, context);
                    break;
                default:
                    // An unknown type byte is fatal, because the field length is unknown and the
                    // rest of the stream can't be read.
                    throw new IllegalStateException(String.Format("Invalid data type ({0}) encountered when reading field '{1}' from stream", dataType, name));
            }
        }
    }
}
