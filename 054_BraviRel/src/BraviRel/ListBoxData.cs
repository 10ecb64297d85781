/*
 * Holds an integer id and a name, and ToString returns only the name.
 */
using System.Runtime.InteropServices;

namespace BraviRel
{
	[ComVisible(false)]
	public class ListBoxData
	{
		public int Id { get; set; }

		public string Name { get; set; }

		public override string ToString()
		{
			return this.Name;
		}
	}
}
