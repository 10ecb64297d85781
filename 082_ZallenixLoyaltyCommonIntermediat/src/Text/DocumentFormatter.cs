using System.Collections.Generic;
using System.Text;

namespace Zallenix.Loyalty.Common.IntermediateXml.Text
{
	/// <summary>
	/// Lays out structured lines as fixed-width text, one string per line, each at most the line
	/// width.
	/// </summary>
	public class DocumentFormatter
	{
		private readonly int m_LineWidth;

		public DocumentFormatter(int lineWidth)
		{
			m_LineWidth = lineWidth;
		}

		public string[] Format(StructuredDocument document)
		{
			var resultLines = new List<string>();
			var buffer = new StringBuilder();

			foreach (var line in document.GetLines())
			{
				// The buffer is reused; resetting its length clears the previous line.
				buffer.Length = 0;

				if (!string.IsNullOrEmpty(line.LeftText))
					buffer.Append(line.LeftText);

				if (!string.IsNullOrEmpty(line.CenteredText))
				{
					// With width 40 and text length 6, the text starts at 17; odd widths round
					// down.
					int desiredIndex = m_LineWidth/2 - line.CenteredText.Length/2;
					AccomodateTextToBuffer(buffer, desiredIndex, line.CenteredText);
				}

				if (!string.IsNullOrEmpty(line.RightText))
				{
					// Right text ends at the last column; with width 40 and text "12.50" it starts
					// at 35.
					int desiredIndex = m_LineWidth - line.RightText.Length;
					AccomodateTextToBuffer(buffer, desiredIndex, line.RightText);
				}

				// Overlong text or wide left text is cut at the line width.
				if (buffer.Length > m_LineWidth)
					buffer.Length = m_LineWidth;

				// If buffer is empty, we want to add a single white-space to produce a newline.
				// Otherwise, the printer will not make a newline.
				if (buffer.Length == 0)
					buffer.Append(" ");

				resultLines.Add(buffer.ToString());
			}

			return resultLines.ToArray();
		}

		// Appends padding (' ') or truncates the buffer to accomodate text at given desiredIndex.
		// The desiredIndex do not have to dependon the initial length of the builder.
		private void AccomodateTextToBuffer(StringBuilder builder, int desiredIndex, string text)
		{
			// Text longer than the line would give a negative index; clamping puts it at column 0.
			if (desiredIndex < 0)
				desiredIndex = 0;

			// Do not insert long buffers
			if (builder.Length > desiredIndex)
				builder.Length = desiredIndex;

			// Do not insert short buffers!
			else if (builder.Length < desiredIndex)
			{
				int paddingLength = desiredIndex - builder.Length;
				builder.Append(' ', paddingLength);
			}

			builder.Append(text);
		}
	}
}
