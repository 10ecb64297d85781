/*
 * Adapts a BinaryWriter to the IBinaryWriter interface, with one Write overload for each primitive
 * that the serializers emit. Every call forwards unchanged, so the byte layout is BinaryWriter's
 * own.
 */
namespace Aloha.Automation.Integration.Serialization
{
    using System.IO;

    public class BinaryWriterBoundary : IBinaryWriter
    {
        private readonly BinaryWriter m_Writer;

        public BinaryWriterBoundary(BinaryWriter binaryWriter)
        {
            m_Writer = binaryWriter;
        }

        #region IBinaryWriter Members

        public void Write(int value)
        {
            m_Writer.Write(value);
        }

        /// <summary>
        /// BinaryWriter writes the string with a length prefix before its bytes, which matches what
        /// ReadString expects on the reader side.
        /// </summary>
        public void Write(string value)
        {
            m_Writer.Write(value);
        }

        public void Write(long value)
        {
            m_Writer.Write(value);
        }

        public void Write(uint value)
        {
            m_Writer.Write(value);
        }

        public void Write(byte value)
        {
            m_Writer.Write(value);
        }

        public void Write(ushort value)
        {
            m_Writer.Write(value);
        }

        /// <summary>
        /// A bool is written as a single byte.
        /// </summary>
        public void Write(bool value)
        {
            m_Writer.Write(value);
        }

        public void Write(double value)
        {
            m_Writer.Write(value);
        }

        /// <summary>
        /// The null check means a wrapper built around no writer can still be disposed without
        /// throwing. Disposing the BinaryWriter flushes it and closes its stream.
        /// </summary>
        public void Dispose()
        {
            if (m_Writer != null)
            {
                ((System.IDisposable)m_Writer).Dispose();
            }
        }

        #endregion
    }
}
