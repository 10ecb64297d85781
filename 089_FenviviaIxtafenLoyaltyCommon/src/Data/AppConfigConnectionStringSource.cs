/*
 * Reads named connection strings from the application configuration file and returns them as
 * DalConnectionString values, or null when the name is not configured.
 */
using System.Configuration;

namespace Fenvivia.Ixtafen.Loyalty.Common.Data
{
	public class AppConfigConnectionStringSource : IConnectionStringSource
	{
		public DalConnectionString Get(string connectionStringName)
		{
			ConnectionStringSettings connInfo = ConfigurationManager.ConnectionStrings[connectionStringName];

			return connInfo == null ? null : new DalConnectionString(connInfo.Name, connInfo.ConnectionString, connInfo.ProviderName);
		}

		public string GetDefaultName()
		{
			return "default";
		}
	}
}
