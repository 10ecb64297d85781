namespace SybeDorAlohaActivityReceiver
{
	/// <summary>
	/// Defines the interface required for managing loyalty integrations and their clients.
	/// </summary>
	public interface ILoyaltyIntegrationManager
	{
		/// <summary>
		/// Call to register a loyalty integration.
		/// </summary>
		void Register<TClientInterface>(ILoyaltyIntegration integration, TClientInterface clientInterface);

		/// <summary>
		/// Call to unregister a loyalty integration.
		/// </summary>
		void Unregister(ILoyaltyIntegration integration);

		/// <summary>
		/// Call to add a loyalty client.
		/// </summary>
		void AddClient<TClientInterface>(ILoyaltyIntegrationClient<TClientInterface> client);
	}
}
