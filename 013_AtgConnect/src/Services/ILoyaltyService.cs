/*
 * Declares loyalty operations: adding and deleting members, and handling update, card-detected and
 * accept-discounts messages passed in as DTOs.
 */
using Aloha.Loyalty;

namespace AtgConnect.Services
{
    public interface ILoyaltyService
    {
        void AddMembers();

        void DeleteMembers();

        void UpdateMembers(LoyaltyUpdateResponseDto message);

        void OnCardProcessed(LoyaltyCardDetectedDto message);

        void AcceptDiscounts(LoyaltyAcceptDiscountsResponseDto message);
    }
}
