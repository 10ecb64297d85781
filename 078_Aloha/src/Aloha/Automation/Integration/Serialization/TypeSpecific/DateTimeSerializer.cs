/*
 * Writes a DateTime as its 64-bit tick count and rebuilds it from that count. The Kind is not
 * written, so every value read back has DateTimeKind.Unspecified.
 */
using System;

namespace Aloha.Automation.Integration.Serialization.TypeSpecific
{
    [SerializesTypeWithCode(SerializationFrameworkTypeCodes.DateTime, typeof(DateTime))]
    public class DateTimeSerializer : SpecificTypeSerializer<DateTime>
    {
        protected override DateTime ReadDataFrom(IBinaryReader reader, Type targetType)
        {
            var timeTicks = reader.ReadInt64();
            return new DateTime(timeTicks);
        }

        protected override void WriteDataTo(IBinaryWriter writer, DateTime value)
        {
            writer.Write(value.Ticks);
        }
    }
}
