using System;

namespace SybeDorAlohaActivityReceiver
{
	/// <summary>
	/// Standard Activity signatures.
	/// </summary>
	public interface SybeDorAlohaActivityEvents : SybeDorCommon.SybeDorServiceBase
	{
		/// <summary>
		/// Each event mirrors one till activity; handlers receive the same arguments, in the same
		/// order, as the matching delegate declared below.
		/// </summary>
		event AddItemDelegate AddItemEvent;
		event AddTabDelegate AddTabEvent;
		event AcceptTableDelegate AcceptTableEvent;
		event AdjustPaymentDelegate AdjustPaymentEvent;
		event ApplyCompDelegate ApplyCompEvent;
		event ApplyPaymentDelegate ApplyPaymentEvent;
		event ApplyPromoDelegate ApplyPromoEvent;
		event AssignCashDrawerDelegate AssignCashDrawerEvent;
		event AuthorizePaymentDelegate AuthorizePaymentEvent;
		event CancelAddItemDelegate CancelAddItemEvent;
		event ClockInDelegate ClockInEvent;
		event ClockOutDelegate ClockOutEvent;
		event CloseCheckDelegate CloseCheckEvent;
		event CloseTableDelegate CloseTableEvent;
		event CombineOrderDelegate CombineOrderEvent;
		event DeassignCashDrawerDelegate DeassignCashDrawerEvent;
		event DeleteCompDelegate DeleteCompEvent;
		event DeleteItemsDelegate DeleteItemsEvent;
		event DeleteLoyaltyMemberDelegate DeleteLoyaltyMemberEvent;
		event DeletePaymentDelegate DeletePaymentEvent;
		event DeletePromoDelegate DeletePromoEvent;
		event EndOfDayDelegate EndOfDayEvent;
		/// <summary>
		/// The notification kind arrives as an enum value rather than as a separate event per kind,
		/// so handlers must switch on it.
		/// </summary>
		event EventNotificationDelegate EventNotificationEvent;
		event FileServerDelegate FileServerEvent;
		event FileServerDownDelegate FileServerDownEvent;
		event HoldItemsDelegate HoldItemsEvent;
		/// <summary>
		/// IAmMasterDelegate is not declared in this file, so its signature comes from elsewhere in
		/// the namespace.
		/// </summary>
		event IAmMasterDelegate IAmMasterEvent;
		event InitializationCompleteDelegate InitializationCompleteEvent;
		event LockOrderDelegate LockOrderEvent;
		event LogInDelegate LogInEvent;
		event LogMergedByMasterDelegate LogMergedByMasterEvent;
		event LogOutDelegate LogOutEvent;
		event MasterDownDelegate MasterDownEvent;
		event ModifyItemDelegate ModifyItemEvent;
		event NameOrderDelegate NameOrderEvent;
		event OpenCheckDelegate OpenCheckEvent;
		event OpenItemDelegate OpenItemEvent;
		event OpenTableDelegate OpenTableEvent;
		event OrderItemsDelegate OrderItemsEvent;
		/// <summary>
		/// The Post* events are distinct from the plain delete events; the argument lists match, so
		/// a handler cannot tell them apart by signature alone.
		/// </summary>
		event PostDeleteCompDelegate PostDeleteCompEvent;
		event PostDeleteItemsDelegate PostDeleteItemsEvent;
		event PostDeletePromoDelegate PostDeletePromoEvent;
		/// <summary>
		/// PreModifyItem carries the same arguments as ModifyItem; only the event it is raised
		/// through distinguishes the two.
		/// </summary>
		event PreModifyItemDelegate PreModifyItemEvent;
		/// <summary>
		/// The print handler takes its arguments by ref, so a subscriber can replace the
		/// PrintXMLArgs instance the caller sees afterwards.
		/// </summary>
		event PrintXMLDelegate PrintXMLEvent;
		event ReassignCashDrawerDelegate ReassignCashDrawerEvent;
		event ReopenCheckDelegate ReopenCheckEvent;
		event RerouteDisplayBoardDelegate RerouteDisplayBoardEvent;
		event SaveTabDelegate SaveTabEvent;
		event SetMasterTerminalDelegate SetMasterTerminalEvent;
		event SpecialMessageDelegate SpecialMessageEvent;
		event SplitCheckDelegate SplitCheckEvent;
		event StartAddItemDelegate StartAddItemEvent;
		event SystemEventsCalledDelegate SystemEventsCalledEvent;
		event TransferTableDelegate TransferTableEvent;
		event UnlockOrderDelegate UnlockOrderEvent;
		event UpdateItemsDelegate UpdateItemsEvent;
		/// <summary>
		/// Of all these events, only item availability carries a timestamp; the rest carry
		/// identifiers only.
		/// </summary>
		event ItemAvailabilityDelegate ItemAvailabilityEvent;
		event TablesCombinedDelegate TablesCombinedEvent;
		event TablesDetachedDelegate TablesDetachedEvent;
		event OrderScreen_TableCheckSeatChangedDelegate OrderScreen_TableCheckSeatChangedEvent;
	}

#if LEFT_OUT_REPEAT // left out: these 26 delegates repeat the Delegates region of SybeDorAlohaActivityReceiver.cs, the copy that is built
	/// <summary>
	/// Delegates are marked Serializable, like the rest below, so they can be carried with
	/// serialized objects that hold them.
	/// </summary>
	[Serializable]
	public delegate void AddItemDelegate(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId);

