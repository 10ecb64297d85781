using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Threading;
using Fenvivia.Ixtafen.Loyalty.Common.Reflection;

namespace Fenvivia.Ixtafen.Loyalty.Common.Data
{
	/// <summary>
	/// The Dal class provides a static interface that may be used by your data access layer.
	/// </summary>
	public static class Dal
	{
		/// <summary>
		/// The default connection is looked up under the empty name, so every overload without a
		/// connection name shares one cache key and one transaction slot.
		/// </summary>
		public const string DefaultConnectionName = "";

		/// <summary>
		/// Each thread has its own map of open transactions keyed by connection name, so a
		/// transaction begun on one thread is never seen by another.
		/// </summary>
		[ThreadStatic]
		private static Dictionary<string, IDal> _tranDetails;

		/// <summary>
		/// Per thread, so LastStmtRunTime reports the last statement run on the calling thread
		/// only.
		/// </summary>
		[ThreadStatic]
		private static TimeSpan _stmtRuntime;

		/// <summary>
		/// -1 marks "never set"; the getter then reports 60.
		/// </summary>
		private static int _commandTimeout = -1;

		private static Dictionary<string, IDal> TranDetails
		{
			get
			{
				// ThreadStatic fields are initialised only on the first thread, so the map is
				// created lazily on each thread's first access.
				if (_tranDetails == null)
				{
					_tranDetails = new Dictionary<string, IDal>();
				}
				return _tranDetails;
			}
		}

		/// <summary>
		/// Set the sql text of the current command.  This is normally done by the constructor, however this extension method has been added
		/// so sql can be set after construction.  this improves readability.
		/// </summary>
		/// <param name="source">The existing command object.</param>
		/// <param name="text">The sql text.</param>
		/// <returns>Returns the source command object after setting the sql text.</returns>
		public static IDbCommand SetText(this IDbCommand source, string text)
		{
			source.CommandText = text;

			return source;
		}

		public static IDbCommand SetTimeout(this IDbCommand source, int timeout)
		{
			source.CommandTimeout = timeout;

			return source;
		}

		/// <summary>
		/// Add a parameter to the command
		/// </summary>
		/// <param name="source">The command object</param>
		/// <param name="name">The parameter name</param>
		/// <param name="value">The value of the parameter</param>
		/// <returns>The source command object</returns>
		public static IDbCommand AddParameter(this IDbCommand source, string name, object value)
		{
			var param = source.CreateParameter();

			param.ParameterName = name;
			param.Value = value;

			source.Parameters.Add(param);

			return source;
		}

		private static IDal GetDal()
		{
			return GetDal(DefaultConnectionName);
		}

		/// <summary>
		/// Return the IDal object.  In the case of a transaction, it will return the existing IDal object, otherwise
		/// it returns the newly created IDal implementation using _dalFactory.
		/// </summary>
		/// <returns></returns>
		private static IDal GetDal(string connectionName)
		{
			// Inside a transaction the same IDal must be reused so the statement runs on the
			// transaction's connection; otherwise a fresh IDal is built on each call.
			if (TranDetails.ContainsKey(connectionName))
			{
				return TranDetails[connectionName];
			}

			return _dalFactory(_connStrCache.Get(connectionName));
		}

		/// <summary>
		/// Running the setters here installs the default factory; without it _dalFactory stays null
		/// and every call fails.
		/// </summary>
		static Dal()
		{
			DalFactory = null;
			// The setter raises any value below 60 to 60; for example 30 is stored as 60 and 600
			// stays 600.
			DefaultCommandTimeout = 600;
		}

		/// <summary>
		/// Gets the time it took to run the last statement
		/// </summary>
		public static TimeSpan LastStmtRunTime
		{
			get { return _stmtRuntime; }
		}

