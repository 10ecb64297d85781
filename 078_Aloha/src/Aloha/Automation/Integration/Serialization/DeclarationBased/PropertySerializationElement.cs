/*
 * Keys one property to a value: after construction it sets the property from the stored value, and
 * when serializing it reads the property back.
 */
using System.Collections.Generic;
using Aloha.Automation.Integration.Reflection;
using Aloha.Automation.Integration.Serialization.TypeSpecific;

namespace Aloha.Automation.Integration.Serialization.DeclarationBased
{
	public class PropertySerializationElement : SerializationElement
	{
		private readonly IPropertyInfo m_PropertyInfo;

		public PropertySerializationElement(IPropertyInfo propertyInfo, ushort key, bool deserializeOnly, object explicitDefaultValue)
			: base(key, deserializeOnly, explicitDefaultValue) 
		{
			m_PropertyInfo = propertyInfo;
		}

		public IPropertyInfo PropertyInfo
		{
			get { return m_PropertyInfo; }
		}
		public override void DeserializeValueAfterInitialization(IDictionary<ushort, object> keyedValues, object instance)
		{
			// A missing key leaves the property as the constructor set it; no default is applied
			// here.
			if (keyedValues.ContainsKey(Key))
			{
				m_PropertyInfo.SetValue(instance, keyedValues[Key]);
			}
		}

		public override KeyedInstanceValue SerializeValue(object instance)
		{
			// The value is tagged with the declared property type rather than the runtime type of
			// the value.
			return new KeyedInstanceValue(m_PropertyInfo.PropertyType, Key, m_PropertyInfo.GetValue(instance));
		}
	}
}
