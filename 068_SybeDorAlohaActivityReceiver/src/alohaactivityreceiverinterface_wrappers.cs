using System;
using System.Collections.Generic;

namespace SybeDorAlohaActivityReceiver
{
    /// <summary>
    /// Relay for log-in events. Remote callers get a proxy to this object, so the handler runs in
    /// the hosting process and subscribers attach there. Every wrapper below follows the same
    /// lease, subscription and dispatch rules.
    /// </summary>
    public class LogInWrapper : MarshalByRefObject
    {
        /// <summary>
        /// Returning null gives an unlimited remoting lease. Without it the default lease expires
        /// after a spell with no calls, and proxies held by the other process then fail.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
        /// <summary>
        /// Holds the immutable multicast subscriber list, or null when there are no subscribers. It
        /// is only ever replaced as a whole, by add and remove.
        /// </summary>
        private LogInDelegate theDelegate;
        public event LogInDelegate LogIn
        {
            // Lock-free subscribe. It reads the current list, builds a new combined one, and
            // publishes it only if the field still holds what was read. Otherwise it rereads and
            // retries, so two concurrent subscribers never overwrite each other. Adding null
            // leaves the list unchanged. Adding the same handler twice makes it run twice per
            // event.
            add { LogInDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (LogInDelegate)System.Delegate.Combine(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
            // Same retry rule for unsubscribe. Removing a handler that is absent leaves the list
            // as it was. If a handler was added twice, one call removes only its last occurrence.
            // Removing the only handler sets the field back to null.
            remove { LogInDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (LogInDelegate)System.Delegate.Remove(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
        }
        /// <summary>
        /// Entry point for the remote side. With no subscribers nothing happens. Otherwise
        /// subscribers run in subscription order on the calling thread. An exception from one skips
        /// the rest and reaches the caller. Arguments, including a null Name, are passed on
        /// unchanged.
        /// </summary>
        public void LogInHandler(int termId, int EmployeeId, string Name)
        {
            if (theDelegate != null)
                theDelegate(termId, EmployeeId, Name);
        }
    }
    /// <summary>
    /// Relay for log-out events. It carries the same arguments as LogInWrapper.
    /// </summary>
    public class LogOutWrapper : MarshalByRefObject
    {
        /// <summary>
        /// Unlimited lease, as in LogInWrapper, so the remote proxy stays usable.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
        private LogOutDelegate theDelegate;
        public event LogOutDelegate LogOut
        {
            add { LogOutDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (LogOutDelegate)System.Delegate.Combine(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
            remove { LogOutDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (LogOutDelegate)System.Delegate.Remove(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
        }
        public void LogOutHandler(int termId, int EmployeeId, string Name)
        {
            if (theDelegate != null)
                theDelegate(termId, EmployeeId, Name);
        }
    }
    /// <summary>
    /// Relay for check-opened events. The five ids are forwarded in the order given.
    /// </summary>
    public class OpenCheckWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
        private OpenCheckDelegate theDelegate;
        public event OpenCheckDelegate OpenCheck
        {
            add { OpenCheckDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (OpenCheckDelegate)System.Delegate.Combine(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
            remove { OpenCheckDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (OpenCheckDelegate)System.Delegate.Remove(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
        }
        public void OpenCheckHandler(int termId, int EmployeeId, int QueueId, int TableId, int CheckId)
        {
            if (theDelegate != null)
                theDelegate(termId, EmployeeId, QueueId, TableId, CheckId);
        }
    }
    /// <summary>
    /// Relay for table-opened events. TableDefId and Name are forwarded unchanged.
    /// </summary>
    public class OpenTableWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
        private OpenTableDelegate theDelegate;
        public event OpenTableDelegate OpenTable
        {
            add { OpenTableDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (OpenTableDelegate)System.Delegate.Combine(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
            remove { OpenTableDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (OpenTableDelegate)System.Delegate.Remove(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
        }
        public void OpenTableHandler(int termId, int EmployeeId, int QueueId, int TableId, int TableDefId, string Name)
        {
            if (theDelegate != null)
                theDelegate(termId, EmployeeId, QueueId, TableId, TableDefId, Name);
        }
    }
    /// <summary>
    /// Relay for order-naming events. Note that CheckId comes after Name here, unlike in
    /// OpenCheckWrapper.
    /// </summary>
    public class NameOrderWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
        private NameOrderDelegate theDelegate;
        public event NameOrderDelegate NameOrder
        {
            add { NameOrderDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (NameOrderDelegate)System.Delegate.Combine(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
            remove { NameOrderDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (NameOrderDelegate)System.Delegate.Remove(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
        }
        public void NameOrderHandler(int termId, int EmployeeId, int QueueId, int TableId, string Name, int CheckId)
        {
            if (theDelegate != null)
                theDelegate(termId, EmployeeId, QueueId, TableId, Name, CheckId);
        }
    }
    /// <summary>
    /// Relay for item-opened events. Price stays a double end to end and is not rounded here.
    /// </summary>
    public class OpenItemWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
        private OpenItemDelegate theDelegate;
        public event OpenItemDelegate OpenItem
        {
            add { OpenItemDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (OpenItemDelegate)System.Delegate.Combine(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
            remove { OpenItemDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (OpenItemDelegate)System.Delegate.Remove(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
        }
        /// <summary>
        /// Description may be null. It reaches subscribers exactly as received.
        /// </summary>
        public void OpenItemHandler(int termId, int EmployeeId, int EntryId, int ItemId, string Description, double Price)
        {
            if (theDelegate != null)
                theDelegate(termId, EmployeeId, EntryId, ItemId, Description, Price);
        }
    }
    /// <summary>
    /// Relay for item-modified events. The entry is identified by EntryId within the given check.
    /// </summary>
    public class ModifyItemWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
        private ModifyItemDelegate theDelegate;
        public event ModifyItemDelegate ModifyItem
        {
            add { ModifyItemDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (ModifyItemDelegate)System.Delegate.Combine(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
            remove { ModifyItemDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (ModifyItemDelegate)System.Delegate.Remove(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
        }
        public void ModifyItemHandler(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {
            if (theDelegate != null)
                theDelegate(termId, EmployeeId, QueueId, TableId, CheckId, EntryId);
        }
    }
#if LEFT_OUT_REPEAT // left out: HoldItemsWrapper repeats the copy in SybeDorAlohaActivityReceiver.cs, which is built
    /// <summary>
    /// Relay for hold-items events. Its arguments match OpenCheckWrapper.
    /// </summary>
    public class HoldItemsWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
        private HoldItemsDelegate theDelegate;
        public event HoldItemsDelegate HoldItems
        {
            add { HoldItemsDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (HoldItemsDelegate)System.Delegate.Combine(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
            remove { HoldItemsDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (HoldItemsDelegate)System.Delegate.Remove(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
        }
        public void HoldItemsHandler(int termId, int EmployeeId, int QueueId, int TableId, int CheckId)
        {
            if (theDelegate != null)
                theDelegate(termId, EmployeeId, QueueId, TableId, CheckId);
        }
    }
#endif
    /// <summary>
    /// Relay for order-items events. ModeId is forwarded as a plain int.
    /// </summary>
    public class OrderItemsWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
        private OrderItemsDelegate theDelegate;
        public event OrderItemsDelegate OrderItems
        {
            add { OrderItemsDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (OrderItemsDelegate)System.Delegate.Combine(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
            remove { OrderItemsDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (OrderItemsDelegate)System.Delegate.Remove(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
        }
        public void OrderItemsHandler(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int ModeId)
        {
            if (theDelegate != null)
                theDelegate(termId, EmployeeId, QueueId, TableId, CheckId, ModeId);
        }
    }

    /// <summary>
    /// Relay for post-delete-comp events. Both ManagerId and EmployeeId are forwarded. CompTypeId
    /// precedes CompId.
    /// </summary>
    public class PostDeleteCompWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
        private PostDeleteCompDelegate theDelegate;
        public event PostDeleteCompDelegate PostDeleteComp
        {
            add { PostDeleteCompDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (PostDeleteCompDelegate)System.Delegate.Combine(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
            remove { PostDeleteCompDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (PostDeleteCompDelegate)System.Delegate.Remove(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
        }
        public void PostDeleteCompHandler(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {
            if (theDelegate != null)
                theDelegate(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, CompTypeId, CompId);
        }
    }

    /// <summary>
    /// Relay for post-delete-items events. ReasonId is the last argument.
    /// </summary>
    public class PostDeleteItemsWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
        private PostDeleteItemsDelegate theDelegate;
        public event PostDeleteItemsDelegate PostDeleteItems
        {
            add { PostDeleteItemsDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (PostDeleteItemsDelegate)System.Delegate.Combine(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
            remove { PostDeleteItemsDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (PostDeleteItemsDelegate)System.Delegate.Remove(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
        }
        public void PostDeleteItemsHandler(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int ReasonId)
        {
            if (theDelegate != null)
                theDelegate(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, ReasonId);
        }
    }

#if LEFT_OUT_REPEAT // left out: DeletePromoWrapper, FileServerWrapper, FileServerDownWrapper and IAmMasterWrapper repeat the copies in SybeDorAlohaActivityReceiver.cs, which are built
    /// <summary>
    /// Relay for delete-promo events. PromotionId and PromoId are separate values, kept in this
    /// order.
    /// </summary>
    public class DeletePromoWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
        private DeletePromoDelegate theDelegate;
        public event DeletePromoDelegate DeletePromo
        {
            add { DeletePromoDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (DeletePromoDelegate)System.Delegate.Combine(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
            remove { DeletePromoDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (DeletePromoDelegate)System.Delegate.Remove(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
        }
        public void DeletePromoHandler(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int PromotionId, int PromoId)
        {
            if (theDelegate != null)
                theDelegate(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, PromotionId, PromoId);
        }
    }

    /// <summary>
    /// Relay for file-server events. serverName may be null and is not checked.
    /// </summary>
    public class FileServerWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
        private FileServerDelegate theDelegate;
        public event FileServerDelegate FileServer
        {
            add { FileServerDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (FileServerDelegate)System.Delegate.Combine(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
            remove { FileServerDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (FileServerDelegate)System.Delegate.Remove(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
        }
        public void FileServerHandler(int termId, string serverName)
        {
            if (theDelegate != null)
                theDelegate(termId, serverName);
        }
    }

    /// <summary>
    /// Relay for file-server-down events. Only the terminal id is carried.
    /// </summary>
    public class FileServerDownWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
        private FileServerDownDelegate theDelegate;
        public event FileServerDownDelegate FileServerDown
        {
            add { FileServerDownDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (FileServerDownDelegate)System.Delegate.Combine(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
            remove { FileServerDownDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (FileServerDownDelegate)System.Delegate.Remove(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
        }
        public void FileServerDownHandler(int termId)
        {
            if (theDelegate != null)
                theDelegate(termId);
        }
    }

    /// <summary>
    /// Relay for I-am-master events. Only the terminal id is carried.
    /// </summary>
    public class IAmMasterWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
        private IAmMasterDelegate theDelegate;
        public event IAmMasterDelegate IAmMaster
        {
            add { IAmMasterDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (IAmMasterDelegate)System.Delegate.Combine(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
            remove { IAmMasterDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (IAmMasterDelegate)System.Delegate.Remove(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
        }
        public void IAmMasterHandler(int termId)
        {
            if (theDelegate != null)
                theDelegate(termId);
        }
    }
#endif

    /// <summary>
    /// Relay for master-down events. Only the terminal id is carried.
    /// </summary>
    public class MasterDownWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
        private MasterDownDelegate theDelegate;
        public event MasterDownDelegate MasterDown
        {
            add { MasterDownDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (MasterDownDelegate)System.Delegate.Combine(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
            remove { MasterDownDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (MasterDownDelegate)System.Delegate.Remove(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
        }
        public void MasterDownHandler(int termId)
        {
            if (theDelegate != null)
                theDelegate(termId);
        }
    }

#if LEFT_OUT_REPEAT // left out: LockOrderWrapper, EventNotificationWrapper and EndOfDayWrapper repeat the copies in SybeDorAlohaActivityReceiver.cs, which are built
    /// <summary>
    /// Relay for lock-order events. It carries the terminal and table ids.
    /// </summary>
    public class LockOrderWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
        private LockOrderDelegate theDelegate;
        public event LockOrderDelegate LockOrder
        {
            add { LockOrderDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (LockOrderDelegate)System.Delegate.Combine(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
            remove { LockOrderDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (LockOrderDelegate)System.Delegate.Remove(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
        }
        public void LockOrderHandler(int termId, int TableId)
        {
            if (theDelegate != null)
                theDelegate(termId, TableId);
        }
    }

    /// <summary>
    /// Relay for general event notifications. The notification type is forwarded as received, with
    /// no range check. A value outside the enum's named members still reaches subscribers.
    /// </summary>
    public class EventNotificationWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
        private EventNotificationDelegate theDelegate;
        public event EventNotificationDelegate EventNotification
        {
            add { EventNotificationDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (EventNotificationDelegate)System.Delegate.Combine(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
            remove { EventNotificationDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (EventNotificationDelegate)System.Delegate.Remove(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
        }
        public void EventNotificationHandler(int termId, int EmployeeId, int TableId, ALOHA_ACTIVITY_EVENT_NOTIFICATION_TYPES EventNotificationType)
        {
            if (theDelegate != null)
                theDelegate(termId, EmployeeId, TableId, EventNotificationType);
        }
    }

    /// <summary>
    /// Relay for end-of-day events. isMaster is forwarded as given.
    /// </summary>
    public class EndOfDayWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
        private EndOfDayDelegate theDelegate;
        public event EndOfDayDelegate EndOfDay
        {
            add { EndOfDayDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (EndOfDayDelegate)System.Delegate.Combine(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
            remove { EndOfDayDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (EndOfDayDelegate)System.Delegate.Remove(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
        }
        public void EndOfDayHandler(int termId, bool isMaster)
        {
            if (theDelegate != null)
                theDelegate(termId, isMaster);
        }
    }
#endif

    /// <summary>
    /// Relay for log-merged-by-master events. The order is the reporting terminal, then the master,
    /// then the merged terminal, then the file server name.
    /// </summary>
    public class LogMergedByMasterWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
        private LogMergedByMasterDelegate theDelegate;
        public event LogMergedByMasterDelegate LogMergedByMaster
        {
            add { LogMergedByMasterDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (LogMergedByMasterDelegate)System.Delegate.Combine(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
            remove { LogMergedByMasterDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (LogMergedByMasterDelegate)System.Delegate.Remove(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
        }
        public void LogMergedByMasterHandler(int termId, int MasterTermId, int MergedTermId, string FileServerName)
        {
            if (theDelegate != null)
                theDelegate(termId, MasterTermId, MergedTermId, FileServerName);
        }
    }

    /// <summary>
    /// Relay for initialization-complete events. Only the terminal id is carried.
    /// </summary>
    public class InitializationCompleteWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
        private InitializationCompleteDelegate theDelegate;
        public event InitializationCompleteDelegate InitializationComplete
        {
            add { InitializationCompleteDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (InitializationCompleteDelegate)System.Delegate.Combine(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
            remove { InitializationCompleteDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (InitializationCompleteDelegate)System.Delegate.Remove(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
        }
        public void InitializationCompleteHandler(int termId)
        {
            if (theDelegate != null)
                theDelegate(termId);
        }
    }

    /// <summary>
    /// Relay for table, check or seat changes on the order screen. The first argument is named
    /// SourceTermId rather than termId, but it is passed through the same way.
    /// </summary>
    public class OrderScreen_TableCheckSeatChangedWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
        private OrderScreen_TableCheckSeatChangedDelegate theDelegate;
        public event OrderScreen_TableCheckSeatChangedDelegate OrderScreen_TableCheckSeatChangedEvent
        {
            add { OrderScreen_TableCheckSeatChangedDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (OrderScreen_TableCheckSeatChangedDelegate)System.Delegate.Combine(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
            remove { OrderScreen_TableCheckSeatChangedDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (OrderScreen_TableCheckSeatChangedDelegate)System.Delegate.Remove(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
        }
        public void OrderScreen_TableCheckSeatChangedHandler(int SourceTermId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int SeatNum)
        {
            if (theDelegate != null)
                theDelegate(SourceTermId, ManagerId, EmployeeId, QueueId, TableId, CheckId, SeatNum);
        }
    }

    /// <summary>
    /// Relay for item-availability events. timeStamp is forwarded without conversion, so
    /// subscribers see whatever DateTime value arrives.
    /// </summary>
    public class ItemAvailabilityWrapper : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }
        private ItemAvailabilityDelegate theDelegate;
        public event ItemAvailabilityDelegate ItemAvailabilityEvent
        {
            add { ItemAvailabilityDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (ItemAvailabilityDelegate)System.Delegate.Combine(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
            remove { ItemAvailabilityDelegate nTheDelegate; do { nTheDelegate = theDelegate; } while (System.Threading.Interlocked.CompareExchange(ref theDelegate, (ItemAvailabilityDelegate)System.Delegate.Remove(nTheDelegate, value), nTheDelegate) != nTheDelegate); }
        }
        /// <summary>
        /// itemCount and isAvailable are passed separately. No consistency between them is enforced
        /// here.
        /// </summary>
        public void ItemAvailabilityHandler(int termId, int itemId, int itemCount, bool isAvailable, DateTime timeStamp)
        {
            if (theDelegate != null)
                theDelegate(termId, itemId, itemCount, isAvailable, timeStamp);
        }
    }
}