		/// <summary>
		/// Get or sets a timeout value for all new commands initiated from now on.  Setting a value here will update ALL commands across all threads.
		/// </summary>
		public static int DefaultCommandTimeout
		{
			get
			{
				return _commandTimeout == -1 ? 60 : _commandTimeout;
			}
			set
			{
				// Zero passes this check and is then stored as 60.
				if (value < 0)
					throw new DalException("The default command timeout must be greater than zero");

				_commandTimeout = Math.Max(60, value);
			}
		}

		/// <summary>
		/// Sets a factory that is used to create IDal implementations.  Setting null restores the default,
		/// which is an instance of <see cref="AdoFacade"/>.
		/// </summary>
		public static Func<DalConnectionString, IDal> DalFactory
		{
			set
			{
				if (value == null)
				{
					// The timeout is read when each IDal is created, so a later change applies to
					// new commands on every thread.
					_dalFactory = cs => new AdoFacade(cs, Dal.DefaultCommandTimeout);
				}
				else
				{
					_dalFactory = value;
				}
			}
		}

		/// <summary>
		/// Sets the source where the connection strings come from.  The default connection string source is <see cref="AppConfigConnectionStringSource"/>
		/// </summary>
		public static IConnectionStringSource ConnectionStringSource
		{
			set
			{
				// Specifying the ConnectionStringSource after transactions are initiated leave traObjs in a bad state
				if (_tranDetails != null && _tranDetails.Count > 0)
					throw new DalException("There are pending transactions on one or more threads.  The connection string source cannot be set if there are pending transactions");

				if (value == null)
				{
					_connStrCache = new ConnectionStringCache(new AppConfigConnectionStringSource());
				}
				else
				{
					_connStrCache = new ConnectionStringCache(value);
				}
			}
		}

		private static ConnectionStringCache _connStrCache = new ConnectionStringCache(new AppConfigConnectionStringSource());

		/// <summary>
		/// Gets an IDbCommand by using the DalProviderFactory to create one based on the default connection string.
		/// </summary>
		/// <returns></returns>
		public static IDbCommand GetCommand()
		{
			return GetCommand(DefaultConnectionName);
		}

		/// <summary>
		/// Gets an IDbCommand by using the DalProviderFactory to create one based on the specified db name.
		/// </summary>
		/// <returns></returns>
		public static IDbCommand GetCommand(string dbName)
		{
			// Only the provider name is used, so the command has no connection; Perform, Retrieve
			// and the others supply one when they run it.
			var factory = new DalProviderFactory(_connStrCache.Get(dbName).ProviderName);
			return factory.GetCommand();
		}
		/// <summary>
		/// Execute the specified sql on the default database.
		/// </summary>
		/// <param name="sql"></param>
		/// <returns></returns>
		public static int Perform(string sql)
		{
			return Perform(DefaultConnectionName, sql);
		}

		public static int Perform(string ConnectionName, string sql)
		{
			int intRecordsAffected = 0;

			// The closeConnection flag is not needed here because the connection is closed by
			// ConnectAndRun unless a transaction holds it.
			ConnectAndRun(ConnectionName, disconnectWhenDone: true, dalAction: (d, closeConnection) => { intRecordsAffected = d.Perform(sql); });

			return intRecordsAffected;
		}
		public static int Perform(IDbCommand command)
		{
			return Perform(DefaultConnectionName, command);
		}

		public static int Perform(string connectionName, IDbCommand command)
		{
			int intRecordsAffected = 0;

			ConnectAndRun(connectionName, disconnectWhenDone: true, dalAction: (d, closeConnection) => { intRecordsAffected = d.Perform(command); });

			return intRecordsAffected;
		}

		/// <summary>
		/// Retrieve a resultset using the default connection
		/// </summary>
		/// <param name="sql">The query to execute</param>
		/// <returns></returns>
		public static DataSet Retrieve(string sql)
		{
			return Retrieve(DefaultConnectionName, sql);
		}

		public static DataSet Retrieve(string connectionName, string sql)
		{
			DataSet ds = null;

			ConnectAndRun(connectionName, disconnectWhenDone: true, dalAction: (d, closeConnection) => { ds = d.Retrieve(sql); });

			return ds;
		}

