namespace SyveTix.REST
{
	/// <summary>
	/// Identifies which process hosts a REST server.
	/// </summary>
	public enum ZallenixRestServerLocation
	{
		ZallenixMainService,
		ZallenixFenviviaProcess,
		Client
	}
}
