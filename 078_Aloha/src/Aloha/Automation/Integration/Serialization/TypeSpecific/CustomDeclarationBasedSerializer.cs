/*
 * Serializes objects whose type carries SerializedWithKeyAttribute by turning each one into a
 * sequence of KeyedInstanceValue entries and writing that sequence with the shared serializer. The
 * entries come from a CustomDeclarationSerializer built for the object's runtime type. Reading
 * reverses this: it reads an array of keyed values, turns it into a key-to-value dictionary and
 * hands that to the serializer for the target type. Each instance caches its per-type serializers
 * under a lock. A static dictionary, shared by all instances and also locked, caches whether a
 * type carries the attribute.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Aloha.Automation.Integration.Reflection;
using Aloha.Automation.Integration.Serialization.DeclarationBased;

namespace Aloha.Automation.Integration.Serialization.TypeSpecific
{
	public class CustomDeclarationBasedSerializer : SpecificTypeSerializer<object>
	{
		/// <summary>
		/// Keyed by type and shared across all instances; entries are only ever added, so each
		/// type's attribute scan runs once per process.
		/// </summary>
		static readonly IDictionary<ICustomAttributeProvider, bool> s_CanBeSerializedByType = new Dictionary<ICustomAttributeProvider, bool>();
		static readonly object s_CanBeSerializedByTypeLocker = new object();

		readonly ISerializer m_Serializer;
		readonly IDictionary<Type, CustomDeclarationSerializer> m_CustomDeclarationSerializersByType = new Dictionary<Type, CustomDeclarationSerializer>();
		readonly object m_CustomDeclarationSerializersByTypeLocker = new object();
		readonly Function<IConstructor, ICustomDeclarationFactory> m_FactoryCreator;

		public CustomDeclarationBasedSerializer(ISerializer serializer, Function<IConstructor, ICustomDeclarationFactory> factoryCreator)
		{
			m_Serializer = serializer;
			m_FactoryCreator = factoryCreator;
		}

		protected override void WriteDataTo(IBinaryWriter writer, object value)
		{
			// The runtime type is used rather than a declared type, so a derived object is written
			// with its own member layout.
			Type treatedType = value.GetType();

		    var serializer = GetCustomDeclarationSerializer(treatedType);
			IEnumerable<KeyedInstanceValue> serializedValues = serializer.Serialize(value,
			                                                                        ThatShouldBeSerialized);

			m_Serializer.WriteTo(writer, serializedValues);
		}

		CustomDeclarationSerializer GetCustomDeclarationSerializer(Type type)
		{
			lock (m_CustomDeclarationSerializersByTypeLocker)
			{

				CustomDeclarationSerializer serializer;
				bool alreadyCreatedSerializer = m_CustomDeclarationSerializersByType.TryGetValue(type, out serializer);
				if (!alreadyCreatedSerializer)
				{
					// Creation runs inside the lock, so two threads serializing the same new type
					// at once still end up sharing one cached serializer.
					serializer = CustomDeclarationSerializer.Create(type, m_FactoryCreator);
					m_CustomDeclarationSerializersByType.Add(type, serializer);
				}

				return serializer;
			}
		}

		bool ThatShouldBeSerialized(KeyedInstanceValue keyedInstanceValue, object explicitDefaultValue)
		{
			// Null member values are never written; for non-null values the shared serializer
			// decides, given the member's type and any explicit default, whether the value is
			// worth writing.
			return keyedInstanceValue.Value != null && m_Serializer.ShouldSerialize(keyedInstanceValue.Value, keyedInstanceValue.Type, explicitDefaultValue);
		}

		protected override object ReadDataFrom(IBinaryReader reader, Type targetType)
		{
			var keyedInstanceValues = m_Serializer.ReadFrom<KeyedInstanceValue[]>(reader);
			var serializer = GetCustomDeclarationSerializer(targetType);

			return serializer.Deserialize(ConvertToDictionary(keyedInstanceValues));
		}

		static IDictionary<ushort, object> ConvertToDictionary(IEnumerable<KeyedInstanceValue> deserializedValues)
		{
			IDictionary<ushort, object> keyValuePairs = new Dictionary<ushort, object>();
			// Dictionary.Add throws ArgumentException if the stream holds the same key twice.
			foreach (KeyedInstanceValue entry in deserializedValues)
				keyValuePairs.Add(entry.Key, entry.Value);
			return keyValuePairs;
		}

		public override bool CanSerialize(Type type)
		{
			return CanTypeBeSerialized(type);
		}

		static bool CanTypeBeSerialized(ICustomAttributeProvider type)
		{
			lock (s_CanBeSerializedByTypeLocker)
			{
				if (!s_CanBeSerializedByType.ContainsKey(type))
					s_CanBeSerializedByType.Add(type, type.GetCustomAttributes(typeof(SerializedWithKeyAttribute), true).Length > 0);
				return s_CanBeSerializedByType[type];
			}
		}
	}
}
