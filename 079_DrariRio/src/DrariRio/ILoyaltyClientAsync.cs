/*
 * Declares loyalty operations for reports, member lookup, card assignment and deletion, and
 * dynamic comp configuration, balance and processing. Most methods return nothing and pass their
 * outcome to a LoyaltyAsyncCompleted callback as an OperationResult of the operation's type. The
 * last three methods return their values directly.
 */
using System.Data;
using TelteBex;

namespace DrariRio
{
    public interface ILoyaltyClientAsync
    {
        void GetReportAsync(string cardId, LoyaltyAsyncCompleted<SybeDorEnterpriseLoyaltyClient.LoyaltyReport> action);
        void LookupAsync(string[] searchText, SybeDorEnterpriseLoyaltyClient.MemberLookupType lookupType, LoyaltyAsyncCompleted<DataTable> action);
        void AssignCard(AssignCardArgs args, LoyaltyAsyncCompleted<SybeDorEnterpriseLoyaltyClient.LoyaltyAssignmentInfo> action);
        void AssignForgottenCard(AssignCardArgs args, LoyaltyAsyncCompleted<SybeDorEnterpriseLoyaltyClient.LoyaltyAssignmentInfo> action);
        void AssignCardToLoyalty(AssignCardArgs args, LoyaltyAsyncCompleted<SybeDorEnterpriseLoyaltyClient.LoyaltyAssignmentInfo> action);
        /// <summary>
        /// The callback is typed with object, so no specific result type is promised.
        /// </summary>
        void AssignCardsToCheck(AssignToCheckArgs args, LoyaltyAsyncCompleted<object> action);
        void DeleteCardFromLoyalty(DeleteCardArgs args, LoyaltyAsyncCompleted<object> action);
        /// <summary>
        /// Unlike DeleteCardFromLoyalty, this also takes the MemberListItem the card belongs to.
        /// </summary>
        void DeleteCard(DeleteCardArgs args, MemberListItem member, LoyaltyAsyncCompleted<object> action);
        void GetDynamicCompConfigAsync(LoyaltyAsyncCompleted<SybeDorEnterpriseLoyaltyClient.DynamicCompConfig[]> action);
        void GetDynamicCompBalanceAsync(string cardId, LoyaltyAsyncCompleted<decimal> action);
        void ProcessDynamicCompAsync(ProcessDynamicCompArgs args, LoyaltyAsyncCompleted<SybeDorEnterpriseLoyaltyClient.DynamicCompProcessResult> action);
        /// <summary>
        /// This and the next two members return directly instead of taking a callback.
        /// </summary>
        string GetForgottenCardId(int checkId);
        bool HasEmployeeAccessLevel(int employeeId, ManagerFunctionTypes accessLevel);
        string NormalizeCardId(string cardId);
    }
}
