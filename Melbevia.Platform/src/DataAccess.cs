using System.Data;

namespace Melbevia.Platform.DataAccess
{
    /// <summary>An open database connection, its current transaction (or null) and the accessor that runs commands on it.</summary>
    public interface IBaseDBConnection
    {
        IDbConnection Connection { get; }
        IDbTransaction Transaction { get; }
        DataAccessor DataAccessor { get; }
    }

    /// <summary>Runs commands on a connection, inside its transaction when one is open.</summary>
    public class DataAccessor
    {
        public int ExecuteNonQuery(IBaseDBConnection connection, CommandType commandType, string commandText, IDataParameter[] parameters)
        {
            using (IDbCommand command = connection.Connection.CreateCommand())
            {
                command.CommandType = commandType;
                command.CommandText = commandText;
                command.Transaction = connection.Transaction;
                if (parameters != null)
                {
                    foreach (IDataParameter parameter in parameters)
                    {
                        command.Parameters.Add(parameter);
                    }
                }
                return command.ExecuteNonQuery();
            }
        }
    }
}
