namespace AtgPelmenixInterface
{
    using TelteBex;
    using SybeDorGuestIntegratedInterface;
    using System;
    using System.Runtime.Remoting;

    /// <summary>
    /// The GuestManagerSim class is provided to support testing
    /// and integration without needing the actual service hosted
    /// in a separate process. To utilize the GuestManagerSim class
    /// the WaitlistInterface config setting shoud be set to 'Simulator'.
    /// New functionality was added to support this class, including:
    /// a new RaiseOpenTableEvent method as well as support for channel
    /// connections.
    /// </summary>
    public class GuestManagerSim
    : MarshalByRefObject, IGuestModuleSim, IGuestModuleInterface
    {
        private ILogWriter debout;
        private AtgSetting settings;

        /// <summary>
        /// Fixed once per instance, so Ping returns the same value for this object's whole life; a
        /// different value seen by a caller means a different instance answered.
        /// </summary>
        private Guid guid = Guid.NewGuid();

        /// <summary>
        /// The constructor for the GuestManagerSim class. Initializes
        /// channels and marshals the object for remoting.
        /// </summary>
        /// <param name="debout">  Debug Log</param>
        /// <param name="settings">  The configuration settings.</param>
        public GuestManagerSim(ILogWriter debout, AtgSetting settings)
        {
            debout.WriteFunctionStart("GuestManagerSim.ctor");
            this.debout = debout;
            this.settings = settings;
            // The channels are registered before the object is published below, so the published
            // URI can be reached on port 6633 as soon as Marshal returns.
            TwoWaysServerTerminal.CreateChannels(6633, "GuestManagerSim", true, debout);

            //marshall the component so that it can be accessed by others the fabric of atg waitlist
            //allowing us to simulate key card swipe messages as well as to test and work on the overall
            //integration aspects of the module.
            RemotingServices.Marshal(this, "GuestManagerSim.rem", typeof(GuestManagerSim));
            debout.WriteFunctionEnd("GuestManagerSim.ctor");
        }

        /// <summary>
        /// These events are intentionally empty.
        ///
        /// The event handler for IGuestModuleSim interface throw an exception
        /// which caused the GuestManagerSim to abort. subscribing to the
        /// the events here and not doing anything prevented the abortion.
        /// </summary>
        #region Event Handlers

        public event OpenTable OpenTableEvent = delegate { };
        /// <summary>
        /// Every event starts with an empty delegate, so the Raise methods below can invoke it even
        /// when nobody has subscribed, without a null check.
        /// </summary>
        public event MoveTable MoveTableEvent = delegate { };
        public event RemoveTable RemoveTableEvent = delegate { };

        #endregion Event Handlers

        /// <summary>
        /// Used to send simulated table opening message to external services.
        /// </summary>
        /// <param name="args">  The args.</param>
        public void RaiseOpenTableEvent(OpenTableEventArgs args)
        {
            // Handlers run synchronously on the caller's thread, so an exception thrown by a
            // subscriber reaches the caller of RaiseOpenTableEvent.
            OpenTableEvent(this, args);
        }

        /// <summary>
        /// Used to send simulated table moving message from one table to another.
        /// </summary>
        /// <param name="args">  The args.</param>
        public void RaiseMoveTableEvent(MoveTableEventArgs args)
        {
            MoveTableEvent(this, args);
        }

        /// <summary>
        /// This method is used to simulate a removed table message.
        /// </summary>
        /// <param name="tableNum">  The table number.</param>
        public void RaiseRemoveTableEvent(int tableNum)
        {
            // Unlike the other two events, RemoveTable is invoked with only the table number and
            // no sender.
            RemoveTableEvent(tableNum);
        }

        /// <summary>
        /// Used to open a channel to communicate back and forth between the Atg WaitList service
        /// and the host of the PelmenixInterface.
        /// </summary>
        /// <returns>A bool indicating wheter the communication was succesfully opened.</returns>
        public bool OpenChannel()
        {
            debout.WriteFunctionStart("OpenChannel");
            debout.WriteFunctionEnd("OpenChannel");
            // Always reports success; the channels are set up in the constructor, so this method
            // opens nothing itself.
            return true;
        }

        /// <summary>
        /// This interface method is implemented but not utilized
        /// in AtgWaitlist service atm.
        /// </summary>
        /// <param name="toPhone">   To phone.</param>
        /// <param name="message">   The message.</param>
        public void SendTextMessageToService(string toPhone, string message)
        {
            debout.WriteFunctionStart("SendTextMessageToGuestPadService");
            debout.WriteFunctionEnd("SendTextMessageToGuestPadService");
        }

        /// <summary>
        /// This interface method is implemented but not utilized
        /// in AtgWaitlist service atm.
        /// </summary>
        /// <param name="entities">  The entities.</param>
        public void InitializeTextConnectionIfRequired(AtgConnect.IAlohaEntities entities)
        {
            debout.WriteFunctionStart("InitializeTextConnectionIfRequired");
            debout.WriteFunctionEnd("InitializeTextConnectionIfRequired");
        }

        /// <summary>
        /// Ping is used by the waitlist service to verify the GuestManagerSim object is still
        /// hosted and processing messages.
        /// </summary>
        /// <returns>Returns an uniqueidentifier guid.</returns>
        public Guid Ping()
        {
            // The value is only compared by callers; no state is checked or changed here.
            return guid;
        }

        /// <summary>
        /// Used to configure the lifetime of the GuestManagerSim object.
        /// If not overwritten an infinite lifetime does not occur which aborts
        /// the object after 10 minutes.
        /// </summary>
        /// <returns>Return null indicating an infinite lifetime is to be assigned.</returns>
        public override object InitializeLifetimeService()
        {
            //Upon a new client connection, the
            //client's reference is put in a queue.
            //If we do not return null here, the remoting
            //service will abort the host process after 10
            //minutes if it does not process the newest client
            //connection in a certain amount of time.
            return null;
        }
    }
}
