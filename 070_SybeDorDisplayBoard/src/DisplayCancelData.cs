/*
 * Serializable pair of terminal and check ids; the two-argument constructor takes the terminal id
 * first.
 */
using System;


namespace SybeDorDisplayBoard
{
	[Serializable]
	public class DisplayCancelData
	{
		public int CheckId { get; set; }
		public int TerminalId { get; set; }
		
		public DisplayCancelData() { }
		public DisplayCancelData(int terminal, int checkId)
		{
			CheckId = checkId;
			TerminalId = terminal;
		}
	}
}
