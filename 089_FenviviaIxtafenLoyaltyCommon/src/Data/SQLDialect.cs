namespace Fenvivia.Ixtafen.Loyalty.Common.Data
{
	/// <summary>
	/// How SqlBuilder.ToSql writes dates. SQLServer comes first so it is the default dialect.
	/// </summary>
	public enum SQLDialect
	{
		SQLServer,
		Oracle,
		ODBC,
		MSAccess,
		Other,
		UseDefault
	}
}
