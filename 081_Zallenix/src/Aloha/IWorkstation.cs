using System.Collections.Generic;

namespace Aloha
{
    /// <summary>
    /// Point-of-sale terminal access: tables, checks, items, employees and approval handlers.
    /// </summary>
    internal interface IWorkstation
    {
        int GetEmployeeId(Configuration.PromotionRequest settings, string value);
        void DeletePromotion(int sourceId, int targetId, int itemId);
        bool IsTableOpen(int tableId);
        bool IsLocked(int checkId);
        int GetCurrentCheck();
        void ClearTable(int tableId);
        string GetTableName(int tableId, string defaultName);
        void SetTableName(int tableId, string name, string text);
        /// <summary>
        /// Registers a handler for manager confirmations of the given approval kind.
        /// </summary>
        void RegisterHandler(ManagerDialogs.IManagerConfirmationHandler handler, Approvals.ApprovalKind kind);
        void DisplayMessage(string message);
        void Lock();
        bool IsAuthorized(int employeeId);
        /// <summary>
        /// Tells whether items can move from the source to the target check before TransferItems.
        /// </summary>
        bool CanTransfer(int sourceId, int targetId);
        decimal GetBalance(int checkId, int tableId);
        IEnumerable<int> GetItemIds();
        IList<CheckItems.IdCollector> GetItems(int checkId);
    }
}
