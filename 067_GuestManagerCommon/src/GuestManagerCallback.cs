using System;
using System.ServiceModel;

namespace GuestManagerCommon
{
    /// <summary>
    /// Implementation of IGuestManagerCallback interface.
    /// </summary>
    [CallbackBehavior(UseSynchronizationContext = false)]
    public class GuestManagerCallback : IGuestManagerCallback
    {
        #region IGuestManagerCallback Members

        /// <summary>
        /// When a reservation event is received.
        /// </summary>
        public event EventHandler<ReservationEventArgs> ReservationEventReceived;

        /// <summary>
        /// When a reservation is received.
        /// </summary>
        /// <param name="args">Reservation event.</param>
        public void OnReservationEventReceived(ReservationEventArgs args)
        {
            // Raises the event only when a handler is attached; with none, the call is dropped.
            // Because UseSynchronizationContext is false, handlers run on a WCF thread rather than
            // the UI thread and must marshal UI work themselves.
            if (ReservationEventReceived != null)
                ReservationEventReceived(this, args);
        }

        /// <summary>
        /// When a guest event is received.
        /// </summary>
        public event EventHandler<GuestEventArgs> GuestEventReceived;

        /// <summary>
        /// When a guest event is received.
        /// </summary>
        /// <param name="args">Guest event.</param>
        public void OnGuestEventReceived(GuestEventArgs args)
        {
            if (GuestEventReceived != null)
                GuestEventReceived(this, args);
        }

        /// <summary>
        /// When a server event is received.
        /// </summary>
        public event EventHandler<ServerEventArgs> ServerEventReceived;

        /// <summary>
        /// When a server event is received.
        /// </summary>
        /// <remarks>
        /// If the event is targeted for a restaurant, and the restaurant
        /// is assigned to the Guest Manager server, then the Server will
        /// also forward PartyWaitList/Quote and Table event(s).
        /// </remarks>
        /// <param name="args">Server event.</param>
        public void OnServerEventReceived(ServerEventArgs args)
        {
            // Per the remarks, a server event for a restaurant assigned to this server is followed
            // by separate wait list, quote and table callbacks.
            if (ServerEventReceived != null)
                ServerEventReceived(this, args);
        }

        /// <summary>
        /// When any data event is received that doesn't fit another category.
        /// </summary>
        public event EventHandler<DataEventArgs> DataEventReceived;

        /// <summary>
        /// When any data event is received that doesn't fit another category.
        /// </summary>
        /// <param name="args">Data event.</param>
        public void OnDataEventReceived(DataEventArgs args)
        {
            if (DataEventReceived != null)
                DataEventReceived(this, args);
        }

        /// <summary>
        /// When a wait quote event is received.
        /// </summary>
        public event EventHandler<WaitQuoteEventArgs> WaitQuoteEventReceived;

        /// <summary>
        /// When a wait quote event is received.
        /// </summary>
        /// <param name="args">Wait quote event.</param>
        public void OnWaitQuoteEventReceived(WaitQuoteEventArgs args)
        {
            if (WaitQuoteEventReceived != null)
                WaitQuoteEventReceived(this, args);
        }

        /// <summary>
        /// When a party wait list event is received.
        /// </summary>
        public event EventHandler<WaitListEventArgs> WaitListEventReceived;

        /// <summary>
        /// When a party wait list event is received.
        /// </summary>
        /// <param name="args">Party wait list event.</param>
        public void OnWaitListEventReceived(WaitListEventArgs args)
        {
            if (WaitListEventReceived != null)
                WaitListEventReceived(this, args);
        }

        /// <summary>
        /// When a table event is received.
        /// </summary>
        public event EventHandler<TableEventArgs> TableEventReceived;

        /// <summary>
        /// When a table event is received.
        /// </summary>
        /// <param name="args">Table event.</param>
        public void OnTableEventReceived(TableEventArgs args)
        {
            if (TableEventReceived != null)
                TableEventReceived(this, args);
        }

        /// <summary>
        /// When a party attribute event is received.
        /// </summary>
        public event EventHandler<PartyAttributeEventArgs> PartyAttributeEventRecieved;

        /// <summary>
        /// When a party attribute event is received.
        /// </summary>
        /// <param name="args">Party attribute event.</param>
        public void OnPartyAttributeEventReceived(PartyAttributeEventArgs args)
        {
            // The event is spelled PartyAttributeEventRecieved, unlike this method's name;
            // subscribers must attach to that exact name.
            if (PartyAttributeEventRecieved != null)
                PartyAttributeEventRecieved(this, args);
        }

        #endregion
    }
}