	[Serializable]
	public delegate void AddTabDelegate(int termId, int EmployeeId, int FromTableId, int ToTableId);

	[Serializable]
	public delegate void AcceptTableDelegate(int termId, int EmployeeId, int FromTableId, int ToTableId);

	[Serializable]
	public delegate void AdjustPaymentDelegate(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId);

	[Serializable]
	public delegate void ApplyCompDelegate(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId);

	[Serializable]
	public delegate void ApplyPaymentDelegate(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId);

	[Serializable]
	public delegate void ApplyPromoDelegate(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId);

	/// <summary>
	/// IsPublic is passed as an int rather than a bool; handlers should not assume only 0 and 1
	/// will arrive.
	/// </summary>
	[Serializable]
	public delegate void AssignCashDrawerDelegate(int termId, int EmployeeId, int DrawerId, int IsPublic);

	[Serializable]
	public delegate void AuthorizePaymentDelegate(int termId, int TableId, int CheckId, int PaymentId, int TransactionType, int TransactionResult);

	[Serializable]
	public delegate void CancelAddItemDelegate(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId);

	[Serializable]
	public delegate void ClockInDelegate(int termId, int EmployeeId, string EmpName, int JobcodeId, string JobName);

	[Serializable]
	public delegate void ClockOutDelegate(int termId, int EmployeeId, string EmpName);

	[Serializable]
	public delegate void CloseCheckDelegate(int termId, int EmployeeId, int QueueId, int TableId, int CheckId);

	[Serializable]
	public delegate void CloseTableDelegate(int termId, int EmployeeId, int QueueId, int TableId);

	/// <summary>
	/// Source and destination each carry their own queue, table and check, so a merge across tables
	/// is representable.
	/// </summary>
	[Serializable]
	public delegate void CombineOrderDelegate(int termId, int EmployeeId, int SrcQueueId, int SrcTableId, int SrcCheckId, int DstQueueId, int DstTableId, int DstCheckId);

	[Serializable]
	public delegate void DeassignCashDrawerDelegate(int termId, int EmployeeId, int DrawerId, int IsPublic);

	[Serializable]
	public delegate void DeleteCompDelegate(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId);

	[Serializable]
	public delegate void DeleteItemsDelegate(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId);

	[Serializable]
	public delegate void DeleteLoyaltyMemberDelegate(int termId, int CheckId, string LoyaltyCardNumber);

	[Serializable]
	public delegate void DeletePaymentDelegate(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId);

	[Serializable]
	public delegate void DeletePromoDelegate(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId);

	/// <summary>
	/// The master flag is supplied by the caller, so handlers need not query the host to learn
	/// whether this terminal is master.
	/// </summary>
	[Serializable]
	public delegate void EndOfDayDelegate(int termId, bool IsMaster);

	[Serializable]
	public delegate void EventNotificationDelegate(int termId, int employeeId, int TableId, ALOHA_ACTIVITY_EVENT_NOTIFICATION_TYPES eventNotification);

	[Serializable]
	public delegate void FileServerDelegate(int termId, string serverName);

	[Serializable]
	public delegate void FileServerDownDelegate(int termId);

	[Serializable]
	public delegate void HoldItemsDelegate(int termId, int EmployeeId, int QueueId, int TableId, int CheckId);
#endif

	[Serializable]
	public delegate void InitializationCompleteDelegate(int termId);

	[Serializable]
	public delegate void LockOrderDelegate(int termId, int TableId);

	[Serializable]
	public delegate void LogInDelegate(int termId, int EmployeeId, string Name);

	[Serializable]
	public delegate void LogMergedByMasterDelegate(int termId, int MasterTermId, int MergedTermId, string FileServerName);

	[Serializable]
	public delegate void LogOutDelegate(int termId, int EmployeeId, string Name);

