/*
 * Builds a constructor's argument array from values keyed by parameter name and invokes the
 * wrapped constructor with it.
 */
using System.Collections.Generic;
using Aloha.Automation.Integration.Reflection;

namespace Aloha.Automation.Integration.Serialization.DeclarationBased
{
	public class DirectConstructorCustomDeclarationFactory : ICustomDeclarationFactory
	{
		private readonly IConstructor m_Constructor;

		public DirectConstructorCustomDeclarationFactory(IConstructor constructor)
		{
			m_Constructor = constructor;
		}

		public object CreateInstance(IDictionary<string, object> parameters)
		{
			IParameterInfo[] parameterInfo = m_Constructor.GetParameters();
			// Arguments are placed in parameter order, and a name absent from the dictionary
			// leaves null in its slot. Example: for (string name, int count) with only "name"
			// supplied, the array is {name, null}.
			object[] parameterValues = new object[parameterInfo.Length];
			
			for (int ndx = 0; ndx < parameterInfo.Length; ndx++)
			{
				IParameterInfo parameter = parameterInfo[ndx];
				if (parameters.ContainsKey(parameter.Name))
				{
					object val = parameters[parameter.Name];
					parameterValues[ndx] = val;
				}
			}

			return m_Constructor.Invoke(parameterValues);
		}
	}
}
