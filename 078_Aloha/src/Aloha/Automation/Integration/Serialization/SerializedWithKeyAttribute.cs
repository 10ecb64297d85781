/*
 * Tags a field or property with the numeric key its value is stored under, plus optional read-only
 * and default settings.
 */
using System;
using Aloha.Automation.Integration.CodeAnnotationAttributes;

namespace Aloha.Automation.Integration.Serialization
{
	[AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class | AttributeTargets.Enum | AttributeTargets.Field | AttributeTargets.Property)]
	[MeansImplicitUse(ImplicitUseTargetFlags.Members)]
	public sealed class SerializedWithKeyAttribute : Attribute
	{
		private readonly ushort m_Key;
		public SerializedWithKeyAttribute(ushort key)
		{
			m_Key = key;
		}

		public ushort Key
		{
			get { return m_Key; }
		}

		/// <summary>
		/// When true, the value is read during deserialization but never written.
		/// </summary>
		public bool DeserializeOnly { get; set; }

		/// <summary>
		/// Becomes the element's explicit default, which ShouldSerialize compares a value against
		/// before writing it.
		/// </summary>
		public object DefaultValue { get; set; }
	}
}
