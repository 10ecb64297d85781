/*
 * Declares the client-side loyalty calls for card assignment, deletion, member lookup and status.
 * The void calls take a request id of the same kind as the reqId that LoyaltyOperationResultEvent
 * handlers receive.
 */
using System.Collections.Generic;
using TelteBex;

namespace DaltaDex
{
    public interface ILoyaltyClientIntegration : SybeDorCommon.SybeDorServiceBase
    {
        event LoyaltyOperationResult LoyaltyOperationResultEvent;
        event OpenUrlDelegate OpenUrlEvent;
        event RefreshCheckDelegate RefreshCheckEvent;

        /// <summary>
        /// The two AssignCard overloads differ only by the magCard string, and AssignMagCard takes
        /// magCard without a cardId.
        /// </summary>
        void AssignCard(string reqId, int checkId, string cardId, int empId, LoyaltyManagerOverride mgrApproval, IList<int> entries);
        void AssignCard(string reqId, int checkId, string cardId, string magCard, int empId, LoyaltyManagerOverride mgrApproval, IList<int> entries);
        void AssignMagCard(string reqId, int checkId, string magCard, int empId, LoyaltyManagerOverride mgrApproval, IList<int> entries);
        void PerformLookUp(string reqId, string[] searchText, memberLookupType lookupType);
        memberLookupType[] SupportedLookupTypes();
        void DeleteCard(string reqId, int checkId, string cardId, int empId, LoyaltyManagerOverride mgrApproval);
        int RequestLoyaltyStatus(int checkId, string cardId);
        TelteBex.LoyaltyMemberCheckInfo[] GetLoyaltyCheckInfo(int checkId, int empId);

        /// <summary>
        /// LoyaltyCallbackEvent pairs with LoyaltyCallbackComplete, which takes the response to a
        /// LoyaltyCallbackRequest.
        /// </summary>
        event LoyaltyCallbackDelegate LoyaltyCallbackEvent;
        void LoyaltyCallbackComplete(LoyaltyCallbackResponse response);
    }
}
