namespace Melbevia.ConfigService
{
	/// <summary>
	/// A POS interface the guest manager's configuration service loads (GuestManagerCommon's
	/// IClientPosInterface is one). Nothing in the code calls a member of it.
	/// </summary>
	public interface IPosInterface
	{
	}
}
