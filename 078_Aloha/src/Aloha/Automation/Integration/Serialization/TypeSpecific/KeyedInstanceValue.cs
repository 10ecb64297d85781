/*
 * Holds one keyed member value together with its key and its type. When the value is non-null, its
 * runtime type replaces the type passed in, so Type reflects the declared type only for a null
 * value.
 */
using System;

namespace Aloha.Automation.Integration.Serialization.TypeSpecific
{
	[SerializedWithKey(SerializationFrameworkTypeCodes.KeyedInstanceValue)]
	public class KeyedInstanceValue
	{
		readonly ushort m_Key;
	    private readonly Type m_Type;
	    readonly object m_Value;

		public KeyedInstanceValue(Type type, ushort key, object value)
		{
			m_Key = key;
		    m_Type = value != null ? value.GetType() : type;
			m_Value = value;
		}

		public ushort Key
		{
			get { return m_Key; }
		}

        public Type Type
        {
            get { return m_Type; }
        }

		public object Value
		{
			get { return m_Value; }
		}
	}
}
