/*
 * Writes an array as its length, then its element type, then each element, and reads the same
 * layout back. The type and every element are handed to the composite serializer.
 */
using System;

namespace Aloha.Automation.Integration.Serialization.TypeSpecific
{
	[SerializesTypeWithCode(SerializationFrameworkTypeCodes.Array, typeof(Array))]
	public class ArraySerializer : SpecificTypeSerializer<Array>
	{
		private readonly CompositeSerializer m_Serializer;

		public ArraySerializer(CompositeSerializer serializer)
		{
			m_Serializer = serializer;
		}

		protected override Array ReadDataFrom(IBinaryReader reader, Type targetType)
		{
			// Read order must match WriteDataTo exactly. Example: int[] {5, 7} is written as 2,
			// the type int, then 5 and 7.
			int elementCount = reader.ReadInt32();
			Type elementType = m_Serializer.ReadFrom<Type>(reader);

			Array rtn = Array.CreateInstance(elementType, elementCount);

			for (int ndx = 0; ndx < elementCount; ndx++)
			{
				object val = m_Serializer.ReadFrom(reader, elementType);
				rtn.SetValue(val, ndx);
			}

			return rtn;
		}

		protected override void WriteDataTo(IBinaryWriter writer, Array value)
		{
			writer.Write(value.Length);
			m_Serializer.WriteTo(writer, value.GetType().GetElementType());

			foreach (object val in value)
			{
				m_Serializer.WriteTo(writer, val);
			}
		}

		/// <summary>
		/// Overrides the exact-type check so that every array type matches.
		/// </summary>
		public override bool CanSerialize(Type type)
		{
			return type.IsArray;
		}
	}
}
