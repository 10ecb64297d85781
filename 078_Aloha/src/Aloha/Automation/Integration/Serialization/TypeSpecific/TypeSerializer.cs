/*
 * Writes a Type as the ushort code from TypeCodeMappings, followed by each generic argument
 * written recursively when the type is generic. An array type is written as the code for Array
 * followed by its element type. Reading mirrors this: the Array code triggers a recursive read of
 * the element type, any other code is looked up, and a generic definition then reads one type per
 * generic parameter.
 */
using System;
using System.Collections.Generic;

namespace Aloha.Automation.Integration.Serialization.TypeSpecific
{
	public class TypeSerializer : SpecificTypeSerializer<Type>
	{
		readonly TypeCodeMappings m_Mappings;

		public TypeSerializer(TypeCodeMappings mappings)
		{
			m_Mappings = mappings;
		}

		protected override Type ReadDataFrom(IBinaryReader reader, Type targetType)
		{
			var code = reader.ReadUInt16();
		    if (code == TypeCodeMappings.TypeNotDefined)
                Ensure.That(code != TypeCodeMappings.TypeNotDefined, "Type code {0} is not defined.", code);
			
            Type type;
	        // Example: for int[] the stream holds the Array code and then int's code; the element
	        // type is read recursively and turned into int[].
	        if (code == SerializationFrameworkTypeCodes.Array)
            {
                var elementType = this.ReadFrom<Type>(reader);
			    type = TypeCodeMappings.GetArrayTypeOfElementType(elementType);
			}
            else
                type = m_Mappings.TypeMappedFrom(code);
            
		    type = ReadGenericArgumentsIfAnyExist(reader, type);

			return type;
		}

		private Type ReadGenericArgumentsIfAnyExist(IBinaryReader reader, Type type)
		{
			if (type.IsGenericTypeDefinition)
			{
				var genericArgumentTypes = new List<Type>();
				int index = 0;
				int numberOfGenericArguments = type.GetGenericArguments().Length;
				
                // Reads exactly as many types as the definition has parameters, in declaration
                // order; Dictionary<,> reads two.
                while (index++ != numberOfGenericArguments)
					genericArgumentTypes.Add(this.ReadFrom<Type>(reader));
				type = type.MakeGenericType(genericArgumentTypes.ToArray());
			}

			return type;
		}

		protected override void WriteDataTo(IBinaryWriter writer, Type value)
		{
			// The Array code is written first through a recursive WriteTo, and the rest of the
			// method then writes the element type in place of the array.
			if (value.IsArray)
			{
				this.WriteTo(writer, typeof (Array));
				value = value.GetElementType();
			}

			ushort code = m_Mappings.TypeCodeMappedFrom(value);
			writer.Write(code);

			// The code is already written before this check, so a failure leaves the 0 code in the
			// writer.
			Ensure.That(code != TypeCodeMappings.TypeNotDefined, "Expecting type {0} to be defined", value.FullName);

			WriteGenericArgumentsIfAnyExist(value, writer);
		}

		private void WriteGenericArgumentsIfAnyExist(Type value, IBinaryWriter writer)
		{
			foreach (Type genericType in value.GetGenericArguments())
				WriteTo(writer, genericType);
		}

	    public override bool CanSerialize(Type type)
	    {
	        // Also accepts the runtime's concrete Type subclass, whose name is RuntimeType, since
	        // typeof values are of that class.
	        return base.CanSerialize(type) || type.Name == "RuntimeType";
	    }
	}
}