		public static DataSet Retrieve(IDbCommand command)
		{
			return Retrieve(DefaultConnectionName, command);
		}

		public static DataSet Retrieve(string connectionName, IDbCommand command)
		{
			DataSet ds = null;

			ConnectAndRun(connectionName, disconnectWhenDone: true, dalAction: (d, closeConnection) => { ds = d.Retrieve(command); });

			return ds;
		}

		/// <summary>
		/// Retrieves a DataTable using the default connection
		/// </summary>
		/// <param name="sql">The sql to run</param>
		/// <returns></returns>
		public static DataTable RetrieveTable(string sql)
		{
			return RetrieveTable(DefaultConnectionName, sql);
		}

		public static DataTable RetrieveTable(string connectionName, string sql)
		{
			var ds = Retrieve(connectionName, sql);

			// An empty DataSet would make Tables[0] throw a plain index error; this gives a
			// clearer DalException instead.
			if (ds.Tables.Count == 0)
				throw new DalException("RetrieveTable did not return any DataTables");

			return ds.Tables[0];
		}

		/// <summary>
		/// Retrieves a DataTable using the default connection
		/// </summary>
		/// <param name="command">The IDbCommand object to execute</param>
		/// <returns></returns>
		public static DataTable RetrieveTable(IDbCommand command)
		{
			return RetrieveTable(DefaultConnectionName, command);
		}

		public static DataTable RetrieveTable(string connectionName, IDbCommand command)
		{
			var ds = Retrieve(connectionName, command);

			if (ds.Tables.Count == 0)
				throw new DalException("RetrieveTable did not return any DataTables");

			return ds.Tables[0];
		}

		/// <summary>
		/// Retrieves a DataRowCollection using the DefaultDb Connection
		/// </summary>
		/// <param name="sql">The SQL to execute</param>
		/// <returns>The DataRowCollecton of the first table</returns>
		public static DataRowCollection RetrieveRows(string sql)
		{
			// Unlike RetrieveTable there is no check for zero tables, so an empty result throws an
			// index error.
			return Retrieve(DefaultConnectionName, sql).Tables[0].Rows;
		}

		public static DataRowCollection RetrieveRows(string connectionName, string sql)
		{
			return Retrieve(connectionName, sql).Tables[0].Rows;
		}

		/// <summary>
		/// Retrieves a DataRowCollection using the DefaultDb Connection
		/// </summary>
		/// <param name="cmd">The IDbCommand object</param>
		/// <returns>The DataRowCollecton of the first table</returns>
		public static DataRowCollection RetrieveRows(IDbCommand cmd)
		{
			return RetrieveRows(DefaultConnectionName, cmd);
		}

		public static DataRowCollection RetrieveRows(string connectionName, IDbCommand cmd)
		{
			return Retrieve(connectionName, cmd).Tables[0].Rows;
		}

		public static IDataReader RetrieveReader(string sql)
		{
			return RetrieveReader(DefaultConnectionName, sql);
		}

		public static IDataReader RetrieveReader(string connectionName, string sql)
		{
			IDataReader reader = null;
			// The reader must stay open after the call, so the connection is not closed here;
			// outside a transaction CloseConnection makes disposing the reader close it.
			ConnectAndRun(connectionName, disconnectWhenDone: false,
						  dalAction: (dal, closeConnection) =>
						  {
							  // Inside a transaction the connection belongs to the transaction, so
							  // the reader must not close it.
							  var connectionBehavior = closeConnection ? CommandBehavior.CloseConnection : CommandBehavior.Default;

							  reader = dal.RetrieveReader(sql, connectionBehavior);
						  });

			return reader;
		}

		public static IDataReader RetrieveReader(IDbCommand cmd)
		{
			return RetrieveReader(DefaultConnectionName, cmd);
		}

		public static IDataReader RetrieveReader(string connectionName, IDbCommand cmd)
		{
			IDataReader reader = null;
			ConnectAndRun(connectionName, disconnectWhenDone: false,
						  dalAction: (d, closeConnection) =>
						  {
							  var commandBehavior = closeConnection ? (CommandBehavior.CloseConnection) : CommandBehavior.Default;
							  reader = d.RetrieveReader(cmd, commandBehavior);
						  });

			return reader;
		}

