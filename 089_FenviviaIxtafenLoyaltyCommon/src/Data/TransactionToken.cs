using System;

namespace Fenvivia.Ixtafen.Loyalty.Common.Data
{
	/// <summary>
	/// Returned by Dal.BeginTransaction. Commit or Rollback ends the transaction on its connection
	/// name; disposing the token without either ends it too, without committing.
	/// </summary>
	public class TransactionToken : IDisposable
	{
		private readonly string _connectionName;
		private readonly Action<string> _cleanup;
		private readonly Action<string> _commit;
		private readonly Action<string> _rollback;

		public TransactionToken(string connectionName, Action<string> cleanup, Action<string> commit, Action<string> rollback)
		{
			_connectionName = connectionName;
			_cleanup = cleanup;
			_commit = commit;
			_rollback = rollback;
		}

		public void Commit()
		{
			_commit(_connectionName);
		}

		public void Rollback()
		{
			_rollback(_connectionName);
		}

		public void Dispose()
		{
			_cleanup(_connectionName);
		}
	}
}
