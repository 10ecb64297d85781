/*
 * Wraps an employee operations object so that disposing the holder closes it through the terminal
 * that handed it out.
 */
using AtgConnect;
using OpsHolders;

namespace EmployeeOps
{
	class EmployeeOpsHolder : OpsHolder<IEmployeeOps>
	{
		public IEmployeeOps GetEmployeeOps()
		{
			return GetOps();
		}

		public EmployeeOpsHolder(ITerminalOps terminalOps, IEmployeeOps ops)
			: base(terminalOps, ops)
		{
		}

		protected override void CloseOps(ITerminalOps terminalOps, IEmployeeOps ops)
		{
			terminalOps.CloseEmployeeOps(ops);
		}
	}
}
