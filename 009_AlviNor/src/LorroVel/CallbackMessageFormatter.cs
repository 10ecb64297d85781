/*
 * Converts message text containing %...% tags into WPF Paragraphs for display or into XElements
 * for printing. Both paths use one scanner, FormatMessage. It walks percent-delimited pairs, lets
 * an alignment table switch the alignment of the text that follows, and lets a replacement table
 * insert fixed elements. The text between tags becomes one element carrying the current alignment.
 * For display, newline and cut tags are replaced by strings before scanning, so the display
 * replacement table is empty.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Xml.Linq;

namespace LorroVel
{
	public static class CallbackMessageFormatter
	{
		/// <summary>
		/// Every tag has a long and a short spelling, and both map to the same value in each table.
		/// </summary>
		private const string PrintCenterTag = "%PRINT_CENTER%";
		private const string PrintCenterShortTag = "%PC%";
		private const string PrintLeftTag = "%PRINT_LEFT%";
		private const string PrintLeftShortTag = "%PL%";
		private const string PrintNewLineTag = "%PRINT_NEWLINE%";
		private const string PrintNewLineShortTag = "%PNL%";
		private const string PrintCutTag = "%PRINT_CUT%";
		private const string PrintCutShortTag = "%PCUT%";

		#region Formatting Rules
		/// <summary>
		/// The values must be TextAlignment member names, because AddParagraph parses them with
		/// Enum.Parse.
		/// </summary>
		private static readonly Dictionary<string, string> DisplayAlignmentRules = new Dictionary<string, string>
		                                                                           	{
		                                                                           		{PrintCenterTag, "Center"},
		                                                                           		{PrintCenterShortTag, "Center"},
		                                                                           		{PrintLeftTag, "Left"},
		                                                                           		{PrintLeftShortTag, "Left"}
		                                                                           	};

		private static readonly Dictionary<string, string> DisplayReplacementRules = new Dictionary<string, string>
		                                                                             	{
		                                                                             		{PrintNewLineTag, Environment.NewLine},
		                                                                             		{PrintNewLineShortTag, Environment.NewLine},
		                                                                             		{PrintCutTag, ""},
		                                                                             		{PrintCutShortTag, ""}
		                                                                             	};

		/// <summary>
		/// The values become the names of the XML elements that wrap the text.
		/// </summary>
		private static readonly Dictionary<string, string> PrintingAlignmentRules = new Dictionary<string, string>
		                                                                            	{
		                                                                            		{PrintCenterTag, "PRINTCENTERED"},
		                                                                            		{PrintCenterShortTag, "PRINTCENTERED"},
		                                                                            		{PrintLeftTag, "PRINTLINE"},
		                                                                            		{PrintLeftShortTag, "PRINTLINE"}
		                                                                            	};

		/// <summary>
		/// The same XElement object is appended each time its tag appears, in every message.
		/// </summary>
		private static readonly Dictionary<string, XElement> PrintingReplacementRules = new Dictionary<string, XElement>
		                                                                                	{
		                                                                                		{PrintNewLineTag, new XElement("LINEFEED", 1)},
		                                                                                		{PrintNewLineShortTag, new XElement("LINEFEED", 1)},
		                                                                                		{PrintCutTag, new XElement("CUT", "FULL")},
		                                                                                		{PrintCutShortTag, new XElement("CUT", "FULL")}
		                                                                                	};
		#endregion

		/// <summary>
		/// Replacing these tags first means a newline becomes part of a paragraph's text instead of
		/// starting a new paragraph. For example, "%PC%Hi%PNL%there" gives one centered paragraph,
		/// "Hi", a line break, then "there". A cut tag simply disappears.
		/// </summary>
		public static List<Paragraph> FormatDisplayMessage(string messageBody)
		{
			foreach (var rule in DisplayReplacementRules)
			{
				messageBody = messageBody.Replace(rule.Key, rule.Value);
			}

			// An empty Paragraph dictionary satisfies the generic T, so no tag is ever treated as
			// a replacement on the display path.
			return FormatMessage(messageBody, DisplayAlignmentRules, new Dictionary<string, Paragraph>());
		}

		public static List<XElement> FormatPrintingMessage(string messageBody)
		{
			return FormatMessage(messageBody, PrintingAlignmentRules, PrintingReplacementRules);
		}

		#region Generic Logic
		/// <summary>
		/// Trace for printing "%PL%Total%PNL%Thanks". "%PL%" at 0..3 sets the alignment to
		/// PRINTLINE. "%PNL%" at 9..13 flushes "Total" as PRINTLINE and appends LINEFEED. No '%' is
		/// left, so "Thanks" is added as PRINTLINE.
		/// </summary>
		private static List<T> FormatMessage<T>(string messageBody, Dictionary<string, string> alignmentRules, Dictionary<string, T> replacementRules)
		{
			var elements = new List<T>();
			var textStartIndex = 0;     //index of start of bare text (no tags) encountered.
			var readingIndex = 0;       //index of where the processing(reading) is currently at. this index processes incrementally and sometimes jumps foward.
			// Text before any alignment tag is centered. Every alignment table must contain
			// PrintCenterTag, or this lookup throws KeyNotFoundException.
			var currentTextAlignment = alignmentRules[PrintCenterTag];
			
			while (true)
			{
				var startTagIndex = messageBody.IndexOf('%', readingIndex);
				var endTagIndex = messageBody.IndexOf('%', startTagIndex + 1);

				// The search resumes at the closing '%' so that it can open the next tag when this
				// pair is unknown. In "50%%PC%x", "%%" at 2..3 is unknown, the next search starts
				// at 3, and it finds "%PC%". Unknown pairs stay in the text because textStartIndex
				// does not move.
				readingIndex = endTagIndex;
				if (startTagIndex == -1 || endTagIndex == -1)
				{
					break;
				}

				var tag = messageBody.Substring(startTagIndex, endTagIndex - startTagIndex + 1);

				if (alignmentRules.ContainsKey(tag))
				{
					// This only skips a tag at index 0. AddElement already ignores empty spans, so
					// consecutive tags never produce empty elements.
					if (startTagIndex > 0)
					{
						AddElement(elements, messageBody, textStartIndex, startTagIndex, currentTextAlignment);
					}
					currentTextAlignment = alignmentRules[tag];
					UpdateIndexes(endTagIndex, ref textStartIndex, ref readingIndex);
				}
				// No key appears in both tables of a pair, so at most one of the two branches runs
				// for each tag.
				if (replacementRules.ContainsKey(tag))
				{
					AddElement(elements, messageBody, textStartIndex, startTagIndex, currentTextAlignment);
					elements.Add(replacementRules[tag]);
					UpdateIndexes(endTagIndex, ref textStartIndex, ref readingIndex);
				}
			}

			// Flushes the trailing text, including any unmatched '%' or unknown tag text.
			AddElement(elements, messageBody, textStartIndex, messageBody.Length, currentTextAlignment);

			return elements;
		}

		private static void AddElement<T>(List<T> elements, string body, int textStartIndex, int textEndIndex, string currentTextAlignment)
		{
			if (textEndIndex - textStartIndex > 0)
			{
				// The target is chosen by the runtime type. For any T other than XElement or
				// Paragraph, nothing is added.
				if (typeof (T) == typeof (XElement))
				{
					AddXElement((List<XElement>) (object) elements, body, textStartIndex, textEndIndex, currentTextAlignment);
				}
				else if (typeof (T) == typeof (Paragraph))
				{
					AddParagraph((List<Paragraph>) (object) elements, body, textStartIndex, textEndIndex, currentTextAlignment);
				}
			}
		}

		private static void AddParagraph(List<Paragraph> paragraphs, string body, int textStartIndex, int textEndIndex, string currentTextAlignment)
		{
			var paragraph = new Paragraph(new Run(body.Substring(textStartIndex, textEndIndex - textStartIndex)))
			                	{
			                		// Enum.Parse throws ArgumentException for a name that is not a
			                		// TextAlignment member. A zero margin removes the default
			                		// spacing between paragraphs.
			                		TextAlignment = (TextAlignment) Enum.Parse(typeof (TextAlignment), currentTextAlignment),
			                		Margin = new Thickness(0)
			                	};
			paragraphs.Add(paragraph);
		}

		private static void AddXElement(List<XElement> elements, string body, int textStartIndex, int textEndIndex, string currentTextAlignment)
		{
			// For example, centered text "Hi" becomes <PRINTCENTERED>Hi</PRINTCENTERED>.
			elements.Add(new XElement(currentTextAlignment, body.Substring(textStartIndex, textEndIndex - textStartIndex)));
		}

		private static void UpdateIndexes(int endTagIndex, ref int textStartIndex, ref int readingIndex)
		{
			// The next span of text starts just after the closing '%', and scanning continues from
			// there.
			textStartIndex = endTagIndex + 1;
			readingIndex = textStartIndex;
		}
		#endregion
	}
}
