/*
 * Wraps a check operations object so that disposing the holder closes it through the terminal that
 * handed it out.
 */
using AtgConnect;
using OpsHolders;

namespace CheckOps
{
	class CheckOpsHolder : OpsHolder<ICheckOps>
	{
		public ICheckOps GetCheckOps()
		{
			return GetOps();
		}

		public CheckOpsHolder(ITerminalOps terminalOps, ICheckOps ops)
			: base(terminalOps, ops)
		{
		}

		protected override void CloseOps(ITerminalOps terminalOps, ICheckOps ops)
		{
			terminalOps.CloseCheckOps(ops);
		}
	}
}
