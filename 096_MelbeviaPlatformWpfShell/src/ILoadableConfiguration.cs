using System.Data;
using Melbevia.Platform.Collections;
using Melbevia.Platform.DataAccess;

namespace Melbevia.Platform.WpfShell
{
	/// <summary>
	/// Summary description for ILoadableConfiguration.
	/// </summary>
	public interface ILoadableConfiguration
	{
		/// <summary>
		/// Inserts or updates rows on the provided in-memory ADO dataset.
		/// </summary>
		/// <param name="dataset">A dataset to be updated.  Implementing classes are
		/// responsible for casting based on the type expected by the connection object
		/// from GetDataAdapter.</param>
		void UpdateDataSet( DataSet dataset );
		
		/// <summary>
		/// Returns a database adapter configured for inserting, updating, and querying
		/// the necessary table or tables within the underlying data connection.
		/// </summary>
		/// <param name="connection">Database connection object.</param>
		/// <returns>A database specific ADO adapter.</returns>
		IDbDataAdapter GetDataAdapter( IBaseDBConnection connection );

		/// <summary>
		/// Gets or sets the schema mapping properties.
		/// </summary>
		ParameterList MappingParameters { get; set; }

		/// <summary>
		/// Called prior to GetDataAdapter and UpdateDataSet, so that customers may take action that
		/// requires a write-enabled connection object.
		/// </summary>
		/// <param name="connection">Database connection object.</param>
		void PrepareTable( IBaseDBConnection connection );
	}
}
