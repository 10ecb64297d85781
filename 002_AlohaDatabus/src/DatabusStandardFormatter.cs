using System;
using System.IO;
using System.Text;
namespace Aloha.Databus
{
    /// <summary>
    /// Frames a message as a 32-bit signature, a 16-bit format, a length and then the payload
    /// bytes. The receive buffer is reused between reads, so one instance must not read on two
    /// threads at once.
    /// </summary>
    class DatabusStandardFormatter
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public DatabusStandardFormatter()
        {
            SendString = new StringBuilder(1024);
        }
        /// <summary>
        /// Write a message to a binary writer.
        /// </summary>
        public void WriteMessage(BinaryWriter writer, DatabusMessage message)
        {
            const short format = (short)DatabusFormat.Standard;
            // Written as an Int32. ReadMessage rejects any stream that does not start with it.
            writer.Write(MessageHeaderSignature);
            writer.Write(format);

            // Write the standard, compatible message format.
            message.Write(SendString);

            // UTF8 is required to properly encode international characters
            // and is pretty standards compliant, despite the exotic name.
            byte[] messageBytes = Encoding.UTF8.GetBytes(SendString.ToString());

            // Lengths up to 32766 fit in a short. From 32767 up, -32768 is written as a marker
            // followed by the Int32 length; for example, 40000 bytes gives the marker and then
            // 40000.
            if (messageBytes.Length < 32767)
                writer.Write((short)messageBytes.Length);
            else
            {
                writer.Write((short)-32768);
                writer.Write(messageBytes.Length);
            }

            // Encode the string for transmission.
            for (int i = 0; i < messageBytes.Length; i++)
            {
                // Byte i gets i*5+200 added, wrapping modulo 256, and ReadMessage subtracts the
                // same. Example: 65 at index 2 becomes 65+210 = 275, stored as 19.
                messageBytes[i] = (byte)(messageBytes[i] + (i * 5) + 200);
            }    

            writer.Write(messageBytes);
        }
        /// <summary>
        /// Read an entire message from the input stream.
        /// </summary>
        /// <returns>Message or exception if incomplete.</returns>
        public DatabusMessage ReadMessage(BinaryReader reader)
        {
            int signature = reader.ReadInt32();
            if (signature != MessageHeaderSignature)
            {
                throw new ApplicationException(String.Format("Databus received invalid signature {0}", signature));
            }

            var format = (DatabusFormat)reader.ReadInt16();
            // WriteMessage never writes other negative shorts, and they fail the check below.
            int messageSize = reader.ReadInt16();
            if (messageSize == -32768) // Hack to indicate need for larger representation
            {
                messageSize = reader.ReadInt32();
            }
            if (messageSize < 0)
            {
                throw new ApplicationException(String.Format("Databus received invalid message length {0}", messageSize));
            }
            // A claimed length reserves at most 64 KiB up front, and larger messages grow the
            // buffer only as bytes arrive. Example: 200000 bytes starts at 69632 with slack, then
            // grows to 143360, then 204096.
            AllocateBuffer(ref ReceiveBuffer, Math.Min(messageSize, 65536));
            int offset = 0;
            int remaining = messageSize;
            int count;
            do {
                if (offset == ReceiveBuffer.Length)
                {
                    // Grow the buffer as data actually arrives.
                    AllocateBuffer(ref ReceiveBuffer, offset + Math.Min(remaining, offset));
                }
                // Read returns 0 at end of stream. That ends the loop with bytes still remaining
                // and raises the incomplete-message error.
                count = reader.Read(ReceiveBuffer, offset, Math.Min(remaining, ReceiveBuffer.Length - offset));
                if (count > 0)
                {
                    offset += count;
                    remaining -= count;
                }
            } while (remaining > 0 && count > 0);
            if (remaining > 0)
            {
                throw new ApplicationException(String.Format("Databus received incomplete message length {0}, expected {1}", messageSize - remaining, messageSize));
            }

            // Decode the message.
            for (int i = 0; i < messageSize; i++)
            {
                ReceiveBuffer[i] = (byte)(ReceiveBuffer[i] - (i * 5) - 200);
            }
            var stream = new MemoryStream(ReceiveBuffer, 0, messageSize);
            return DatabusMessage.FromStream(stream);
        }
        /// <summary>
        /// Allocate a receive buffer if necesary.
        /// </summary>
        void AllocateBuffer(ref byte[] buffer, int messageSize)
        {
            if (buffer == null || buffer.Length < messageSize)
            {
                // Adds 4096 bytes of slack, except near int.MaxValue where the addition would
                // overflow. Array.Resize keeps the bytes already read.
                int size = messageSize <= int.MaxValue - 4096 ? messageSize + 4096 : messageSize;
                Array.Resize(ref buffer, size);
            }
        }

        private byte[] ReceiveBuffer;
        StringBuilder SendString { get; set; }
        internal const int MessageHeaderSignature = 537463077;
    }
}
