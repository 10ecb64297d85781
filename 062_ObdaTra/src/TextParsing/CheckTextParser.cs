/*
 * Extracts the text of every PRINTLINE element from an XML document, one output line each, reading
 * both a COMMANDS root and a VOUCHERS/PRINT/COMMANDS layout.
 */
using System.Runtime.CompilerServices;
using System.Xml;
using System.Text;
using System;

namespace TextParsing
{
	internal class CheckTextParser
	{
		

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string Parse(string xmlData)
		{
			StringBuilder sb = new StringBuilder();
			try 
			{
				XmlDocument x = new XmlDocument();
				x.XmlResolver = null;
				// Whitespace is kept so spaces inside each PRINTLINE reach the output unchanged.
				x.PreserveWhitespace = true;
				x.LoadXml(xmlData);
				
				XmlNodeList printLines = x.SelectNodes("/COMMANDS/PRINTLINE");
				if (printLines != null)
				{
					foreach (XmlNode n in printLines)
					{
						sb.AppendLine(n.InnerText);
					}
				}

				XmlNodeList printLines2 = x.SelectNodes("/VOUCHERS/PRINT/COMMANDS/PRINTLINE");
				if (printLines2 != null)
				{
					foreach (XmlNode n in printLines2)
					{
						sb.AppendLine(n.InnerText);
					}
				}

			}
			catch (Exception ex) 
			{
				// Malformed XML is logged rather than thrown, and an empty string is returned
				// because nothing was appended before loading failed.
				global::ObdaTra.LoyaltyLog.Writer.WriteException("CheckTextParser.Parse" , ex, "Parse" , 36);
			}
			return sb.ToString();
		}
	}
}
