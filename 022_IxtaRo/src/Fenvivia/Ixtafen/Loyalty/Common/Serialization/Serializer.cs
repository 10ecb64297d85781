/*
 * Converts a data contract object to a UTF-8 string and back through an XmlObjectSerializer made
 * by a caller-supplied factory. Each call invokes the factory once, so a round trip needs both
 * directions to be given factories that build compatible serializers.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Text;

namespace Fenvivia.Ixtafen.Loyalty.Common.Serialization
{
    public class Serializer
    {
        public static string SerializeObject<T>(T dataContract, System.Func<XmlObjectSerializer> getSerializer)
        {
            var serializer = getSerializer();

            using (var memoryStream = new MemoryStream())
            {
                serializer.WriteObject(memoryStream, dataContract);
                // GetBuffer exposes the whole internal buffer, which can be longer than the data
                // written, so only Length bytes are copied before decoding.
                var underlyingBuffer = new byte[memoryStream.Length];
                System.Array.Copy(memoryStream.GetBuffer(), underlyingBuffer, underlyingBuffer.Length);

                // return the encoded string to pass to the caller in order
                // to deserialize the object on the other side.

                var correctedEncoding = new UTF8Encoding(false);
                return correctedEncoding.GetString(underlyingBuffer);
            }
        }

        public static TObject DeserializeObject<TObject>(string serializedString, System.Func<XmlObjectSerializer> getSerializer)
        {
            return (TObject)DeserializeObject(serializedString, getSerializer);
        }

        public static object DeserializeObject(string serializedString, System.Func<XmlObjectSerializer> getSerializer)
        {
            var serializer = getSerializer();

            // Re-encodes with the same BOM-less UTF-8 encoding used when serializing, so the bytes
            // match what SerializeObject decoded.
            var bytes = (new UTF8Encoding(false)).GetBytes(serializedString);
            using (var memoryStream = new MemoryStream(bytes))
            {
                return serializer.ReadObject(memoryStream);
            }
        }
    }
}
