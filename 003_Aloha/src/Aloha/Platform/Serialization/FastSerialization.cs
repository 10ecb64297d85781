using System.Runtime.CompilerServices;

using Aloha.Platform;

/*
 * Goal: To have as FAST a serialization library possible that also does not depend on the object having
 * attributes describing how it was serialized, and is therefore more 3rd party friendly.
 * 
 * Not a goal: To have the smallest payload, although that would be handy
 */
namespace Aloha.Platform.Serialization
{
	public delegate void GenericSetterDelegate(object target, object argument);

	#region Basic notes on serialization format

	/// <summary>
	/// Members take implicit sequential values from zero, so inserting or reordering one changes
	/// every later code and breaks previously written payloads; append new types at the end.
	/// </summary>
	public enum PayloadType
	{
		NULL,
		BOOLEAN,
		BYTE,
		CHAR,
		DECIMAL,
		SINGLE,
		DOUBLE,
		INT16,
		INT32,
		INT64,
		SBYTE,
		UINT16,
		UINT32,
		UINT64,
		DATETIME,
		STRING,			// Unicode string
		GUID,
		ARRAY,
		LIST,
		OBJECT,
		FAST_SERIALIZATION,
		OVERRIDESERIALIZATION,
		SURROGATESERIALIZATION,
		ASSEMBLY,
		TYPE,
		TYPETABLE,
		ALREADYSENT,
		ENUM,
		ASCII_STRING,
		SERIALIZABLE_OBJECT,
		REFERENCED_OBJECT,
		ARRAY_WITH_REFERENCED_OBJECTS,
		LIST_WITH_REFERNCED_OBJECTS,
		DICTIONARY,
		/// <summary>
		/// These types carry a common constant in the type code itself, so no value bytes need to
		/// follow.
		/// </summary>
		BOOLEAN_TRUE,
		BOOLEAN_FALSE,
		INT16_NEG_ONE,
		INT16_ZERO,
		INT16_ONE,
		INT32_NEG_ONE,
		INT32_ZERO,
		INT32_ONE,
		INT64_NEG_ONE,
		INT64_ZERO,
		INT64_ONE,
		UINT16_ZERO,
		UINT16_ONE,
		UINT32_ZERO,
		UINT32_ONE,
		UINT64_ZERO,
		UINT64_ONE
	}
	#endregion
}
