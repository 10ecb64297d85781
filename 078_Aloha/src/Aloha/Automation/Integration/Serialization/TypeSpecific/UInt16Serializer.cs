using System;

namespace Aloha.Automation.Integration.Serialization.TypeSpecific
{
    /// <summary>
    /// Code 244 identifies UInt16; type codes themselves are written as UInt16.
    /// </summary>
    [SerializesTypeWithCode(SerializationFrameworkTypeCodes.UInt16, typeof(UInt16))]
    public class UInt16Serializer : SpecificTypeSerializer<UInt16>
    {
        protected override UInt16 ReadDataFrom(IBinaryReader reader, Type targetType)
        {
            return reader.ReadUInt16();
        }

        protected override void WriteDataTo(IBinaryWriter writer, UInt16 value)
        {
            writer.Write(value);
        }
    }
}
