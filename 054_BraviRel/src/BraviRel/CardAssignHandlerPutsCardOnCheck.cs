/*
 * Handler for one check that, once a card assignment completes, has CashierActivity put the card
 * on the check, using the check, queue and table IDs carried in the transaction data.
 */
using System.Runtime.CompilerServices;

namespace BraviRel
{
    public class CardAssignHandlerPutsCardOnCheck: ICardAssignHandler
    {
        public int CheckId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set;
        }
        public AlohaFOHLib.LoyaltyMemberInfo[] LoyaltyMemberInfo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CardAssignHandlerPutsCardOnCheck(int checkId, AlohaFOHLib.LoyaltyMemberInfo[] loyaltyMemberInfo)
        {
            CheckId = checkId;
            LoyaltyMemberInfo = loyaltyMemberInfo;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AssignCompleted(int termId, DaltaDex.eFreqTransactionData data, CashierActivity cashierActivity, AlohaFOHLib.LoyaltyMemberInfo[] loyaltyMemberInfo)
        {
            // Does nothing when data or cashierActivity is null. Otherwise loyaltyMemberInfo needs
            // at least one element, since the card number goes into its first entry; the method
            // uses the array passed in, not the one kept by the constructor.
            if (data != null && cashierActivity != null)
            {
                loyaltyMemberInfo[0].CardNumber = data.CardNumber;
                int checkId = (int)data.CheckID;
                int queueId = (int)data.CheckDetailInfo.QueueId;
                int table = (int)data.CheckDetailInfo.TableId;
                // Both ref arguments are this method's own parameters, so if PutCardOnCheck
                // reassigns them only these copies change, not the caller's variables.
                cashierActivity.PutCardOnCheck(checkId, queueId, table, data.CardNumber, ref data, termId, data.EmployeeID, loyaltyMemberInfo.Length, ref loyaltyMemberInfo);
            }
        }
    }
}
