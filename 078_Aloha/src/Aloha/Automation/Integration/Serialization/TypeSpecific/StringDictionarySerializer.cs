/*
 * Writes a Dictionary<string, string> as a 32-bit entry count followed by each key and then its
 * value, both as strings through the composite serializer. It reads the same layout back into a
 * new dictionary.
 */
using System;
using System.Collections.Generic;

namespace Aloha.Automation.Integration.Serialization.TypeSpecific
{
	[SerializesTypeWithCode(SerializationFrameworkTypeCodes.StringDictionary, typeof(Dictionary<string, string>))]
	public class StringDictionarySerializer : SpecificTypeSerializer<Dictionary<string, string>>
	{
		readonly CompositeSerializer m_Serializer;

		public StringDictionarySerializer(CompositeSerializer serializer)
		{
			m_Serializer = serializer;
		}

		protected override Dictionary<string, string> ReadDataFrom(IBinaryReader reader, Type targetType)
		{
			var count = reader.ReadInt32();
			// A negative count fails here before the loop. A duplicate key read from the stream
			// makes Dictionary.Add throw ArgumentException.
			Ensure.That(count >= 0, "Dictionary entry count {0} is not valid.", count);
			var dictionary = new Dictionary<string, string>();
		    for (int i = 0; i < count; i++)
			{
				var key = m_Serializer.ReadFrom<string>(reader);
				var value = m_Serializer.ReadFrom<string>(reader);
				dictionary.Add(key, value);
			}
			return dictionary;
		}
		protected override void WriteDataTo(IBinaryWriter writer, Dictionary<string, string> value)
		{
			// The count is written first so the reader knows how many key/value pairs follow; an
			// empty dictionary writes only a 0.
			writer.Write(value.Count);
		    foreach (var pair in value)
			{
				m_Serializer.WriteTo(writer, pair.Key);
				m_Serializer.WriteTo(writer, pair.Value);
			}
		}

	    public override bool CanSerialize(Type type)
	    {
	        return type == typeof (Dictionary<string, string>);
	    }
	}
}
