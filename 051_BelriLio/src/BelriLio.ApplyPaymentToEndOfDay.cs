/*
 * Relays activity notifications (payments, promos, cash drawers, clock in and out, checks, tables,
 * comps, deletions, end of day) in two stages. Each method first forwards its arguments unchanged
 * to the same-named ServerHandler method on the caller's thread. If that call returns normally and
 * the matching event field has subscribers, the method snapshots the invocation list and queues
 * one threadPool work item per subscriber. The threadPool, ServerHandler, the logging objects and
 * the event fields are shared across this partial class. Callers get control back once the work
 * items are queued, not when subscribers finish.
 */
using Amib.Threading;
using System;
using System.Runtime.CompilerServices;
using TelteBex;
using SybeDorAlohaActivityReceiver;

namespace BelriLio
{
    public partial class BelriLio : MarshalByRefObject, SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver,  SybeDorAlohaActivityReceiver.SybeDorAlohaActivityEvents, SybeDorCommon.SybeDorServiceBase
    {
        #region EventHandlers

        #region ApplyPayment

        /// <summary>
        /// NoInlining keeps the JIT from inlining ApplyPayment into its caller, so it stays a
        /// separate stack frame; every handler in this region carries the same attribute. The eight
        /// ids go, in this same order, to ServerHandler and then to each subscriber.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ApplyPayment (int termId
              , int ManagerId
              , int EmployeeId
              , int QueueId
              , int TableId
              , int CheckId
              , int TenderId
              , int PaymentId)
        {
            // This runs synchronously and must return before any subscriber is queued. If it
            // throws, the exception leaves ApplyPayment and no ApplyPaymentEvent subscriber is
            // notified for this payment.
            ServerHandler.ApplyPayment
              (termId
              ,ManagerId
              ,EmployeeId
              ,QueueId
              ,TableId
              ,CheckId
              ,TenderId
              ,PaymentId);
            // Event will be null if there are no subscribers
            if (ApplyPaymentEvent != null) {
                // Written once per dispatch, not once per subscriber, so it does not show how many
                // subscribers were queued.
                Debout.Write("Handling ApplyPaymentEvent list");
                // GetInvocationList returns a new array, so subscribers added or removed while the
                // loop below runs do not change who is notified for this call.
                Delegate[] fns = ApplyPaymentEvent.GetInvocationList();
                // Example: with three subscribers, ServerHandler.ApplyPayment runs once and three
                // separate work items are queued, each invoking exactly one delegate.
                foreach (Delegate fn in fns)
                {
                    // The invocation list is typed as plain Delegate, so each entry is cast back
                    // to ApplyPaymentDelegate so the lambda can call it with typed int arguments.
                    ApplyPaymentDelegate subscriber = fn as ApplyPaymentDelegate;
                    // The subscriber is passed as the work item's argument, which ties each queued
                    // item to its own delegate. The method parameters are captured by the lambda,
                    // and because nothing reassigns them after this point, every item sees the
                    // same values.
                    threadPool.QueueWorkItem((arg) => {
                        // This runs on a pool thread, possibly after ApplyPayment has already
                        // returned. The loop does not fix the order in which subscribers start or
                        // finish.
                        arg(termId
                              ,ManagerId
                              ,EmployeeId
                              ,QueueId
                              ,TableId
                              ,CheckId
                              ,TenderId
                              ,PaymentId);
                    }, subscriber);
                }
            }
        }

        #endregion

        #region ApplyPromo