		/// <summary>
		/// Execute a scalar query on the default database.
		/// </summary>
		/// <param name="sql"></param>
		/// <returns></returns>
		public static T RetrieveScalar<T>(string sql)
		{
			return RetrieveScalar<T>(DefaultConnectionName, sql);
		}

		public static T RetrieveScalar<T>(string connectionName, string sql)
		{
			object returnValue = null;
			ConnectAndRun(connectionName, disconnectWhenDone: true, dalAction: (d, closeConnection) => { returnValue = d.RetrieveScalar(sql); });

			return DalUtils.ConvertTo<T>(returnValue);
		}

		public static T RetrieveScalar<T>(IDbCommand command)
		{
			return RetrieveScalar<T>(DefaultConnectionName, command);
		}

		public static T RetrieveScalar<T>(string connectionName, IDbCommand command)
		{
			object returnValue = null;
			ConnectAndRun(connectionName, disconnectWhenDone: true, dalAction: (d, closeConnection) => { returnValue = d.RetrieveScalar(command); });

			return DalUtils.ConvertTo<T>(returnValue);
		}

		public static List<T> RetrieveList<T>(string sql) where T : class , new()
		{
            // Registers T before the reader is mapped onto new T instances.
            HyperTypeDescriptionProvider.Add(typeof(T));

			// Disposing the reader also closes the connection when no transaction is active.
			using (var reader = RetrieveReader(sql))
			{
				return EntityHelper.CreateList<T>(reader);
			}
		}

		public static List<T> RetrieveList<T>(string sql, Func<T> itemFactory, Action<T> postLoadAction) where T : class , new()
		{
            HyperTypeDescriptionProvider.Add(typeof(T));

			using (var reader = RetrieveReader(sql))
			{
				return EntityHelper.CreateList<T>(reader, itemFactory, postLoadAction);
			}
		}

		public static List<T> RetrieveList<T>(string connectionName, string sql) where T : class , new()
		{
            HyperTypeDescriptionProvider.Add(typeof(T));

			using (var reader = RetrieveReader(connectionName, sql))
			{
				return EntityHelper.CreateList<T>(reader);
			}
		}

		public static List<T> RetrieveList<T>(string connectionName, string sql, Func<T> itemFactory, Action<T> postLoadAction) where T : class , new()
		{
            HyperTypeDescriptionProvider.Add(typeof(T));

			using (var reader = RetrieveReader(connectionName, sql))
			{
				return EntityHelper.CreateList<T>(reader, itemFactory, postLoadAction);
			}
		}

		public static List<T> RetrieveList<T>(IDbCommand command) where T : class , new()
		{
            HyperTypeDescriptionProvider.Add(typeof(T));

			using (var reader = RetrieveReader(command))
			{
				return EntityHelper.CreateList<T>(reader);
			}
		}

		public static List<T> RetrieveList<T>(IDbCommand command, Func<T> itemFactory, Action<T> postLoadAction) where T : class , new()
		{
            HyperTypeDescriptionProvider.Add(typeof(T));

			using (var reader = RetrieveReader(command))
			{
				return EntityHelper.CreateList<T>(reader, itemFactory, postLoadAction);
			}
		}

		public static List<T> RetrieveList<T>(string connectionName, IDbCommand command) where T : class , new()
		{
            HyperTypeDescriptionProvider.Add(typeof(T));

			using (var reader = RetrieveReader(connectionName, command))
			{
				return EntityHelper.CreateList<T>(reader);
			}
		}

		public static List<T> RetrieveList<T>(string connectionName, IDbCommand command, Func<T> itemFactory, Action<T> postLoadAction) where T : class , new()
		{
            HyperTypeDescriptionProvider.Add(typeof(T));

			using (var reader = RetrieveReader(connectionName, command))
			{
				return EntityHelper.CreateList<T>(reader, itemFactory, postLoadAction);
			}
		}

