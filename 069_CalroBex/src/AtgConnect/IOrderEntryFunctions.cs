/*
 * Declares order-entry calls that use plain int ids for terminals, checks, tables and entries
 * instead of ops objects. Each call returns an AtgResult. EndItem, EndGetTable and EndGetCheck
 * take only terminalId, so the work opened by BeginItem, BeginGetTable and BeginGetCheck is
 * tracked per terminal until the matching End call. LockTable and UnlockTable form a similar pair.
 */
using System;
using TelteBex;

namespace AtgConnect
{
    /// <summary>
    /// Contains functions for using the core Aloha processes to work with entry order items.
    /// </summary>
    public interface IOrderEntryFunctions
    {
        AtgResult AddEqualPay(int terminalId, int checkId, int numberOfSplits);

        AtgResult SelectEqualPayGuest(int terminalId, int checkId, int guest);

        /// <summary>
        /// Here the out value is named category, while ICheckOps names the same output result.
        /// </summary>
        AtgResult CheckCategoryRequirements(int terminalId, int checkId, out int category);
        
        AtgResult SetHoldTime(int terminalId, int checkId, int numberOfMinutes, int orderMode);

        AtgResult HoldUnorderedEntries(int terminalId, int checkId, Boolean selectedEntriesOnly);

        AtgResult OrderItems(int terminalId, int tableId, int orderMode);

        AtgResult SplitSeatMoveSelection(int terminalId, int checkId, int sourceSeat, int targetSeat, int entryId);
        
        AtgResult ApplyComp(int terminalId, int checkId, int managerId, int compTypeId, double amount, string unit, string name, out int compId);
        
        AtgResult DeleteComp(int terminalId, int checkId, int managerId, int compId);

        /// <summary>
        /// The entryId returned here is what ModItem and ApplySpecialMessage take as parentEntryId;
        /// the pivot variant also takes a seat.
        /// </summary>
        AtgResult BeginItem(int terminalId, int checkId, int itemId, string itemName, double price, out int entryId);
        AtgResult BeginPivotSeatItem(int terminalId, int checkId, int itemId, string itemName, double price, int seat, out int entryId);
        
        AtgResult EndItem(int terminalId);

        AtgResult ModItem(int terminalId, int parentEntryId, int modGroupId, int itemId, string itemName, double price, int modCodeId, out int entryId);

        AtgResult ApplySpecialMessage(int terminalId, int checkId, int parentEntryId, string message, out int entryId);

        /// <summary>
        /// One overload records the approving manager id and the other omits it; both require a
        /// void reason.
        /// </summary>
        AtgResult VoidItem(int terminalId, int checkId, int entryId, int managerId, int voidReason);
	    
        AtgResult VoidItem(int terminalId, int checkId, int entryId, int voidReason);
        /// <summary>
        /// The selection calls take an entry id, and SelectEntriesWithChildren also takes that
        /// entry's child entries.
        /// </summary>
        AtgResult SelectEntriesWithChildren(int terminalId, int checkId, int entryId);

	    AtgResult SelectEntry(int terminalId, int checkId, int entryId);

        AtgResult AddCheck(int terminalId, int tableId, out int checkId);
 
        AtgResult IsPivotSeating(int employeeId, int revenueCenterId, out bool result);

        AtgResult LockTable(int terminalId, int tableId);

        /// <summary>
        /// No entry ids are passed, only the source and target checks, so which entries move
        /// depends on the selection already made on the terminal.
        /// </summary>
        AtgResult MoveSelectedEntries(int terminalId, int managerId, int fromCheck, int toCheck);

        AtgResult BeginGetTable(int terminalId, int tableNumber, string tableName);
        AtgResult EndGetTable(int terminalId);
        AtgResult BeginGetCheck(int terminalId, int checkId);
        AtgResult EndGetCheck(int terminalId);

        AtgResult UnlockTable(int terminalId, int tableId);

        /// <summary>
        /// These have the same signatures as SetObjectAttribute and GetObjectAttribute in
        /// IAlohaEntities.
        /// </summary>
        AtgResult SetObjectAttribute(int objectClassId, int objectId, string name, string value);
        AtgResult GetObjectAttribute(int objectClassId, int objectId, string name, out string value);

        AtgResult PrintCheck(int terminalId, int checkId);

    }
}
