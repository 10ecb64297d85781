/*
 * Maps a declared type to keyed elements and uses them to turn an object into key/value pairs and
 * back. Create picks the deserialization constructor. It maps each constructor parameter to a
 * same-named field and each keyed property to its own element, and wraps the constructor in a
 * factory. Deserialize runs in two passes: constructor elements supply named arguments for the
 * factory, then every element may set values on the new instance. Serialize reads every element
 * not marked deserialize-only and keeps the values the supplied predicate accepts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Aloha.Automation.Integration.CodeAnnotationAttributes;
using Aloha.Automation.Integration.Reflection;
using Aloha.Automation.Integration.Serialization.TypeSpecific;

namespace Aloha.Automation.Integration.Serialization.DeclarationBased
{
	public class CustomDeclarationSerializer
	{
		private readonly ICustomDeclarationFactory m_Factory;

		/// <summary>
		/// Constructor elements come first, then property elements, as Create adds them; both
		/// passes walk them in this order.
		/// </summary>
		private readonly ISerializationElement[] m_SerializationElements;

		public CustomDeclarationSerializer(ICustomDeclarationFactory factory, params ISerializationElement[] serializationElements)
		{
			m_Factory = factory;
			m_SerializationElements = serializationElements;

			// Keys share one space across constructor and property elements, so a repeated key
			// fails here, at construction.
			EnsureElementsHaveUniqueKeys(m_SerializationElements);
		}

		private static void EnsureElementsHaveUniqueKeys(IEnumerable<ISerializationElement> elements)
		{
			IDictionary<ushort, ISerializationElement> keyMappings = new Dictionary<ushort, ISerializationElement>();
			foreach (ISerializationElement element in elements)
			{
				if (keyMappings.ContainsKey(element.Key)) {
					Ensure.ThatFailureHappens(
						"Keys must be unique amont all elements.  {0} shares the same key with {1} ({2})", 
						new object[] { element, keyMappings[element.Key], element.Key});
				}

				keyMappings.Add(element.Key, element);
			}
		}

		public object Deserialize(IDictionary<ushort, object> keyedValues)
		{
			// Constructor arguments must be collected before the instance exists; property values
			// can only be applied after it exists.
			object declarationType = m_Factory.CreateInstance(DeserializeConstructorParameters(keyedValues));
			
			DeserializeValuesToProperties(keyedValues, declarationType);

			return declarationType;
		}

		private IDictionary<string, object> DeserializeConstructorParameters(IDictionary<ushort, object> keyedValues)
		{
			IDictionary<string, object> serializedParameters = new Dictionary<string, object>();

			foreach (ISerializationElement declarationPart in m_SerializationElements)
			{
				// Elements with no constructor role return a pair whose Key is null, which is how
				// property elements are left out here.
				KeyValuePair<string, object> constructorKeyValue = declarationPart.DeserializeValueToConstructorArguments(keyedValues);
				if (constructorKeyValue.Key != null)
				{
					// Dictionary.Add throws if two constructor elements use the same parameter
					// name.
					serializedParameters.Add(constructorKeyValue);
				}
			}

			return serializedParameters;
		}

		private void DeserializeValuesToProperties(IDictionary<ushort, object> keyedValues, object instance)
		{
			foreach (ISerializationElement declarationPart in m_SerializationElements)
			{
				declarationPart.DeserializeValueAfterInitialization(keyedValues, instance);
			}
		}
		#region helper static methods

		public static ConstructorSerializationElement[] GenerateConstructorMappingsFor(IType type, IConstructor constructor)
		{
			IParameterInfo[] parameters = constructor.GetParameters();
			List<ConstructorSerializationElement> constructorMappings = new List<ConstructorSerializationElement>();
			
			// A parameter whose matching field has no SerializedWithKey attribute gets no element,
			// so the factory receives no value for it.
			for(int ndx = 0; ndx < parameters.Length; ndx++)
			{
				IParameterInfo parameter = parameters[ndx];
				IFieldInfo field = FindFieldMatching(parameter, type);

				// Every constructor parameter must have a backing field, even when that field
				// carries no key.
				Ensure.VariableIsNotNull(field, string.Format("Expecting field to match paramter {0} on type {1}", parameter.Name, type));

				SerializedWithKeyAttribute attribute = field.GetAttribute<SerializedWithKeyAttribute>();

				if (attribute != null)
				{
					constructorMappings.Add(
						new ConstructorSerializationElement(
							attribute.Key,
							parameter.Name, 
							field, 
							attribute.DeserializeOnly,
							attribute.DefaultValue
							));
				}
			}

			return constructorMappings.ToArray();
		}

		private static IFieldInfo FindFieldMatching(IParameterInfo parameter, IType type)
		{
			return type.GetField(TransformParameterToFieldName(parameter.Name));
		}

		/// <summary>
		/// Example: parameter "count" becomes field name "m_Count"; only the first character is
		/// upper-cased.
		/// </summary>
		private static string TransformParameterToFieldName(string parameterName)
		{
			return
				string.Format(
					"m_{0}{1}",
					char.ToUpper(parameterName[0]),
					parameterName.Substring(1)
				);
		}

		public static PropertySerializationElement[] GeneratePropertyMappingsFor(IType type)
		{
			List<PropertySerializationElement> propertyMappings = new List<PropertySerializationElement>();

			// Only properties carrying SerializedWithKey become elements; all others are ignored.
			foreach (IPropertyInfo property in type.GetProperties())
			{
				SerializedWithKeyAttribute attribute = property.GetAttribute<SerializedWithKeyAttribute>();
				if (attribute != null)
				{
					propertyMappings.Add(
						new PropertySerializationElement(
							property,
							attribute.Key,
							attribute.DeserializeOnly,
							attribute.DefaultValue)
					);
				}
			}

			return propertyMappings.ToArray();
		}

		#endregion
		public KeyedInstanceValue[] Serialize(object instance, Function<KeyedInstanceValue, object, bool> shouldInclude)
		{
			List<KeyedInstanceValue> serializableValues = new List<KeyedInstanceValue>();

			foreach (ISerializationElement element in m_SerializationElements)
			{
				if (!element.DeserializeOnly)
				{
                    KeyedInstanceValue values = element.SerializeValue(instance);
					// The predicate receives the element's explicit default so it can leave out
					// values equal to that default.
					if (shouldInclude(values, element.ExplicitDefaultValue))
					{
						serializableValues.Add(values);		
					}
				}
			}

			return serializableValues.ToArray();
		}

		public static CustomDeclarationSerializer Create(
			Type type,
			Function<IConstructor, ICustomDeclarationFactory> factoryCreator)
		{
			// The constructor is chosen by DeserializationConstructorAttribute's rules: the only
			// public constructor, or the marked one.
			ConstructorInfo constructorInfo = DeserializationConstructorAttribute.ConstructorDeclaredOn(type);
			IConstructor constructor = new ConstructorBoundary(constructorInfo);
			// Fields and properties are looked up on the type that declares the chosen
			// constructor.
			IType declarationType = new TypeBoundary(constructorInfo.DeclaringType);

			List<ISerializationElement> mappings = new List<ISerializationElement>();

			mappings.AddRange(GenerateConstructorMappingsFor(declarationType, constructor));
			mappings.AddRange(GeneratePropertyMappingsFor(declarationType));

			return 
				new CustomDeclarationSerializer(
					factoryCreator(constructor),
					mappings.ToArray());
		}
	}
}
