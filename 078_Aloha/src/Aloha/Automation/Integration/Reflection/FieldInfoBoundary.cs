/*
 * Exposes a reflected field's name, type, value and attributes through IFieldInfo. Its
 * ConvertAttributesTo helper is shared with PropertyInfoBoundary.
 */
namespace Aloha.Automation.Integration.Reflection
{
    using System;
    using System.Reflection;

    public class FieldInfoBoundary : IFieldInfo
    {
        private readonly FieldInfo m_FieldInfo;

        public FieldInfoBoundary(FieldInfo fieldInfo)
        {
            Ensure.ArgumentIsNotNull(fieldInfo, "fieldInfo");
            m_FieldInfo = fieldInfo;
        }

        public string Name
        {
            get { return m_FieldInfo.Name; }
        }

        public System.Type FieldType
        {
            get { return m_FieldInfo.FieldType; }
        }

        public T GetAttribute<T>() where T : Attribute
        {
            // Passing true also searches inherited attributes.
            object[] value = m_FieldInfo.GetCustomAttributes(typeof(T), true);

            return ConvertAttributesTo<T>(value);
        }

        public object GetValue(object instance)
        {
            return m_FieldInfo.GetValue(instance);
        }

        internal static T ConvertAttributesTo<T>(object[] attributes) where T : Attribute
        {
            // When no attribute matches, this returns default(T), which is null here because T is
            // constrained to Attribute. Otherwise it returns only the first match and ignores any
            // others.
            if (attributes.Length == 0)
            {
                return default(T);
            }

            return attributes[0] as T;
        }
    }
}
