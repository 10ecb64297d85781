namespace Fenvivia.Ixtafen.Loyalty.Common.Data
{
	/// <summary>
	/// Where ConnectionStringCache reads connection strings from on a cache miss.
	/// </summary>
	public interface IConnectionStringSource
	{
		DalConnectionString Get(string connectionStringName);
		string GetDefaultName();
	}
}
