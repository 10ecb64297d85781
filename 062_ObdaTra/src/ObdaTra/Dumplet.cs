using System;
using System.Text;

using TelteBex;

namespace ObdaTra
{
	/// <summary>
	/// Logs a string as hex and text columns, 16 characters per line.
	/// </summary>
	public static class Dumplet
	{
		// Number of characters to show per line
		static private int m_nChars = 16;

		public static bool Dump(string Title , string data)
		{
			// Returns true whether or not anything is logged. A null string throws once dumping is
			// enabled.
			if (!SecretStuff.DumpBuffers)
				return true;

            global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Trace, ".......................................");
            global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Trace, "Begin ObdaTra.Dumplet");
            global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Trace, ".......................................");
			StringBuilder sbHex  = new StringBuilder();
			StringBuilder sbText = new StringBuilder();

            global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Trace, Title);
		
			// Each UTF-16 unit above 0xFF prints more than two hex digits and shifts that line's
			// columns.
			for (int i = 0; i < data.Length; i++)
			{
				// Get single character
				int ch = data[i];
						
				// Append the hex value to our text line
				sbHex.AppendFormat("{0:X2}", ch);

				// Digits are masked unless private debugging is enabled
				if(!SecretStuff.PrivateDebug && ch >= 48 /* zero */ && ch <= 57 /* nine */ )
					ch = 'X';
			
				// Append the formatted character text 
				sbText.AppendFormat("{0}", Convert.ToChar(ch)); 

				// Check to see if we've displayed the characters per line limit yet
				if ((sbText.Length % m_nChars) == 0)
				{
					// Yes, we have.  Append the text line to the hex line
					// using two spaces as a separator between Hex and Text
					sbHex.AppendFormat("  {0}", sbText);
					// Log our combined line and reset our 2 line strings
                    global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Trace, sbHex.ToString());
					// Clearing both builders starts the next 16-character line.
					sbHex.Length = 0;
					sbText.Length = 0;
				}
			}

			// If we have anything left over, log it
			if (sbHex.Length > 0)
			{
				// Pad out the hex field with spaces if it's not displaying
				// the requested amount of characters per line.  This adds
				// spacing to the hex view so any text is lined up with proper
				// columns
				string toLog = sbHex.ToString().PadRight(m_nChars * 2) + "  " + sbText;
                // Example: 5 leftover characters give 10 hex digits, padded to 32 so the text
                // column lines up.
                global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Trace, toLog);
			}

            global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Trace, " ");
			return true;
		}
	 
	}
}
