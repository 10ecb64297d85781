/*
 * Writes a LogHeader as three fields in fixed order: an unsigned 32-bit signature, a 32-bit header
 * length and a 32-bit version. It reads them back in the same order, so the field order on both
 * sides must match.
 */
using System;

namespace Aloha.Automation.Integration.Serialization.TypeSpecific
{
    public class LogHeaderSerializer : SpecificTypeSerializer<LogHeader>
    {
        protected override LogHeader ReadDataFrom(IBinaryReader reader, Type targetType)
        {
            var signature = reader.ReadUInt32();
            var headerLength = reader.ReadInt32();
            var version = reader.ReadInt32();
            return new LogHeader(signature, headerLength, version);
        }

        protected override void WriteDataTo(IBinaryWriter writer, LogHeader value)
        {
            writer.Write(value.Signature);
            writer.Write(value.HeaderLength);
            writer.Write(value.Version);
        }
    }
}
