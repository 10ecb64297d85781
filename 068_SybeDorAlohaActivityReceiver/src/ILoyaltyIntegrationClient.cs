using Aloha.Loyalty;

namespace SybeDorAlohaActivityReceiver
{
	/// <summary>
	/// A client passes this callback on when it has finished with a card, so processing can finish
	/// after LoyaltyCardDetected returns.
	/// </summary>
	public delegate void LoyaltyCardProcessedDelegate(CardDetectedArgs args);

	/// <summary>
	/// Defines the interface required for a loyalty client that handles detected loyalty cards.
	/// </summary>
	public interface ILoyaltyIntegrationClient<T>
	{
		/// <summary>
		/// Called when a loyalty card has been detected.
		/// </summary>
		void LoyaltyCardDetected(CardDetectedArgs args, LoyaltyCardProcessedDelegate callback);

		/// <summary>
		/// Sets the integration the client is bound to.
		/// </summary>
		void SetIntegration(T loyalty);

		/// <summary>
		/// Resets the client.
		/// </summary>
		void Reset();
	}
}