		public static T Retrieve<T>(string sql) where T : class , new()
		{
            HyperTypeDescriptionProvider.Add(typeof(T));

			using (var reader = RetrieveReader(sql))
			{
				return EntityHelper.CreateItem<T>(reader);
			}
		}

		public static T Retrieve<T>(string connectionName, string sql) where T : class , new()
		{
            HyperTypeDescriptionProvider.Add(typeof(T));

			using (var reader = RetrieveReader(connectionName, sql))
			{
				return EntityHelper.CreateItem<T>(reader);
			}
		}

		public static T Retrieve<T>(IDbCommand command) where T : class , new()
		{
            HyperTypeDescriptionProvider.Add(typeof(T));

			using (var reader = RetrieveReader(command))
			{
				return EntityHelper.CreateItem<T>(reader);
			}
		}

		public static T Retrieve<T>(string connectionName, IDbCommand command) where T : class , new()
		{
            HyperTypeDescriptionProvider.Add(typeof(T));

			using (var reader = RetrieveReader(connectionName, command))
			{
				return EntityHelper.CreateItem<T>(reader);
			}
		}

		/// <summary>
		/// Begin a transaction on the default IDal object.
		/// </summary>
		/// <returns>A TransactionToken object that you will use to commit, rollback, or dispose the transaction.</returns>
		public static TransactionToken BeginTransaction()
		{
			return BeginTransaction(DefaultConnectionName);
		}

		/// <summary>
		/// Begin a transaction on the specified IDal object.
		/// </summary>
		/// <param name="connectionName"></param>
		/// <returns></returns>
		public static TransactionToken BeginTransaction(string connectionName)
		{
			if (TranDetails.ContainsKey(connectionName))
			{
				throw new DalException(String.Format("A transaction has already been initiated on connection '{0}' on thread Name:'{1}' ID:{2}.  Nested transactions are not supported", connectionName, Thread.CurrentThread.Name, Thread.CurrentThread.ManagedThreadId));
			}

			// A new IDal is always created here, never taken from the map; it is stored only after
			// Connect and BeginTrans succeed, so a failure there leaves no entry.
			IDal dal = _dalFactory(_connStrCache.Get(connectionName));
			dal.Connect();
			dal.BeginTrans();
			TranDetails.Add(connectionName, dal);

			// The token is given Cleanup, Commit and Rollback so it can end the transaction on
			// this connection name.
			return new TransactionToken(connectionName, Cleanup, Commit, Rollback);
		}


		public static void ExecInTran(Action action)
		{
			using (BeginTransaction())
			{
				action();

				// The action may already have committed or rolled back; committing again would
				// throw in CheckTranIsActive. If the action throws, no commit happens and
				// disposing the token ends the transaction.
				if (TransactionExists(DefaultConnectionName))
					Commit();
			}
		}

		public static void ExecInTran(string connectionName, Action action)
		{
			using (BeginTransaction(connectionName))
			{
				action();

				if (TransactionExists(connectionName))
					Commit(connectionName);
			}
		}

		public static bool HasActiveTransaction()
		{
			return TransactionExists(DefaultConnectionName);
		}

		public static bool HasActiveTransaction(string connectionName)
		{
			return TransactionExists(connectionName);
		}

		public static DalConnectionString GetConnectionString()
		{
			return GetConnectionString(DefaultConnectionName);
		}

		public static DalConnectionString GetConnectionString(string connectionName)
		{
			return _connStrCache.Get(connectionName);
		}

		public static void RemoveConnectionString(string connectionName)
		{
			_connStrCache.Remove(connectionName);
		}

		public static void SetConnectionString(DalConnectionString connectionString)
		{
			_connStrCache.Set(connectionString);
		}

		public static void SetConnectionString(string connectionName, string sqlServerConnectionString)
		{
			SetConnectionString(new DalConnectionString {ConnectionString = sqlServerConnectionString, Name = connectionName, ProviderName = "System.Data.SqlClient"});
		}

