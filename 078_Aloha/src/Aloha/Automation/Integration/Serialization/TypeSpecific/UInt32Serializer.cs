using System;

namespace Aloha.Automation.Integration.Serialization.TypeSpecific
{
    /// <summary>
    /// Code 239 identifies UInt32 in the stream; changing it breaks reading of older data.
    /// </summary>
    [SerializesTypeWithCode(SerializationFrameworkTypeCodes.UInt32, typeof(UInt32))]
    public class UInt32Serializer : SpecificTypeSerializer<UInt32>
    {
        protected override UInt32 ReadDataFrom(IBinaryReader reader, Type targetType)
        {
            return reader.ReadUInt32();
        }

        protected override void WriteDataTo(IBinaryWriter writer, UInt32 value)
        {
            writer.Write(value);
        }
    }
}
