/*
 * Adapts a BinaryReader to the IBinaryReader interface so serializers can read primitives without
 * depending on the concrete reader. Each member forwards directly to the matching BinaryReader
 * call.
 */
namespace Aloha.Automation.Integration.Serialization
{
    using System.IO;

    public class BinaryReaderBoundary : IBinaryReader
    {
        private readonly BinaryReader m_Reader;

        public BinaryReaderBoundary(BinaryReader reader)
        {
            m_Reader = reader;
        }

        public string ReadString()
        {
            return m_Reader.ReadString();
        }

        public int ReadInt32()
        {
            return m_Reader.ReadInt32();
        }

        public byte ReadByte()
        {
            return m_Reader.ReadByte();
        }

        public long ReadInt64()
        {
            return m_Reader.ReadInt64();
        }

        public ushort ReadUInt16()
        {
            return m_Reader.ReadUInt16();
        }

        /// <summary>
        /// Returns -1 at the end of the stream without moving the position, and ActivityLog.FindAll
        /// depends on that to stop reading.
        /// </summary>
        public int PeekChar()
        {
            return m_Reader.PeekChar();
        }

        public uint ReadUInt32()
        {
            return m_Reader.ReadUInt32();
        }

        /// <summary>
        /// Maps to ReadBoolean, which reads a single byte.
        /// </summary>
        public bool ReadBool()
        {
            return m_Reader.ReadBoolean();
        }

        public double ReadDouble()
        {
            return m_Reader.ReadDouble();
        }

        /// <summary>
        /// Disposing the BinaryReader also closes its underlying stream, unless the reader was
        /// created to leave the stream open.
        /// </summary>
        public void Dispose()
        {
            ((System.IDisposable)m_Reader).Dispose();
        }
    }
}
