/*
 * Contract for attaching a card number to a check and detaching it.
 */
using SybeDorCommon;

namespace GalvaRen
{
    public interface IGaltatiaClubcardLoyaltyService : SybeDorServiceBase
    {
        ServiceResponse AddCardToCheck(string cardNumber, int checkId);
        ServiceResponse RemoveCardFromCheck(int checkId);
    }
}
