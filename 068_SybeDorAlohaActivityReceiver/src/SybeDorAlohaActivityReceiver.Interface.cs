/*
 * Declares one call per till activity for a receiver, which also inherits the matching events from
 * SybeDorAlohaActivityEvents. Most methods take the same arguments, in the same order, as the
 * delegate of the event with the same name, so an implementation can forward them to that event
 * unchanged. SetFenviviaAliveStatus has no matching event, and PrintXML differs in shape from its
 * delegate.
 */
using System;

namespace SybeDorAlohaActivityReceiver
{
	/// <summary>
	/// Defines the interface required for handling the Aloha activities.
	/// </summary>
	public interface SybeDorAlohaActivityReceiver : SybeDorAlohaActivityEvents
	{
		/// <summary>
		/// There is no event for this call; it takes a flag and a process id.
		/// </summary>
		void SetFenviviaAliveStatus(bool aliveFlag, int processID);
		void AddItem(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId);
		void AddTab(int termId, int EmployeeId, int FromTableId, int ToTableId);
		void AcceptTable(int termId, int EmployeeId, int FromTableId, int ToTableId);
		void AdjustPayment(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId);
		void ApplyComp(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId);
		void ApplyPayment(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId);
		void ApplyPromo(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId);
		/// <summary>
		/// IsPublic arrives as an int, as it does for DeassignCashDrawer, so a value other than 0
		/// or 1 is possible.
		/// </summary>
		void AssignCashDrawer(int termId, int EmployeeId, int DrawerId, int IsPublic);
		void AuthorizePayment(int termId, int TableId, int CheckId, int PaymentId, int TransactionType, int TransactionResult);
		void CancelAddItem(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId);
		void ClockIn(int termId, int EmployeeId, string EmpName, int JobcodeId, string JobName);
		void ClockOut(int termId, int EmployeeId, string EmpName);
		void CloseCheck(int termId, int EmployeeId, int QueueId, int TableId, int CheckId);
		void CloseTable(int termId, int EmployeeId, int QueueId, int TableId);
		/// <summary>
		/// Source and destination each carry a queue, table and check id; keep the Src and Dst
		/// groups in this order when forwarding.
		/// </summary>
		void CombineOrder(int termId, int EmployeeId, int SrcQueueId, int SrcTableId, int SrcCheckId, int DstQueueId, int DstTableId, int DstCheckId);
		void DeassignCashDrawer(int termId, int EmployeeId, int DrawerId, int IsPublic);
		void DeleteComp(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId);
		void DeleteItems(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId);
		void DeleteLoyaltyMember(int termId, int CheckId, string LoyaltyCardNumber);
		void DeletePayment(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId);
		void DeletePromo(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId);
		/// <summary>
		/// The caller states whether this terminal is master, so no lookup is needed to decide.
		/// </summary>
		void EndOfDay(int termId, bool IsMaster);
		/// <summary>
		/// A single call covers every notification kind; the enum value tells the kinds apart.
		/// </summary>
		void EventNotification(int termId, int EmployeeId, int TableId, ALOHA_ACTIVITY_EVENT_NOTIFICATION_TYPES EventNotification);
		void FileServer(int termId, string serverName);
		void FileServerDown(int termId);
		void HoldItems(int termId, int EmployeeId, int QueueId, int TableId, int CheckId);
		/// <summary>
		/// Only the terminal id is passed; compare SetMasterTerminal, which also names the new
		/// master terminal.
		/// </summary>
		void IAmMaster(int termId);
		void InitializationComplete(int termId);
		void LockOrder(int termId, int TableId);
		void LogIn(int termId, int EmployeeId, string Name);
		void LogMergedByMaster(int termId, int MasterTermId, int MergedTermId, string FileServerName);
		void LogOut(int termId, int EmployeeId, string Name);
		void MasterDown(int termId);
		void ModifyItem(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId);
		/// <summary>
		/// Name comes before CheckId here, unlike OpenCheck and CloseCheck, where CheckId is the
		/// last argument.
		/// </summary>
		void NameOrder(int termId, int EmployeeId, int QueueId, int TableId, string Name, int CheckId);
		void OpenCheck(int termId, int EmployeeId, int QueueId, int TableId, int CheckId);
		void OpenItem(int termId, int EmployeeId, int EntryId, int ItemId, string Description, double Price);
		/// <summary>
		/// The first argument is named SourceTermId, and a seat number is added to the usual check
		/// identifiers.
		/// </summary>
		void OrderScreen_TableCheckSeatChanged(int SourceTermId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int SeatNum);
		void OpenTable(int termId, int EmployeeId, int QueueId, int TableId, int TableDefId, string Name);
		void OrderItems(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int ModeId);
		/// <summary>
		/// The three Post* calls take exactly the arguments of DeleteComp, DeleteItems and
		/// DeletePromo, so only the method called tells them apart.
		/// </summary>
		void PostDeleteComp(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId);
		void PostDeleteItems(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId);
		void PostDeletePromo(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId);
		/// <summary>
		/// Same arguments as ModifyItem; the method called is the only difference.
		/// </summary>
		void PreModifyItem(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId);
		/// <summary>
		/// Takes the document type and the XML as values and returns a string, whereas the matching
		/// delegate passes a PrintXMLArgs by ref.
		/// </summary>
		string PrintXML(int termId, int FOHDocumentType, string xmlIn);
		void ReassignCashDrawer(int termId, int EmployeeId, int DrawerId);
		void ReopenCheck(int termId, int EmployeeId, int QueueId, int TableId, int CheckId);
		void RerouteDisplayBoard(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int DisplayBoardID, int ControllingTerminalID, int DefaultOrderModeOverride, int CurrentOrderOnly);
		void SaveTab(int termId, int EmployeeId, int TableId, string Name);
		void SetMasterTerminal(int termId, int TerminalId);
		void SpecialMessage(int termId, int EmployeeId, int MessageId, string Message);
		/// <summary>
		/// CheckId and TableId come before QueueId here, and the employee is passed as
		/// EmployeeNumber.
		/// </summary>
		void SplitCheck(int termId, int CheckId, int TableId, int QueueId, int EmployeeNumber, int NumberOfSplits, int SplitType);
		void StartAddItem(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId, int ParentEntryId, int ModCodeId, int ItemId, string ItemName, double ItemPrice);
		void SystemEventsCalled(SystemEvent[] events);
		/// <summary>
		/// IsGetCheck is an int flag, not a bool.
		/// </summary>
		void TransferTable(int termId, int FromEmployeeId, int ToEmployeeId, int TableId, string NewName, int IsGetCheck);
		void UnlockOrder(int termId, int TableId);
		void UpdateItems(int termId, int EmployeeId, int QueueId, int TableId, int CheckId);
		/// <summary>
		/// The only call here that carries a timestamp and a bool availability flag.
		/// </summary>
		void ItemAvailability(int termId, int itemId, int itemCount, bool isAvailable, DateTime timeStamp);
		/// <summary>
		/// tableDefIdList holds the table definitions combined under primaryTableDefId; sequenceId
		/// is passed along with them.
		/// </summary>
		void TablesCombined(int sourceTermId, int employeeId, int primaryTableDefId, int sequenceId, int[] tableDefIdList);
		/// <summary>
		/// Both the old and the new primary table definition are given, so a group that stays
		/// joined after the detach can be keyed by its new primary.
		/// </summary>
		void TablesDetached(int sourceTermId, int employeeId, int oldPrimaryTableDefId, int newPrimaryTableDefId, int sequenceId, int[] tableDefIdList);
	}
}
