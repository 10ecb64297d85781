/*
 * Holds the key, the deserialize-only flag and the explicit default shared by every element, with
 * do-nothing hooks for both deserialization passes. The constructor subclass overrides the first
 * pass to supply one named argument. When serializing, it reads that value back from the backing
 * field.
 */
using System.Collections.Generic;
using Aloha.Automation.Integration.Reflection;
using Aloha.Automation.Integration.Serialization.TypeSpecific;

namespace Aloha.Automation.Integration.Serialization.DeclarationBased
{
	public abstract class SerializationElement : ISerializationElement
	{
        private readonly ushort m_Key;
		private readonly bool m_DeserializeOnly;
		private readonly object m_ExplicitDefaultValue;

        public abstract KeyedInstanceValue SerializeValue(object instance);

		protected SerializationElement(ushort key, bool deserializeOnly, object explicitDefaultValue)
		{
			m_Key = key;
			m_DeserializeOnly = deserializeOnly;
			m_ExplicitDefaultValue = explicitDefaultValue;
		}

		public object ExplicitDefaultValue { get { return m_ExplicitDefaultValue; } }

		public ushort Key { get { return m_Key; } }

		public bool DeserializeOnly { get { return m_DeserializeOnly; } }

		/// <summary>
		/// The default pair has a null Key, which tells CustomDeclarationSerializer that this
		/// element adds no constructor argument.
		/// </summary>
		public virtual KeyValuePair<string, object> DeserializeValueToConstructorArguments(IDictionary<ushort, object> keyedValues)
		{
			return new KeyValuePair<string, object>();
		}

		public virtual void DeserializeValueAfterInitialization(IDictionary<ushort, object> keyedValues, object instance) { }
	}

	public class ConstructorSerializationElement : SerializationElement
	{
		private readonly IFieldInfo m_Field;
		private readonly string m_ParameterName;

		public ConstructorSerializationElement(ushort key, string parameterName, IFieldInfo field, bool deserializeOnly, object explicitDefaultValue)
			: base(key, deserializeOnly, explicitDefaultValue)
		{
			Ensure.ArgumentIsNotNull(field, "field");
			Ensure.ArgumentIsNotNull(parameterName, "parameterName");

			m_ParameterName = parameterName;
			m_Field = field;
		}

		public string ParameterName
		{
			get
			{
				return m_ParameterName;
			}
		}

		/// <summary>
		/// Values are chosen in this order: the stored value for this key, then the explicit
		/// default, then the field type's default. Example: an int field with no stored value and
		/// no explicit default yields 0; a string field yields null.
		/// </summary>
		public override KeyValuePair<string, object> DeserializeValueToConstructorArguments(IDictionary<ushort, object> keyedValues)
		{
			object value;

			if (keyedValues.ContainsKey(Key))
			{
				value = keyedValues[Key];
			}
			else if (ExplicitDefaultValue == null)
			{
				// Activator.CreateInstance on a value type gives its zero value, so value-type
				// parameters get a typed default rather than null.
				value = m_Field.FieldType.IsValueType ? 
					System.Activator.CreateInstance(m_Field.FieldType) : null;
			}
			else
			{
				value = ExplicitDefaultValue;
			}

			return new KeyValuePair<string, object>(m_ParameterName, value);
		}

		public override KeyedInstanceValue SerializeValue(object instance)
		{
			// Reads the backing field, not a property, so that field must hold what the
			// constructor received.
			return new KeyedInstanceValue(m_Field.FieldType, Key, m_Field.GetValue(instance));
		}
	}
}
