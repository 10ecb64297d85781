/*
 * Writes a TimeSpan as its signed 64-bit tick count and rebuilds it from that count. Every value
 * round-trips exactly, negative spans included.
 */
using System;

namespace Aloha.Automation.Integration.Serialization.TypeSpecific
{
    [SerializesTypeWithCode(SerializationFrameworkTypeCodes.TimeSpan, typeof(TimeSpan))]
    public class TimeSpanSerializer : SpecificTypeSerializer<TimeSpan>
    {
        protected override TimeSpan ReadDataFrom(IBinaryReader reader, Type targetType)
        {
            var timeTicks = reader.ReadInt64();
            return new TimeSpan(timeTicks);
        }

        protected override void WriteDataTo(IBinaryWriter writer, TimeSpan value)
        {
            writer.Write(value.Ticks);
        }
    }
}
