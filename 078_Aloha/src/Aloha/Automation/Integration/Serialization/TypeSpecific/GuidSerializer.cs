/*
 * Writes a Guid as its 16-byte array through the shared serializer. It reads the array back and
 * passes it to the Guid constructor, which throws unless the array has exactly 16 bytes.
 */
using System;

namespace Aloha.Automation.Integration.Serialization.TypeSpecific
{
    [SerializesTypeWithCode(SerializationFrameworkTypeCodes.Guid, typeof(Guid))]
    public class GuidSerializer : SpecificTypeSerializer<Guid>
    {
        readonly ISerializer m_Serializer;

        public GuidSerializer(ISerializer serializer)
        {
            m_Serializer = serializer;
        }

        protected override Guid ReadDataFrom(IBinaryReader reader, Type targetType)
        {
            var data = (byte[]) m_Serializer.ReadFrom(reader, typeof (byte[]));
            return new Guid(data);
        }

        protected override void WriteDataTo(IBinaryWriter writer, Guid value)
        {
            m_Serializer.WriteTo(writer, value.ToByteArray());
        }
    }
}
