/*
 * Writes a LogEntry as the runtime type of its value followed by the value itself, both through
 * the shared serializer. Reading must take them in that order, because the recovered type tells
 * ReadFrom how to read the value that follows.
 */
using System;

namespace Aloha.Automation.Integration.Serialization.TypeSpecific
{
    public class EntrySerializer : SpecificTypeSerializer<LogEntry>
    {
        readonly ISerializer m_Serializer;

        public EntrySerializer(ISerializer serializer)
        {
            m_Serializer = serializer;
        }

        protected override LogEntry ReadDataFrom(IBinaryReader reader, Type targetType)
        {
            var valueType = m_Serializer.ReadFrom<Type>(reader);
            return new LogEntry(m_Serializer.ReadFrom(reader, valueType));
        }

        protected override void WriteDataTo(IBinaryWriter writer, LogEntry value)
        {
            // This is never null, because the LogEntry constructor rejects a null value.
            var logValue = value.Value;
            m_Serializer.WriteTo(writer, logValue.GetType());
            m_Serializer.WriteTo(writer, logValue);
        }
    }
}
