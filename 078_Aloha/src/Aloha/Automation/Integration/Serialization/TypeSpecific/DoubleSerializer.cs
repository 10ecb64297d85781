/*
 * Registers under the Double type code for double and passes the value straight to the binary
 * writer, reading it back with ReadDouble in the same 8-byte form.
 */
using System;

namespace Aloha.Automation.Integration.Serialization.TypeSpecific
{
    [SerializesTypeWithCode(SerializationFrameworkTypeCodes.Double, typeof(double))]
    public class DoubleSerializer : SpecificTypeSerializer<double>
    {
        protected override double ReadDataFrom(IBinaryReader reader, Type targetType)
        {
            return reader.ReadDouble();
        }

        protected override void WriteDataTo(IBinaryWriter writer, double value)
        {
            writer.Write(value);
        }
    }
}
