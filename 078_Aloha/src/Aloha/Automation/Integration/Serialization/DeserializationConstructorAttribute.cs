/*
 * Chooses which public constructor to deserialize through: the only one if a type has just one,
 * otherwise the first one carrying this attribute.
 */
using System;
using System.Reflection;

namespace Aloha.Automation.Integration.Serialization
{
	[AttributeUsage(AttributeTargets.Constructor)]
	public sealed class DeserializationConstructorAttribute : Attribute
	{
		public static ConstructorInfo ConstructorDeclaredOn(Type targetType)
		{
			ConstructorInfo[] constructors = targetType.GetConstructors();

			Ensure.That(
				constructors.Length > 0,
				"Expecting {0} to have a constructor to call when using custom serialization.",
				new object[] { targetType.Name });

			// With a single constructor, the attribute is not needed.
			if (constructors.Length == 1) return constructors[0];

			foreach (ConstructorInfo constructor in constructors)
			{
				if (constructor.GetCustomAttributes(typeof(DeserializationConstructorAttribute), false).Length > 0)
				{
					return constructor;
				}
			}

			// Several constructors with none marked is an error; there is no fallback to the first
			// constructor.
			throw new InvalidOperationException(
				string.Format(
					"Expecting {0} to be declared on one constructor of {1} when deserializing.",
					typeof(DeserializationConstructorAttribute).FullName,
					targetType.FullName
				));
		}
	}
}
