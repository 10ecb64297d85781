/*
 * Registers under the Int64 type code for long and writes and reads the value as a raw 8-byte
 * integer.
 */
using System;

namespace Aloha.Automation.Integration.Serialization.TypeSpecific
{
    [SerializesTypeWithCode(SerializationFrameworkTypeCodes.Int64, typeof(Int64))]
    public class Int64Serializer : SpecificTypeSerializer<long>
    {
        protected override long ReadDataFrom(IBinaryReader reader, Type targetType)
        {
            return reader.ReadInt64();
        }

        protected override void WriteDataTo(IBinaryWriter writer, long value)
        {
            writer.Write(value);
        }
    }
}
