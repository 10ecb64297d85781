/*
 * Marks a serializer class with a ushort type code and the type it handles. TypeCodeMappings reads
 * these attributes to pair codes with types, and stores the generic definition when the named type
 * is generic.
 */
using System;

namespace Aloha.Automation.Integration.Serialization.TypeSpecific
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SerializesTypeWithCodeAttribute : Attribute
    {
        private readonly ushort m_TypeCode;
        private readonly Type m_Type;

        public SerializesTypeWithCodeAttribute(ushort typeCode, Type type)
        {
            m_TypeCode = typeCode;
            m_Type = type;
        }

        public ushort TypeCode
        {
            get { return m_TypeCode; }
        }

        public Type Type
        {
            get { return m_Type; }
        }
    }
}