		public static void ClearConnectionStringCache()
		{
			// Creating a new cache drops every cached and set connection string; it throws while
			// the calling thread has a pending transaction.
			ConnectionStringSource = null;
		}

		/// <summary>
		/// Commits the transaction on the IDal object of the default connection
		/// </summary>
		private static void Commit()
		{
			Commit(DefaultConnectionName);
		}

		private static void Commit(string connectionName)
		{
			CheckTranIsActive(connectionName);

			// Cleanup runs only after Commit returns; if Commit throws, the entry stays in place
			// until the token is disposed.
			GetDal(connectionName).Commit();

			Cleanup(connectionName);
		}

		private static void Rollback()
		{
			Rollback(DefaultConnectionName);
		}

		/// <summary>
		/// Performs a Rollback on the tran datastore object
		/// </summary>
		private static void Rollback(string connectionName)
		{
			CheckTranIsActive(connectionName);

			GetDal(connectionName).Rollback();

			Cleanup(connectionName);
		}

		/// <summary>
		/// Called when a transaction is committed or rolled back
		/// </summary>
		private static void Cleanup()
		{
			Cleanup(DefaultConnectionName);
		}

		private static void Cleanup(string connectionName)
		{
			// Repeated calls do nothing, so disposing a token after a commit or rollback is
			// harmless.
			if (TransactionExists(connectionName))
			{
				// Disconnect comes before removal because GetDal can find the transaction's IDal
				// only while the entry exists.
				GetDal(connectionName).Disconnect();
				RemoveTransaction(connectionName);
			}
		}

		private static void CheckTranIsActive(string connectionName)
		{
			if (!TranDetails.ContainsKey(connectionName))
			{
				throw new DalException(String.Format("No transaction has been initiated for connection '{0}' on thread Name: '{1}' ID:{2}.  Call Dal.BeginTransaction(string) to initiate a transaction.", connectionName, Thread.CurrentThread.Name, Thread.CurrentThread.ManagedThreadId));
			}
		}

		private static void RemoveTransaction(string connectionName)
		{
			if (TranDetails.ContainsKey(connectionName))
			{
				TranDetails.Remove(connectionName);
			}
		}

		private static bool TransactionExists(string connectionName)
		{
			return TranDetails.ContainsKey(connectionName);
		}

		/// <summary>
		/// Runs the action on the IDal object for the connection.  If no transaction is active, a connection is opened first and,
		/// when requested, closed afterwards.  The elapsed time is recorded in <see cref="LastStmtRunTime"/>.
		/// </summary>
		/// <param name="connectionName">The name of the connection.</param>
		/// <param name="disconnectWhenDone">Whether to disconnect after the action when no transaction is active.</param>
		/// <param name="dalAction">The action to run; its second argument tells whether the connection is not part of a transaction.</param>
		private static void ConnectAndRun(string connectionName, bool disconnectWhenDone, Action<IDal, bool> dalAction)
		{
			// The time covers the whole call including connect and disconnect; it is not recorded
			// if the action throws.
			var stopWatch = Stopwatch.StartNew();
			IDal dal = GetDal(connectionName);

			// The flag is read once so the connect and disconnect decisions match even if the
			// action ends the transaction.
			bool hasActiveTransaction = dal.HasActiveTransaction;

			try
			{
				if (!hasActiveTransaction)
					dal.Connect();

				dalAction(dal, !hasActiveTransaction);
			}
			catch
			{
				// When the action fails no reader holds the connection, so it is closed here.
				if (!hasActiveTransaction && !disconnectWhenDone)
					dal.Disconnect();
				throw;
			}
			finally
			{
				// Readers pass false here so the connection stays open until the reader is
				// disposed.
				if (!hasActiveTransaction && disconnectWhenDone)
					dal.Disconnect();
			}

			stopWatch.Stop();

			_stmtRuntime = stopWatch.Elapsed;
		}

		private static Func<DalConnectionString, IDal> _dalFactory;
	}
}
