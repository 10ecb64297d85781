namespace SyveTix.REST
{
	/// <summary>
	/// Identifies which process hosts a REST server.
	/// </summary>
	public enum ZallenixRestServerLocation
	{
		ZallenixMainService,
		ZallenixFenviviaProcess,
		Client,
		// The back-office plug-ins (022 BOH, 018 EQL_Local) serve from the main service's port, the
		// FOH plug-ins (013 LocalInstallationOnly, 054 AlohaTransport) from the Fenvivia process's port.
		EQL_Local,
		LocalInstallationOnly,
		BOH,
		AlohaTransport
	}
}
