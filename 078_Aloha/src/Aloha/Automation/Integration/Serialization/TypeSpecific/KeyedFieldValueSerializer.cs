/*
 * Writes a KeyedInstanceValue as three parts in fixed order: its ushort key, its Type, then its
 * value, each through the shared serializer. Reading keeps the same order, because the type read
 * second decides how the third part is read. The key is therefore written before any type
 * information, and swapping steps on either side breaks the other.
 */
using System;

namespace Aloha.Automation.Integration.Serialization.TypeSpecific
{
    public class KeyedFieldValueSerializer : SpecificTypeSerializer<KeyedInstanceValue>
    {
        readonly ISerializer m_Serializer;

        public KeyedFieldValueSerializer(ISerializer serializer)
        {
            m_Serializer = serializer;
        }

        protected override KeyedInstanceValue ReadDataFrom(IBinaryReader reader, Type targetType)
        {
            var key = m_Serializer.ReadFrom<ushort>(reader);
            var type = m_Serializer.ReadFrom<Type>(reader);
            var value = m_Serializer.ReadFrom(reader, type);
            return new KeyedInstanceValue(type, key, value);
        }

        protected override void WriteDataTo(IBinaryWriter writer, KeyedInstanceValue value)
        {
            m_Serializer.WriteTo(writer, value.Key);
            m_Serializer.WriteTo(writer, value.Type);
            m_Serializer.WriteTo(writer, value.Value);
        }
    }
}
