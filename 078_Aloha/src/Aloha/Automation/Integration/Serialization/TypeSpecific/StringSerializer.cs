/*
 * Registers under the String type code and writes and reads the text with the binary writer's own
 * string form.
 */
using System;

namespace Aloha.Automation.Integration.Serialization.TypeSpecific
{
    [SerializesTypeWithCode(SerializationFrameworkTypeCodes.String, typeof(String))]
    public class StringSerializer : SpecificTypeSerializer<string>
    {
        protected override string ReadDataFrom(IBinaryReader reader, Type targetType)
        {
            return reader.ReadString();
        }

        protected override void WriteDataTo(IBinaryWriter writer, string value)
        {
            writer.Write(value);
        }
    }
}
