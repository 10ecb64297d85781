using System.Data;
using System.Data.Common;

namespace Fenvivia.Ixtafen.Loyalty.Common.Data
{
    /// <summary>
    /// Class DalProviderFactory
    /// </summary>
    public sealed class DalProviderFactory
    {
        /// <summary>
        /// Field _providerName
        /// </summary>
        private string _providerName;

        /// <summary>
        /// Gets the DataBaseFactory.
        /// </summary>
        /// <value>The DataBase factory.</value>
        public DbProviderFactory Factory
        {
            // The factory is looked up again on every access. An unregistered provider name throws
            // on the first call to any method, not in the constructor.
            get
            {
                return DbProviderFactories.GetFactory(_providerName);
            }
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="providerName">Name of the provider.</param>
        public DalProviderFactory(string providerName)
        {
            _providerName = providerName;
        }

        /// <summary>
        /// Gets the connection.
        /// </summary>
        /// <param name="connectionString">The connectionString.</param>
        /// <returns>IDbConnection</returns>
        public IDbConnection GetConnection(string connectionString)
        {
            // The connection is returned unopened, and the caller owns disposing it.
            DbConnection connection = Factory.CreateConnection();
            connection.ConnectionString = connectionString;
            return connection;
        }

        /// <summary>
        /// Gets the data adapter.
        /// </summary>
        /// <returns>IDbDataAdapter</returns>
        public IDbDataAdapter GetDataAdapter()
        {
            return (Factory.CreateDataAdapter());
        }

        /// <summary>
        /// Gets the command.
        /// </summary>
        /// <returns>IDbCommand</returns>
        public IDbCommand GetCommand()
        {
            return (Factory.CreateCommand());
        }

        /// <summary>
        /// Gets a command for the specified command text.
        /// </summary>
        /// <param name="commandText">The commandText.</param>
        /// <returns></returns>
        public IDbCommand GetCommand(string commandText)
        {
            IDbCommand command = Factory.CreateCommand();
            command.CommandText = commandText;
            return (command);
        }

        /// <summary>
        /// Gets a command with specifed text and a command timeout other than the default.
        /// </summary>
        /// <param name="commandText"></param>
        /// <param name="commandTimeout"></param>
        /// <returns></returns>
        public IDbCommand GetCommand(string commandText, int commandTimeout)
        {
            IDbCommand command = Factory.CreateCommand();
            command.CommandText = commandText;
            command.CommandTimeout = commandTimeout;
            return (command);
        }

        /// <summary>
        /// Gets a command with a timeout other than the factory default.
        /// </summary>
        /// <param name="timeoutInSeconds"></param>
        /// <returns></returns>
        public IDbCommand GetCommand(int timeoutInSeconds)
        {
            DbCommand command = Factory.CreateCommand();
            command.CommandTimeout = timeoutInSeconds;
            return (command);
        }

        /// <summary>
        /// Gets the command.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>IDbCommand</returns>
        public IDbCommand GetCommand(IDbConnection connection)
        {
            IDbCommand command = Factory.CreateCommand();
            command.Connection = connection;
            return (command);
        }

        /// <summary>
        /// Gets the command builder.
        /// </summary>
        /// <returns>DbCommandBuilder</returns>
        public DbCommandBuilder GetCommandBuilder()
        {
            return (Factory.CreateCommandBuilder());
        }

        /// <summary>
        /// Gets the connection string builder.
        /// </summary>
        /// <returns>DbConnectionStringBuilder</returns>
        public DbConnectionStringBuilder GetConnectionStringBuilder()
        {
            return (Factory.CreateConnectionStringBuilder());
        }

        /// <summary>
        /// Gets the parameter.
        /// </summary>
        /// <returns>DbParameter</returns>
        public DbParameter GetParameter()
        {
            return (Factory.CreateParameter());
        }

        /// <summary>
        /// Gets the db provider factories.
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable GetDbProviderFactories()
        {
            // Lists every provider registered in configuration, not only the one this instance
            // wraps.
            return (DbProviderFactories.GetFactoryClasses());
        }
    }
}
