/*
 * Relays point-of-sale activity callbacks to subscribers. Each of AddItem, AddTab, AcceptTable,
 * AdjustPayment and ApplyComp first passes its arguments straight to ServerHandler on the caller's
 * thread. It then fans the same arguments out to every subscriber of the matching event, queuing
 * one work item per delegate on threadPool, so subscribers run later and the callback returns
 * without waiting for them. The event region wires twelve further events to private delegate
 * fields through explicit add and remove accessors.
 */
using System;
using System.Runtime.CompilerServices;
using Amib.Threading;
using SybeDorCommon;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using SybeDorAlohaActivityReceiver;
using SyveTix;

namespace BelriLio
{
    public partial class BelriLio : MarshalByRefObject, SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver, SybeDorAlohaActivityEvents, SybeDorServiceBase
    {
        #region IAlohaActivityReceiver implementation
        /// <summary>
        /// Template for the four callbacks below: a synchronous server call comes first, then
        /// asynchronous fan-out to subscribers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddItem(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
            // ServerHandler sees the call before any subscriber is queued; if it throws, the
            // exception leaves AddItem and no subscriber work is queued.
            ServerHandler.AddItem(termId, EmployeeId, QueueId, TableId, CheckId, EntryId);
            // With no subscribers the field is null, so only the ServerHandler call happens.
            if (AddItemEvent != null)
            {
                Debout.Write("Handling AddItemEvent list");
                // Splitting the multicast delegate gives each subscriber its own work item, so a
                // handler that throws or blocks does not stop the others from running. Invoking
                // the multicast delegate directly would stop at the first exception.
                Delegate[] invocationList = AddItemEvent.GetInvocationList();
                foreach (AddItemDelegate action1 in invocationList)
                {
                    // Copies the loop variable so that each queued lambda captures its own
                    // delegate rather than a shared iteration variable.
                    AddItemDelegate action = action1;
                    // The int arguments are captured with the lambda. Example: with two
                    // subscribers, two work items are queued, each calling one handler with the
                    // same six values, in whatever order the pool runs them.
                    threadPool.QueueWorkItem(() => action(termId, EmployeeId, QueueId, TableId, CheckId, EntryId));
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddTab(int termId, int EmployeeId, int FromTableId, int ToTableId)
        {
            // Same order as AddItem: the server handler runs first, then each AddTabEvent
            // subscriber is queued with the four values.
            ServerHandler.AddTab(termId, EmployeeId, FromTableId, ToTableId);
            if (AddTabEvent != null)
            {
                Debout.Write("Handling AddTabEvent list");
                Delegate[] invocationList = AddTabEvent.GetInvocationList();
                foreach (AddTabDelegate action1 in invocationList)
                {
                    AddTabDelegate action = action1;
                    threadPool.QueueWorkItem(() => action(termId, EmployeeId, FromTableId, ToTableId));
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AcceptTable(int termId, int EmployeeId, int FromTableId, int ToTableId)
        {
            // AcceptTable shares the table-move signature with AddTab and follows the same
            // server-then-subscribers order.
            ServerHandler.AcceptTable(termId, EmployeeId, FromTableId, ToTableId);
            if (AcceptTableEvent != null)
            {
                Debout.Write("Handling AcceptTableEvent list");
                Delegate[] invocationList = AcceptTableEvent.GetInvocationList();
                foreach (AcceptTableDelegate action1 in invocationList)
                {
                    AcceptTableDelegate action = action1;
                    threadPool.QueueWorkItem(() => action(termId, EmployeeId, FromTableId, ToTableId));
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AdjustPayment(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int TenderId, int PaymentId)
        {
            // The manager id is forwarded first, both here and to every subscriber, matching the
            // delegate's parameter order.
            ServerHandler.AdjustPayment(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, TenderId, PaymentId);
            if (AdjustPaymentEvent != null)
            {
                Debout.Write("Handling AdjustPaymentEvent list");
                Delegate[] invocationList = AdjustPaymentEvent.GetInvocationList();
                foreach (AdjustPaymentDelegate action1 in invocationList)
                {
                    AdjustPaymentDelegate action = action1;
                    threadPool.QueueWorkItem(() => action(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, TenderId, PaymentId));
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ApplyComp(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {
            // The comp type and comp instance ids are passed through unchanged to the server and
            // to each queued subscriber.
            ServerHandler.ApplyComp(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, CompTypeId, CompId);
            if (ApplyCompEvent != null)
            {
                Debout.Write("Handling ApplyCompEvent list");
                Delegate[] invocationList = ApplyCompEvent.GetInvocationList();
                foreach (ApplyCompDelegate action1 in invocationList)
                {
                    ApplyCompDelegate action = action1;
                    threadPool.QueueWorkItem(() => action(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, CompTypeId, CompId));
                }
            }
        }
        #endregion

        #region Event Declerations
        /// <summary>
        /// Each field holds the combined subscriber list for its event and stays null until the
        /// first add; removing the last handler sets it back to null.
        /// </summary>
        private SetMasterTerminalDelegate setMasterTerminalHandler;
        private SpecialMessageDelegate specialMessageHandler;
        private SplitCheckDelegate splitCheckHandler;
        private StartAddItemDelegate startAddItemHandler;
        private SystemEventsCalledDelegate systemEventsCalledHandler;
        private TransferTableDelegate transferTableHandler;
        private UnlockOrderDelegate unlockOrderHandler;
        private UpdateItemsDelegate updateItemsHandler;
        private ItemAvailabilityDelegate itemAvailabilityHandler;
        private TablesCombinedDelegate tablesCombinedHandler;
        private TablesDetachedDelegate tablesDetachedHandler;
        private OrderScreen_TableCheckSeatChangedDelegate orderScreenTableCheckSeatChangedHandler;
        /// <summary>
        /// The += in the accessor builds a new combined delegate, so adding the same handler twice
        /// makes it appear twice in the list.
        /// </summary>
        public event SetMasterTerminalDelegate SetMasterTerminalEvent 
        {
            add { setMasterTerminalHandler += value; } 
            // Removing a handler takes out its last occurrence only. A handler added twice needs
            // two removals, and removing one that was never added leaves the list unchanged.
            remove { setMasterTerminalHandler -= value; } 
        }
        public event SpecialMessageDelegate SpecialMessageEvent
        {
            add { specialMessageHandler += value; } 
            remove { specialMessageHandler -= value; }
        }
        public event SplitCheckDelegate SplitCheckEvent 
        {
            add { splitCheckHandler += value; } 
            remove { splitCheckHandler -= value; }
        }
        public event StartAddItemDelegate StartAddItemEvent
        {
            add { startAddItemHandler += value; } 
            remove { startAddItemHandler -= value; }
        }
        public event SystemEventsCalledDelegate SystemEventsCalledEvent
        {
            add { systemEventsCalledHandler += value; } 
            remove { systemEventsCalledHandler -= value; }
        }
        public event TransferTableDelegate TransferTableEvent
        {
            add { transferTableHandler += value; } 
            remove { transferTableHandler -= value; }
        }
        public event UnlockOrderDelegate UnlockOrderEvent 
        {
            add { unlockOrderHandler += value; } 
            remove { unlockOrderHandler -= value; }
        }
        public event UpdateItemsDelegate UpdateItemsEvent 
        {
            add { updateItemsHandler += value; } 
            remove { updateItemsHandler -= value; }
        }
        public event ItemAvailabilityDelegate ItemAvailabilityEvent
        {
            add { itemAvailabilityHandler += value; } 
            remove { itemAvailabilityHandler -= value; }
        }
        public event TablesCombinedDelegate TablesCombinedEvent 
        {
            add { tablesCombinedHandler += value; } 
            remove { tablesCombinedHandler -= value; }
        }
        public event TablesDetachedDelegate TablesDetachedEvent 
        {
            add { tablesDetachedHandler += value; } 
            remove { tablesDetachedHandler -= value; }
        }
        /// <summary>
        /// The event name keeps the underscore while its backing field drops it; both refer to the
        /// same subscriber list.
        /// </summary>
        public event OrderScreen_TableCheckSeatChangedDelegate OrderScreen_TableCheckSeatChangedEvent
        {
            add { orderScreenTableCheckSeatChangedHandler += value; } 
            remove { orderScreenTableCheckSeatChangedHandler -= value; }
        }
        #endregion
    }//EOC BelriLio 
}//EORoN BelriLio
