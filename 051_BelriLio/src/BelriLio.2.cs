#region Using directives

using IBelriLio;
using SybeDorCommon;
using SmartThreadPoolDotNet2.Core;
using System;
using System.Runtime.Remoting;
using System.Timers;
using System.Windows.Forms;

#endregion

namespace BelriLio
{
    public partial class BelriLio : MarshalByRefObject, IBelriLio.IBelriLio, IBelriLio.SybeDorAlohaActivityEvents, SybeDorCommon.SybeDorServiceBase
    {
        #region Events (IBelriLio interface)

        #region ClockOutEvent

        /// <summary>
        /// Each event keeps its subscribers in a private delegate field like this one, and raising
        /// the event means invoking that field. The field is null until the first handler is added
        /// and goes back to null when the last one is removed, so any invocation has to check for
        /// null first.
        /// </summary>
        private IBelriLio.ClockOutDelegate clockOutHandler;
        /// <summary>
        /// The class derives from MarshalByRefObject, so add and remove can be called by clients in
        /// another application domain through Remoting, not only by local code. Every event in this
        /// region follows the same field-plus-accessor pattern.
        /// </summary>
        public event ClockOutDelegate ClockOutEvent
        {
            // Adding the same handler twice is allowed and makes it run twice for each notice,
            // because delegate combination does not check for duplicates. Adding null leaves the
            // list unchanged.
            add{clockOutHandler += value;}
            // Removing a handler takes out only its last matching entry, so a handler added twice
            // needs two removes. Removing a handler that was never added, or null, leaves the list
            // unchanged.
            remove{clockOutHandler -= value;}
        }

        #endregion

        #region CloseCheckEvent

        private IBelriLio.CloseCheckDelegate closeCheckHandler;
        public event CloseCheckDelegate CloseCheckEvent
        {
            add { closeCheckHandler += value; }
            remove { closeCheckHandler -= value; }
        }

        #endregion

        #region CloseTableEvent

        private IBelriLio.CloseTableDelegate closeTableHandler;
        public event CloseTableDelegate CloseTableEvent
        {
            add { closeTableHandler += value; }
            remove { closeTableHandler -= value; }
        }

        #endregion

        #region CombineOrderEvent

        private IBelriLio.CombineOrderDelegate combineOrderHandler;
        public event CombineOrderDelegate CombineOrderEvent
        {
            add { combineOrderHandler += value; }
            remove { combineOrderHandler -= value; }
        }

        #endregion

        #region DeassignCashDrawerEvent 

        private IBelriLio.DeassignCashDrawerDelegate deassignCashDrawerHandler;
        public event DeassignCashDrawerDelegate DeassignCashDrawerEvent
        {
            add { deassignCashDrawerHandler += value; }
            remove { deassignCashDrawerHandler -= value; }
        }

        #endregion

        #region DeleteCompEvent

        private IBelriLio.DeleteCompDelegate deleteCompHandler;
        public event DeleteCompDelegate DeleteCompEvent
        {
            add { deleteCompHandler += value; }
            remove { deleteCompHandler -= value; }
        }

        #endregion

        #region DeleteItemsEvent

        private IBelriLio.DeleteItemsDelegate deleteItemsHandler;
        public event DeleteItemsDelegate DeleteItemsEvent
        {
            add { deleteItemsHandler += value; }
            remove { deleteItemsHandler -= value; }
        }

        #endregion

        #region DeleteLoyaltyMemberEvent 

        private IBelriLio.DeleteLoyaltyMemberDelegate deleteLoyaltyMemberHandler;
        public event DeleteLoyaltyMemberDelegate DeleteLoyaltyMemberEvent
        {
            add { deleteLoyaltyMemberHandler += value; }
            remove { deleteLoyaltyMemberHandler -= value; }
        }

        #endregion

        #region DeletePaymentEvent

        private IBelriLio.DeletePaymentDelegate deletePaymentHandler;
        public event DeletePaymentDelegate DeletePaymentEvent
        {
            add { deletePaymentHandler += value; }
            remove { deletePaymentHandler -= value; }
        }

        #endregion

        #region DeletePromoEvent

        private IBelriLio.DeletePromoDelegate deletePromoHandler;

        public event DeletePromoDelegate DeletePromoEvent
        {
            add { deletePromoHandler += value; }
            remove { deletePromoHandler -= value; }
        }

        #endregion

        #region EndOfDayEvent

        private IBelriLio.EndOfDayDelegate endOfDayHandler;

        public event EndOfDayDelegate EndOfDayEvent
        {
            add { endOfDayHandler += value; }
            remove { endOfDayHandler -= value; }
        }

        #endregion

        #region EventNotificationEvent

        private IBelriLio.EventNotificationDelegate eventNotificationHandler;

        public event EventNotificationDelegate EventNotificationEvent
        {
            add { eventNotificationHandler += value; }
            remove { eventNotificationHandler -= value; }
        }

        #endregion

        #region FileServerEvent
        private IBelriLio.FileServerDelegate fileServerHandler;

        public event FileServerDelegate FileServerEvent
        {
            add { fileServerHandler += value; }
            remove { fileServerHandler -= value; }
        }

        #endregion

        #region FileServerDownEvent
        private IBelriLio.FileServerDownDelegate fileServerDownHandler;

        public event FileServerDownDelegate FileServerDownEvent
        {
            add { fileServerDownHandler += value; }
            remove { fileServerDownHandler -= value; }
        }

        #endregion

        #region HoldItemsEvent

        private IBelriLio.HoldItemsDelegate holdItemsHandler;

        public event HoldItemsDelegate HoldItemsEvent
        {
            add { holdItemsHandler += value; }
            remove { holdItemsHandler -= value; }
        }

        #endregion

        #region IAmMasterEvent

        private IBelriLio.IAmMasterDelegate iAmMasterHandler;

        public event IAmMasterDelegate IAmMasterEvent
        {
            add { iAmMasterHandler += value; }
            remove { iAmMasterHandler -= value; }
        }

        #endregion

        #region InitializationCompleteEvent

        private IBelriLio.InitializationCompleteDelegate initializationCompleteHandler;

        public event InitializationCompleteDelegate InitializationCompleteEvent
        {
            add { initializationCompleteHandler += value; }
            remove { initializationCompleteHandler -= value; }
        }

        #endregion
        
        #region LockOrderEvent

        private IBelriLio.LockOrderDelegate lockOrderHandler;
        public event LockOrderDelegate LockOrderEvent
        {
            add { lockOrderHandler += value; }
            remove { lockOrderHandler -= value; }
        }

        #endregion

        #region LogInEvent

        private IBelriLio.LogInDelegate logInHandler;
        public event LogInDelegate LogInEvent
        {
            add { logInHandler += value; }
            remove { logInHandler -= value; }
        }

        #endregion

        #endregion

    }
}
