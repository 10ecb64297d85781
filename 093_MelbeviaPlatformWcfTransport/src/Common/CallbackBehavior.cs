namespace Melbevia.Platform.WcfTransport.Common
{
	/// <summary>
	/// Which subscribed clients a callback goes to: all of them, only the client whose call raised
	/// it, or every client but that one.
	/// </summary>
	public enum CallbackBehavior
	{
		AllClients,
		OriginatingClient,
		NotOriginatingClient
	}
}
