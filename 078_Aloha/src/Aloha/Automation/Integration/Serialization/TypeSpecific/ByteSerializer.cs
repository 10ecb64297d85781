/*
 * Reads and writes a single byte through the binary reader and writer; only typeof(byte) itself
 * matches.
 */
using System;

namespace Aloha.Automation.Integration.Serialization.TypeSpecific
{
	[SerializesTypeWithCode(SerializationFrameworkTypeCodes.Byte, typeof(byte))]
	public class ByteSerializer : SpecificTypeSerializer<byte>
	{
		protected override byte ReadDataFrom(IBinaryReader reader, Type targetType)
		{
			return reader.ReadByte();
		}

		protected override void WriteDataTo(IBinaryWriter writer, byte value)
		{
			writer.Write(value);
		}
	}
}
