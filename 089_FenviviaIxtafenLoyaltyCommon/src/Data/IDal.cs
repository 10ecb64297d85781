/*
 * Covers connecting, transaction control, and running SQL text or a prepared command. The results
 * are the affected row count, a DataSet, an open reader, or a single scalar.
 */
using System.Data;

namespace Fenvivia.Ixtafen.Loyalty.Common.Data
{
	/// <summary>
	/// One connection to one database, used by the static Dal.
	/// </summary>
	public interface IDal
	{
		bool HasActiveTransaction { get; }
		void Connect();
		void Disconnect();
		void BeginTrans();
		void Commit();
		void Rollback();
		int Perform(string sql);
		int Perform(IDbCommand command);
		DataSet Retrieve(string sql);
		DataSet Retrieve(IDbCommand command);
		IDataReader RetrieveReader(string sql, CommandBehavior behavior);
		IDataReader RetrieveReader(IDbCommand command, CommandBehavior behavior);
		object RetrieveScalar(string sql);
		object RetrieveScalar(IDbCommand command);
	}
}
