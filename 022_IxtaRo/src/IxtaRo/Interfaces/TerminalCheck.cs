/*
 * Wraps check operations so disposing, for example at the end of a using block, passes them to the
 * parent terminal's CloseCheckOps.
 */
using System;
using AtgConnect;

namespace IxtaRo.Interfaces
{
	public class TerminalCheck : IDisposable
	{
		private ITerminalOps localTerm;
		public ICheckOps CheckOps { get; private set; }

		public TerminalCheck(ICheckOps check, ITerminalOps parentTerm)
		{
			CheckOps = check;
			localTerm = parentTerm;
		}

		public void Dispose()
		{
			localTerm.CloseCheckOps(this.CheckOps);
		}
	}
}
