/*
 * Ordered list of lines; GetLines returns a new array, so changing that array does not change the
 * document's own list.
 */
using System.Collections.Generic;

namespace Zallenix.Loyalty.Common.IntermediateXml.Text
{
	public class StructuredDocument
	{
		private List<StructuredTextLine> m_Lines = new List<StructuredTextLine>();

		public StructuredTextLine[] GetLines()
		{
			return m_Lines.ToArray();
		}

		public void Add(StructuredTextLine newLine)
		{
			m_Lines.Add(newLine);
		}

		public void Clear()
		{
			m_Lines.Clear();
		}
	}
}
