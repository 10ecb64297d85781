/*
 * Builds a two-way map between ushort type codes and types by scanning the given types' own
 * attributes. A type marked with SerializedWithKeyAttribute is stored under its key; a class
 * marked with SerializesTypeWithCodeAttribute stores the type named in the attribute under that
 * code. Generic types are stored as their generic definition, so one code covers every closed
 * form, and TypeSerializer writes the generic arguments separately. A lookup of an unmapped type
 * returns 0, TypeNotDefined.
 */
using System;
using System.Collections.Generic;

namespace Aloha.Automation.Integration.Serialization.TypeSpecific
{
	public class TypeCodeMappings
	{
		public const ushort TypeNotDefined = 0;

		/// <summary>
		/// Maps each stored type to its code; the dictionary declared below holds the reverse
		/// direction, and AddToDictionary always fills both together.
		/// </summary>
		readonly IDictionary<Type, ushort> m_TypesByKey = new Dictionary<Type, ushort>();
		readonly IDictionary<ushort, Type> m_KeysByType = new Dictionary<ushort, Type>();

		public TypeCodeMappings(IEnumerable<Type> containingAllTypes)
		{
			foreach (Type type in containingAllTypes)
			{
				object[] attributes = type.GetCustomAttributes(false);
				if (attributes.Length > 0)
				{
					foreach (Attribute customAttribute in attributes)
					{
						var customSerializedWithKeyAttribute = customAttribute as SerializedWithKeyAttribute;
						if (customSerializedWithKeyAttribute != null)
						{
							Type storedType = StoredTypeFor(type);
							AddToDictionary(storedType, customSerializedWithKeyAttribute.Key);
						}

						var serializesTypeWithCodeAttribute = customAttribute as SerializesTypeWithCodeAttribute;
						if (serializesTypeWithCodeAttribute != null)
						{
							if (serializesTypeWithCodeAttribute.Type.IsGenericType)
							{
								// Example: a serializer declared for Dictionary<string, string>
								// stores Dictionary<,> under its code.
								Type typeWithNoGenerics = serializesTypeWithCodeAttribute.Type.GetGenericTypeDefinition();
								AddToDictionary(typeWithNoGenerics, serializesTypeWithCodeAttribute.TypeCode);
							}
							else
							{
								AddToDictionary(serializesTypeWithCodeAttribute.Type, serializesTypeWithCodeAttribute.TypeCode);
							}
						}
					}
				}
			}
		}

		static Type StoredTypeFor(Type type)
		{
			Type storedType = type;
			if (storedType.IsGenericType)
				storedType = storedType.GetGenericTypeDefinition();
			return storedType;
		}

		void AddToDictionary(Type value, ushort key)
		{
			// A code already taken reports a failure naming both types. The same type registered
			// under two different codes makes the first Add below throw ArgumentException.
			if (m_KeysByType.ContainsKey(key))
				Ensure.ThatFailureHappens("The key {0} is already taken for another type, {1}, so it cannot be used as the key for {2}.  Make sure all keys are unique.", key, m_KeysByType[key].FullName, value.FullName);
			m_TypesByKey.Add(value, key);
			m_KeysByType.Add(key, value);
		}

		public Type TypeMappedFrom(ushort typeCode)
		{
			// Fails for any code that no scanned type declared, including 0.
			Ensure.That(m_KeysByType.ContainsKey(typeCode), "Could not find a type associated with type code {0}.  Make sure a SerializedWithAttribute is declared on a type with this code.", typeCode);
			return m_KeysByType[typeCode];
		}

		public ushort TypeCodeMappedFrom(Type value)
		{
			// Closed generic types are reduced to their definition first, so List<int> looks up
			// List<>; an unmapped type yields 0 rather than failing.
			Type typeToUse = StoredTypeFor(value);
			return m_TypesByKey.ContainsKey(typeToUse) ? m_TypesByKey[typeToUse] : TypeNotDefined;
		}

        public static Type GetArrayTypeOfElementType(Type elementType)
        {
            // Builds the array type by inserting "[]" after the full name inside the
            // assembly-qualified name, so "System.Int32, mscorlib, ..." becomes "System.Int32[],
            // mscorlib, ...". Type.GetType returns null if the result cannot be resolved.
            var typeName = elementType.AssemblyQualifiedName;
            var typeArrayName = typeName.Replace(elementType.FullName, elementType.FullName + "[]");
	        return Type.GetType(typeArrayName);
        }
	}
}
