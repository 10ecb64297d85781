using System;

namespace Fenvivia.Ixtafen.Loyalty.Common.Data
{
	/// <summary>
	/// Names the database field a property maps to, when it differs from the property name.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class FieldMapAttribute : Attribute
	{
		public string DbFieldName { get; private set; }

		public FieldMapAttribute(string dbFieldName)
		{
			DbFieldName = dbFieldName;
		}
	}
}
