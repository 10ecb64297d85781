/*
 * Wraps a System.Type and returns its fields, constructors and properties as boundary objects.
 * Fields are collected by walking from the type up its base chain, stopping before object.
 * Constructors and properties come only from the default public reflection lookups. Each private
 * Convert overload is picked by the element type of the array being mapped through
 * ConstructorBoundary.ConvertTo.
 */
namespace Aloha.Automation.Integration.Reflection
{
    using System.Collections.Generic;
    using System.Reflection;

    public class TypeBoundary : IType
    {
        private readonly System.Type m_Type;

        public TypeBoundary(System.Type type)
        {
            m_Type = type;
        }

        public IFieldInfo GetField(string name)
        {
            // The search runs from the most-derived type upward, so when a derived and a base type
            // declare the same name, the derived field is found first. The method returns null if
            // no field matches.
            foreach (FieldInfo field in FindAllPrivateFieldsRecursively())
            {
                if (field.Name == name)
                {
                    return Convert(field);
                }
            }

            return null;
        }

        public IFieldInfo[] GetAllPrivateFieldsRecursively()
        {
            List<FieldInfo> fields = FindAllPrivateFieldsRecursively();

            return ConstructorBoundary.ConvertTo<FieldInfoBoundary, FieldInfo>(fields.ToArray(), Convert);
        }

        private List<FieldInfo> FindAllPrivateFieldsRecursively()
        {
            List<FieldInfo> fields = new List<FieldInfo>();

            // Walking up the chain is what reaches the private fields of base types, because
            // GetFields on a derived type leaves them out. Non-private inherited fields are
            // returned again at each level, so the list can repeat them.
            for (System.Type type = m_Type; type != typeof(object); type = type.BaseType)
            {
                FieldInfo[] typeFields = type.GetFields(BindingFlags);

                fields.AddRange(typeFields);
            }

            return fields;
        }

        /// <summary>
        /// Selects instance fields of any visibility and excludes static ones.
        /// </summary>
        private static BindingFlags BindingFlags
        {
            get { return BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic; }
        }

        private static FieldInfoBoundary Convert(FieldInfo info)
        {
            return new FieldInfoBoundary(info);
        }

        public IConstructor[] GetConstructors()
        {
            // Returns only public instance constructors, because GetConstructors is called without
            // binding flags.
            return ConstructorBoundary.ConvertTo<ConstructorBoundary, ConstructorInfo>(m_Type.GetConstructors(), Convert);
        }

        public IPropertyInfo[] GetProperties()
        {
            // Returns public properties only, and the target element type is IPropertyInfo itself.
            return ConstructorBoundary.ConvertTo<IPropertyInfo, PropertyInfo>(m_Type.GetProperties(), Convert);
        }

        private static IPropertyInfo Convert(PropertyInfo propertyInfo)
        {
            return new PropertyInfoBoundary(propertyInfo);
        }

        private static ConstructorBoundary Convert(ConstructorInfo info)
        {
            return new ConstructorBoundary(info);
        }

        public override string ToString()
        {
            return m_Type.FullName;
        }
    }
}