	[Serializable]
	public delegate void MasterDownDelegate(int termId);

	[Serializable]
	public delegate void ModifyItemDelegate(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId);

	/// <summary>
	/// Name comes before CheckId here, unlike the other order delegates, where CheckId is last;
	/// keep the order when invoking.
	/// </summary>
	[Serializable]
	public delegate void NameOrderDelegate(int termId, int EmployeeId, int QueueId, int TableId, string Name, int CheckId);

	[Serializable]
	public delegate void OpenCheckDelegate(int termId, int EmployeeId, int QueueId, int TableId, int CheckId);

	[Serializable]
	public delegate void OpenItemDelegate(int termId, int EmployeeId, int EntryId, int ItemId, string Description, double Price);

	[Serializable]
	public delegate void OpenTableDelegate(int termId, int EmployeeId, int QueueId, int TableId, int TableDefId, string Name);

	[Serializable]
	public delegate void OrderItemsDelegate(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int ModeId);

	[Serializable]
	public delegate void PostDeleteCompDelegate(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId);

	[Serializable]
	public delegate void PostDeleteItemsDelegate(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId);

#if LEFT_OUT_REPEAT // left out: repeats PostDeletePromoDelegate of SybeDorAlohaActivityReceiver.cs, the copy that is built
	[Serializable]
	public delegate void PostDeletePromoDelegate(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId);
#endif

	[Serializable]
	public delegate void PreModifyItemDelegate(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId);

	/// <summary>
	/// Unlike PrintXML on the receiver, which takes three values and returns a string, this
	/// delegate works through a ref argument object.
	/// </summary>
	[Serializable]
	public delegate void PrintXMLDelegate(ref PrintXMLArgs args);

	[Serializable]
	public delegate void ReassignCashDrawerDelegate(int termId, int EmployeeId, int DrawerId);

	[Serializable]
	public delegate void ReopenCheckDelegate(int termId, int EmployeeId, int QueueId, int TableId, int CheckId);

	[Serializable]
	public delegate void RerouteDisplayBoardDelegate(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int DisplayBoardID, int ControllingTerminalID, int DefaultOrderModeOverride, int CurrentOrderOnly);

	[Serializable]
	public delegate void SaveTabDelegate(int termId, int EmployeeId, int TableId, string Name);

	[Serializable]
	public delegate void SetMasterTerminalDelegate(int termId, int TerminalId);

	[Serializable]
	public delegate void SpecialMessageDelegate(int termId, int EmployeeId, int MessageId, string Message);

	/// <summary>
	/// The argument order differs from most check events: CheckId and TableId come before QueueId,
	/// and the employee is passed as EmployeeNumber.
	/// </summary>
	[Serializable]
	public delegate void SplitCheckDelegate(int termId, int CheckId, int TableId, int QueueId, int EmployeeNumber, int NumberOfSplits, int SplitType);

	[Serializable]
	public delegate void StartAddItemDelegate(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId, int ParentEntryId, int ModCodeId, int ItemId, string ItemName, double ItemPrice);

	[Serializable]
	public delegate void SystemEventsCalledDelegate(SystemEvent[] events);

	/// <summary>
	/// IsGetCheck is an int flag, not a bool.
	/// </summary>
	[Serializable]
	public delegate void TransferTableDelegate(int termId, int FromEmployeeId, int ToEmployeeId, int TableId, string NewName, int IsGetCheck);

	[Serializable]
	public delegate void UnlockOrderDelegate(int termId, int TableId);

	[Serializable]
	public delegate void UpdateItemsDelegate(int termId, int EmployeeId, int QueueId, int TableId, int CheckId);

	[Serializable]
	public delegate void ItemAvailabilityDelegate(int termId, int itemId, int itemCount, bool isAvailable, DateTime timeStamp);

	/// <summary>
	/// The first parameter is named sourceTermId rather than termId; tableDefIdList may hold
	/// several table definitions combined under the primary one.
	/// </summary>
	[Serializable]
	public delegate void TablesCombinedDelegate(int sourceTermId, int employeeId, int primaryTableDefId, int sequenceId, int[] tableDefIdList);

	/// <summary>
	/// A detach names both the old and the new primary table definition, so a group that survives a
	/// detach can be re-keyed.
	/// </summary>
	[Serializable]
	public delegate void TablesDetachedDelegate(int sourceTermId, int employeeId, int oldPrimaryTableDefId, int newPrimaryTableDefId, int sequenceId, int[] tableDefIdList);

	[Serializable]
	public delegate void OrderScreen_TableCheckSeatChangedDelegate(int SourceTermId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int SeatNum);
}
