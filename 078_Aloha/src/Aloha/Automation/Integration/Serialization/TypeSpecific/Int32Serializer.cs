/*
 * Registers under the Int32 type code for int and writes and reads the value as a raw 4-byte
 * integer.
 */
using System;

namespace Aloha.Automation.Integration.Serialization.TypeSpecific
{
    [SerializesTypeWithCode(SerializationFrameworkTypeCodes.Int32, typeof(Int32))]
    public class Int32Serializer : SpecificTypeSerializer<int>
    {
        protected override int ReadDataFrom(IBinaryReader reader, Type targetType)
        {
            return reader.ReadInt32();
        }

        protected override void WriteDataTo(IBinaryWriter writer, int value)
        {
            writer.Write(value);
        }
    }
}
