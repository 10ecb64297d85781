/*
 * Relays terminal activity notifications to a server-side handler and then to any registered
 * subscribers, one public method per notification kind. Each method first passes its arguments
 * unchanged to the matching ServerHandler method, on the caller's thread. It then splits that
 * kind's multicast handler field into its single delegates and queues one thread-pool work item
 * per subscriber. The methods return without waiting for subscribers, so subscribers run later and
 * in no fixed order relative to each other. The class derives from MarshalByRefObject, so remoting
 * clients reach it by reference instead of receiving a copy.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using TelteBex;
using Newtonsoft.Json;
using SybeDorAlohaActivityReceiver;
using System.Runtime.CompilerServices;
using Amib.Threading;

namespace BelriLio
{
    public partial class BelriLio : MarshalByRefObject, SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver, SybeDorAlohaActivityReceiver.SybeDorAlohaActivityEvents, SybeDorCommon.SybeDorServiceBase
    {
        /// <summary>
        /// NoInlining keeps the JIT from folding this method into its callers, so it stays a
        /// separate frame, as with every method below. This is the template the other methods
        /// repeat with their own handler field, delegate type and argument list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void EventNotification(int termId, int EmployeeId, int TableId, ALOHA_ACTIVITY_EVENT_NOTIFICATION_TYPES EventNotification)
        {

            // The server handler runs synchronously and before any subscriber is queued. If it
            // throws, the exception leaves this method and no subscriber is notified for this
            // event.
            ServerHandler.EventNotification(termId, EmployeeId, TableId, EventNotification);
            // A handler field with no subscribers is null, so the whole dispatch, trace line
            // included, is skipped and only the server handler sees the event.
            if (eventNotificationHandler != null)
            {
                Debout.Write("Handling EventNotificationEvent list");
                // Splitting the multicast delegate lets each subscriber run as its own work item.
                // One subscriber that throws or blocks, for example a remote proxy that is slow to
                // answer, then cannot stop or delay the rest the way a single multicast invocation
                // would. With three subscribers this loop queues three independent work items.
                Delegate[] subscribers = eventNotificationHandler.GetInvocationList();
                foreach (Delegate subscriber in subscribers)
                {
                    // GetInvocationList returns delegates of the same type as the multicast
                    // delegate, so this cast matches the field's delegate type.
                    SybeDorAlohaActivityReceiver.EventNotificationDelegate methodToCall = (SybeDorAlohaActivityReceiver.EventNotificationDelegate)subscriber;
                    // The subscriber goes in as the work item's argument, while the event values
                    // are captured by the lambda. Those parameters are not reassigned after this
                    // point, so the queued call sees the values this method received.
                    threadPool.QueueWorkItem(callback => callback(termId, EmployeeId, TableId, EventNotification), methodToCall);
                }
            }
        }
        /// <summary>
        /// Forwards the terminal id and server name to the server handler, then fans them out to
        /// file-server subscribers using the same queue-per-subscriber pattern.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FileServer(int termId, string serverName)
        {

            ServerHandler.FileServer(termId, serverName);
            if (fileServerHandler != null)
            {
                Debout.Write("Handling FileServerEvent list");
                Delegate[] subscribers = fileServerHandler.GetInvocationList();
                foreach (Delegate subscriber in subscribers)
                {
                    SybeDorAlohaActivityReceiver.FileServerDelegate methodToCall = (SybeDorAlohaActivityReceiver.FileServerDelegate)subscriber;
                    // Arguments reach the subscriber in the same order as this method's
                    // parameters: terminal first, then the server name.
                    threadPool.QueueWorkItem(callback => callback(termId, serverName), methodToCall);
                }
            }
        }
        /// <summary>
        /// Carries only the terminal id. The server handler still runs first, and subscribers are
        /// queued only if the down-notification field is non-null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FileServerDown(int termId)
        {

            ServerHandler.FileServerDown(termId);
            if (fileServerDownHandler != null)
            {
                Debout.Write("Handling FileServerDownEvent list");
                Delegate[] subscribers = fileServerDownHandler.GetInvocationList();
                foreach (Delegate subscriber in subscribers)
                {
                    SybeDorAlohaActivityReceiver.FileServerDownDelegate methodToCall = (SybeDorAlohaActivityReceiver.FileServerDownDelegate)subscriber;
                    threadPool.QueueWorkItem(callback => callback(termId), methodToCall);
                }
            }
        }
        /// <summary>
        /// Five integer ids are forwarded to the server handler and to each subscriber in identical
        /// order. Any reordering here must match HoldItemsDelegate.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void HoldItems(int termId, int EmployeeId, int QueueId, int TableId, int CheckId)
        {

            ServerHandler.HoldItems(termId, EmployeeId, QueueId, TableId, CheckId);
            if (holdItemsHandler != null)
            {
                Debout.Write("Handling HoldItemsEvent list");
                Delegate[] subscribers = holdItemsHandler.GetInvocationList();
                foreach (Delegate subscriber in subscribers)
                {
                    SybeDorAlohaActivityReceiver.HoldItemsDelegate methodToCall = (SybeDorAlohaActivityReceiver.HoldItemsDelegate)subscriber;
                    threadPool.QueueWorkItem(callback => callback(termId, EmployeeId, QueueId, TableId, CheckId), methodToCall);
                }
            }
        }
        /// <summary>
        /// Single-argument notification, routed through the same server-then-subscribers sequence
        /// as the other methods.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void IAmMaster(int termId)
        {

            ServerHandler.IAmMaster(termId);
            if (iAmMasterHandler != null)
            {
                Debout.Write("Handling IAmMasterEvent list");
                Delegate[] subscribers = iAmMasterHandler.GetInvocationList();
                foreach (Delegate subscriber in subscribers)
                {
                    SybeDorAlohaActivityReceiver.IAmMasterDelegate methodToCall = (SybeDorAlohaActivityReceiver.IAmMasterDelegate)subscriber;
                    threadPool.QueueWorkItem(callback => callback(termId), methodToCall);
                }
            }
        }
        /// <summary>
        /// Subscribers to this notification are queued, not run inline, so code that depends on
        /// their side effects cannot assume they have finished when this method returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitializationComplete(int termId)
        {

            ServerHandler.InitializationComplete(termId);
            if (initializationCompleteHandler != null)
            {
                Debout.Write("Handling InitializationCompleteEvent list");
                Delegate[] subscribers = initializationCompleteHandler.GetInvocationList();
                foreach (Delegate subscriber in subscribers)
                {
                    SybeDorAlohaActivityReceiver.InitializationCompleteDelegate methodToCall = (SybeDorAlohaActivityReceiver.InitializationCompleteDelegate)subscriber;
                    threadPool.QueueWorkItem(callback => callback(termId), methodToCall);
                }
            }
        }
        /// <summary>
        /// Forwards the terminal and table ids. Subscribers on the lock-order field receive exactly
        /// these two values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LockOrder(int termId, int TableId)
        {

            ServerHandler.LockOrder(termId, TableId);
            if (lockOrderHandler != null)
            {
                Debout.Write("Handling LockOrderEvent list");
                Delegate[] subscribers = lockOrderHandler.GetInvocationList();
                foreach (Delegate subscriber in subscribers)
                {
                    SybeDorAlohaActivityReceiver.LockOrderDelegate methodToCall = (SybeDorAlohaActivityReceiver.LockOrderDelegate)subscriber;
                    threadPool.QueueWorkItem(callback => callback(termId, TableId), methodToCall);
                }
            }
        }

        /// <summary>
        /// LogIn and LogOut share a parameter list but use separate handler fields and delegate
        /// types. A subscriber registered for one is never queued for the other.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LogIn(int termId, int EmployeeId, string Name)
        {

            ServerHandler.LogIn(termId, EmployeeId, Name);
            if (logInHandler != null)
            {
                Debout.Write("Handling LogInEvent list");
                Delegate[] subscribers = logInHandler.GetInvocationList();
                foreach (Delegate subscriber in subscribers)
                {
                    SybeDorAlohaActivityReceiver.LogInDelegate methodToCall = (SybeDorAlohaActivityReceiver.LogInDelegate)subscriber;
                    threadPool.QueueWorkItem(callback => callback(termId, EmployeeId, Name), methodToCall);
                }
            }
        }
        /// <summary>
        /// Four values are relayed: the reporting terminal, the master and merged terminal ids, and
        /// a string name, all in parameter order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LogMergedByMaster(int termId, int MasterTermId, int MergedTermId, string FileServerName)
        {

            ServerHandler.LogMergedByMaster(termId, MasterTermId, MergedTermId, FileServerName);
            if (logMergedByMasterHandler != null)
            {
                Debout.Write("Handling LogMergedByMasterEvent list");
                Delegate[] subscribers = logMergedByMasterHandler.GetInvocationList();
                foreach (Delegate subscriber in subscribers)
                {
                    SybeDorAlohaActivityReceiver.LogMergedByMasterDelegate methodToCall = (SybeDorAlohaActivityReceiver.LogMergedByMasterDelegate)subscriber;
                    threadPool.QueueWorkItem(callback => callback(termId, MasterTermId, MergedTermId, FileServerName), methodToCall);
                }
            }
        }
        /// <summary>
        /// Mirrors LogIn but reads the log-out handler field and LogOutDelegate. Each subscriber
        /// gets its own work item with the same three values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LogOut(int termId, int EmployeeId, string Name)
        {

            ServerHandler.LogOut(termId, EmployeeId, Name);
            if (logOutHandler != null)
            {
                Debout.Write("Handling LogOutEvent list");
                Delegate[] subscribers = logOutHandler.GetInvocationList();
                foreach (Delegate subscriber in subscribers)
                {
                    SybeDorAlohaActivityReceiver.LogOutDelegate methodToCall = (SybeDorAlohaActivityReceiver.LogOutDelegate)subscriber;
                    threadPool.QueueWorkItem(callback => callback(termId, EmployeeId, Name), methodToCall);
                }
            }
        }
        /// <summary>
        /// Only the terminal id travels with this notification. The server handler sees it before
        /// any subscriber work item exists.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void MasterDown(int termId)
        {

            ServerHandler.MasterDown(termId);
            if (masterDownHandler != null)
            {
                Debout.Write("Handling MasterDownEvent list");
                Delegate[] subscribers = masterDownHandler.GetInvocationList();
                foreach (Delegate subscriber in subscribers)
                {
                    SybeDorAlohaActivityReceiver.MasterDownDelegate methodToCall = (SybeDorAlohaActivityReceiver.MasterDownDelegate)subscriber;
                    threadPool.QueueWorkItem(callback => callback(termId), methodToCall);
                }
            }
        }
        /// <summary>
        /// Six integer ids follow the terminal id unchanged. The EntryId in the last position is
        /// the only argument not already carried by HoldItems.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ModifyItem(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int EntryId)
        {

            ServerHandler.ModifyItem(termId, EmployeeId, QueueId, TableId, CheckId, EntryId);
            if (modifyItemHandler != null)
            {
                Debout.Write("Handling ModifyItemEvent list");
                Delegate[] subscribers = modifyItemHandler.GetInvocationList();
                foreach (Delegate subscriber in subscribers)
                {
                    SybeDorAlohaActivityReceiver.ModifyItemDelegate methodToCall = (SybeDorAlohaActivityReceiver.ModifyItemDelegate)subscriber;
                    threadPool.QueueWorkItem(callback => callback(termId, EmployeeId, QueueId, TableId, CheckId, EntryId), methodToCall);
                }
            }
        }
        /// <summary>
        /// The string Name sits between TableId and CheckId in this signature. Both the server call
        /// and the subscriber call keep that position, so a change to the parameter order must be
        /// made in all three places.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void NameOrder(int termId, int EmployeeId, int QueueId, int TableId, string Name, int CheckId)
        {

            ServerHandler.NameOrder(termId, EmployeeId, QueueId, TableId, Name, CheckId);
            if (nameOrderHandler != null)
            {
                Debout.Write("Handling NameOrderEvent list");
                Delegate[] subscribers = nameOrderHandler.GetInvocationList();
                foreach (Delegate subscriber in subscribers)
                {
                    SybeDorAlohaActivityReceiver.NameOrderDelegate methodToCall = (SybeDorAlohaActivityReceiver.NameOrderDelegate)subscriber;
                    threadPool.QueueWorkItem(callback => callback(termId, EmployeeId, QueueId, TableId, Name, CheckId), methodToCall);
                }
            }
        }
        /// <summary>
        /// Same argument list as HoldItems, with a separate handler field and delegate type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OpenCheck(int termId, int EmployeeId, int QueueId, int TableId, int CheckId)
        {

            ServerHandler.OpenCheck(termId, EmployeeId, QueueId, TableId, CheckId);
            if (openCheckHandler != null)
            {
                Debout.Write("Handling OpenCheckEvent list");
                Delegate[] subscribers = openCheckHandler.GetInvocationList();
                foreach (Delegate subscriber in subscribers)
                {
                    SybeDorAlohaActivityReceiver.OpenCheckDelegate methodToCall = (SybeDorAlohaActivityReceiver.OpenCheckDelegate)subscriber;
                    threadPool.QueueWorkItem(callback => callback(termId, EmployeeId, QueueId, TableId, CheckId), methodToCall);
                }
            }
        }
        /// <summary>
        /// The only method here that relays a double, Price, alongside a string Description. Both
        /// pass through to the server handler and to subscribers unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OpenItem(int termId, int EmployeeId, int EntryId, int ItemId, string Description, double Price)
        {

            ServerHandler.OpenItem(termId, EmployeeId, EntryId, ItemId, Description, Price);
            if (openItemHandler != null)
            {
                Debout.Write("Handling OpenItemEvent list");
                Delegate[] subscribers = openItemHandler.GetInvocationList();
                foreach (Delegate subscriber in subscribers)
                {
                    SybeDorAlohaActivityReceiver.OpenItemDelegate methodToCall = (SybeDorAlohaActivityReceiver.OpenItemDelegate)subscriber;
                    threadPool.QueueWorkItem(callback => callback(termId, EmployeeId, EntryId, ItemId, Description, Price), methodToCall);
                }
            }
        }
        /// <summary>
        /// Forwards a table definition id and a name in addition to the queue and table ids,
        /// keeping parameter order for both the server and the subscribers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OpenTable(int termId, int EmployeeId, int QueueId, int TableId, int TableDefId, string Name)
        {

            ServerHandler.OpenTable(termId, EmployeeId, QueueId, TableId, TableDefId, Name);
            if (openTableHandler != null)
            {
                Debout.Write("Handling OpenTableEvent list");
                Delegate[] subscribers = openTableHandler.GetInvocationList();
                foreach (Delegate subscriber in subscribers)
                {
                    SybeDorAlohaActivityReceiver.OpenTableDelegate methodToCall = (SybeDorAlohaActivityReceiver.OpenTableDelegate)subscriber;
                    threadPool.QueueWorkItem(callback => callback(termId, EmployeeId, QueueId, TableId, TableDefId, Name), methodToCall);
                }
            }
        }
        /// <summary>
        /// ModeId is passed last, after CheckId, in both forwarded calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OrderItems(int termId, int EmployeeId, int QueueId, int TableId, int CheckId, int ModeId)
        {

            ServerHandler.OrderItems(termId, EmployeeId, QueueId, TableId, CheckId, ModeId);
            if (orderItemsHandler != null)
            {
                Debout.Write("Handling OrderItemsEvent list");
                Delegate[] subscribers = orderItemsHandler.GetInvocationList();
                foreach (Delegate subscriber in subscribers)
                {
                    SybeDorAlohaActivityReceiver.OrderItemsDelegate methodToCall = (SybeDorAlohaActivityReceiver.OrderItemsDelegate)subscriber;
                    threadPool.QueueWorkItem(callback => callback(termId, EmployeeId, QueueId, TableId, CheckId, ModeId), methodToCall);
                }
            }
        }
        /// <summary>
        /// The widest notification: ManagerId follows the terminal id, and comp type and comp ids
        /// close the list, eight values in all.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PostDeleteComp(int termId, int ManagerId, int EmployeeId, int QueueId, int TableId, int CheckId, int CompTypeId, int CompId)
        {

            // The server handler receives the eight values in the same order the method declares
            // them.
            ServerHandler.PostDeleteComp(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, CompTypeId, CompId);
            if (postDeleteCompHandler != null)
            {
                Debout.Write("Handling PostDeleteCompEvent list");
                Delegate[] subscribers = postDeleteCompHandler.GetInvocationList();
                foreach (Delegate subscriber in subscribers)
                {
                    SybeDorAlohaActivityReceiver.PostDeleteCompDelegate methodToCall = (SybeDorAlohaActivityReceiver.PostDeleteCompDelegate)subscriber;
                    // Each queued call hands the subscriber all eight captured values. Because the
                    // work item outlives this method, the subscriber may run after PostDeleteComp
                    // has already returned to its caller.
                    threadPool.QueueWorkItem(callback => callback(termId, ManagerId, EmployeeId, QueueId, TableId, CheckId, CompTypeId, CompId), methodToCall);
                }
            }
        }
    }
}
