/*
 * A COM-visible activity interceptor that the Aloha host calls for point-of-sale events. It holds
 * one ICheckController in m_HQ and forwards some of those events to it. Startup must run first,
 * because it creates the controller and starts it with the host window handle. Until then, or if
 * creation returns null, each forwarding method does nothing, since every one tests m_HQ for null
 * first. Forwarding methods repack the host's integer ids into event-argument objects or pass them
 * straight through, often dropping ids such as QueueId. The static register and unregister
 * functions add and remove an Implemented Categories subkey under the class's CLSID key during COM
 * registration.
 */
using System;
using System.Runtime.InteropServices;
using TelteBex;
using INTERCEPTACTIVITYLib;
using BelmeRio.UI.Debug;
using App.CheckSession;
using App.LoginActions;
using Controllers;
using Loyalty.PromoEvents;
using Loyalty.CompEvents;
using SplitCheckEvents;
using ReopenCheckEvents;
using OrderedItemsEvents;
using DeletePaymentEvents;
using DeletedItemsEvents;
using UpdateItemsEvents;
using CloseCheckEvents;

namespace Zallenix.Loyalty.JALLAREL
{
   /// <summary>
   /// This is a generic Aloha interceptor class used to interface with the 
   /// custom loyalty server as an activity handler in the Aloha BOH. 
   /// </summary>
   [ComVisible(true)]
   [Guid("B50145F3-EB5B-49CD-8446-3F1392F9E823")]
   public class AlohaActivityHandler :
      IInterceptAlohaActivity17
      , IInterceptAlohaActivity16
      , IInterceptAlohaActivity15
      , IInterceptAlohaActivity14
      , IInterceptAlohaActivity13
      , IInterceptAlohaActivity12
      , IInterceptAlohaActivity11
      , IInterceptAlohaActivity10
      , IInterceptAlohaActivity9
      , IInterceptAlohaActivity8
      , IInterceptAlohaActivity7
      , IInterceptAlohaActivity6
      , IInterceptAlohaActivity5
      , IInterceptAlohaActivity4
      , IInterceptAlohaActivity3
      , IInterceptAlohaActivity2
      , IInterceptAlohaActivity
      , IActivityLicense
   {
      /// <summary>
      /// BEWARE : DO NOT put any code into the AlohaInterceptActivity class constructor.  Place all of it
      /// into the Startup() function.  An exception thrown out of the constructor of this class will cause
      /// a hang and subsequent crash of ActivityToolkit Host process.  This issue was confirmed by Aloha
      /// Support in IT v7.3.  
      /// </summary>
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public AlohaActivityHandler()
      {
      }

#pragma warning disable 649
      private DebugButtonsForm m_DebugButtons = null;
#pragma warning restore 649

      // Our connection with the HQ loyalty server.
      private ICheckController m_HQ;
      /// <summary>
      /// Empty bodies here and throughout the class implement interface events that are not
      /// forwarded. The host's call returns at once and m_HQ is not touched.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void AcceptTable(int EmployeeId, int FromTableId, int ToTableId)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void AddDeferredModifier(int EmployeeId, int QueueId, int TableId, int CheckId, int ParentEntryId, int ModGroupId, string ModGroupName)
      {
      }
      /// <summary>
      /// Per-item add events are not forwarded; ordered items reach the controller through
      /// OrderItems instead.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void AddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void AddTab(int EmployeeId, int FromTableId, int ToTableId)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void AdjustPayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void AdvanceOrder(int EmployeeId, int QueueId, int TableId)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void ApplyComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
      {
         // Without a controller the comp event is dropped. The host's order Manager, Employee,
         // Queue, Table, Check is rearranged to Table, Check, Manager, Employee for
         // CompChangedEventArgs, followed by comp type id and comp id. QueueId is not passed on.
         if (m_HQ != null)
            m_HQ.ApplyComp(new CompChangedEventArgs(TableId, CheckId, ManagerId, EmployeeId, CompTypeId, CompId));
      }
      /// <summary>
      /// Applying a payment is not forwarded, while deleting one is (see DeletePayment).
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void ApplyPayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void ApplyPromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
      {
         // Packed the same way as ApplyComp: Table, Check, Manager, Employee, then PromotionId and
         // PromoId in PromoChangedEventArgs, with QueueId left out.
         if (m_HQ != null)
            m_HQ.ApplyPromo(new PromoChangedEventArgs(TableId, CheckId, ManagerId, EmployeeId, PromotionId, PromoId));
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void AssignCashDrawer(int EmployeeId, int DrawerId, int IsPublic)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void AuthorizePayment(int TableId, int CheckId, int PaymentId, int TransactionType, int TransactionResult)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void Bump(int TableId)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void CancelAddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void CarryoverId(int Type, int OldId, int NewId)
      {
         // Carryover ids are only written to the controller's log at Debug severity; nothing else
         // is sent. For Type=1, OldId=5, NewId=9 the entry reads "CarryoverId: Type=1, OldId=5,
         // NewId=9".
         if (m_HQ != null)
            m_HQ.GetLogWriter().Write(LogSeverityLevel.Debug, "CarryoverId: Type={0}, OldId={1}, NewId={2}", Type, OldId, NewId);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void ChangeItemSize(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void ClockIn(int EmployeeId, string EmpName, int JobcodeId, string JobName)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void ClockOut(int EmployeeId, string EmpName)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void CloseCheck(int EmployeeId, int QueueId, int TableId, int CheckId)
      {
         // Closing a check sends only table, check and employee, and QueueId is dropped.
         // CloseTable below is not forwarded at all.
         if (m_HQ != null)
            m_HQ.CloseCheck(new CloseCheckEventArgs(TableId, CheckId, EmployeeId));
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void CloseTable(int EmployeeId, int QueueId, int TableId)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void CombineOrder(int EmployeeId, int SrcQueueId, int SrcTableId, int SrcCheckId, int DstQueueId, int DstTableId, int DstCheckId)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void CurrentCheckChanged(int TermId, int TableId, int CheckId)
      {
         // This is the only path that passes the host's own terminal id. OpenCheck,
         // OrderScreen_TableCheckSeatChanged and ReopenCheck call the same controller method with
         // AtgSettings.Instance.TermNum instead.
         if (m_HQ != null)
            m_HQ.CurrentCheckChanged(TermId, TableId, CheckId);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void Custom(string Name)
      {
         // The custom activity name is handed over unchanged, so whatever Name means is decided
         // inside ProcessCustomActivityEvent.
         if (m_HQ != null)
            m_HQ.ProcessCustomActivityEvent(Name);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void DeassignCashDrawer(int EmployeeId, int DrawerId, int IsPublic)
      {
      }

      /// <summary>
      /// Raised by the Alph ActivityToolkit Host process immediately after a comp is deleted from a check.
      /// </summary>
      /// <param name="ManagerId">Manager Id.</param>
      /// <param name="EmployeeId">Employee Id.</param>
      /// <param name="QueueId">Queue Id.</param>
      /// <param name="TableId">Table Id.</param>
      /// <param name="CheckId">Check Id.</param>
      /// <param name="CompTypeId">Comp type id.</param>
      /// <param name="CompId">Comp Id.</param>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void DeleteComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
      {
         // Built exactly like ApplyComp's arguments but sent to DeleteComp. The separate
         // PostDeleteComp event below is not forwarded, so only this one reaches the controller.
         if (m_HQ != null)
            m_HQ.DeleteComp(new CompChangedEventArgs(TableId, CheckId, ManagerId, EmployeeId, CompTypeId, CompId));
      }

      /// <summary>
      /// Raised by the Alph ActivityToolkit Host process immediately after the specified item/entry on a 
      /// check is deleted (voided).
      /// NOTE : We cannot pop up a dialog that requires user input from this function.  
      /// </summary>
      /// <param name="ManagerId">Manager Id.</param>
      /// <param name="EmployeeId">Employee Id.</param>
      /// <param name="QueueId">Queue Id.</param>
      /// <param name="TableId">Table id.</param>
      /// <param name="CheckId">Check Id.</param>
      /// <param name="ReasonId">Reason Id for the void.</param>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void DeleteItems(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId)
      {
         // Voided items go through the same DeletedItems path as other item changes. The note
         // above still holds, so nothing reached from here may wait on user input.
         if (m_HQ != null)
            m_HQ.DeletedItems(new DeletedItemsEventArgs(TableId, CheckId, ManagerId, EmployeeId, ReasonId));
      }
      /// <summary>
      /// Deleting a payment passes the ids to DeletePaymentEventArgs as PaymentId then TenderId,
      /// the reverse of the host's parameter order. QueueId is dropped.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void DeletePayment(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
      {
         if (m_HQ != null)
            m_HQ.DeletePayment(new DeletePaymentEventArgs(TableId, CheckId, ManagerId, EmployeeId, PaymentId, TenderId));
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void DeletePromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
      {
         // Mirror of ApplyPromo, sent to DeletePromo instead; PostDeletePromo below is not
         // forwarded.
         if (m_HQ != null)
            m_HQ.DeletePromo(new PromoChangedEventArgs(TableId, CheckId, ManagerId, EmployeeId, PromotionId, PromoId));
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void EndOfDay(int IsMaster)
      {
         // With no controller, end of day is neither logged nor processed. This log call passes no
         // severity, unlike the Debug entry in CarryoverId.
         if (m_HQ != null)
         {
            // This is logged before ProcessEndOfDay runs, so the record exists even if it
            // throws.
            m_HQ.GetLogWriter().Write("EndOfDay: IsMaster={0}", IsMaster);
            // Any nonzero IsMaster is passed as true. IsMaster=1 gives true and IsMaster=0
            // gives false.
            m_HQ.ProcessEndOfDay(IsMaster != 0);
         }
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void EnrollEmployee(int EmployeeId, int numTries)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void EnterFenviviaScreen(int TermId, int ScreenId)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void EventNotification(int EmployeeId, int TableId, ALOHA_ACTIVITY_EVENT_NOTIFICATION_TYPES EventNotification)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void ExitFenviviaScreen(int TermId, int ScreenId)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void FileServer(string serverName)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void FileServerDown()
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void FinalBump(int TableId)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void HoldItems(int EmployeeId, int QueueId, int TableId, int CheckId)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void IAmMaster()
      {
      }
      /// <summary>
      /// Nothing is set up here; all setup happens in Startup.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void InitializationComplete()
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void KitchenOrderStatus(string Orders)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void LockOrder(int TableId)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void LogIn(int EmployeeId, string Name)
      {
         // Login is sent as LoginAction.LogIn with the employee id only, and the Name argument is
         // not used.
         if (m_HQ != null)
            m_HQ.HandleLogin(LoginAction.LogIn, EmployeeId);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void LogOut(int EmployeeId, string Name)
      {
         // This is the same call as LogIn but with LoginAction.LogOut, so one controller method
         // handles both directions.
         if (m_HQ != null)
            m_HQ.HandleLogin(LoginAction.LogOut, EmployeeId);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void MasterDown()
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void ModifyItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void NameOrder(int EmployeeId, int QueueId, int TableId, string Name, int CheckId)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void NameOrder(int EmployeeId, int QueueId, int TableId, string Name)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void OnClockTick()
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void OpenCheck(int EmployeeId, int QueueId, int TableId, int CheckId)
      {
         // The host gives no terminal id for this event, so the terminal number from
         // AtgSettings is used. Opening a check is reported as a current-check change, not as
         // an event of its own.
         if (m_HQ != null)
            m_HQ.CurrentCheckChanged(AtgSettings.Instance.TermNum, TableId, CheckId);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void OpenItem(int EmployeeId, int EntryId, int ItemId, string Description, double Price)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void OpenTable(int EmployeeId, int QueueId, int TableId, int TableDefId, string Name)
      {
      }

      /// <summary>
      /// Raised each time any item(s) are added to an existing order.
      /// NOTE : We cannot create a dialog here!!
      /// </summary>
      /// <param name="EmployeeId">Employee Id.</param>
      /// <param name="QueueId">Queue Id.</param>
      /// <param name="TableId">Table Id.</param>
      /// <param name="CheckId">Check Id.</param>
      /// <param name="ModeId">Mode of ordering such as Dine-In, Carry-Out, Drive-Thru, etc.</param>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void OrderItems(int EmployeeId, int QueueId, int TableId, int CheckId, int ModeId)
      {
         // Ordered items are forwarded through OrderedItems. ModeId travels with them and QueueId
         // does not.
         if (m_HQ != null)
            m_HQ.OrderedItems(new OrderedItemsEventArgs(TableId, CheckId, EmployeeId, ModeId));
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void OrderScreen_TableCheckSeatChanged(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int SeatNum)
      {
         // A change of table, check or seat on the order screen is reported the same way as
         // OpenCheck, using the configured terminal number. SeatNum, ManagerId, EmployeeId and
         // QueueId are not passed, so a seat change on the same check produces the same call as
         // reselecting that check.
         if (m_HQ != null)
            m_HQ.CurrentCheckChanged(AtgSettings.Instance.TermNum, TableId, CheckId);
      }
      /// <summary>
      /// The Post* delete events here and below are accepted and ignored. Deletions reach the
      /// controller from DeleteComp, DeleteItems and DeletePromo.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void PostDeleteComp(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void PostDeleteItems(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void PostDeletePromo(int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void PostLockOrder(int TermId)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void PostUnlockOrder(int TermId)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void PreModifyItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void ReassignCashDrawer(int EmployeeId, int DrawerId)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void RemoveDeferredModifier(int EmployeeId, int QueueId, int TableId, int CheckId, int ParentEntryId, int ModGroupId)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void RenameTab(int TermId, int CheckId, string tabName)
      {
      }

      /// <summary>
      /// Raised each time a check is re-opened.
      /// NOTE : DON'T try to wrap a dialog here!
      /// </summary>
      /// <param name="EmployeeId">Employee Id.</param>
      /// <param name="QueueId">Queue Id.</param>
      /// <param name="TableId">Table Id.</param>
      /// <param name="CheckId">Check Id.</param>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void ReopenCheck(int EmployeeId, int QueueId, int TableId, int CheckId)
      {
         // Both calls are skipped together when no controller exists.
         if (m_HQ != null)
         {
            // The check is first marked current with the configured terminal number, as OpenCheck
            // does, before the reopen event itself is sent.
            m_HQ.CurrentCheckChanged(AtgSettings.Instance.TermNum, TableId, CheckId);
            // Unlike most event arguments built here, ReopenCheckEventArgs takes EmployeeId first
            // and keeps QueueId, in the host's own parameter order.
            m_HQ.ReopenCheck(new ReopenCheckEventArgs(EmployeeId, QueueId, TableId, CheckId));
         }
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void RerouteDisplayBoard(int EmployeeId, int QueueId, int TableId, int CheckId, int DisplayBoardID, int ControllingTerminalID, int DefaultOrderModeOverride, int CurrentOrderOnly)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void SaveTab(int EmployeeId, int TableId, string Name)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void SetMasterTerminal(int TerminalId)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void SetQuickComboLevel(int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId, int nLevel, int nContext)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void SettleInfoChanged(string SettleInfo)
      {
      }
      /// <summary>
      /// Shutdown does nothing: m_HQ is neither told of the shutdown nor cleared here.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void Shutdown()
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void SpecialMessage(int EmployeeId, int MessageId, string Message)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void SplitCheck(int CheckId, int TableId, int QueueId, int EmployeeNumber, int NumberOfSplits, int SplitType)
      {
         // The host passes CheckId before TableId and names the employee EmployeeNumber. The
         // arguments are rebuilt as table, check, employee, number of splits and split type, and
         // QueueId is dropped.
         if (m_HQ != null)
            m_HQ.SplitCheck(new SplitCheckEventArgs(TableId, CheckId, EmployeeNumber, NumberOfSplits, SplitType));
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void SpoolMode(int TermId, int SpoolMode)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void StartAddItem(int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId, int ParentEntryId, int ModCodeId, int ItemId, string ItemName, double ItemPrice)
      {
      }

      /// <summary>
      /// Startup processing.  This is the real constructor for the activity handler class!  We cannot create a
      /// modal form (dialog) in the raw constructor.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void Startup(int hMainWnd)
      {
         // The controller comes from the LoyaltyClientController factory. If this throws, m_HQ
         // keeps its prior value (null on a first call) and the exception reaches the host. A
         // repeat Startup call replaces m_HQ with a new object.
         m_HQ = LoyaltyClientController.CreateObject();
         // A null factory result leaves every forwarding method inert, since each checks m_HQ
         // first. The window handle is passed on unchanged.
         if (m_HQ != null)
            m_HQ.Startup(hMainWnd);
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void TableToShowOnDispBChanged(int nTermID, int TableId)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void TransferTable(int FromEmployeeId, int ToEmployeeId, int TableId, string NewName, int IsGetCheck)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void UnlockOrder(int TableId)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void UpdateDisplayBoard(int DisplayBoardID, int TerminalId, int CheckId)
      {
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public void UpdateItems(int EmployeeId, int QueueId, int TableId, int CheckId)
      {
         // Of the three item events forwarded (DeleteItems, OrderItems, UpdateItems), only this
         // one keeps QueueId, placed last after table, check and employee.
         if (m_HQ != null)
            m_HQ.UpdateItems(new UpdateItemsEventArgs(TableId, CheckId, EmployeeId, QueueId));
      }

      /// <summary>
      /// Licensing interface function.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public string GetLicInfo()
      {
         // Answers the licensing query with the same fixed string on every call.
         return "ACTIVITY-LICENSE-CODE-PLACEHOLDER";
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      [System.Runtime.InteropServices.ComRegisterFunction]
      private static void RegisterServerInActivities(string key)
      {
         // The key handed to a COM register function begins with "HKEY_CLASSES_ROOT\", which is 18
         // characters. Substring(18) therefore yields the path relative to ClassesRoot, such as
         // CLSID\{...}, and the category subkey is created beneath it. Nothing here is caught, so
         // any registry error propagates to whatever is performing registration.
         Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(key.Substring(18) + "\\Implemented Categories\\{9A2AD147-C505-45ec-9383-666A3487A3A0}");
         // The message goes to the console of the process doing the registration.
         Console.WriteLine("BelmeRio AlohaActivityHandler Registration called...");
      }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      [System.Runtime.InteropServices.ComUnregisterFunction]
      static void UnregisterServerInActivities(string key)
      {
         // Any failure during removal is swallowed, so unregistration carries on.
         try
         {
            // DeleteSubKey throws if the subkey does not exist or still has child keys; the empty
            // catch absorbs either case.
            Microsoft.Win32.Registry.ClassesRoot.DeleteSubKey(key.Substring(18) + "\\Implemented Categories\\{9A2AD147-C505-45ec-9383-666A3487A3A0}");
            Console.WriteLine("BelmeRio AlohaActivityHandler UnRegistration called...");
         }
         catch (Exception) { }
      }
   }
}
