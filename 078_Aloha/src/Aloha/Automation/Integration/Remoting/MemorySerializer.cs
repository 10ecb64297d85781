/*
 * Turns objects into byte arrays and back by running the shared ISerializer over a MemoryStream
 * wrapped in binary writer or reader boundaries; NetworkSerializer uses it for the payload that
 * follows each header.
 */
using System.IO;
using Aloha.Automation.Integration.Serialization;

namespace Aloha.Automation.Integration.Remoting
{
    public class MemorySerializer : IMemorySerializer
    {
        private readonly ISerializer m_Serializer;

        public MemorySerializer(ISerializer serializer)
        {
            m_Serializer = serializer;
        }

        public byte[] Serialize(object element)
        {
            using (var writer = new MemoryStream())
            {
                using (var stream = new BinaryWriterBoundary(new BinaryWriter(writer)))
                {
                    m_Serializer.WriteTo(stream, element);
                }
                // ToArray runs after the writer boundary's using block ends; MemoryStream.ToArray
                // still returns the contents even if that disposal closed the stream.
                return writer.ToArray();
            }
        }

        public T Deserialize<T>(byte[] data)
        {
            using (var reader = new MemoryStream(data))
            {
                using (var stream = new BinaryReaderBoundary(new BinaryReader(reader)))
                {
                    return m_Serializer.ReadFrom<T>(stream);
                }
            }
        }
    }
}
