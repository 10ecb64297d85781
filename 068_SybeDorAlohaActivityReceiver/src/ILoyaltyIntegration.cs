using System.Linq;
using Aloha.Loyalty;

namespace SybeDorAlohaActivityReceiver
{
	/// <summary>
	/// Raised through the callback passed to Update, so Update may complete after it returns.
	/// </summary>
	public delegate void UpdateCompletedDelegate(UpdateCompletedArgs args);

	/// <summary>
	/// Defines the interface required for handling external Loyalty integration.
	/// </summary>
	public interface ILoyaltyIntegration
	{
		/// <summary>
		/// Definition/Identifier for the loyalty system in use.
		/// </summary>
		string ProviderIdentifier { get; }

		/// <summary>
		/// Updates the loyalty accounting for the check.
		/// </summary>
		void Update(Aloha.Loyalty.UpdateArgs args, UpdateCompletedDelegate callback);

		/// <summary>
		/// Indicates which discounts have been accepted.
		/// </summary>
		void AcceptDiscounts(Aloha.Loyalty.AcceptDiscountsArgs args, AcceptDiscountsCompletedDelegate callback);

		/// <summary>
		/// Indicates that the check is closing, and the check data can be finalized.
		/// </summary>
		void Finalize(Aloha.Loyalty.FinalizeArgs args);

		/// <summary>
		/// Called where the member details are to be removed from the check.
		/// </summary>
		void Delete(Aloha.Loyalty.DeleteArgs args);

		/// <summary>
		/// Called to transfer the whole check, or a portion of it, from one check to another -- e.g. splitting or combining.
		/// </summary>
		void Transfer(Aloha.Loyalty.TransferArgs args);
	}
}
