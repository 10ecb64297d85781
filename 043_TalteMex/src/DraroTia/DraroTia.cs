/*
 * Hosts the remoted waitlist singleton that connects a guest-service handler to an open-table
 * queue. The private constructor reads the AtgWaitlist.ServiceType setting to pick the handler and
 * builds an OpenTableQueue from the TERMSTR environment variable, the text-message setting and the
 * inverse of the ALLOWDUPLICATETABLES setting. The public constructor then loads OpenItemId and
 * wires the events. Open, move and remove table events from the service are forwarded to the
 * queue, while the queue's text-message events are routed back to the service. Ping returns a
 * per-instance Guid so callers can tell which instance answers.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Data.SqlClient;
using TelteBex;
using SybeDorServiceProxy;
using SybeDorGuestIntegratedInterface;
using AtgPelmenixInterface;
using TalteMex;


namespace DraroTia
{
	/// <summary>
	/// Default class for AtgWaitlist
	/// </summary>
	[ZallenixRemoteSingleton("AtgWaitlist.rem", "AtgWaitlist")]
	public class DraroTia : MarshalByRefObject
	{
		/// <summary>
		/// Backing field for the lazily created singleton returned by CreateObject and Instance.
		/// </summary>
		static DraroTia _instance = null;

        private ILogWriter debout;
        private AtgSettings settings;
        IGuestModuleInterface gmService;
        OpenTableQueue tableOpener;
        /// <summary>
        /// Static copy of the OpenItemId setting, written by LoadSettings whenever an instance is
        /// constructed and also pushed into the queue.
        /// </summary>
        public static int OpenItemId;


		/// <summary>
		/// Required by factory object.
		/// </summary>
        public static DraroTia CreateObject()
		{
			// Creates the instance on the first call and returns that same instance on every later
			// call.
			if(_instance == null)
			{
				_instance = new DraroTia();
			}

			return _instance;
        }

        public static DraroTia Instance
        {
            get
            {
                return CreateObject();
            }
        }


        /// <summary>
        /// Constructor that creates log and settings
        /// </summary>
        private DraroTia() :
            this(DeboutWriter.ProvideLogWriter("AtgWaitlist", "DEBOUT.AtgWaitlist"),
            AtgSettings.Instance)
        {
        }

        /// <summary>
        /// chooses the interface 
        /// </summary>
        public static IGuestModuleInterface ChooseInterface(ILogWriter debout, AtgSettings settings)
        {
            const string AtgAlohaGuestManagerSimulator = "AtgAlohaGuestManagerSimulator";
            const string AtgAlohaGuestManager = "AtgAlohaGuestManager";
            const string TalteMex = "TalteMex";

            // Each service type name selects its own handler and log prefix, all given the
            // AtgWaitlist settings section; an unmatched value is logged and falls back to a
            // GuestPadServiceHandler, the same handler TalteMex gets.
            switch (settings.GetStringValue("AtgWaitlist.ServiceType", "AtgWaitlist.ServiceType"))
            {
                case AtgAlohaGuestManagerSimulator:
                    return new GuestManagerSim(debout.ProvidePrefixWriter("SimConnection"), settings.GetSettingByKey("AtgWaitlist"));
                case AtgAlohaGuestManager:
                    return new GuestManagerServiceHandler(debout.ProvidePrefixWriter("GMConnection"), settings.GetSettingByKey("AtgWaitlist"));
                case TalteMex:
                    return new GuestPadServiceHandler(debout.ProvidePrefixWriter("GPConnection"), settings.GetSettingByKey("AtgWaitlist"));
                default:
                    debout.Write("settings.GetStringValue(AtgWaitlist.ServiceType) =>{0}",settings.GetStringValue("AtgWaitlist.ServiceType", "AtgWaitlist.ServiceType"));

                    debout.Write("No service type matched, default DraroTia instance gets created !!" );
                    return new GuestPadServiceHandler(debout.ProvidePrefixWriter("GPConnection"), settings.GetSettingByKey("AtgWaitlist"));
            }
        }


        /// <summary>
        /// Created once per instance; Ping returns it so a remoting client can tell whether it
        /// still reaches the same instance.
        /// </summary>
        private Guid myGuid = Guid.NewGuid();
        #region GUID TO IDENTIFY THE SERVICE REMOTED
        /// <summary>
        /// This is required for the nunit test case[not nice design]. Because of the nature of this proxy(static) instance
        /// was not getting changed .
        /// </summary>
        private DraroTia(ILogWriter debout, AtgSettings settings)
            : this(debout, ChooseInterface(debout, settings),  
                         new OpenTableQueue(debout,  System.Environment.GetEnvironmentVariable("TERMSTR"),
                         settings.GetStringValue("AtgWaitlist.TextMessage", ""), !settings.AlohaIniSettings.GetBoolValue("ALLOWDUPLICATETABLES", false)),
                         settings)
        {
        }

		#region FOR TESTING 
        /// <summary>
        /// Takes its dependencies directly so a handler and queue can be passed in; LoadSettings
        /// runs first, so the queue already has its OpenItemId when InitializeConnections opens the
        /// service channel and table events can start arriving.
        /// </summary>
        public DraroTia(ILogWriter debout,  IGuestModuleInterface gmService, OpenTableQueue otq, AtgSettings settings)
		{
			this.debout = debout;
			this.settings = settings;
			this.gmService = gmService;
            this.tableOpener = otq;
            LoadSettings();
			InitializeConnections();
		}
		#endregion

		public void InitializeConnections()
		{   
			debout.WriteFunctionStart("InitializeConnections");
			try
			{
				// The queue raises these events to send a text message and to set up the text
				// connection, and the guest-service handler serves them.
				tableOpener.SendTextMessageEvent += new SendMyTextMessage(gmService.SendTextMessageToService);
                tableOpener.InitializeTextConnectionEvent += new InitializeTextConnection(gmService.InitializeTextConnectionIfRequired);
                
                // Table events from the service are forwarded to the queue by the handlers below.
                gmService.OpenTableEvent += new SybeDorGuestIntegratedInterface.OpenTable(handler_OpenTableEvent);
				gmService.MoveTableEvent += new SybeDorGuestIntegratedInterface.MoveTable(handler_MoveTableEvent);
                gmService.RemoveTableEvent += new SybeDorGuestIntegratedInterface.RemoveTable(gmService_RemoveTableEvent);
                

				if (gmService != null)
					gmService.OpenChannel();
				else
					debout.Write(LogSeverityLevel.ERROR, "Handler was not a GuestManagerServiceHandler");
			}
			catch (Exception ex)
			{
				// A failure while wiring events or opening the channel is only logged, so
				// construction still completes.
				debout.WriteException("InitializeConnections", ex, "InitializeConnections", 115);
			}
			debout.WriteFunctionEnd("InitializeConnections");
		}

        /// <summary>
        /// Each table event handler here forwards to the queue and logs any exception instead of
        /// letting it reach the service that raised the event.
        /// </summary>
        void gmService_RemoveTableEvent(int TableNumber)
        {
            debout.WriteFunctionStart("gmService_RemoveTableEvent", TableNumber);
            try
            {
                this.tableOpener.Remove(TableNumber);
            }
            catch (Exception ex)
            {
                debout.WriteException("gmService_RemoveTableEvent", ex, "gmService_RemoveTableEvent", 129);
            }
            finally
            {
                debout.WriteFunctionEnd( "gmService_RemoveTableEvent");
            }
        }

        void handler_MoveTableEvent(object sender, MoveTableEventArgs args)
        {
            debout.WriteFunctionStart("handler_MoveTableEvent", args);
            try
            {
                tableOpener.Move(args);
            }
            catch (Exception ex)
            {
                debout.WriteException("handler_MoveTableEvent", ex, "handler_MoveTableEvent", 146);
            }
            finally
            {
                debout.WriteFunctionEnd("handler_MoveTableEvent");
            }            
        }

        void handler_OpenTableEvent(object sender, OpenTableEventArgs args)
        {
            debout.WriteFunctionStart("handler_OpenTableEvent", args);
            try
            {
                tableOpener.Add(args);
            }
            catch (Exception ex)
            {
                debout.WriteException("handler_OpenTableEvent", ex, "handler_OpenTableEvent", 163);
            }
            finally
            {
                debout.WriteFunctionEnd("handler_OpenTableEvent");
            }            
        }

        private void LoadSettings()
        {
            debout.WriteFunctionStart("LoadSettings");
            try
            {
                // Read from the AtgWaitlist section; if the read throws, the next line is skipped
                // and both the static field and the queue keep their previous OpenItemId values.
                OpenItemId = settings.GetSettingByKey("AtgWaitlist").GetIntValue("OpenItemId");
                tableOpener.OpenItemId = OpenItemId;
            }
            catch (Exception ex)
            {
                debout.WriteException("LoadSettings", ex, "LoadSettings", 183);

            }
            finally
            {
                debout.WriteFunctionEnd("LoadSettings");
            }
        }

        public Guid Ping()
        {
            return myGuid;
        }

        #endregion GUID TO IDENTIFY THE SERVICE REMOTED
        // added to fix permanent tcp connection using .NET remoting
        public override object InitializeLifetimeService()
        {
            // Returning null gives the remoted object an infinite lease, so remoting does not
            // release it while idle.
            return null;
        }
    }
}
