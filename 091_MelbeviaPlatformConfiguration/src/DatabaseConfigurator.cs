using System.Data;

namespace Melbevia.Platform.Configuration
{
	/// <summary>
	/// Summary description for DatabaseConfigurator.
	/// </summary>
	public abstract class DatabaseConfigurator : Configurator
	{
		/// <summary>
		/// Holds the caller's DataSet itself; the reference is kept as given, with no null check.
		/// </summary>
		protected DataSet DataSet;
		
		public DatabaseConfigurator(DataSet dataset)
		{
		    DataSet = dataset;
		}
	}
}
