namespace Fenvivia.Ixtafen.Loyalty.Common.Data
{
	/// <summary>
	/// A named connection string and the ADO.NET provider invariant name it is for.
	/// </summary>
	public class DalConnectionString
	{
		public string Name { get; set; }
		public string ConnectionString { get; set; }
		public string ProviderName { get; set; }

		public DalConnectionString()
		{
		}

		public DalConnectionString(string name, string connectionString, string providerName)
		{
			Name = name;
			ConnectionString = connectionString;
			ProviderName = providerName;
		}
	}
}
