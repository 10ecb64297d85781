/*
 * Reads and writes a bool through the binary reader and writer; only typeof(bool) itself matches.
 */
using System;

namespace Aloha.Automation.Integration.Serialization.TypeSpecific
{
	[SerializesTypeWithCode(SerializationFrameworkTypeCodes.Bool, typeof(bool))]
	public class BoolSerializer : SpecificTypeSerializer<bool>
	{
		protected override bool ReadDataFrom(IBinaryReader reader, Type targetType)
		{
			return reader.ReadBool();
		}

		protected override void WriteDataTo(IBinaryWriter writer, bool value)
		{
			writer.Write(value);
		}
	}
}
