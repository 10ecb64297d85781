/*
 * Base for holders that keep an operations object with its terminal and close it once on Dispose.
 * Later Dispose calls do nothing because the object is cleared.
 */
using System;
using AtgConnect;

namespace OpsHolders
{
	internal abstract class OpsHolder<T> : IDisposable where T : class
	{
		ITerminalOps _terminalOps;

		T _ops;

		protected abstract void CloseOps(ITerminalOps terminalOps, T ops);

		protected T GetOps()
		{
			return _ops;
		}

		public OpsHolder(ITerminalOps terminalOps, T ops)
		{
			_terminalOps = terminalOps;
			_ops = ops;
		}

		public void Dispose()
		{
			if (_ops != null)
			{
				CloseOps(_terminalOps, _ops);
				_ops = default(T);
			}
		}
	}
}
