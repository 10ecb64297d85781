/*
 * Publishes the receiver interface's activity notifications as events on the BelriLio service
 * object, with one event per notification type and one private delegate field behind each event.
 * Each event has explicit add and remove accessors that only combine or remove the subscriber's
 * delegate in its field, so the field holds the whole invocation list and is what gets invoked to
 * pass a notification on. A field stays null until its first handler is added, and it goes back to
 * null when its last handler is removed, so any call through it needs a null check. Because the
 * class derives from MarshalByRefObject, callers in another application domain reach these
 * accessors through a proxy.
 */
#region Using directives

using SybeDorAlohaActivityReceiver;
using SybeDorCommon;
using System;
using System.Runtime.Remoting;
using System.Timers;
using System.Windows.Forms;

#endregion

namespace BelriLio
{
    public partial class BelriLio : MarshalByRefObject, SybeDorAlohaActivityReceiver.SybeDorAlohaActivityReceiver, SybeDorAlohaActivityReceiver.SybeDorAlohaActivityEvents, SybeDorCommon.SybeDorServiceBase
    {
        #region Events (IBelriLio interface)

        #region ClockOutEvent

        /// <summary>
        /// Holds the clock-out subscribers as one multicast delegate; while it is null nobody is
        /// subscribed, and invoking it directly would throw NullReferenceException.
        /// </summary>
        private SybeDorAlohaActivityReceiver.ClockOutDelegate clockOutHandler;
        public event ClockOutDelegate ClockOutEvent
        {
            // Combining appends the handler, so adding the same handler twice makes it run twice
            // for each clock-out notification.
            add{clockOutHandler += value;}
            // Only the last matching occurrence is removed: adding A, B, A and then removing A
            // leaves A, B, and removing a handler that was never added changes nothing.
            remove{clockOutHandler -= value;}
        }

        #endregion

        #region CloseCheckEvent

        /// <summary>
        /// Being private, the list can be invoked or cleared only inside the class, while outside
        /// code can only add or remove handlers through the event.
        /// </summary>
        private SybeDorAlohaActivityReceiver.CloseCheckDelegate closeCheckHandler;
        public event CloseCheckDelegate CloseCheckEvent
        {
            add { closeCheckHandler += value; }
            remove { closeCheckHandler -= value; }
        }

        #endregion

        #region CloseTableEvent

        /// <summary>
        /// When this list is invoked, handlers are called in the order they were added.
        /// </summary>
        private SybeDorAlohaActivityReceiver.CloseTableDelegate closeTableHandler;
        public event CloseTableDelegate CloseTableEvent
        {
            add { closeTableHandler += value; }
            remove { closeTableHandler -= value; }
        }

        #endregion

        #region CombineOrderEvent

        /// <summary>
        /// Adding null leaves the list as it was, because combining with null returns the other
        /// delegate.
        /// </summary>
        private SybeDorAlohaActivityReceiver.CombineOrderDelegate combineOrderHandler;
        public event CombineOrderDelegate CombineOrderEvent
        {
            add { combineOrderHandler += value; }
            remove { combineOrderHandler -= value; }
        }

        #endregion

        #region DeassignCashDrawerEvent 

        /// <summary>
        /// If one handler in this list throws, the handlers after it are not called for that
        /// notification.
        /// </summary>
        private SybeDorAlohaActivityReceiver.DeassignCashDrawerDelegate deassignCashDrawerHandler;
        public event DeassignCashDrawerDelegate DeassignCashDrawerEvent
        {
            add { deassignCashDrawerHandler += value; }
            remove { deassignCashDrawerHandler -= value; }
        }

        #endregion

        #region DeleteCompEvent

        /// <summary>
        /// Delegates are immutable, so each add or remove stores a new instance, and a copy of the
        /// field taken before invoking stays unchanged if a handler unsubscribes meanwhile.
        /// </summary>
        private SybeDorAlohaActivityReceiver.DeleteCompDelegate deleteCompHandler;
        public event DeleteCompDelegate DeleteCompEvent
        {
            add { deleteCompHandler += value; }
            remove { deleteCompHandler -= value; }
        }

        #endregion

        #region DeleteItemsEvent

        /// <summary>
        /// Removal matches by target object and method, so unsubscribing with a freshly created
        /// delegate for the same method still works.
        /// </summary>
        private SybeDorAlohaActivityReceiver.DeleteItemsDelegate deleteItemsHandler;
        public event DeleteItemsDelegate DeleteItemsEvent
        {
            add { deleteItemsHandler += value; }
            remove { deleteItemsHandler -= value; }
        }

