/*
 * Declares the point-of-sale terminal operations the plug-in calls: applying, finding and deleting
 * promotions on checks, reading and writing per-check string attributes, employee access checks,
 * and dialog and display control. Checks, promotions and employees are keyed by integer ids, so
 * every caller passes the check id it works on.
 */
using System.Collections.Generic;

namespace Aloha
{
    internal interface IWorkstation
    {
        int ApplyPromotion(Configuration.PromotionRequest request, string ident);
        void DeletePromotion(int checkId, int promoId, int authorizingEmployeeId);
        bool HasMinAccessLevel(int employeeId);
        bool HasMaxAccessLevel(int employeeId);
        int GetCurrentCheck();
        void RefreshCheckDisplay(int checkId);
        string GetCheckAttribute(int checkId, string key);
        void SetCheckAttribute(int checkId, string key, string value);
        void RegisterHandler(ManagerDialogs.IManagerConfirmationHandler handler, Approvals.ApprovalKind kind);
        void SetTenderDialogIdentField(string ident);
        void WaitForNavigationToFinish();
        bool IsCheckEmpty(int checkId);
        /// <summary>
        /// Tells whether the promotion is on the check.
        /// </summary>
        bool HasPromotion(int checkId, int promoId);
        decimal GetPromotionAmount(int checkId, int promoId);
        IEnumerable<int> GetOpenCheckIds();
        /// <summary>
        /// Works on a whole table rather than one check, returning a list of collectors.
        /// </summary>
        IList<CheckItems.IdCollector> GetPromotionsForChecksOnTable(int tableId);
    }
}
