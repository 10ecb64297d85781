/*
 * Writes any enum as a 32-bit integer and on read converts that integer back into the requested
 * enum type. CanSerialize accepts every enum type, whatever its underlying type.
 */
using System;

namespace Aloha.Automation.Integration.Serialization.TypeSpecific
{
    public class EnumSerializer : SpecificTypeSerializer<Enum>
    {
        protected override Enum ReadDataFrom(IBinaryReader reader, Type targetType)
        {
            return (Enum) Enum.ToObject(targetType, reader.ReadInt32());
        }

        protected override void WriteDataTo(IBinaryWriter writer, Enum value)
        {
            writer.Write(Convert.ToInt32(value));
        }

        public override bool CanSerialize(Type type)
        {
            return type.IsEnum;
        }
    }
}
