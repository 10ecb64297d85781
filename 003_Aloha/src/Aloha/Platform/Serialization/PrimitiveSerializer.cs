/*
 * Writes and reads primitive values, and one-dimensional arrays or lists of them, to a Stream in a
 * compact binary form, using PayloadType byte tags to mark what follows. Scalars go out through
 * BitConverter in the machine's byte order. Arrays carry a tag, a four-byte length written by
 * Serialize(int, ..., false), and then the raw element bytes; the length is a byte count, except
 * for byte, bool and sbyte arrays, where it equals the element count, and string arrays, where it
 * is the number of strings. The Serialize overloads and the SerializeThis, SerializeThisArray and
 * SerializeThisList dispatchers write the tag themselves. No Deserialize method reads a tag, so
 * the caller must consume it first and choose the matching reader. Every method works through
 * instance scratch buffers, so calls running at once on one instance would overwrite each other's
 * bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;

namespace Aloha.Platform.Serialization
{
    /// <summary>
    /// Keeps per-instance scratch buffers that hold bytes between a BitConverter or Encoding call
    /// and the Stream write or read. A buffer handed out by GetVarBuf is overwritten by the next
    /// call that asks for one, so its contents must be written or decoded before anything else
    /// runs.
    /// </summary>
    public class PrimitiveSerializer
    {
        /// <summary>
        /// Picks the typed array writer from the element type's full name and casts graph to the
        /// matching array type. If graph is not really an array of that element type, the cast
        /// throws InvalidCastException.
        /// </summary>
        internal void SerializeThisArray(object graph, System.Type listElementType, Stream serializationStream, bool bPayloadID)
        {
            string elementTypeName = listElementType.ToString();
            int prefixLen = 7; //“System.”
            // Strips the first seven characters, so "System.Int32" becomes "Int32". The switch
            // only looks at the text after that cut. A full name shorter than seven characters
            // makes Substring throw ArgumentOutOfRangeException.
            string name = elementTypeName.Substring(prefixLen);//remove "system." prefix
            switch (name)
            {
                case "Byte":
                    this.SerializeArrayBytes((byte[])graph, serializationStream);
                    return;
                case "Boolean":
                    this.SerializeArrayBoolean((bool[])graph, serializationStream);
                    return;
                case "Char":
                    this.SerializeArrayChar((char[])graph, serializationStream);
                    return;
                case "Decimal":
                    this.SerializeArrayDecimal((decimal[])graph, serializationStream);
                    return;
                case "Single":
                    this.SerializeArraySingle((float[])graph, serializationStream);
                    return;
                case "Double":
                    this.SerializeArrayDouble((double[])graph, serializationStream);
                    return;
                case "Int16":
                    this.SerializeArrayShort((short[])graph, serializationStream);
                    return;
                case "Int32":
                    this.SerializeArrayInteger((int[])graph, serializationStream);
                    return;
                case "Int64":
                    this.SerializeArrayLong((long[])graph, serializationStream);
                    return;
                case "SByte":
                    this.SerializeArraySByte((sbyte[])graph, serializationStream);
                    return;
                case "UInt16":
                    this.SerializeArrayUInt16((ushort[])graph, serializationStream);
                    return;
                case "UInt32":
                    this.SerializeArrayUInt32((uint[])graph, serializationStream);
                    return;
                case "UInt64":
                    this.SerializeArrayUInt64((ulong[])graph, serializationStream);
                    return;
                case "String":
                    this.SerializeArrayString((string[])graph, serializationStream);
                    return;
                case "DateTime":
                    this.SerializeArrayDateTime((DateTime[])graph, serializationStream);
                    return;
                case "Guid":
                    this.SerializeArrayGuid((Guid[])graph, serializationStream);
                    return;
                // Any other element type falls through and writes nothing at all, not even a tag,
                // so the reader sees no trace of the value.
                default:
                    return;
            }

        }

        /// <summary>
        /// Handles List&lt;T&gt; the same way as the array path. Each case copies the list with
        /// ToArray and hands the copy to the array writer, so the bytes match what
        /// SerializeThisArray writes for the same elements, and DeserializePrimitiveArray reads
        /// them back as an array.
        /// </summary>
        internal void SerializeThisList(object graph, System.Type listItemType, Stream serializationStream, bool pPayloadID)
        {
            string elementTypeName = listItemType.ToString();
            int prefixLen = 7; //“System.”
            string name = elementTypeName.Substring(prefixLen);//remove "system." prefix
            switch (name)
            {
                case "Byte":
                    this.SerializeArrayBytes(((List<byte>)graph).ToArray(), serializationStream);
                    return;
                case "Boolean":
                    this.SerializeArrayBoolean(((List<bool>)graph).ToArray(), serializationStream);
                    return;
                case "Char":
                    this.SerializeArrayChar(((List<char>)graph).ToArray(), serializationStream);
                    return;
                case "Decimal":
                    this.SerializeArrayDecimal(((List<decimal>)graph).ToArray(), serializationStream);
                    return;
                case "Single":
                    this.SerializeArraySingle(((List<float>)graph).ToArray(), serializationStream);
                    return;
                case "Double":
                    this.SerializeArrayDouble(((List<double>)graph).ToArray(), serializationStream);
                    return;
                case "Int16":
                    this.SerializeArrayShort(((List<short>)graph).ToArray(), serializationStream);
                    return;
                case "Int32":
                    this.SerializeArrayInteger(((List<int>)graph).ToArray(), serializationStream);
                    return;
                case "Int64":
                    this.SerializeArrayLong(((List<long>)graph).ToArray(), serializationStream);
                    return;
                case "SByte":
                    this.SerializeArraySByte(((List<sbyte>)graph).ToArray(), serializationStream);
                    return;
                case "UInt16":
                    this.SerializeArrayUInt16(((List<ushort>)graph).ToArray(), serializationStream);
                    return;
                case "UInt32":
                    this.SerializeArrayUInt32(((List<uint>)graph).ToArray(), serializationStream);
                    return;
                case "UInt64":
                    this.SerializeArrayUInt64(((List<ulong>)graph).ToArray(), serializationStream);
                    return;
                case "String":
                    this.SerializeArrayString(((List<string>)graph).ToArray(), serializationStream);
                    return;
                case "DateTime":
                    this.SerializeArrayDateTime(((List<DateTime>)graph).ToArray(), serializationStream);
                    return;
                case "Guid":
                    // Guids skip the ToArray copy and are written straight from the list.
                    // SerializeListGuid produces the same tag, length and 16-byte blocks as
                    // SerializeArrayGuid.
                    this.SerializeListGuid((List<Guid>)graph, serializationStream);
                    return;
                // Unlisted element types write nothing, just as in the array dispatcher.
                default:
                    return;
            }

        }

        /// <summary>
        /// Reads the length and body of an array whose PayloadType tag the caller has already taken
        /// from the stream, and returns it boxed as the typed array. GUID data comes back as
        /// Guid[], not as a List, even when it was written from a list.
        /// </summary>
        public object DeserializePrimitiveArray(Stream serializationStream, PayloadType arrType)
        {
            switch (arrType)
            {
                case PayloadType.BYTE:
                    return this.DeserializeArrayByte(serializationStream);
                case PayloadType.BOOLEAN:
                    return this.DeserializeArrayBoolean(serializationStream);
                case PayloadType.CHAR:
                    return this.DeserializeArrayChar(serializationStream);
                case PayloadType.DECIMAL:
                    return this.DeserializeArrayDecimal(serializationStream);
                case PayloadType.SINGLE:
                    return this.DeserializeArraySingle(serializationStream);
                case PayloadType.DOUBLE:
                    return this.DeserializeArrayDouble(serializationStream);
                case PayloadType.INT16:
                    return this.DeserializeArrayShort(serializationStream);
                case PayloadType.INT32:
                    return this.DeserializeArrayInteger(serializationStream);
                case PayloadType.INT64:
                    return this.DeserializeArrayLong(serializationStream);
                case PayloadType.SBYTE:
                    return this.DeserializeArraySByte(serializationStream);
                case PayloadType.UINT16:
                    return this.DeserializeArrayUInt16(serializationStream);
                case PayloadType.UINT32:
                    return this.DeserializeArrayUInt32(serializationStream);
                case PayloadType.UINT64:
                    return this.DeserializeArrayUInt64(serializationStream);
                case PayloadType.STRING:
                    return this.DeserializeArrayString(serializationStream);
                case PayloadType.DATETIME:
                    return this.DeserializeArrayDateTime(serializationStream);
                case PayloadType.GUID:
                    return this.DeserializeArrayGuid(serializationStream);
                // Any tag outside the sixteen array kinds above is rejected here, before any
                // further bytes are read.
                default:
                    throw new SerializationException("Invalid payload found");
            }

        }

        /// <summary>
        /// Scratch space for the four ints a decimal is rebuilt from while reading a decimal array.
        /// DeserializeDecimal uses a separate int[4] for single values.
        /// </summary>
        private int[] bufDeserializeArrayDecimalBits = new int[4];

        /// <summary>
        /// Fixed-size scratch buffers for two-, four-, eight- and sixteen-byte values. Several
        /// readers and writers share them, such as buf8 for double and DateTime, and buf16 for
        /// decimal and Guid.
        /// </summary>
        byte[] buf2 = new byte[2];
        byte[] buf4 = new byte[4];
        byte[] buf8 = new byte[8];
        byte[] buf16 = new byte[16];

        /// <summary>
        /// Largest string chunk, in bytes, that Serialize(string) and DeserializeString handle in
        /// one pass. Strings over this size are processed in several batches.
        /// </summary>
        const int MaxVarBuf = 65536;
        /// <summary>
        /// Growable shared buffer for variable-length data. It starts at 4096 bytes and is enlarged
        /// only through GetVarBuf.
        /// </summary>
        byte[] bufVarSize = new byte[4096];

        /// <summary>
        /// Layout is the BYTE tag, a four-byte element count, then the bytes themselves. An empty
        /// array writes only the tag and a count of 0.
        /// </summary>
        internal void SerializeArrayBytes(byte[] array, Stream serializationStream)
        {
            serializationStream.WriteByte((byte)PayloadType.BYTE); // Array Type
            this.Serialize(array.Length, serializationStream, false);
            // The source array is written directly, so no scratch buffer is needed here.
            serializationStream.Write(array, 0, array.Length);
        }

        /// <summary>
        /// Writes the BOOLEAN tag, the count, then one byte per element. The count equals the byte
        /// count because each bool takes one byte.
        /// </summary>
        internal void SerializeArrayBoolean(bool[] array, Stream serializationStream)
        {
            serializationStream.WriteByte((byte)PayloadType.BOOLEAN); // Array Type
            int alen = array.Length;
            Serialize(alen, serializationStream, false);
            byte[] byteArrBuf = this.GetVarBuf(alen);
            // Buffer.BlockCopy treats the bool[] as raw memory of one byte per element, so alen
            // elements fill exactly alen bytes.
            Buffer.BlockCopy(array, 0, byteArrBuf, 0, alen);
            serializationStream.Write(byteArrBuf, 0, alen);
        }

        /// <summary>
        /// Char arrays are written as raw UTF-16 code units, two bytes each, after the CHAR tag and
        /// a byte-count prefix.
        /// </summary>
        internal void SerializeArrayChar(char[] array, Stream serializationStream)
        {
            serializationStream.WriteByte((byte)PayloadType.CHAR); // Array Type
            // The prefix is a byte count, not a char count. For example, 5 chars give alen = 10.
            int alen = array.Length * sizeof(char);
            Serialize(alen, serializationStream, false);
            byte[] byteArrBuf = this.GetVarBuf(alen);
            Buffer.BlockCopy(array, 0, byteArrBuf, 0, alen);
            serializationStream.Write(byteArrBuf, 0, alen);
        }

        /// <summary>
        /// Reads a byte-count prefix and rebuilds the chars from the raw bytes. ReadLength has
        /// already rejected negative counts and, on seekable streams, counts larger than the
        /// remaining data.
        /// </summary>
        internal char[] DeserializeArrayChar(Stream serializationStream)
        {
            int arrayLength = ReadLength(serializationStream);
            // Halves the byte count to get the char count, so 10 bytes give 5 chars. With an odd
            // count the target holds fewer bytes than arrayLength, and the BlockCopy below throws
            // ArgumentException.
            char[] theArray = new char[arrayLength / 2];
            byte[] byteArrBuf = this.GetVarBuf(arrayLength);
            serializationStream.Read(byteArrBuf, 0, arrayLength);
            Buffer.BlockCopy(byteArrBuf, 0, theArray, 0, arrayLength);
            return theArray;
        }

        /// <summary>
        /// Mirrors SerializeArrayBoolean, reading one byte per element into a fresh bool[] through
        /// the shared scratch buffer.
        /// </summary>
        internal bool[] DeserializeArrayBoolean(Stream serializationStream)
        {
            int arrayLength = ReadLength(serializationStream);
            bool[] theArray = new bool[arrayLength];
            byte[] byteArrBuf = this.GetVarBuf(arrayLength);
            serializationStream.Read(byteArrBuf, 0, arrayLength);
            Buffer.BlockCopy(byteArrBuf, 0, theArray, 0, arrayLength);
            return theArray;
        }

        /// <summary>
        /// Reads the byte count and then the bytes straight into a newly allocated array, bypassing
        /// the shared buffer.
        /// </summary>
        internal byte[] DeserializeArrayByte(Stream serializationStream)
        {
            int arrayLength = ReadLength(serializationStream);
            byte[] theArray = new byte[arrayLength];
            serializationStream.Read(theArray, 0, arrayLength);
            return theArray;
        }
        /// <summary>
        /// Each decimal becomes the 16 bytes of its four GetBits ints (low, middle, high, flags),
        /// packed back to back after the DECIMAL tag and a byte-count prefix.
        /// </summary>
        internal void SerializeArrayDecimal(decimal[] array, Stream serializationStream)
        {
            serializationStream.WriteByte((byte)PayloadType.DECIMAL); // Array Type
            // Three decimals, for example, give alen = 48.
            int alen = array.Length * 16;
            Serialize(alen, serializationStream, false);
            byte[] byteArrBuf = this.GetVarBuf(alen);
            for (int i = 0; i < array.Length; i++)
            {
                int[] decBits = decimal.GetBits(array[i]);
                // Element i lands at offset i * 16, so element 2 covers bytes 32 to 47.
                Buffer.BlockCopy(decBits, 0, byteArrBuf, i * 16, 16);
            }

            serializationStream.Write(byteArrBuf, 0, alen);
        }

        /// <summary>
        /// Reads the byte count and rebuilds one decimal from each 16-byte block. Leftover bytes
        /// that do not fill a whole block are not read.
        /// </summary>
        internal decimal[] DeserializeArrayDecimal(Stream serializationStream)
        {
            int arrayLength = ReadLength(serializationStream);
            decimal[] theArray = new decimal[arrayLength / 16];
            for (int i = 0; i < (arrayLength / 16); i++)
            {
                serializationStream.Read(buf16, 0, 16);
                // Copies the block's bytes into the four ints that the decimal(int[]) constructor
                // expects.
                Buffer.BlockCopy(buf16, 0, bufDeserializeArrayDecimalBits, 0, 16);
                // The decimal constructor checks the flags int and throws ArgumentException if its
                // scale or reserved bits are invalid.
                theArray[i] = new decimal(bufDeserializeArrayDecimalBits);
            }
            return theArray;
        }

        /// <summary>
        /// Floats go out as raw four-byte IEEE values, with a byte-count prefix of length * 4.
        /// </summary>
        internal void SerializeArraySingle(float[] array, Stream serializationStream)
        {
            serializationStream.WriteByte((byte)PayloadType.SINGLE); // Array Type
            int alen = array.Length * 4;
            Serialize(alen, serializationStream, false);

            byte[] byteArrBuf = this.GetVarBuf(alen);
            Buffer.BlockCopy(array, 0, byteArrBuf, 0, alen);
            serializationStream.Write(byteArrBuf, 0, alen);
        }

        /// <summary>
        /// Reads length / 4 floats from the raw bytes. The count must be a multiple of 4, or the
        /// BlockCopy throws because the target array is too small.
        /// </summary>
        internal float[] DeserializeArraySingle(Stream serializationStream)
        {
            int arrayLength = ReadLength(serializationStream);
            float[] theArray = new float[arrayLength / 4];
            byte[] byteArrBuf = this.GetVarBuf(arrayLength);
            serializationStream.Read(byteArrBuf, 0, arrayLength);
            Buffer.BlockCopy(byteArrBuf, 0, theArray, 0, arrayLength);
            return theArray;
        }

        /// <summary>
        /// Doubles take eight bytes each, so 3 values give a prefix of 24.
        /// </summary>
        internal void SerializeArrayDouble(double[] array, Stream serializationStream)
        {
            serializationStream.WriteByte((byte)PayloadType.DOUBLE); // Array Type
            int alen = array.Length * 8;
            Serialize(alen, serializationStream, false);

            byte[] byteArrBuf = this.GetVarBuf(alen);
            Buffer.BlockCopy(array, 0, byteArrBuf, 0, alen);
            serializationStream.Write(byteArrBuf, 0, alen);
        }

        /// <summary>
        /// Rebuilds length / 8 doubles by copying the raw bytes. The count must be a multiple of 8.
        /// </summary>
        internal double[] DeserializeArrayDouble(Stream serializationStream)
        {
            int arrayLength = ReadLength(serializationStream);
            double[] theArray = new double[arrayLength / 8];
            byte[] byteArrBuf = this.GetVarBuf(arrayLength);
            serializationStream.Read(byteArrBuf, 0, arrayLength);
            Buffer.BlockCopy(byteArrBuf, 0, theArray, 0, arrayLength);
            return theArray;
        }

        /// <summary>
        /// Int16 values are two bytes each, written under the INT16 tag.
        /// </summary>
        internal void SerializeArrayShort(short[] array, Stream serializationStream)
        {
            serializationStream.WriteByte((byte)PayloadType.INT16); // Array Type
            int alen = array.Length * 2;
            Serialize(alen, serializationStream, false);

            byte[] byteArrBuf = this.GetVarBuf(alen);
            Buffer.BlockCopy(array, 0, byteArrBuf, 0, alen);
            serializationStream.Write(byteArrBuf, 0, alen);
        }

        /// <summary>
        /// Reads length / 2 shorts. An odd byte count makes the copy throw.
        /// </summary>
        internal short[] DeserializeArrayShort(Stream serializationStream)
        {
            int arrayLength = ReadLength(serializationStream);
            short[] theArray = new short[arrayLength / 2];
            byte[] byteArrBuf = this.GetVarBuf(arrayLength);
            serializationStream.Read(byteArrBuf, 0, arrayLength);
            Buffer.BlockCopy(byteArrBuf, 0, theArray, 0, arrayLength);
            return theArray;
        }

        /// <summary>
        /// Int32 values are four bytes each, so 10 values give a prefix of 40.
        /// </summary>
        internal void SerializeArrayInteger(int[] array, Stream serializationStream)
        {
            serializationStream.WriteByte((byte)PayloadType.INT32); // Array Type
            int alen = array.Length * 4;
            Serialize(alen, serializationStream, false);

            byte[] byteArrBuf = this.GetVarBuf(alen);
            Buffer.BlockCopy(array, 0, byteArrBuf, 0, alen);
            serializationStream.Write(byteArrBuf, 0, alen);
        }

        /// <summary>
        /// Reads length / 4 ints from the raw bytes.
        /// </summary>
        internal int[] DeserializeArrayInteger(Stream serializationStream)
        {
            int arrayLength = ReadLength(serializationStream);
            int[] theArray = new int[arrayLength / 4];
            byte[] byteArrBuf = this.GetVarBuf(arrayLength);
            serializationStream.Read(byteArrBuf, 0, arrayLength);
            Buffer.BlockCopy(byteArrBuf, 0, theArray, 0, arrayLength);
            return theArray;
        }

        /// <summary>
        /// Int64 values are eight bytes each, under the INT64 tag.
        /// </summary>
        internal void SerializeArrayLong(long[] array, Stream serializationStream)
        {
            serializationStream.WriteByte((byte)PayloadType.INT64); // Array Type
            int alen = array.Length * 8;
            Serialize(alen, serializationStream, false);

            byte[] byteArrBuf = this.GetVarBuf(alen);
            Buffer.BlockCopy(array, 0, byteArrBuf, 0, alen);
            serializationStream.Write(byteArrBuf, 0, alen);
        }

        /// <summary>
        /// Reads length / 8 longs.
        /// </summary>
        internal long[] DeserializeArrayLong(Stream serializationStream)
        {
            int arrayLength = ReadLength(serializationStream);
            long[] theArray = new long[arrayLength / 8];
            byte[] byteArrBuf = this.GetVarBuf(arrayLength);
            serializationStream.Read(byteArrBuf, 0, arrayLength);
            Buffer.BlockCopy(byteArrBuf, 0, theArray, 0, arrayLength);
            return theArray;
        }

        /// <summary>
        /// Sbytes are written as their raw bytes, one per element, so a value of -1 is stored as
        /// 0xFF.
        /// </summary>
        internal void SerializeArraySByte(sbyte[] array, Stream serializationStream)
        {
            serializationStream.WriteByte((byte)PayloadType.SBYTE); // Array Type
            int alen = array.Length;
            Serialize(alen, serializationStream, false);

            byte[] byteArrBuf = this.GetVarBuf(alen);
            Buffer.BlockCopy(array, 0, byteArrBuf, 0, alen);
            serializationStream.Write(byteArrBuf, 0, alen);
        }

        /// <summary>
        /// Copies the bytes back into an sbyte[], keeping each bit pattern unchanged.
        /// </summary>
        internal sbyte[] DeserializeArraySByte(Stream serializationStream)
        {
            int arrayLength = ReadLength(serializationStream);
            sbyte[] theArray = new sbyte[arrayLength];
            byte[] byteArrBuf = this.GetVarBuf(arrayLength);
            serializationStream.Read(byteArrBuf, 0, arrayLength);
            Buffer.BlockCopy(byteArrBuf, 0, theArray, 0, arrayLength);
            return theArray;
        }

        /// <summary>
        /// UInt16 values are two bytes each, under the UINT16 tag.
        /// </summary>
        internal void SerializeArrayUInt16(ushort[] array, Stream serializationStream)
        {
            serializationStream.WriteByte((byte)PayloadType.UINT16); // Array Type
            int alen = array.Length * 2;
            Serialize(alen, serializationStream, false);

            byte[] byteArrBuf = this.GetVarBuf(alen);
            Buffer.BlockCopy(array, 0, byteArrBuf, 0, alen);
            serializationStream.Write(byteArrBuf, 0, alen);
        }

        /// <summary>
        /// Reads length / 2 ushorts.
        /// </summary>
        internal ushort[] DeserializeArrayUInt16(Stream serializationStream)
        {
            int arrayLength = ReadLength(serializationStream);
            ushort[] theArray = new ushort[arrayLength / 2];
            byte[] byteArrBuf = this.GetVarBuf(arrayLength);
            serializationStream.Read(byteArrBuf, 0, arrayLength);
            Buffer.BlockCopy(byteArrBuf, 0, theArray, 0, arrayLength);
            return theArray;
        }

        /// <summary>
        /// UInt32 values are four bytes each, under the UINT32 tag.
        /// </summary>
        internal void SerializeArrayUInt32(uint[] array, Stream serializationStream)
        {
            serializationStream.WriteByte((byte)PayloadType.UINT32); // Array Type
            int alen = array.Length * 4;
            Serialize(alen, serializationStream, false);

            byte[] byteArrBuf = this.GetVarBuf(alen);
            Buffer.BlockCopy(array, 0, byteArrBuf, 0, alen);
            serializationStream.Write(byteArrBuf, 0, alen);
        }

        /// <summary>
        /// Reads length / 4 uints.
        /// </summary>
        internal uint[] DeserializeArrayUInt32(Stream serializationStream)
        {
            int arrayLength = ReadLength(serializationStream);
            uint[] theArray = new uint[arrayLength / 4];
            byte[] byteArrBuf = this.GetVarBuf(arrayLength);
            serializationStream.Read(byteArrBuf, 0, arrayLength);
            Buffer.BlockCopy(byteArrBuf, 0, theArray, 0, arrayLength);
            return theArray;
        }

        /// <summary>
        /// UInt64 values are eight bytes each, under the UINT64 tag.
        /// </summary>
        internal void SerializeArrayUInt64(ulong[] array, Stream serializationStream)
        {
            serializationStream.WriteByte((byte)PayloadType.UINT64); // Array Type
            int alen = array.Length * 8;
            Serialize(alen, serializationStream, false);

            byte[] byteArrBuf = this.GetVarBuf(alen);
            Buffer.BlockCopy(array, 0, byteArrBuf, 0, alen);
            serializationStream.Write(byteArrBuf, 0, alen);
        }

        /// <summary>
        /// Reads length / 8 ulongs.
        /// </summary>
        internal ulong[] DeserializeArrayUInt64(Stream serializationStream)
        {
            int arrayLength = ReadLength(serializationStream);
            ulong[] theArray = new ulong[arrayLength / 8];
            byte[] byteArrBuf = this.GetVarBuf(arrayLength);
            serializationStream.Read(byteArrBuf, 0, arrayLength);
            Buffer.BlockCopy(byteArrBuf, 0, theArray, 0, arrayLength);
            return theArray;
        }

        /// <summary>
        /// Writes the STRING tag, the number of strings, then one entry per string. Each entry is a
        /// four-byte byte length followed by the UTF-16 little-endian bytes, or just -1 for a null
        /// element.
        /// </summary>
        internal void SerializeArrayString(string[] array, Stream serializationStream)
        {
            serializationStream.WriteByte((byte)PayloadType.STRING); // Array Type
            // Unlike the numeric arrays, this prefix counts elements, not bytes.
            this.Serialize(array.Length, serializationStream, false);

            for (int i = 0; i < array.Length; i++)
            {
                string s = array[i];
                if (s == null)
                {
                    // -1 marks a null element, with no bytes following. DeserializeArrayString
                    // turns any negative length back into null.
                    Serialize(-1, serializationStream, false);
                }
                else
                {
                    // Byte length is two per char, so "abc" writes 6 followed by six bytes. The
                    // string is encoded in one pass, so the scratch buffer grows to fit the
                    // longest element.
                    int alen = s.Length * 2;
                    Serialize(alen, serializationStream, false);
                    byte[] byteArrBuf = this.GetVarBuf(alen);
                    System.Text.Encoding.Unicode.GetBytes(s, 0, s.Length, byteArrBuf, 0);
                    serializationStream.Write(byteArrBuf, 0, alen);
                }
            }
        }

        /// <summary>
        /// Reads the string count, then for each slot a signed byte length and that many UTF-16
        /// bytes. A negative length yields a null slot.
        /// </summary>
        internal string[] DeserializeArrayString(Stream serializationStream)
        {
            // ReadLength compares the count of strings with the remaining bytes. Each string needs
            // at least four bytes of its own, so this check only bounds the count loosely.
            int arraylength = ReadLength(serializationStream);
            string[] theArray = new string[arraylength];
            for (int i = 0; i < arraylength; i++)
            {
                // Read with DeserializeInt32 rather than ReadLength, because ReadLength would
                // reject the -1 null marker.
                int strlen = DeserializeInt32(serializationStream);
                if (strlen < 0)
                {
                    theArray[i] = null;
                }
                else
                {
                    // Repeats the remaining-bytes check for each string, but only when the stream
                    // can report its length.
                    if (serializationStream.CanSeek && strlen > serializationStream.Length - serializationStream.Position)
                        throw new SerializationException("Invalid length found");
                    byte[] byteArrBuf = this.GetVarBuf(strlen);
                    serializationStream.Read(byteArrBuf, 0, strlen);
                    // GetString copies the decoded chars into a new string, so reusing the scratch
                    // buffer for the next element is harmless.
                    theArray[i] = System.Text.Encoding.Unicode.GetString(byteArrBuf, 0, strlen);
                }
            }
            return theArray;
        }

        /// <summary>
        /// Writes each DateTime as its 64-bit Ticks, eight bytes apiece, after the DATETIME tag and
        /// a prefix of length * 8.
        /// </summary>
        internal void SerializeArrayDateTime(DateTime[] array, Stream serializationStream)
        {
            serializationStream.WriteByte((byte)PayloadType.DATETIME); // Array Type
            int alen = array.Length * 8;
            Serialize(alen, serializationStream, false);

            byte[] byteArrBuf = this.GetVarBuf(alen);
            for (int i = 0; i < array.Length; i++)
            {
                // Only Ticks is kept, so the DateTimeKind is not written and values read back have
                // Kind Unspecified.
                long val = array[i].Ticks;
                Buffer.BlockCopy(BitConverter.GetBytes(val), 0, byteArrBuf, i * 8, 8);
            }

            serializationStream.Write(byteArrBuf, 0, alen);
        }

        /// <summary>
        /// Reads length / 8 DateTimes, each as one eight-byte tick count.
        /// </summary>
        internal DateTime[] DeserializeArrayDateTime(Stream serializationStream)
        {
            int arrayLength = ReadLength(serializationStream);
            DateTime[] theArray = new DateTime[arrayLength / 8];
            for (int i = 0; i < (arrayLength / 8); i++)
            {
                // The ulong read is cast to long, which keeps the same 64 bits that BitConverter
                // wrote for the signed Ticks.
                theArray[i] = new DateTime((long)DeserializeUInt64(serializationStream));
            }
            return theArray;
        }

        /// <summary>
        /// Writes the GUID tag, a byte count of length * 16, then each Guid's 16-byte ToByteArray
        /// form.
        /// </summary>
        internal void SerializeArrayGuid(Guid[] array, Stream serializationStream)
        {
            serializationStream.WriteByte((byte)PayloadType.GUID); // Array Type
            int alen = array.Length * 16;
            Serialize(alen, serializationStream, false);

            for (int i = 0; i < array.Length; i++)
            {
                // ToByteArray returns a fresh 16-byte array per element, so the shared buffers are
                // not touched here.
                byte[] b = array[i].ToByteArray();
                serializationStream.Write(b, 0, 16);
            }
        }

        /// <summary>
        /// Rebuilds one Guid per 16-byte block.
        /// </summary>
        internal Guid[] DeserializeArrayGuid(Stream serializationStream)
        {
            int arrayLength = ReadLength(serializationStream);
            Guid[] theArray = new Guid[arrayLength / 16];
            for (int i = 0; i < (arrayLength / 16); i++)
            {
                serializationStream.Read(buf16, 0, 16);
                // Guid is a struct built from the bytes, so overwriting buf16 on the next pass
                // does not change the stored element.
                theArray[i] = new Guid(buf16);
            }
            return theArray;
        }

        /// <summary>
        /// Produces the same bytes as SerializeArrayGuid for a list with the same elements, without
        /// first copying to an array.
        /// </summary>
        internal void SerializeListGuid(List<Guid> list, Stream serializationStream)
        {
            serializationStream.WriteByte((byte)PayloadType.GUID); // Array Type
            int alen = list.Count * 16;
            Serialize(alen, serializationStream, false);

            for (int i = 0; i < list.Count; i++)
            {
                byte[] b = list[i].ToByteArray();
                serializationStream.Write(b, 0, 16);
            }
        }

        /// <summary>
        /// Reads the same layout as DeserializeArrayGuid but returns a List&lt;Guid&gt;, presized
        /// to the number of whole 16-byte blocks.
        /// </summary>
        internal List<Guid> DeserializeListGuid(Stream serializationStream)
        {
            int arrayLength = ReadLength(serializationStream);
            List<Guid> theArray = new List<Guid>(arrayLength / 16);
            for (int i = 0; i < (arrayLength / 16); i++)
            {
                serializationStream.Read(buf16, 0, 16);
                theArray.Add(new Guid(buf16));
            }
            return theArray;
        }

        /// <summary>
        /// Reports whether a type is a CLR primitive or one of string, decimal, DateTime and Guid,
        /// which get the same treatment here.
        /// </summary>
        public static bool IsPrimitive(Type t)
        {
            if (t.IsPrimitive || t.Equals(typeof(String)) ||
                t.Equals(typeof(Decimal)) || t.Equals(typeof(DateTime)) || t.Equals(typeof(Guid)))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Depends on the numeric order of the PayloadType enum: any member whose value lies
        /// between BOOLEAN and GUID inclusive counts as primitive.
        /// </summary>
        public static bool IsPrimitive(PayloadType payloadType)
        {
            return (payloadType >= PayloadType.BOOLEAN && payloadType <= PayloadType.GUID);
        }

        /// <summary>
        /// Reads a four-byte signed length prefix and rejects it if it is negative or, on a
        /// seekable stream, larger than the bytes still unread.
        /// </summary>
        private int ReadLength(Stream stream)
        {
            int length = DeserializeInt32(stream);
            // For example, with a stream Length of 100 and Position 20 after the prefix, a length
            // of 90 is rejected because only 80 bytes remain. Non-seekable streams get only the
            // sign check.
            if (length < 0 || (stream.CanSeek && length > stream.Length - stream.Position))
                throw new SerializationException("Invalid length found");
            return length;
        }

        /// <summary>
        /// Returns the shared variable-size buffer, enlarging it when the request does not fit. The
        /// result can be longer than size, so callers must pass explicit counts rather than use its
        /// Length.
        /// </summary>
        private byte[] GetVarBuf(int size)
        {
            if (size > this.bufVarSize.Length)
            {
                // Growth at least doubles the buffer. From 4096, a request for 5000 gives 8192 and
                // a request for 20000 gives 20000. The buffer never shrinks, and a request of zero
                // or less returns it unchanged.
                int newSize = this.bufVarSize.Length * 2;
                if (size > newSize) newSize = size;
                this.bufVarSize = new byte[newSize];
            }
            return bufVarSize;
        }

        /// <summary>
        /// Writes a single boxed primitive by matching the runtime type's name after its
        /// seven-character prefix and calling the matching Serialize overload, passing bPayloadID
        /// through.
        /// </summary>
        internal void SerializeThis(object graph, Stream serializationStream, bool bPayloadID)
        {
            // A null graph has no type to inspect, so GetType throws NullReferenceException.
            Type o = graph.GetType();
            string elementTypeName = o.ToString();
            int prefixLen = 7; //“System.”
            string name = elementTypeName.Substring(prefixLen);//remove "system." prefix
            switch (name)
            {
                case "Int32":
                    this.Serialize((int)graph, serializationStream, bPayloadID);
                    return;
                case "String":
                    this.Serialize((string)graph, serializationStream, bPayloadID);
                    return;
                case "Boolean":
                    this.Serialize((bool)graph, serializationStream, bPayloadID);
                    return;
                case "SByte":
                    this.Serialize((sbyte)graph, serializationStream, bPayloadID);
                    return;
                case "Byte":
                    this.Serialize((byte)graph, serializationStream, bPayloadID);
                    return;
                case "Char":
                    this.Serialize((char)graph, serializationStream, bPayloadID);
                    return;
                case "Int16":
                    this.Serialize((short)graph, serializationStream, bPayloadID);
                    return;
                case "UInt16":
                    this.Serialize((ushort)graph, serializationStream, bPayloadID);
                    return;
                case "UInt32":
                    this.Serialize((uint)graph, serializationStream, bPayloadID);
                    return;
                case "Int64":
                    this.Serialize((long)graph, serializationStream, bPayloadID);
                    return;
                case "UInt64":
                    this.Serialize((ulong)graph, serializationStream, bPayloadID);
                    return;
                case "Single":
                    this.Serialize((float)graph, serializationStream, bPayloadID);
                    return;
                case "Double":
                    this.Serialize((double)graph, serializationStream, bPayloadID);
                    return;
                case "Decimal":
                    this.Serialize((decimal)graph, serializationStream, bPayloadID);
                    return;
                case "DateTime":
                    this.Serialize((DateTime)graph, serializationStream, bPayloadID);
                    return;
                case "Guid":
                    this.Serialize((Guid)graph, serializationStream, bPayloadID);
                    return;
                // Types not listed write nothing, and the method returns without signalling it.
                default:
                    return;
            }

        }
        /// <summary>
        /// Writes an optional SINGLE tag, then four bytes from BitConverter in the machine's byte
        /// order.
        /// </summary>
        internal void Serialize(float value, Stream stream, bool bPayloadId)
        {
            if (bPayloadId)
                stream.WriteByte((byte)PayloadType.SINGLE); // Primitive Type
            Buffer.BlockCopy(BitConverter.GetBytes(value), 0, this.buf4, 0, sizeof(float));
            stream.Write(this.buf4, 0, sizeof(float));
        }

        /// <summary>
        /// Reads four bytes into buf4 and converts them back to a float.
        /// </summary>
        public float DeserializeSingle(Stream stream)
        {
            stream.Read(buf4, 0, sizeof(float));
            return BitConverter.ToSingle(buf4, 0);
        }

        /// <summary>
        /// With a tag, the value itself picks the tag, BOOLEAN_TRUE or BOOLEAN_FALSE, and no
        /// payload byte follows. Without a tag, one byte is written: the numeric value of
        /// PayloadType.BOOLEAN for true, or 0 for false.
        /// </summary>
        internal void Serialize(bool value, Stream stream, bool bPayloadId)
        {
            if (bPayloadId)
            {
                if (value)
                {
                    stream.WriteByte((byte)PayloadType.BOOLEAN_TRUE); // Primitive Type
                    return;
                }
                else
                {
                    stream.WriteByte((byte)PayloadType.BOOLEAN_FALSE); // Primitive Type
                    return;
                }

            }
            else
            {
                if (value)
                {
                    stream.WriteByte((byte)PayloadType.BOOLEAN); // Primitive Type
                    return;
                }
                else
                {
                    stream.WriteByte(0);
                    return;
                }
            }

        }

        /// <summary>
        /// Reads one byte and returns true only when it equals 1.
        /// </summary>
        public bool DeserializeBoolean(Stream stream)
        {
            // At end of stream ReadByte returns -1, which the cast turns into 255, so the result
            // is false.
            byte ret = (byte)stream.ReadByte();            
            if (ret == 1)
                return true;
            else
                return false;

        }

        /// <summary>
        /// Writes an optional BYTE tag, then the value itself.
        /// </summary>
        internal void Serialize(byte value, Stream stream, bool bPayloadId)
        {
            if (bPayloadId)
                stream.WriteByte((byte)PayloadType.BYTE); // Primitive Type
            stream.WriteByte(value);

        }

        /// <summary>
        /// At end of stream the -1 from ReadByte becomes 255 after the cast.
        /// </summary>
        public byte DeserializeByte(Stream stream)
        {
            return (byte)stream.ReadByte();
        }

        /// <summary>
        /// Writes an optional CHAR tag, then the two-byte UTF-16 code unit.
        /// </summary>
        internal void Serialize(char value, Stream stream, bool bPayloadId)
        {
            if (bPayloadId)
                stream.WriteByte((byte)PayloadType.CHAR); // Primitive Type
            Buffer.BlockCopy(BitConverter.GetBytes(value), 0, this.buf2, 0, sizeof(char));
            stream.Write(buf2, 0, sizeof(char));
        }

        /// <summary>
        /// Reads two bytes into buf2 and converts them to a char.
        /// </summary>
        public char DeserializeChar(Stream stream)
        {
            stream.Read(buf2, 0, sizeof(char));
            return BitConverter.ToChar(buf2, 0);
        }

        /// <summary>
        /// Writes an optional DOUBLE tag, then eight bytes in machine byte order.
        /// </summary>
        internal void Serialize(double value, Stream stream, bool bPayloadId)
        {
            if (bPayloadId)
                stream.WriteByte((byte)PayloadType.DOUBLE); // Primitive Type
            Buffer.BlockCopy(BitConverter.GetBytes(value), 0, this.buf8, 0, sizeof(double));
            stream.Write(this.buf8, 0, sizeof(double));
        }

        /// <summary>
        /// Reads eight bytes into buf8, the same buffer DeserializeDateTime uses.
        /// </summary>
        public double DeserializeDouble(Stream stream)
        {
            stream.Read(buf8, 0, sizeof(double));
            return BitConverter.ToDouble(buf8, 0);
        }

        /// <summary>
        /// Each integer width has its own read and write buffers, kept apart from the shared bufN
        /// arrays.
        /// </summary>
        private byte[] bufSerializeInt16 = new byte[2];
        /// <summary>
        /// With a tag, the values 0, 1 and -1 are written as a single dedicated tag byte with no
        /// payload. Any other value gets the INT16 tag and two bytes. Without a tag, the two bytes
        /// are always written.
        /// </summary>
        internal void Serialize(short value, Stream stream, bool bPayloadId)
        {
            if (bPayloadId)
            {
                // For example, value 1 writes only INT16_ONE, one byte in total, while value 5
                // writes INT16 followed by 05 00 on a little-endian machine.
                switch (value)
                {
                    case 0:
                        stream.WriteByte((byte)PayloadType.INT16_ZERO);
                        return; // save write call    
                    case 1:
                        stream.WriteByte((byte)PayloadType.INT16_ONE);
                        return; // save write call
                    case -1:
                        stream.WriteByte((byte)PayloadType.INT16_NEG_ONE);
                        return; // save write call
                    default:
                        stream.WriteByte((byte)PayloadType.INT16);
                        break;
                }
            }
            Buffer.BlockCopy(BitConverter.GetBytes(value), 0, this.bufSerializeInt16, 0, sizeof(short));
            stream.Write(this.bufSerializeInt16, 0, sizeof(short));
        }

        private byte[] bufDeserializeInt16 = new byte[2];
        /// <summary>
        /// Reads exactly the two payload bytes. A caller that received INT16_ZERO, INT16_ONE or
        /// INT16_NEG_ONE must not call this, since those tags carry no payload.
        /// </summary>
        public short DeserializeInt16(Stream stream)
        {
            stream.Read(bufDeserializeInt16, 0, sizeof(short));
            return BitConverter.ToInt16(bufDeserializeInt16, 0);
        }

        private byte[] bufSerializeInt32 = new byte[4];
        /// <summary>
        /// Same scheme as the short overload, using the INT32_* tags. With bPayloadId false it
        /// writes a bare four-byte int, which is how every length prefix in this class is written.
        /// </summary>
        internal void Serialize(int value, Stream stream, bool bPayloadId)
        {
            if (bPayloadId)
            {
                switch (value)
                {
                    // -1, 0 and 1 shrink to a single tag byte, and all other values take five
                    // bytes.
                    case -1:
                        stream.WriteByte((byte)PayloadType.INT32_NEG_ONE);
                        return; // save write call    
                    case 0:
                        stream.WriteByte((byte)PayloadType.INT32_ZERO);
                        return; // save write call    
                    case 1:
                        stream.WriteByte((byte)PayloadType.INT32_ONE);
                        return; // save write call
                    default:
                        stream.WriteByte((byte)PayloadType.INT32);
                        break;
                }
            }
            Buffer.BlockCopy(BitConverter.GetBytes(value), 0, this.bufSerializeInt32, 0, sizeof(int));
            stream.Write(this.bufSerializeInt32, 0, sizeof(int));
        }

        private byte[] bufDeserializeInt32 = new byte[4];
        /// <summary>
        /// Reads the four bytes that ReadLength and DeserializeArrayString parse as length
        /// prefixes.
        /// </summary>
        public int DeserializeInt32(Stream stream)
        {
            stream.Read(bufDeserializeInt32, 0, sizeof(int));
            return BitConverter.ToInt32(bufDeserializeInt32, 0);
        }

        private byte[] bufSerializeInt64 = new byte[8];
        /// <summary>
        /// Same scheme as the int overload, using the INT64_* tags and eight payload bytes.
        /// Serialize(DateTime) relies on it with no tag.
        /// </summary>
        internal void Serialize(long value, Stream stream, bool bPayloadId)
        {
            if (bPayloadId)
            {
                switch (value)
                {
                    case -1:
                        stream.WriteByte((byte)PayloadType.INT64_NEG_ONE);
                        return; // save write call    
                    case 0:
                        stream.WriteByte((byte)PayloadType.INT64_ZERO);
                        return; // save write call    
                    case 1:
                        stream.WriteByte((byte)PayloadType.INT64_ONE);
                        return; // save write call
                    default:
                        stream.WriteByte((byte)PayloadType.INT64); // Primitive Type
                        break;
                }
            
            }
            Buffer.BlockCopy(BitConverter.GetBytes(value), 0, this.bufSerializeInt64, 0, sizeof(long));
            stream.Write(this.bufSerializeInt64, 0, sizeof(long));
        }

        private byte[] bufDeserializeInt64 = new byte[8];
        /// <summary>
        /// Reads eight bytes and converts them to a long.
        /// </summary>
        public long DeserializeInt64(Stream stream)
        {
            stream.Read(bufDeserializeInt64, 0, sizeof(long));
            return BitConverter.ToInt64(bufDeserializeInt64, 0);
        }

        /// <summary>
        /// Writes an optional SBYTE tag, then the value's bit pattern as a byte, so -1 becomes 255.
        /// </summary>
        internal void Serialize(sbyte value, Stream stream, bool bPayloadId)
        {
            if (bPayloadId)
                stream.WriteByte((byte)PayloadType.SBYTE); // Primitive Type
            stream.WriteByte((byte)value);
        }

        /// <summary>
        /// Casting back to sbyte restores the sign, so 255 returns -1.
        /// </summary>
        public sbyte DeserializeSByte(Stream stream)
        {
            byte ret = (byte)stream.ReadByte();
            return (sbyte)ret;  
        }

        private byte[] bufSerializeUInt16 = new byte[2];
        /// <summary>
        /// Unsigned types have no negative shortcut. With a tag, only 0 and 1 get their own tag
        /// bytes, and any other value is written as the UINT16 tag plus two bytes.
        /// </summary>
        internal void Serialize(ushort value, Stream stream, bool bPayloadId)
        {
            if (bPayloadId)
            {
                switch (value)
                {
                    case 0:
                        stream.WriteByte((byte)PayloadType.UINT16_ZERO);
                        return; // save write call
                    case 1:
                        stream.WriteByte((byte)PayloadType.UINT16_ONE);
                        return; // save write call
                    default:
                        stream.WriteByte((byte)PayloadType.UINT16); // Primitive Type
                        break;
                }
            }

            Buffer.BlockCopy(BitConverter.GetBytes(value), 0, this.bufSerializeUInt16, 0, sizeof(ushort));
            stream.Write(this.bufSerializeUInt16, 0, sizeof(ushort));
        }

        private byte[] bufDeserializeUInt16 = new byte[2];
        /// <summary>
        /// Reads the two payload bytes. DeserializeAsciiString uses it for its length prefix.
        /// </summary>
        public ushort DeserializeUInt16(Stream stream)
        {
            stream.Read(bufDeserializeUInt16, 0, sizeof(ushort));
            return BitConverter.ToUInt16(bufDeserializeUInt16, 0);
        }
        private byte[] bufSerializeUInt32 = new byte[4];
        /// <summary>
        /// Same scheme as ushort, with UINT32_ZERO and UINT32_ONE as single-byte forms and four
        /// payload bytes otherwise.
        /// </summary>
        internal void Serialize(uint value, Stream stream, bool bPayloadId)
        {
            if (bPayloadId)
            {
                switch (value)
                {
                    case 0:
                        stream.WriteByte((byte)PayloadType.UINT32_ZERO);
                        return; // save write call
                    case 1:
                        stream.WriteByte((byte)PayloadType.UINT32_ONE);
                        return; // save write call
                    default:
                        stream.WriteByte((byte)PayloadType.UINT32); // Primitive Type
                        break;
                }
            }
            Buffer.BlockCopy(BitConverter.GetBytes(value), 0, this.bufSerializeUInt32, 0, sizeof(uint));
            stream.Write(this.bufSerializeUInt32, 0, sizeof(uint));
        }

        private byte[] bufDeserializeUInt32 = new byte[4];
        /// <summary>
        /// Reads four bytes and converts them to a uint.
        /// </summary>
        public uint DeserializeUInt32(Stream stream)
        {
            stream.Read(bufDeserializeUInt32, 0, sizeof(uint));
            return BitConverter.ToUInt32(bufDeserializeUInt32, 0);
        }

        private byte[] bufSerializeUInt64 = new byte[8];
        /// <summary>
        /// Same scheme with UINT64_ZERO and UINT64_ONE as single-byte forms and eight payload bytes
        /// otherwise.
        /// </summary>
        internal void Serialize(ulong value, Stream stream, bool bPayloadId)
        {
            if (bPayloadId)
            {
                switch (value)
                {
                    case 0:
                        stream.WriteByte((byte)PayloadType.UINT64_ZERO);
                        return; // save write call    
                    case 1:
                        stream.WriteByte((byte)PayloadType.UINT64_ONE);
                        return; // save write call    
                    default:
                        stream.WriteByte((byte)PayloadType.UINT64); // Primitive Type
                        break;
                }
            
            }
            Buffer.BlockCopy(BitConverter.GetBytes(value), 0, this.bufSerializeUInt64, 0, sizeof(ulong));
            stream.Write(this.bufSerializeUInt64, 0, sizeof(ulong));
        }

        private byte[] bufDeserializeUInt64 = new byte[8];
        /// <summary>
        /// DeserializeArrayDateTime calls this for each element and casts the result to long.
        /// </summary>
        public ulong DeserializeUInt64(Stream stream)
        {
            stream.Read(bufDeserializeUInt64, 0, sizeof(ulong));
            return BitConverter.ToUInt64(bufDeserializeUInt64, 0);
        }
        /// <summary>
        /// Writes an optional DECIMAL tag, then the 16 bytes of the four GetBits ints, the same
        /// per-element layout the decimal array uses.
        /// </summary>
        internal void Serialize(decimal value, Stream stream, bool bPayloadId)
        {
            if (bPayloadId)
                stream.WriteByte((byte)PayloadType.DECIMAL); // Primitive Type
            int[] bits = decimal.GetBits(value);
            Buffer.BlockCopy(bits, 0, this.buf16, 0, 16);
            stream.Write(this.buf16, 0, 16);
        }

        private int[] bufDeserializeDecimalInts = new int[4];
        /// <summary>
        /// Rebuilds the decimal from 16 bytes. As in the array reader, invalid flag bits make the
        /// constructor throw.
        /// </summary>
        public decimal DeserializeDecimal(Stream stream)
        {
            stream.Read(this.buf16, 0, 16);
            Buffer.BlockCopy(this.buf16, 0, this.bufDeserializeDecimalInts, 0, 16);
            return new decimal(this.bufDeserializeDecimalInts);

        }

        /// <summary>
        /// Writes an optional STRING tag, a four-byte byte-length prefix, then the UTF-16
        /// little-endian bytes, encoded in batches so very long strings do not need one huge
        /// buffer. value.Length is read with no null check.
        /// </summary>
        internal void Serialize(string value, Stream stream, bool bPayloadId)
        {
            if (bPayloadId)
                stream.WriteByte((byte)PayloadType.STRING); // Primitive Type
            // write length in bytes (1char == 2 bytes)
            int byteLen = value.Length * 2;
            this.Serialize(byteLen, stream, false);

            // Requests at most MaxVarBuf bytes, but the shared buffer may already be larger, so
            // the batch size comes from its actual length.
            byte[] byteArrBuf = this.GetVarBuf(Math.Min(MaxVarBuf, byteLen));
            int offset = 0; // char index in value

            // The do-while always runs once. An empty string writes its zero prefix, then a
            // zero-length write, and stops.
            do
            {
                // encode chars in one batch with max batch size
                int encodeCnt = Math.Min(value.Length - offset, byteArrBuf.Length / 2);
                // Each batch encodes encodeCnt chars into 2 * encodeCnt bytes. For 100,000 chars
                // with a 65,536-byte buffer the batches are 32,768, 32,768, 32,768 and 1,696
                // chars.
                System.Text.Encoding.Unicode.GetBytes(value, offset, encodeCnt, byteArrBuf, 0);
                stream.Write(byteArrBuf, 0, encodeCnt * 2);
                offset += encodeCnt;
            } while (offset < value.Length);
        }

        /// <summary>
        /// Reads the byte-length prefix through ReadLength, then decodes UTF-16 little-endian
        /// bytes, in one pass for up to MaxVarBuf bytes and in MaxVarBuf-sized batches beyond that.
        /// </summary>
        public string DeserializeString(Stream stream)
        {
            int byteLen = ReadLength(stream);
            // 65,536 bytes or fewer, which is 32,768 chars, decode straight from the shared
            // buffer.
            if (byteLen <= MaxVarBuf)
            {
                // message can be decoded in one read
                byte[] byteArrBuf = GetVarBuf(byteLen);
                stream.Read(byteArrBuf, 0, byteLen);
                return System.Text.Encoding.Unicode.GetString(byteArrBuf, 0, byteLen);
            }

            // batch - used for all messages larger than MaxVarBuf
            byte[] dataBuf = GetVarBuf(MaxVarBuf);
            // The output char array is sized to half the byte count, so 200,000 bytes give 100,000
            // chars.
            char[] result = new char[byteLen / 2];
            int offset = 0;
            do
            {
                // For 200,000 bytes the reads are 65,536, 65,536, 65,536 and 3,392 bytes.
                int bytes = Math.Min(byteLen - offset, MaxVarBuf);
                stream.Read(dataBuf, 0, bytes);
                // offset counts bytes, so offset / 2 is the char position where this batch's
                // output starts.
                System.Text.Encoding.Unicode.GetChars(dataBuf, 0, bytes, result, offset / 2);
                offset += bytes;
            } while (offset < byteLen);

            return new string(result);
        }
        /// <summary>
        /// Writes an optional DATETIME tag, then the Ticks through the long overload with no tag.
        /// The value therefore always takes eight bytes, even when Ticks is 0 or 1.
        /// </summary>
        internal void Serialize(DateTime value, Stream stream, bool bPayloadId)
        {
            if (bPayloadId)
                stream.WriteByte((byte)PayloadType.DATETIME); // Primitive Type
            Serialize(value.Ticks, stream, false);
        }

        /// <summary>
        /// Reads eight bytes as a tick count. The result has Kind Unspecified, whatever kind was
        /// written.
        /// </summary>
        public DateTime DeserializeDateTime(Stream stream)
        {
            stream.Read(buf8, 0, 8);
            return new DateTime(BitConverter.ToInt64(buf8, 0));
        }

        /// <summary>
        /// Writes an optional GUID tag, then the 16 bytes of ToByteArray.
        /// </summary>
        internal void Serialize(Guid g, Stream serializationStream, bool bPayloadId)
        {
            if (bPayloadId)
                serializationStream.WriteByte((byte)PayloadType.GUID); // Primitive Type
            Buffer.BlockCopy(g.ToByteArray(), 0, buf16, 0, 16);
            serializationStream.Write(buf16, 0, 16);
        }

        /// <summary>
        /// Rebuilds the Guid from the 16 bytes in buf16.
        /// </summary>
        public Guid DeserializeGuid(Stream stream)
        {
            stream.Read(buf16, 0, 16);
            return new Guid(buf16);
        }

        /// <summary>
        /// Writes an optional ASCII_STRING tag, a two-byte char count, then one byte per char, more
        /// compact than the UTF-16 path for ASCII text.
        /// </summary>
        public void SerializeAsciiString(Stream stream, string value, bool bAddPayloadType)
        {
            if (bAddPayloadType)
            {
                stream.WriteByte((byte)PayloadType.ASCII_STRING); // Primitive Type
            }
            // 60k max is enough
            ushort len = (ushort)value.Length;
            // The count goes out as a bare two-byte ushort through the unsigned overload with no
            // tag, so it fits only lengths up to 65,535.
            Serialize(len, stream, false);

            byte[] byteArrBuf = this.GetVarBuf(len);
            // Encoding.ASCII turns each char outside the ASCII range into '?', so such text does
            // not round-trip.
            System.Text.Encoding.ASCII.GetBytes(value, 0, value.Length, byteArrBuf, 0);
            stream.Write(byteArrBuf, 0, len);
        }

        /// <summary>
        /// Reads the two-byte count and decodes that many ASCII bytes. It has no remaining-bytes
        /// check like ReadLength's, since the count cannot exceed 65,535.
        /// </summary>
        public string DeserializeAsciiString(Stream stream)
        {
            int strlen = DeserializeUInt16(stream);
            byte[] byteArrBuf = GetVarBuf(strlen);
            stream.Read(byteArrBuf, 0, strlen);
            return System.Text.Encoding.ASCII.GetString(byteArrBuf, 0, strlen);
        }
    }
}
