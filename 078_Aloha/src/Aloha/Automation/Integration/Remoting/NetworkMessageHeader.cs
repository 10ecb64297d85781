/*
 * Fixed 12-byte header sent before each network payload. Bytes 0-1 hold the request type, 2-3 the
 * data format and 4-7 the payload length, all written by BitConverter in the machine's byte order.
 * Bytes 8-11 are left zero and are ignored when the header is read back.
 */
using System;

namespace Aloha.Automation.Integration.Remoting
{
    public class NetworkMessageHeader
    {
        public const int HeaderLength = 12;

        private readonly short m_RequestType;
        private readonly short m_DataFormat;
        private readonly int m_DataLength;

        public NetworkMessageHeader(short requestType, short dataFormat, int dataLength)
        {
            m_RequestType = requestType;
            m_DataFormat = dataFormat;
            m_DataLength = dataLength;
        }

        public short RequestType
        {
            get { return m_RequestType; }
        }

        public short DataFormat
        {
            get { return m_DataFormat; }
        }

        public int DataLength
        {
            get { return m_DataLength; }
        }

        public byte[] ToBytes()
        {
            // Example: a 300-byte payload on a little-endian machine puts 2C 01 00 00 in bytes
            // 4-7.
            var headerData = new byte[HeaderLength];
            byte[] requestTypeBytes = BitConverter.GetBytes(RequestType);
            requestTypeBytes.CopyTo(headerData, 0);
            byte[] formatBytes = BitConverter.GetBytes(DataFormat);
            formatBytes.CopyTo(headerData, 2);
            byte[] lengthBytes = BitConverter.GetBytes(DataLength);
            lengthBytes.CopyTo(headerData, 4);
            return headerData;
        }

        public static NetworkMessageHeader CreateFromBytes(byte[] headerBytes)
        {
            Ensure.ArgumentIsNotNull(headerBytes, "headerBytes");
            Ensure.That(headerBytes.Length == HeaderLength, "Expecting header length to be {0} bytes but it is {1} instead", HeaderLength, headerBytes.Length);
            // These offsets mirror ToBytes, so a header survives the round trip only between
            // machines with the same byte order.
            var requestType = BitConverter.ToInt16(headerBytes, 0);
            var dataFormat = BitConverter.ToInt16(headerBytes, 2);
            var dataLength = BitConverter.ToInt32(headerBytes, 4);
            var header = new NetworkMessageHeader(requestType, dataFormat, dataLength);
            return header;
        }

        public static NetworkMessageHeader ForLogEntry(byte[] data)
        {
            // Request type and format are both fixed at 1; only the length varies with the
            // payload.
            return new NetworkMessageHeader(1, 1, data.Length);
        }
    }
}
