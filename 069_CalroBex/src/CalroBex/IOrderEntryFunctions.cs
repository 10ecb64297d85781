using System;
using TelteBex;
using Aloha = ZallenixAlohaAPI.DTOs;

namespace CalroBex
{
    /// <summary>
    /// Contains functions for using the core Aloha processes to work with entry order items.
    /// </summary>
    public interface IOrderEntryFunctions
    {
        /// <summary>
        /// Terminal-level form of splitting a check into equal payments.
        /// </summary>
        ZallenixResult AddEqualPay(int terminalId, int checkId, int numberOfSplits);

        ZallenixResult SelectEqualPayGuest(int terminalId, int checkId, int guest);

        ZallenixResult CheckCategoryRequirements(int terminalId, int checkId, out int category);
        
        ZallenixResult SetHoldTime(int terminalId, int checkId, int numberOfMinutes, int orderMode);

        ZallenixResult HoldUnorderedEntries(int terminalId, int checkId, Boolean selectedEntriesOnly);

        ZallenixResult OrderItems(int terminalId, int tableId, int orderMode);

        ZallenixResult SplitSeatMoveSelection(int terminalId, int checkId, int sourceSeat, int targetSeat, int entryId);
        
        ZallenixResult ApplyComp(int terminalId, int checkId, int managerId, int compTypeId, double amount, string unit, string name, out int compId);
        
        ZallenixResult DeleteComp(int terminalId, int checkId, int managerId, int compId);

        /// <summary>
        /// BeginItem starts an item on the terminal, which EndItem then finishes; ModItem attaches
        /// modifiers to parentEntryId in between.
        /// </summary>
        ZallenixResult BeginItem(int terminalId, int checkId, int itemId, string itemName, double price, out int entryId);
        /// <summary>
        /// Same as BeginItem, but places the item on a given seat for pivot seating.
        /// </summary>
        ZallenixResult BeginPivotSeatItem(int terminalId, int checkId, int itemId, string itemName, double price, int seat, out int entryId);
        
        ZallenixResult EndItem(int terminalId);

        ZallenixResult ModItem(int terminalId, int parentEntryId, int modGroupId, int itemId, string itemName, double price, int modCodeId, out int entryId);

        ZallenixResult ApplySpecialMessage(int terminalId, int checkId, int parentEntryId, string message, out int entryId);

        ZallenixResult VoidItem(int terminalId, int checkId, int entryId, int managerId, int voidReason);
	    
        /// <summary>
        /// The overload without managerId voids without manager approval.
        /// </summary>
        ZallenixResult VoidItem(int terminalId, int checkId, int entryId, int voidReason);
        /// <summary>
        /// Marks an entry and its child entries as selected, which MoveSelectedEntries then uses.
        /// </summary>
        ZallenixResult SelectEntriesWithChildren(int terminalId, int checkId, int entryId);

	    ZallenixResult SelectEntry(int terminalId, int checkId, int entryId);

        ZallenixResult AddCheck(int terminalId, int tableId, out int checkId);
 
        ZallenixResult IsPivotSeating(int employeeId, int revenueCenterId, out bool result);

        /// <summary>
        /// Lock a table before changing it and unlock it afterwards.
        /// </summary>
        ZallenixResult LockTable(int terminalId, int tableId);

        ZallenixResult MoveSelectedEntries(int terminalId, int managerId, int fromCheck, int toCheck);

        /// <summary>
        /// Calls come in Begin/End pairs on one terminal.
        /// </summary>
        ZallenixResult BeginGetTable(int terminalId, int tableNumber, string tableName);
        ZallenixResult EndGetTable(int terminalId);
        ZallenixResult BeginGetCheck(int terminalId, int checkId);
        ZallenixResult EndGetCheck(int terminalId);

        ZallenixResult UnlockTable(int terminalId, int tableId);

        ZallenixResult SetObjectAttribute(int objectClassId, int objectId, string name, string value);
        ZallenixResult GetObjectAttribute(int objectClassId, int objectId, string name, out string value);

        ZallenixResult PrintCheck(int terminalId, int checkId);

    }
}
