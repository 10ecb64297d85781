/*
 * Wraps one lazily created connection and at most one transaction. Connect must come before
 * BeginTrans or any command, because Prepare attaches whatever connection and transaction are
 * current. Disconnect disposes both and clears them, so a later Connect makes a new connection.
 */
using System.Data;

namespace Fenvivia.Ixtafen.Loyalty.Common.Data
{
	/// <summary>
	/// The default IDal: runs commands over the ADO.NET provider named by the connection string,
	/// through DalProviderFactory. Commands run on this facade's connection and, while one is
	/// open, its transaction.
	/// </summary>
	public class AdoFacade : IDal
	{
		private readonly DalConnectionString _connectionString;
		private readonly DalProviderFactory _factory;
		private readonly int _commandTimeout;
		private IDbConnection _connection;
		private IDbTransaction _transaction;

		public AdoFacade(DalConnectionString connectionString, int commandTimeout)
		{
			if (connectionString == null)
				throw new DalException("No connection string was found for the requested connection");

			_connectionString = connectionString;
			_factory = new DalProviderFactory(connectionString.ProviderName);
			_commandTimeout = commandTimeout;
		}

		public bool HasActiveTransaction
		{
			get { return _transaction != null; }
		}

		public void Connect()
		{
			// The connection object is made once and reused. A closed one is reopened rather than
			// recreated.
			if (_connection == null)
				_connection = _factory.GetConnection(_connectionString.ConnectionString);
			if (_connection.State != ConnectionState.Open)
				_connection.Open();
		}

		public void Disconnect()
		{
			if (_transaction != null)
			{
				_transaction.Dispose();
				_transaction = null;
			}
			if (_connection != null)
			{
				_connection.Dispose();
				_connection = null;
			}
		}

		public void BeginTrans()
		{
			if (_transaction != null)
				throw new DalException("A transaction is already active on this connection");
			_transaction = _connection.BeginTransaction();
		}

		public void Commit()
		{
			// Commit and Rollback both need an earlier BeginTrans. Clearing the field afterwards
			// is what lets the next BeginTrans start a new transaction.
			_transaction.Commit();
			_transaction = null;
		}

		public void Rollback()
		{
			_transaction.Rollback();
			_transaction = null;
		}

		public int Perform(string sql)
		{
			return Perform(_factory.GetCommand(sql));
		}

		public int Perform(IDbCommand command)
		{
			return Prepare(command).ExecuteNonQuery();
		}

		public DataSet Retrieve(string sql)
		{
			return Retrieve(_factory.GetCommand(sql));
		}

		public DataSet Retrieve(IDbCommand command)
		{
			var ds = new DataSet();
			using (var reader = Prepare(command).ExecuteReader())
			{
				// Load moves to the next result set itself, so each result gets its own table.
				while (!reader.IsClosed)
					ds.Tables.Add().Load(reader);
			}
			return ds;
		}

		public IDataReader RetrieveReader(string sql, CommandBehavior behavior)
		{
			return RetrieveReader(_factory.GetCommand(sql), behavior);
		}

		public IDataReader RetrieveReader(IDbCommand command, CommandBehavior behavior)
		{
			// The reader is returned open, so the caller owns it and must close it. The behavior
			// flags, such as CloseConnection, go straight to the provider.
			return Prepare(command).ExecuteReader(behavior);
		}

		public object RetrieveScalar(string sql)
		{
			return RetrieveScalar(_factory.GetCommand(sql));
		}

		public object RetrieveScalar(IDbCommand command)
		{
			return Prepare(command).ExecuteScalar();
		}

		private IDbCommand Prepare(IDbCommand command)
		{
			// Every command, including one the caller built, is bound here to this facade's
			// connection, its current transaction (null when none) and the command timeout,
			// replacing any values the command already had.
			command.Connection = _connection;
			command.Transaction = _transaction;
			command.CommandTimeout = _commandTimeout;
			return command;
		}
	}
}