        #endregion

        #region DeleteLoyaltyMemberEvent 

        private SybeDorAlohaActivityReceiver.DeleteLoyaltyMemberDelegate deleteLoyaltyMemberHandler;
        public event DeleteLoyaltyMemberDelegate DeleteLoyaltyMemberEvent
        {
            add { deleteLoyaltyMemberHandler += value; }
            remove { deleteLoyaltyMemberHandler -= value; }
        }

        #endregion

        #region DeletePaymentEvent

        /// <summary>
        /// Two adds and two removes of the same handler bring this field back to null.
        /// </summary>
        private SybeDorAlohaActivityReceiver.DeletePaymentDelegate deletePaymentHandler;
        public event DeletePaymentDelegate DeletePaymentEvent
        {
            add { deletePaymentHandler += value; }
            remove { deletePaymentHandler -= value; }
        }

        #endregion

        #region DeletePromoEvent

        private SybeDorAlohaActivityReceiver.DeletePromoDelegate deletePromoHandler;

        public event DeletePromoDelegate DeletePromoEvent
        {
            add { deletePromoHandler += value; }
            remove { deletePromoHandler -= value; }
        }

        #endregion

        #region EndOfDayEvent

        private SybeDorAlohaActivityReceiver.EndOfDayDelegate endOfDayHandler;

        public event EndOfDayDelegate EndOfDayEvent
        {
            add { endOfDayHandler += value; }
            remove { endOfDayHandler -= value; }
        }

        #endregion

        #region EventNotificationEvent

        private SybeDorAlohaActivityReceiver.EventNotificationDelegate eventNotificationHandler;

        public event EventNotificationDelegate EventNotificationEvent
        {
            add { eventNotificationHandler += value; }
            remove { eventNotificationHandler -= value; }
        }

        #endregion

        #region FileServerEvent
        private SybeDorAlohaActivityReceiver.FileServerDelegate fileServerHandler;

        public event FileServerDelegate FileServerEvent
        {
            add { fileServerHandler += value; }
            remove { fileServerHandler -= value; }
        }

        #endregion

        #region FileServerDownEvent
        private SybeDorAlohaActivityReceiver.FileServerDownDelegate fileServerDownHandler;

        public event FileServerDownDelegate FileServerDownEvent
        {
            add { fileServerDownHandler += value; }
            remove { fileServerDownHandler -= value; }
        }

        #endregion

        #region HoldItemsEvent

        /// <summary>
        /// Like every event here, this one keeps its own separate list, so subscribing to it does
        /// not affect any other notification.
        /// </summary>
        private SybeDorAlohaActivityReceiver.HoldItemsDelegate holdItemsHandler;

        public event HoldItemsDelegate HoldItemsEvent
        {
            add { holdItemsHandler += value; }
            remove { holdItemsHandler -= value; }
        }

        #endregion

        #region IAmMasterEvent

        private SybeDorAlohaActivityReceiver.IAmMasterDelegate iAmMasterHandler;

        public event IAmMasterDelegate IAmMasterEvent
        {
            add { iAmMasterHandler += value; }
            remove { iAmMasterHandler -= value; }
        }

        #endregion

        #region InitializationCompleteEvent

        private SybeDorAlohaActivityReceiver.InitializationCompleteDelegate initializationCompleteHandler;

        public event InitializationCompleteDelegate InitializationCompleteEvent
        {
            add { initializationCompleteHandler += value; }
            remove { initializationCompleteHandler -= value; }
        }

        #endregion
        
        #region LockOrderEvent

        private SybeDorAlohaActivityReceiver.LockOrderDelegate lockOrderHandler;
        public event LockOrderDelegate LockOrderEvent
        {
            add { lockOrderHandler += value; }
            remove { lockOrderHandler -= value; }
        }

        #endregion

        #region LogInEvent

        /// <summary>
        /// Log-in subscribers follow the same rules: null when empty, called in the order added,
        /// and removed by their last matching occurrence.
        /// </summary>
        private SybeDorAlohaActivityReceiver.LogInDelegate logInHandler;
        public event LogInDelegate LogInEvent
        {
            add { logInHandler += value; }
            remove { logInHandler -= value; }
        }

        #endregion

        #endregion

    }
}
