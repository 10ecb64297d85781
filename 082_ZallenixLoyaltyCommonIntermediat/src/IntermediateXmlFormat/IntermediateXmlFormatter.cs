/*
 * Builds intermediate-format XML documents under a Document root. StringToIntermediateFormat first
 * cuts the text into plain-text and QR segments with SplitToSegments. It then writes each QR
 * segment as one QRString element and each plain-text line as a TextLine holding a Left element.
 * StructuredTextLinesToIntermediateFormat maps already structured lines directly, with no markup
 * parsing.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using Zallenix.Loyalty.Common.IntermediateXml.Text;

namespace Zallenix.Loyalty.Common.IntermediateXml.IntermediateXmlFormat
{
	public class IntermediateXmlFormatter : IIntermediateXmlFormatter
	{
		// Converts a string with special markup to the intermediate XML format.
		public XmlDocument StringToIntermediateFormat(string message)
		{
			// Null or empty input yields a document with no root element at all, not an empty
			// Document element.
			if (string.IsNullOrEmpty(message))
				return new XmlDocument();

			var segments = SplitToSegments(message);

			var xmlDocument = new XmlDocument();
			var root = (XmlElement) xmlDocument.AppendChild(xmlDocument.CreateElement(IntermediateXmlDefinition.RootElement));

			foreach (var segment in segments)
				switch (segment.Type)
				{
					case SegmentType.QrCode:
						root.AppendChild(xmlDocument.CreateElement(IntermediateXmlDefinition.QrStringElement)).InnerText = segment.Content;
						break;
					case SegmentType.PlainText:
						// Trailing separators produce empty lines: " code\n\n" splits into "
						// code", "" and "", which become three TextLine elements.
						var lines = segment.Content.Split(IntermediateXmlDefinition.LineSeparator, System.StringSplitOptions.None);
						foreach (var line in lines)
						{
							var parent = xmlDocument.CreateElement(IntermediateXmlDefinition.TextLineParentElement);
							parent.AppendChild(xmlDocument.CreateElement(IntermediateXmlDefinition.TextLineLeftElement)).InnerText = line;
							root.AppendChild(parent);
						}
						break;
				}

			return xmlDocument;
		}

		enum SegmentType
		{
			PlainText,
			QrCode
		}

		class Segment
		{
			public SegmentType Type { get; set; }
			public string Content { get; set; }
		}

		private List<Segment> SplitToSegments(string message)
		{
			var segments = new List<Segment>();

			// If a line consists of the QR code only, the code and the preceding line separator are removed.
			var segmentStrings = Regex.Split(message, "\\n?\\[QR\\]", RegexOptions.IgnoreCase);
			foreach (var segment in segmentStrings)
			{
				// A message that starts with [QR] yields an empty first piece, which is skipped
				// here.
				if (string.IsNullOrEmpty(segment))
					continue;

				// Only the first [/QR] closes the code: text before it is the QR content, with its
				// inner newlines kept, and text after it is plain text. A piece with no [/QR],
				// such as the text before the first [QR], is plain text.
				var match = Regex.Match(segment, @"\[/QR\]", RegexOptions.IgnoreCase);
				if (match.Success)
				{
					segments.Add(new Segment { Type = SegmentType.QrCode, Content = segment.Substring(0, match.Index) });
					var plainText = segment.Substring(match.Index + match.Value.Length);
					// When nothing lies between [/QR] and the next [QR], no segment is added, so
					// adjacent codes give two QRString elements with no empty TextLine between
					// them.
					if (!string.IsNullOrEmpty(plainText))
						segments.Add(new Segment { Type = SegmentType.PlainText, Content = plainText });
				}
				else
					segments.Add(new Segment { Type = SegmentType.PlainText, Content = segment });
			}

			return segments;
		}

		public XmlDocument StructuredTextLinesToIntermediateFormat(IEnumerable<StructuredTextLine> lines)
		{
			var xmlDocument = new XmlDocument();
			var root = (XmlElement) xmlDocument.AppendChild(xmlDocument.CreateElement(IntermediateXmlDefinition.RootElement));

			// Non-empty centered text wins and Left/Right are ignored. Otherwise an empty Left or
			// Right part is omitted, so a line with all parts empty becomes an empty TextLine.
			foreach (var line in lines)
				if (!string.IsNullOrEmpty(line.CenteredText))
					root.AppendChild(xmlDocument.CreateElement(IntermediateXmlDefinition.CenteredTextLineElement)).InnerText = line.CenteredText;
				else
				{
					var parent = root.AppendChild(xmlDocument.CreateElement(IntermediateXmlDefinition.TextLineParentElement));
					if (!string.IsNullOrEmpty(line.LeftText))
						parent.AppendChild(xmlDocument.CreateElement(IntermediateXmlDefinition.TextLineLeftElement)).InnerText = line.LeftText;
					if (!string.IsNullOrEmpty(line.RightText))
						parent.AppendChild(xmlDocument.CreateElement(IntermediateXmlDefinition.TextLineRightElement)).InnerText = line.RightText;
				}

			return xmlDocument;
		}
	}
}
