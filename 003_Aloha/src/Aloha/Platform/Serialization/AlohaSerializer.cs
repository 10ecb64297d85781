/*
 * Turns an object graph into bytes and back. SerializeWithLengthPrefix writes the graph into a
 * memory buffer through WriteValue, which recurses through WriteObject for flagged classes, and
 * then sends the buffer behind its length. DeserializeWithLengthPrefix reads exactly that many
 * bytes and rebuilds the graph through ReadValue, ReadArray and ReadObject. Class ids and property
 * maps come from AlohaSerializableTypes and primitive encodings from PrimitiveSerializer. The
 * write-side reference table and the read-side list are instance state, emptied at the start and
 * end of each call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;

namespace Aloha.Platform.Serialization
{
    /// <summary>
    /// Writes and reads object graphs of classes flagged with AlohaSerializableClassAttribute.
    /// Every value starts with its PayloadType byte; primitives and primitive arrays are written by
    /// PrimitiveSerializer. A serializable object is SERIALIZABLE_OBJECT, its 16 bit class id, then
    /// (property id, value) pairs for its AlohaSerializableMember properties and a 0 property id.
    /// A property equal to its DefaultValue is left out and keeps the constructor's value on read.
    /// </summary>
    public class AlohaSerializer
    {
        /// <param name="mapLoadedAssemblies">True to map the serializable classes of every assembly
        /// loaded now; otherwise an assembly is mapped when one of its types is first written or
        /// asked for.</param>
        public AlohaSerializer(bool mapLoadedAssemblies)
        {
            // Mapping every loaded assembly up front lets ReadObject resolve class ids from
            // assemblies that no write and no requested type has touched yet.
            if (mapLoadedAssemblies)
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    m_Types.UpdateMap(assembly);
                }
            }
        }

        /// <summary>
        /// When true, an object met again in the same graph is written as a reference to its first
        /// copy (ALREADYSENT) and read back as the same instance.
        /// </summary>
        public bool SupportReferences { get; set; }

        /// <summary>
        /// Writes the graph prefixed with its length in bytes (32 bit, little endian).
        /// </summary>
        public void SerializeWithLengthPrefix<T>(Stream stream, T graph)
        {
            // Buffering the body first is what lets its length be written ahead of it.
            MemoryStream buffer = new MemoryStream();
            // Clearing before and after keeps reference numbers local to one graph, so an object
            // sent in an earlier call is written again in full.
            m_References.Clear();
            WriteValue(buffer, graph);
            m_References.Clear();
            m_Primitive.Serialize((int)buffer.Length, stream, false);
            buffer.WriteTo(stream);
            stream.Flush();
        }

        /// <summary>
        /// Reads one length-prefixed graph written by SerializeWithLengthPrefix.
        /// </summary>
        public T DeserializeWithLengthPrefix<T>(Stream stream)
        {
            // A negative length is rejected, and a valid one is read in full before parsing, so a
            // truncated message fails with EndOfStreamException rather than yielding a half-built
            // graph.
            int length = BitConverter.ToInt32(ReadExactly(stream, 4), 0);
            if (length < 0)
            {
                throw new SerializationException("Invalid length found");
            }
            MemoryStream buffer = new MemoryStream(ReadExactly(stream, length));
            // Maps the assembly of T so that the class ids of types declared there resolve.
            m_Types.UpdateMap(typeof(T).Assembly);
            m_ReadReferences.Clear();
            object graph = ReadValue(buffer, typeof(T));
            m_ReadReferences.Clear();
            return (T)graph;
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] data = new byte[count];
            int offset = 0;
            // Stream.Read may return fewer bytes than asked, so this loops; a result of 0 means
            // the stream ended before count bytes arrived.
            while (offset < count)
            {
                int read = stream.Read(data, offset, count - offset);
                if (read <= 0)
                {
                    throw new EndOfStreamException("AlohaSerializer: stream ended inside a message.");
                }
                offset += read;
            }
            return data;
        }

        private void WriteValue(Stream stream, object value)
        {
            if (value == null)
            {
                stream.WriteByte((byte)PayloadType.NULL);
                return;
            }
            Type type = value.GetType();
            // Enums are checked before primitives and go as ENUM followed by their value widened
            // to Int64, whatever their underlying type.
            if (type.IsEnum)
            {
                stream.WriteByte((byte)PayloadType.ENUM);
                m_Primitive.Serialize(Convert.ToInt64(value), stream, false);
            }
            else if (PrimitiveSerializer.IsPrimitive(type))
            {
                m_Primitive.SerializeThis(value, stream, true);
            }
            else if (type.IsArray)
            {
                stream.WriteByte((byte)PayloadType.ARRAY);
                Type elementType = type.GetElementType();
                // Primitive element types are written by PrimitiveSerializer as one block after
                // ARRAY. Any other element type gets OBJECT, the count, then each element as a
                // full value, so null and mixed elements come through.
                if (PrimitiveSerializer.IsPrimitive(elementType))
                {
                    m_Primitive.SerializeThisArray(value, elementType, stream, false);
                    return;
                }
                Array array = (Array)value;
                stream.WriteByte((byte)PayloadType.OBJECT);
                m_Primitive.Serialize(array.Length, stream, false);
                foreach (object element in array)
                {
                    WriteValue(stream, element);
                }
            }
            else
            {
                WriteObject(stream, value, type);
            }
        }

        private void WriteObject(Stream stream, object value, Type type)
        {
            // A class id of 0 marks a type that is not flagged as Aloha serializable, and such an
            // object cannot be written.
            ushort classId = AlohaSerializableTypes.GetClassId(type);
            if (classId == 0)
            {
                throw new SerializationException(String.Format("Type {0} is not Aloha serializable", type.FullName));
            }
            // The index is taken before the members are written. ReadObject registers each new
            // instance before reading its members, so both sides number objects in the same order
            // and a cycle back to a parent resolves. The reader numbers objects only when its own
            // SupportReferences is true.
            if (SupportReferences)
            {
                int reference;
                if (m_References.TryGetValue(value, out reference))
                {
                    stream.WriteByte((byte)PayloadType.ALREADYSENT);
                    m_Primitive.Serialize(reference, stream, false);
                    return;
                }
                m_References.Add(value, m_References.Count);
            }
            m_Types.UpdateMap(type.Assembly);
            stream.WriteByte((byte)PayloadType.SERIALIZABLE_OBJECT);
            m_Primitive.Serialize(classId, stream, false);
            foreach (KeyValuePair<uint, PropertyInfo> kvp in m_Types.GetTypePropertyMap(classId))
            {
                object member = kvp.Value.GetValue(value, null);
                DefaultValueAttribute[] defaults = (DefaultValueAttribute[])kvp.Value.GetCustomAttributes(typeof(DefaultValueAttribute), false);
                // A property equal to its DefaultValue is left out, so with [DefaultValue(0)] an
                // int of 0 writes nothing and the reader keeps what the constructor set. The
                // static Equals also matches two nulls.
                if (defaults.Length > 0 && Equals(defaults[0].Value, member))
                {
                    continue;
                }
                m_Primitive.Serialize(kvp.Key, stream, false);
                WriteValue(stream, member);
            }
            // Property id 0 ends the member list, so no serializable member can use 0.
            m_Primitive.Serialize((uint)0, stream, false);
        }

        /// <summary>
        /// expectedType is the declared type where known (null while skipping an unknown member);
        /// it turns ENUM values back into the enum and sets the element type of object arrays.
        /// </summary>
        private object ReadValue(Stream stream, Type expectedType)
        {
            // A byte that names no known payload ends in the default case and throws.
            int payload = stream.ReadByte();
            switch ((PayloadType)payload)
            {
                case PayloadType.NULL: return null;
                case PayloadType.BOOLEAN: return m_Primitive.DeserializeBoolean(stream);
                case PayloadType.BOOLEAN_TRUE: return true;
                case PayloadType.BOOLEAN_FALSE: return false;
                case PayloadType.BYTE: return m_Primitive.DeserializeByte(stream);
                case PayloadType.CHAR: return m_Primitive.DeserializeChar(stream);
                case PayloadType.DECIMAL: return m_Primitive.DeserializeDecimal(stream);
                case PayloadType.SINGLE: return m_Primitive.DeserializeSingle(stream);
                case PayloadType.DOUBLE: return m_Primitive.DeserializeDouble(stream);
                case PayloadType.INT16: return m_Primitive.DeserializeInt16(stream);
                // These one-byte forms carry common constants with no bytes after them. The cast
                // keeps the boxed type, so INT16_ZERO returns a short rather than an int and the
                // property setter accepts it.
                case PayloadType.INT16_NEG_ONE: return (short)-1;
                case PayloadType.INT16_ZERO: return (short)0;
                case PayloadType.INT16_ONE: return (short)1;
                case PayloadType.INT32: return m_Primitive.DeserializeInt32(stream);
                case PayloadType.INT32_NEG_ONE: return -1;
                case PayloadType.INT32_ZERO: return 0;
                case PayloadType.INT32_ONE: return 1;
                case PayloadType.INT64: return m_Primitive.DeserializeInt64(stream);
                case PayloadType.INT64_NEG_ONE: return -1L;
                case PayloadType.INT64_ZERO: return 0L;
                case PayloadType.INT64_ONE: return 1L;
                case PayloadType.SBYTE: return m_Primitive.DeserializeSByte(stream);
                case PayloadType.UINT16: return m_Primitive.DeserializeUInt16(stream);
                case PayloadType.UINT16_ZERO: return (ushort)0;
                case PayloadType.UINT16_ONE: return (ushort)1;
                case PayloadType.UINT32: return m_Primitive.DeserializeUInt32(stream);
                case PayloadType.UINT32_ZERO: return 0U;
                case PayloadType.UINT32_ONE: return 1U;
                case PayloadType.UINT64: return m_Primitive.DeserializeUInt64(stream);
                case PayloadType.UINT64_ZERO: return 0UL;
                case PayloadType.UINT64_ONE: return 1UL;
                case PayloadType.DATETIME: return m_Primitive.DeserializeDateTime(stream);
                case PayloadType.STRING: return m_Primitive.DeserializeString(stream);
                case PayloadType.ASCII_STRING: return m_Primitive.DeserializeAsciiString(stream);
                case PayloadType.GUID: return m_Primitive.DeserializeGuid(stream);
                case PayloadType.ENUM:
                    long enumValue = m_Primitive.DeserializeInt64(stream);
                    // With no enum to map to, as while skipping an unknown member, the value stays
                    // a boxed long.
                    return expectedType != null && expectedType.IsEnum ? Enum.ToObject(expectedType, enumValue) : (object)enumValue;
                case PayloadType.ARRAY:
                    return ReadArray(stream, expectedType);
                case PayloadType.ALREADYSENT:
                    // The index is the order in which SERIALIZABLE_OBJECT values were first
                    // written in this graph, counting from 0.
                    return m_ReadReferences[m_Primitive.DeserializeInt32(stream)];
                case PayloadType.SERIALIZABLE_OBJECT:
                    return ReadObject(stream);
                default:
                    throw new SerializationException("Invalid payload found");
            }
        }

        private object ReadArray(Stream stream, Type expectedType)
        {
            PayloadType elementPayload = (PayloadType)stream.ReadByte();
            if (PrimitiveSerializer.IsPrimitive(elementPayload))
            {
                return m_Primitive.DeserializePrimitiveArray(stream, elementPayload);
            }
            if (elementPayload != PayloadType.OBJECT)
            {
                throw new SerializationException("Invalid payload found");
            }
            int count = m_Primitive.DeserializeInt32(stream);
            // Each element takes at least its payload byte, so a count above the bytes left cannot
            // be valid: 1000 with 10 bytes left is rejected before the array is allocated.
            if (count < 0 || count > stream.Length - stream.Position)
            {
                throw new SerializationException("Invalid length found");
            }
            // Without a declared array type the elements land in an object[]. The element type is
            // passed down so that nested enums and arrays come back typed.
            Type elementType = expectedType != null && expectedType.IsArray ? expectedType.GetElementType() : typeof(object);
            Array array = Array.CreateInstance(elementType, count);
            for (int i = 0; i < count; i++)
            {
                array.SetValue(ReadValue(stream, elementType), i);
            }
            return array;
        }

        private object ReadObject(Stream stream)
        {
            ushort classId = m_Primitive.DeserializeUInt16(stream);
            Type type = m_Types.GetType(classId);
            if (type == null)
            {
                throw new SerializationException(String.Format("Unknown class id {0}", classId));
            }
            // The true argument lets a non-public parameterless constructor be used, and the
            // values it sets stand for every member absent from the stream.
            object value = Activator.CreateInstance(type, true);
            if (SupportReferences)
            {
                // The object is registered before its members are read, so an ALREADYSENT inside
                // them can point back at it.
                m_ReadReferences.Add(value);
            }
            PropertyMapType properties = m_Types.GetTypePropertyMap(classId);
            uint propertyId;
            while ((propertyId = m_Primitive.DeserializeUInt32(stream)) != 0)
            {
                PropertyInfo pi;
                // TryGetValue leaves pi null for an id this side lacks. Reading that value with no
                // expected type still consumes its bytes, so the next property id lines up.
                properties.TryGetValue(propertyId, out pi);
                // A member this side does not know is read and dropped.
                object member = ReadValue(stream, pi == null ? null : pi.PropertyType);
                if (pi != null)
                {
                    pi.SetValue(value, member, null);
                }
            }
            return value;
        }

        private readonly AlohaSerializableTypes m_Types = new AlohaSerializableTypes();
        private readonly PrimitiveSerializer m_Primitive = new PrimitiveSerializer();
        /// <summary>
        /// Reference identity, not Equals, decides whether an object was already seen, so two equal
        /// but distinct objects are both written in full.
        /// </summary>
        private readonly Dictionary<object, int> m_References = new Dictionary<object, int>(ReferenceComparer.Instance);
        private readonly List<object> m_ReadReferences = new List<object>();

        private class ReferenceComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();
            public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }
            /// <summary>
            /// RuntimeHelpers.GetHashCode ignores any overridden GetHashCode, which matches the
            /// reference equality above.
            /// </summary>
            public int GetHashCode(object obj) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj); }
        }
    }
}
