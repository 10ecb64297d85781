/*
 * Exposes a reflected property's name, type and attributes through IPropertyInfo, and reads or
 * writes its value on a given instance.
 */
namespace Aloha.Automation.Integration.Reflection
{
    using System;
    using System.Reflection;

    public class PropertyInfoBoundary : IPropertyInfo
    {
        private readonly PropertyInfo m_Property;

        public PropertyInfoBoundary(PropertyInfo property)
        {
            m_Property = property;
        }

        public string Name
        {
            get { return m_Property.Name; }
        }

        public System.Type PropertyType
        {
            get { return m_Property.PropertyType; }
        }

        public T GetAttribute<T>() where T : Attribute
        {
            // Uses the same first-match-or-null rule as fields, including inherited attributes.
            return FieldInfoBoundary.ConvertAttributesTo<T>(m_Property.GetCustomAttributes(typeof(T), true));
        }

        public void SetValue(object instance, object value)
        {
            // The instance must not be null, so static properties cannot be set through this
            // wrapper.
            Ensure.ArgumentIsNotNull(instance, "instance");
            // The empty index array means the property is treated as non-indexed.
            m_Property.SetValue(instance, value, new object[0]);
        }

        public object GetValue(object instance)
        {
            Ensure.ArgumentIsNotNull(instance, "instance");

            return m_Property.GetValue(instance, new object[0]);
        }
    }
}
