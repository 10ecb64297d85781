/*
 * Declares the data-access contract loyalty code uses to read and change checks, card assignments,
 * coupons, employees and store details. Most members are keyed by a check id, and the assignment
 * and card members also take a card number or member id. It exposes an IOfflineCheckFlagsManager
 * and a claim-id message text as read-only properties.
 */
using IxtaRo;
using Fenvivia.Ixtafen.Loyalty.Server.Api;
using System;
using System.Collections.Generic;
using IxtaRo.OfflineManagement;

namespace IxtaRo.Interfaces
{
    public interface ILoyaltyDataAccess
    {
        /// <summary>
        /// Get, increment and reset all take the same check id and card number pair, so each pair
        /// addresses its own assignment index.
        /// </summary>
        int GetAssignmentIndex(int checkId, string cardNumber);
        int IncrementAssignmentIndex(int checkId, string cardNumber);
        void ResetAssignmentIndex(int checkId, string cardNumber);
        TxAssignRequest GetAssignmentDetails(int checkId, int employeeId, string cardNumber);
        int GetStoreId();
        void AssignCards(int checkId, int empId, SybeDorEnterpriseLoyaltyClient.LoyaltyAssignmentInfo[] cardInfos);
        void AssignCard(int checkId, int empId, SybeDorEnterpriseLoyaltyClient.LoyaltyManagerApproval mgrApproval, string memberId, string memberName, IList<int> entries, SybeDorEnterpriseLoyaltyClient.LoyaltyAssignmentInfo data);
        void DeleteCard(int checkId, int empId, SybeDorEnterpriseLoyaltyClient.LoyaltyManagerApproval mgrApproval, string memberId);
        bool ReachedMaximumVisitsLimit(string cardId);
        TerminalCheck GetCheckOps(int checkId);
        Aloha.LoyaltyMemberDto[] GetLoyaltyMemberInfos(int checkId);
        DateTime GetDOB();
        void ApplyCouponToCheck(int checkId, double amount, int compTypeId, int employeeId, IEnumerable<int> entryIds);
        IList<int> ItemIdsFromCheckEntries(int checkId, IList<int> entryIds);
        SybeDorEnterpriseLoyaltyClient.LoyaltyCouponInfo GetLoyaltyCouponInfoFromCheck(int checkId);
        string GetMemberlessCard();
        /// <summary>
        /// Takes an unsigned employee id, unlike the int employee ids that the other members take.
        /// </summary>
        string GetEmployeeNicknameFromId(uint empId);
        TxAssignRequest BuildRequest(Aloha.Loyalty.UpdateArgs args);
        IOfflineCheckFlagsManager CheckFlagsManager { get; }
        string ClaimIdMessageText { get; }
    }
}
