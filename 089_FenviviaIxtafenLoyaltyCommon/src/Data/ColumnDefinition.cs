using System.Reflection;

namespace Fenvivia.Ixtafen.Loyalty.Common.Data
{
	/// <summary>
	/// A table column and the entity property it maps to.
	/// </summary>
	public class ColumnDefinition
	{
		public string ColumnName { get; set; }
		public PropertyInfo Property { get; set; }
	}
}