        /// <summary>
        /// Same flow as ApplyPayment, with PromotionId and PromoId in the last two positions.
        /// Arguments are positional, so that order must match both ServerHandler.ApplyPromo and
        /// ApplyPromoDelegate.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ApplyPromo (int termId
              , int ManagerId
              , int EmployeeId
              , int QueueId
              , int TableId
              , int CheckId
              , int PromotionId
              , int PromoId)
        {
            // ServerHandler handles the promo before any ApplyPromoEvent subscriber is queued. An
            // exception here skips notification entirely.
            ServerHandler.ApplyPromo
              (termId
              ,ManagerId
              ,EmployeeId
              ,QueueId
              ,TableId
              ,CheckId
              ,PromotionId
              ,PromoId);
            // Event will be null if there are no subscribers
            if (ApplyPromoEvent != null) {
                Debout.Write("Handling ApplyPromoEvent list");
                // This is a snapshot of the subscribers at this moment. A subscriber that
                // unsubscribes after this line can still receive this call.
                Delegate[] fns = ApplyPromoEvent.GetInvocationList();
                foreach (Delegate fn in fns)
                {
                    ApplyPromoDelegate subscriber = fn as ApplyPromoDelegate;
                    // Each subscriber gets its own work item, so no subscriber runs on the
                    // caller's thread.
                    threadPool.QueueWorkItem((arg) => {
                        arg(termId
                              ,ManagerId
                              ,EmployeeId
                              ,QueueId
                              ,TableId
                              ,CheckId
                              ,PromotionId
                              ,PromoId);
                    }, subscriber);
                }
            }
        }

        #endregion

        #region AssignCashDrawer

        /// <summary>
        /// IsPublic is an int, not a bool, and is forwarded without any check. Whatever number the
        /// caller passes, including values other than 0 or 1, reaches ServerHandler and every
        /// subscriber unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AssignCashDrawer (int termId
              , int EmployeeId
              , int DrawerId
              , int IsPublic)
        {
            // Called first so the server side sees the assignment before subscribers are notified.
            ServerHandler.AssignCashDrawer
              (termId
              ,EmployeeId
              ,DrawerId
              ,IsPublic);
            // Event will be null if there are no subscribers
            if (AssignCashDrawerEvent != null) {
                Debout.Write("Handling AssignCashDrawerEvent list");
                Delegate[] fns = AssignCashDrawerEvent.GetInvocationList();
                foreach (Delegate fn in fns)
                {
                    AssignCashDrawerDelegate subscriber = fn as AssignCashDrawerDelegate;
                    // Only four values are captured here. termId, EmployeeId, DrawerId and
                    // IsPublic reach every subscriber exactly as they reached ServerHandler.
                    threadPool.QueueWorkItem((arg) => {
                        arg(termId
                              ,EmployeeId
                              ,DrawerId
                              ,IsPublic);
                    }, subscriber);
                }
            }
        }

        #endregion

        #region AuthorizePayment

        /// <summary>
        /// Unlike the payment handlers above, this one carries no employee, manager or queue id.
        /// TransactionType and TransactionResult are passed through as raw ints, and nothing here
        /// interprets them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AuthorizePayment (int termId
              , int TableId
              , int CheckId
              , int PaymentId
              , int TransactionType
              , int TransactionResult)
        {
            // A failure in ServerHandler.AuthorizePayment propagates to the caller, and the
            // subscriber loop is never reached.
            ServerHandler.AuthorizePayment
              (termId
              ,TableId
              ,CheckId
              ,PaymentId
              ,TransactionType
              ,TransactionResult);
            // Event will be null if there are no subscribers
            if (AuthorizePaymentEvent != null) {
                Debout.Write("Handling AuthorizePaymentEvent list");
                Delegate[] fns = AuthorizePaymentEvent.GetInvocationList();
                foreach (Delegate fn in fns)
                {
                    AuthorizePaymentDelegate subscriber = fn as AuthorizePaymentDelegate;
                    // All six values are captured by the lambda, so a slow subscriber still sees
                    // the ids from this call rather than from a later one.
                    threadPool.QueueWorkItem((arg) => {
                        arg(termId
                              ,TableId
                              ,CheckId
                              ,PaymentId
                              ,TransactionType
                              ,TransactionResult);
                    }, subscriber);
                }
            }
        }

        #endregion

        #region CancelAddItem

        /// <summary>
        /// Six ids, ending with EntryId. The same positional order is used for
        /// ServerHandler.CancelAddItem and CancelAddItemDelegate.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CancelAddItem (int termId
              , int EmployeeId
              , int QueueId
              , int TableId
              , int CheckId
              , int EntryId)
        {
            ServerHandler.CancelAddItem
              (termId
              ,EmployeeId
              ,QueueId
              ,TableId
              ,CheckId
              ,EntryId);
            // Event will be null if there are no subscribers
            if (CancelAddItemEvent != null) {
                Debout.Write("Handling CancelAddItemEvent list");
                Delegate[] fns = CancelAddItemEvent.GetInvocationList();
                foreach (Delegate fn in fns)
                {
                    CancelAddItemDelegate subscriber = fn as CancelAddItemDelegate;
                    // One work item is queued per subscriber. With no subscribers the event field
                    // is null, and only ServerHandler is called.
                    threadPool.QueueWorkItem((arg) => {
                        arg(termId
                              ,EmployeeId
                              ,QueueId
                              ,TableId
                              ,CheckId
                              ,EntryId);
                    }, subscriber);
                }
            }
        }

        #endregion

        #region ClockIn

        /// <summary>
        /// EmpName and JobName are strings captured alongside the ids. Strings are immutable, so
        /// subscribers see the same text ServerHandler received, null or empty included.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClockIn (int termId
              , int EmployeeId
              , string EmpName
              , int JobcodeId
              , string JobName)
        {
            // The names are passed straight through, with no trimming or null check in this
            // method.
            ServerHandler.ClockIn
              (termId
              ,EmployeeId
              ,EmpName
              ,JobcodeId
              ,JobName);
            // Event will be null if there are no subscribers
            if (ClockInEvent != null) {
                Debout.Write("Handling ClockInEvent list");
                Delegate[] fns = ClockInEvent.GetInvocationList();
                foreach (Delegate fn in fns)
                {
                    ClockInDelegate subscriber = fn as ClockInDelegate;
                    // The five values are bound once per call. Every subscriber's work item
                    // receives the same employee and job data.
                    threadPool.QueueWorkItem((arg) => {
                        arg(termId
                              ,EmployeeId
                              ,EmpName
                              ,JobcodeId
                              ,JobName);
                    }, subscriber);
                }
            }
        }

        #endregion

        #region ClockOut

        /// <summary>
        /// Takes only the employee id and name. There is no job code here, unlike ClockIn.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ClockOut (int termId
              , int EmployeeId
              , string EmpName)
        {
            ServerHandler.ClockOut
              (termId
              ,EmployeeId
              ,EmpName);
            // Event will be null if there are no subscribers
            if (clockOutHandler != null) {
                Debout.Write("Handling ClockOutEvent list");
                // From ClockOut onward, the null test and the invocation list come from a
                // lowercase ...Handler field (here clockOutHandler) rather than a ...Event field.
                // The subscriber list is whatever has been attached to that field.
                Delegate[] fns = clockOutHandler.GetInvocationList();
                foreach (Delegate fn in fns)
                {
                    ClockOutDelegate subscriber = fn as ClockOutDelegate;
                    // Same dispatch pattern: one work item per ClockOutDelegate, started in no
                    // guaranteed order.
                    threadPool.QueueWorkItem((arg) => {
                        arg(termId
                              ,EmployeeId
                              ,EmpName);
                    }, subscriber);
                }
            }
        }

        #endregion

        #region CloseCheck

        /// <summary>
        /// Identifies the check by queue, table and check id. There is no manager id here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CloseCheck (int termId
              , int EmployeeId
              , int QueueId
              , int TableId
              , int CheckId)
        {
            ServerHandler.CloseCheck
              (termId
              ,EmployeeId
              ,QueueId
              ,TableId
              ,CheckId);
            // Event will be null if there are no subscribers
            if (closeCheckHandler != null) {
                // This one logs through logWriter, while the neighbouring handlers write to
                // Debout, so this message goes wherever logWriter is directed.
                logWriter.Write("Handling CloseCheckEvent list");
                Delegate[] fns = closeCheckHandler.GetInvocationList();
                foreach (Delegate fn in fns)
                {
                    CloseCheckDelegate subscriber = fn as CloseCheckDelegate;
                    // The five captured ids are passed unchanged to each CloseCheckDelegate.
                    threadPool.QueueWorkItem((arg) => {
                        arg(termId
                              ,EmployeeId
                              ,QueueId
                              ,TableId
                              ,CheckId);
                    }, subscriber);
                }
            }
        }

        #endregion

        #region CloseTable

        /// <summary>
        /// Four ids identify the table. No check id is involved, so subscribers receive only
        /// termId, EmployeeId, QueueId and TableId.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CloseTable (int termId
              , int EmployeeId
              , int QueueId
              , int TableId)
        {
            ServerHandler.CloseTable
              (termId
              ,EmployeeId
              ,QueueId
              ,TableId);
            // Event will be null if there are no subscribers
            if (closeTableHandler != null) {
                Debout.Write("Handling CloseTableEvent list");
                Delegate[] fns = closeTableHandler.GetInvocationList();
                foreach (Delegate fn in fns)
                {
                    CloseTableDelegate subscriber = fn as CloseTableDelegate;
                    // Subscribers are notified only after ServerHandler.CloseTable returns without
                    // throwing.
                    threadPool.QueueWorkItem((arg) => {
                        arg(termId
                              ,EmployeeId
                              ,QueueId
                              ,TableId);
                    }, subscriber);
                }
            }
        }

        #endregion

        #region CombineOrder

        /// <summary>
        /// The source queue, table and check come first, then the destination set. Since every call
        /// here is positional, these two groups must stay in this order in both the ServerHandler
        /// call and the subscriber call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CombineOrder (int termId
              , int EmployeeId
              , int SrcQueueId
              , int SrcTableId
              , int SrcCheckId
              , int DstQueueId
              , int DstTableId
              , int DstCheckId)
        {
            // For example, a call with source (1, 10, 100) and destination (2, 20, 200) reaches
            // ServerHandler as termId, EmployeeId, 1, 10, 100, 2, 20, 200.
            ServerHandler.CombineOrder
              (termId
              ,EmployeeId
              ,SrcQueueId
              ,SrcTableId
              ,SrcCheckId
              ,DstQueueId
              ,DstTableId
              ,DstCheckId);
            // Event will be null if there are no subscribers
            if (combineOrderHandler != null) {
                Debout.Write("Handling CombineOrderEvent list");
                Delegate[] fns = combineOrderHandler.GetInvocationList();
                foreach (Delegate fn in fns)
                {
                    CombineOrderDelegate subscriber = fn as CombineOrderDelegate;
                    // Each subscriber receives the same eight values in the same
                    // source-then-destination order.
                    threadPool.QueueWorkItem((arg) => {
                        arg(termId
                              ,EmployeeId
                              ,SrcQueueId
                              ,SrcTableId
                              ,SrcCheckId
                              ,DstQueueId
                              ,DstTableId
                              ,DstCheckId);
                    }, subscriber);
                }
            }
        }

        #endregion

        #region DeassignCashDrawer

        /// <summary>
        /// Counterpart of AssignCashDrawer, with the same four parameters. IsPublic is again an
        /// unvalidated int.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeassignCashDrawer (int termId
              , int EmployeeId
              , int DrawerId
              , int IsPublic)
        {
            ServerHandler.DeassignCashDrawer
              (termId
              ,EmployeeId
              ,DrawerId
              ,IsPublic);
            // Event will be null if there are no subscribers
            if (deassignCashDrawerHandler != null) {
                Debout.Write("Handling DeassignCashDrawerEvent list");
                Delegate[] fns = deassignCashDrawerHandler.GetInvocationList();
                foreach (Delegate fn in fns)
                {
                    DeassignCashDrawerDelegate subscriber = fn as DeassignCashDrawerDelegate;
                    // One work item per DeassignCashDrawerDelegate, queued after
                    // ServerHandler.DeassignCashDrawer returns.
                    threadPool.QueueWorkItem((arg) => {
                        arg(termId
                              ,EmployeeId
                              ,DrawerId
                              ,IsPublic);
                    }, subscriber);
                }
            }
        }

        #endregion

        #region DeleteComp

        /// <summary>
        /// Carries both a comp type id and a comp id after the check triple. Both are forwarded as
        /// given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteComp (int termId
              , int ManagerId
              , int EmployeeId
              , int QueueId
              , int TableId
              , int CheckId
              , int CompTypeId
              , int CompId)
        {
            ServerHandler.DeleteComp
              (termId
              ,ManagerId
              ,EmployeeId
              ,QueueId
              ,TableId
              ,CheckId
              ,CompTypeId
              ,CompId);
            // Event will be null if there are no subscribers
            if (deleteCompHandler != null) {
                Debout.Write("Handling DeleteCompEvent list");
                Delegate[] fns = deleteCompHandler.GetInvocationList();
                foreach (Delegate fn in fns)
                {
                    DeleteCompDelegate subscriber = fn as DeleteCompDelegate;
                    // Captured values are shared by all of this call's work items. None of them is
                    // altered before dispatch.
                    threadPool.QueueWorkItem((arg) => {
                        arg(termId
                              ,ManagerId
                              ,EmployeeId
                              ,QueueId
                              ,TableId
                              ,CheckId
                              ,CompTypeId
                              ,CompId);
                    }, subscriber);
                }
            }
        }

        #endregion

        #region DeleteItems

        /// <summary>
        /// Seven ids, ending with ReasonId, which is forwarded as a raw int without lookup or
        /// validation.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteItems (int termId
              , int ManagerId
              , int EmployeeId
              , int QueueId
              , int TableId
              , int CheckId
              , int ReasonId)
        {
            ServerHandler.DeleteItems
              (termId
              ,ManagerId
              ,EmployeeId
              ,QueueId
              ,TableId
              ,CheckId
              ,ReasonId);
            // Event will be null if there are no subscribers
            if (deleteItemsHandler != null) {
                Debout.Write("Handling DeleteItemsEvent list");
                Delegate[] fns = deleteItemsHandler.GetInvocationList();
                foreach (Delegate fn in fns)
                {
                    DeleteItemsDelegate subscriber = fn as DeleteItemsDelegate;
                    // The delegate is invoked with all seven values in the declared order.
                    threadPool.QueueWorkItem((arg) => {
                        arg(termId
                              ,ManagerId
                              ,EmployeeId
                              ,QueueId
                              ,TableId
                              ,CheckId
                              ,ReasonId);
                    }, subscriber);
                }
            }
        }

        #endregion

        #region DeleteLoyaltyMember

        /// <summary>
        /// The member is identified by the check id and a card number string. The string is
        /// forwarded unchanged, so null or empty values reach ServerHandler and subscribers as they
        /// are.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeleteLoyaltyMember (int termId
              , int CheckId
              , string LoyaltyCardNumber)
        {
            ServerHandler.DeleteLoyaltyMember
              (termId
              ,CheckId
              ,LoyaltyCardNumber);
            // Event will be null if there are no subscribers
            if (deleteLoyaltyMemberHandler != null) {
                Debout.Write("Handling DeleteLoyaltyMemberEvent list");
                Delegate[] fns = deleteLoyaltyMemberHandler.GetInvocationList();
                foreach (Delegate fn in fns)
                {
                    DeleteLoyaltyMemberDelegate subscriber = fn as DeleteLoyaltyMemberDelegate;
                    // Only three values are captured, and the card number is shared as is across
                    // all subscribers.
                    threadPool.QueueWorkItem((arg) => {
                        arg(termId
                              ,CheckId
                              ,LoyaltyCardNumber);
                    }, subscriber);
                }
            }
        }

        #endregion

        #region DeletePayment

        /// <summary>
        /// Same eight parameters, in the same order, as ApplyPayment. Only the ServerHandler method
        /// and the handler field differ.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeletePayment (int termId
              , int ManagerId
              , int EmployeeId
              , int QueueId
              , int TableId
              , int CheckId
              , int TenderId
              , int PaymentId)
        {
            ServerHandler.DeletePayment
              (termId
              ,ManagerId
              ,EmployeeId
              ,QueueId
              ,TableId
              ,CheckId
              ,TenderId
              ,PaymentId);
            // Event will be null if there are no subscribers
            if (deletePaymentHandler != null) {
                Debout.Write("Handling DeletePaymentEvent list");
                Delegate[] fns = deletePaymentHandler.GetInvocationList();
                foreach (Delegate fn in fns)
                {
                    DeletePaymentDelegate subscriber = fn as DeletePaymentDelegate;
                    // Each DeletePaymentDelegate runs on a pool thread, independent of the caller.
                    threadPool.QueueWorkItem((arg) => {
                        arg(termId
                              ,ManagerId
                              ,EmployeeId
                              ,QueueId
                              ,TableId
                              ,CheckId
                              ,TenderId
                              ,PaymentId);
                    }, subscriber);
                }
            }
        }

        #endregion

        #region DeletePromo

        /// <summary>
        /// Mirrors ApplyPromo, with PromotionId and PromoId last. Any change to the parameter order
        /// must be made here, in ServerHandler.DeletePromo and in DeletePromoDelegate together.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DeletePromo (int termId
              , int ManagerId
              , int EmployeeId
              , int QueueId
              , int TableId
              , int CheckId
              , int PromotionId
              , int PromoId)
        {
            ServerHandler.DeletePromo
              (termId
              ,ManagerId
              ,EmployeeId
              ,QueueId
              ,TableId
              ,CheckId
              ,PromotionId
              ,PromoId);
            // Event will be null if there are no subscribers
            if (deletePromoHandler != null) {
                Debout.Write("Handling DeletePromoEvent list");
                Delegate[] fns = deletePromoHandler.GetInvocationList();
                foreach (Delegate fn in fns)
                {
                    DeletePromoDelegate subscriber = fn as DeletePromoDelegate;
                    // A fresh work item is queued for each subscriber in the snapshot.
                    threadPool.QueueWorkItem((arg) => {
                        arg(termId
                              ,ManagerId
                              ,EmployeeId
                              ,QueueId
                              ,TableId
                              ,CheckId
                              ,PromotionId
                              ,PromoId);
                    }, subscriber);
                }
            }
        }

        #endregion

        #region EndOfDay

        /// <summary>
        /// Takes only the terminal id and the IsMaster flag. The flag is forwarded unchanged, so
        /// ServerHandler and every subscriber see the same value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void EndOfDay (int termId
              , bool IsMaster)
        {
            // Runs to completion before subscribers are queued. If it throws, no end-of-day
            // notification is dispatched.
            ServerHandler.EndOfDay
              (termId
              ,IsMaster);
            // Event will be null if there are no subscribers
            if (endOfDayHandler != null) {
                Debout.Write("Handling EndOfDayEvent list");
                Delegate[] fns = endOfDayHandler.GetInvocationList();
                foreach (Delegate fn in fns)
                {
                    EndOfDayDelegate subscriber = fn as EndOfDayDelegate;
                    threadPool.QueueWorkItem((arg) => {
                        // Each subscriber's work item receives this call's termId and IsMaster,
                        // even if EndOfDay is called again before the item runs.
                        arg(termId
                              ,IsMaster);
                    }, subscriber);
                }
            }
        }

        #endregion
        #endregion
    }
}
