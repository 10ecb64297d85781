/*
 * Wraps a table operations object so that disposing the holder closes it through the terminal that
 * handed it out.
 */
using AtgConnect;
using OpsHolders;

namespace TableOps
{
	class TableOpsHolder : OpsHolder<ITableOps>
	{
		public ITableOps TableOps
		{
			get { return GetOps(); }
		}

		public TableOpsHolder(ITerminalOps terminalOps, ITableOps ops)
			: base(terminalOps, ops)
		{
		}

		protected override void CloseOps(ITerminalOps terminalOps, ITableOps ops)
		{
			terminalOps.CloseTableOps(ops);
		}
	}
}
