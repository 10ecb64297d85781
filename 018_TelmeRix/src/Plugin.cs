using System;
using System.Collections.Generic;
using AlohaFOHLib;
using TelteBex;
using TelteBex.Databus;
using AtgConnect;
using AtgConnect.Helpers;
using TelmeRix.Consumers;
using TelmeRix.Consumers.Utils;
using TelmeRix.Data;
using TelmeRix.Translator;
using TelmeRix.Translator.Utils;
using SyveTix.Http;
using SyveTix.REST;
using SybeDorAlohaActivityReceiver;
using SybeDorCommon;
using IDisposable = System.IDisposable;
using Thread = System.Threading.Thread;
using ThreadStart = System.Threading.ThreadStart;

namespace TelmeRix
{
	/// <summary>	Plugin for TelmeRix. </summary>

    public class Plugin: SybeDorAlohaActivityPluginBase
    {

		/// <summary>	The debout. </summary>
	    private readonly ILogWriter _debout = DeboutWriter.ProvideLogWriter("DisplayBoard", "DEBOUT.TelmeRix");

		/// <summary>	The consumers. </summary>
		private readonly List<BaseConsumer> _consumers = new List<BaseConsumer>();

		/// <summary>	The entities. </summary>
		private IAlohaEntities _entities;
		/// <summary>	The host. </summary>
		private SybeDorAlohaActivityPluginHost _host;
		/// <summary>	Identifier for the term. </summary>
		private readonly int _termId = AtgSettings.Instance.TermNum;


		/// <summary>	Entities ready state changed. </summary>
		///
		/// <param name="args">	The arguments. </param>

		private void entities_ReadyStateChanged(ReadyStateChangedArgs args)
		{
		    // Only the transition to ready matters; a change to not-ready is ignored and the
		    // handler stays attached.
		    if (args.NewState)
		    {
		        // Unhooking before re-entering Initialize stops a later ready event from building
		        // every consumer a second time.
		        _entities.ReadyStateChanged -= entities_ReadyStateChanged;
		        Initialize(_host);
		    }
		}

		/// <summary>	Initializes this plugin. </summary>
		///
		/// <param name="activity">	The activity. </param>

		public void Initialize(SybeDorAlohaActivityPluginHost activity)
		{
			try
			{
                _entities = AlohaEntitiesFactory.GetAlohaEntities();
			    _host = activity;

                // Building the configuration and consumers before the entities are ready would
                // fail, so setup is deferred to the ready event.
                if (!_entities.IsReady)
                {
                    _entities.ReadyStateChanged += entities_ReadyStateChanged;
                    return;
                }

                // The board configuration is loaded only once the entities are ready, and every
                // builder below depends on it.
                DisplayBoardConfiguration bds = DisplayBoardConfiguration.Load(_debout.ProvidePrefixWriter("Load"));

                // Translator updates are debounced by 500 ms, so a burst of changes to one check
                // produces one update.
                DisplayBoardTranslator dbTranslator = new DisplayBoardTranslator(activity, _debout.ProvidePrefixWriter("Translator"), _entities, _termId,
                    new Debouncer(TimeSpan.FromMilliseconds(500), _debout.ProvidePrefixWriter("Debouncer")), bds.UseLongNames);

                TerminalStatusMonitor monitor = new TerminalStatusMonitor();

			    IMasterTracker masterTracker = activity.GetMasterTracker(_debout.ProvidePrefixWriter("MasterTracker"));

                StorageHelper routeHelper = new StorageHelper(_termId, _entities, masterTracker, _debout.ProvidePrefixWriter("RouteStorage"));

                IDisplayBoardRouter router = new DisplayBoardRouter(bds, monitor, routeHelper, dbTranslator, _debout.ProvidePrefixWriter("Router"));

                // When mobile orders are configured, both routers are joined so that later code
                // subscribes to one event source.
                if (bds.AreMobileOrdersConfigured())
                {
                    IDisplayBoardRouter mobileOrderRouter = BuildMobileOrderRouter(routeHelper, _entities, monitor, bds);

                    router = new RouterLink(router, mobileOrderRouter);
                }

                var iterator = 0;
                // Each configured board gets one consumer; the counter also numbers the boards in
                // the log.
                foreach (var entry in bds.GetAllBoardData())
                {
                    iterator++;
                    _debout.Write("Constructing display board {0}, type {1}", iterator, entry.Type);

                    switch (entry.Type)
                    {
                        case DisplayBoardTypes.MIREVIA:
                            {
                                var consumer = BuildMireViaHandler(entry, _termId, router, monitor, routeHelper);
                                _consumers.Add(consumer);
                            }
                            break;
                        case DisplayBoardTypes.DELPHI:
                            {
                                var consumer = BuildDelphiHandler(entry, _termId, router, monitor, routeHelper);
                                _consumers.Add(consumer);
                            }
                            break;
                        case DisplayBoardTypes.SIMPLE_OCD:
                            {
                                var consumer = BuildSimpleOCDHandler(entry, _termId, router, monitor, routeHelper, activity);
                                _consumers.Add(consumer);
                            }
                            break;
                        case DisplayBoardTypes.SUMMIT_COD:
                            {
                                var consumer = BuildSummitCODHandler(entry, _termId, router, monitor, routeHelper);
                                _consumers.Add(consumer);
                            }
                            break;
                        // Unknown board types are logged and skipped instead of aborting setup, so
                        // the other boards still start.
                        default:
                            _debout.Write(LogSeverityLevel.ERROR, "ATG cannot handle display boards of type {0}.", entry.Type);
                            break;
                    }
                }

                // The count includes skipped boards of unknown type, so it can be higher than the
                // number of consumers built.
                _debout.Write("Constructed {0} display board handlers", iterator);

                // Image capture is added as a consumer, so it is disposed with the boards at
                // shutdown.
                if (bds.IsImageCaptureActive())
                {
                    var consumer = BuildYLaneImageCapture(router, masterTracker, bds);
                    _consumers.Add(consumer);
                }

			    var outDebout = _debout.ProvidePrefixWriter("Output");

                // The handler is attached after all consumers are built, so it only logs what is
                // routed from then on.
                router.RoutedMessage += (sender, args) =>
                {
                    outDebout.Write("Received {0} message for display {1}", args.MessageType, args.DisplayBoardId);
                    outDebout.Write(args.MessageData.ToString());
                };

                _debout.Write("Initialization Complete");
			} 
            catch (Exception e)
			{
				_debout.WriteException("Initialize", e);
				// The exception is logged and then rethrown so the host still sees that
				// initialization failed.
				throw;
			}
		}

		/// <summary>	Startups the given source terminal identifier. </summary>
		///
		/// <param name="sourceTermId">		 	Identifier for the source term. </param>
		/// <param name="mainWindowHandle">	Handle of the main window. </param>

		public void Startup(int sourceTermId, int mainWindowHandle)
		{
			// Nothing to do
		}

		/// <summary>	Builds mobile order router. </summary>
		///
		/// <param name="routeHelper">	The route helper. </param>
		/// <param name="entities">  	The entities. </param>
		/// <param name="monitor">			 	The monitor. </param>
		/// <param name="config">		 	The configuration. </param>
		///
		/// <returns>	An IDisplayBoardRouter. </returns>

        private IDisplayBoardRouter BuildMobileOrderRouter(IStorageHelper routeHelper, IAlohaEntities entities,
            ITerminalStatusMonitor monitor, DisplayBoardConfiguration config)
        {
            // If the discovery port is absent from the Aloha ini, 1221 is used.
            var port = AtgSettings.Instance.AlohaIniSettings.GetIntValue("ATODATABUSDISCOVERYPORT", 1221);
            var dataBusClient = new DatabusClientManager(port,
                                                         AtgSettings.Instance.TermStr,
                                                         "AlohaTakeout",
                                                         _debout.ProvidePrefixWriter("DataBusClient"));

            var result = new MobileOrderRouter(_debout.ProvidePrefixWriter("MobileOrder"),
                dataBusClient,
                routeHelper,
                entities, 
                monitor,
                config,
                AtgSettings.Instance.TermNum);

            // The client is started only after the router has been built around it, so the router
            // is in place before the client starts.
            dataBusClient.Start();

            return result;
        }

		/// <summary>	Builds a yellow lane image capture. </summary>
		///
		/// <param name="router">	   	The router. </param>
		/// <param name="tracker">	   	The tracker. </param>
		/// <param name="config">	   	The configuration. </param>
		///
		/// <returns>	A BaseConsumer. </returns>

		private BaseConsumer BuildYLaneImageCapture(IDisplayBoardRouter router, IMasterTracker tracker, DisplayBoardConfiguration config)
		{
			// Settings
			var imageEndpoint  = config.GetImageCaptureEndpoint();
			// This drops the drive prefix: the text up to and including the colon plus one more
			// character. For example, "C:\Data" becomes "Data".
			var baseServerPath = AtgSettings.Instance.ExtDataDir.Substring(AtgSettings.Instance.ExtDataDir.IndexOf(":", StringComparison.Ordinal) + 2);
			var relativeDestinationPath  = System.IO.Path.Combine(baseServerPath, "Images");

		    // The destination host is resolved at capture time because the file server can change
		    // while the plug-in is running.
		    Func<string> destResolver = () =>
		    {
		        var serverName = tracker.FileServer;
                // When this machine is the file server, the local drive root (the first three
                // characters of ExtDataDir, such as "C:\") is used in place of the host name.
                if (String.Equals(serverName, Environment.MachineName, StringComparison.InvariantCultureIgnoreCase))
                    return AtgSettings.Instance.ExtDataDir.Substring(0, 3);
		        return serverName;
		    };

            var accessLanes = AlohaConnectFactory.GetARadApi<SybeDorRefreshDisplay>();

			var debout = _debout.ProvidePrefixWriter("LaneImage");
			return new YLaneImageCapture(imageEndpoint, relativeDestinationPath, destResolver, _termId, accessLanes, router, debout);
		}

		/// <summary>	Builds simple ocd handler. </summary>
		///
		/// <param name="data">		   	The data. </param>
		/// <param name="termId">	   	Identifier for the term. </param>
		/// <param name="router">	   	The router. </param>
		/// <param name="monitor">	   	The monitor. </param>
		/// <param name="routeHelper"> 	The route helper. </param>
		/// <param name="events">	   	The events. </param>
		///
		/// <returns>	A simple ocd. </returns>

        private OrderPoint BuildSimpleOCDHandler(DisplayBoardData data, int termId, IDisplayBoardRouter router,
            TerminalStatusMonitor monitor, StorageHelper routeHelper, SybeDorAlohaActivityEvents events)
	    {
            // The simple OCD board is reached through the local REST server rather than a TCP
            // client.
            var serverOpts = AtgRestServer.Initialize(ZallenixRestServerLocation.EQL_Local);

            var serverFactory = new HttpProducerFactory(_debout.ProvidePrefixWriter("SimpleOCD.REST"));

            var loginTracker = new LoginTracker(events);

            var result = new OrderPoint(
                data.Id, 
                termId, 
                serverOpts, 
                serverFactory,
                loginTracker,
                router, 
                _debout.ProvidePrefixWriter("SimpleOCD"));

            return result;
	    }

		/// <summary>	Builds a delphi handler. </summary>
		///
		/// <param name="data">		   	The data. </param>
		/// <param name="termId">	   	Identifier for the term. </param>
		/// <param name="router">	   	The router. </param>
		/// <param name="monitor">	   	The monitor. </param>
		/// <param name="routeHelper"> 	The route helper. </param>
		///
		/// <returns>	The new delphi handler. </returns>

		private Delphi BuildDelphiHandler(DisplayBoardData data, int termId, IDisplayBoardRouter router, TerminalStatusMonitor monitor, 
					StorageHelper routeHelper)
		{
			// Each board owns its own TCP client, created from the address in its configuration
			// entry.
			var client = new SafeTCPClient(data.Address, _debout.ProvidePrefixWriter("SafeTCPClient"));

		    var result = new Delphi(data.Id, termId, router, monitor, routeHelper, client, _debout.ProvidePrefixWriter("Delphi"),
		        data.ShouldConsolidateItems);

            return result;
		}

		/// <summary>	Builds an mirevia handler. </summary>
		///
		/// <param name="data">		   	The data. </param>
		/// <param name="termId">	   	Identifier for the term. </param>
		/// <param name="router">	   	The router. </param>
		/// <param name="monitor">	   	The monitor. </param>
		/// <param name="routeHelper"> 	The route helper. </param>
		///
		/// <returns>	The new mirevia handler. </returns>

        private MireVia BuildMireViaHandler(DisplayBoardData data, int termId, IDisplayBoardRouter router, TerminalStatusMonitor monitor,
                    StorageHelper routeHelper)
		{
			var client = new SafeTCPClient(data.Address, _debout.ProvidePrefixWriter("SafeTCPClient"));

            var result = new MireVia(data.Id, termId, router, monitor, routeHelper, client, _debout.ProvidePrefixWriter("MireVia"),
                data.ShouldConsolidateItems);

		    return result;
		}

		/// <summary>	Builds a summit cod handler. </summary>
		///
		/// <param name="data">		   	The data. </param>
		/// <param name="termId">	   	Identifier for the term. </param>
		/// <param name="router">	   	The router. </param>
		/// <param name="monitor">	   	The monitor. </param>
		/// <param name="routeHelper"> 	The route helper. </param>
		///
		/// <returns>	The new summit cod handler. </returns>

        private SummitCOD BuildSummitCODHandler(DisplayBoardData data, int termId, IDisplayBoardRouter router, TerminalStatusMonitor monitor,
                    StorageHelper routeHelper)
		{
			var client = new SafeTCPClient(data.Address, _debout.ProvidePrefixWriter("SafeTCPClient"));

            return new SummitCOD(data.Id, termId, router, monitor, routeHelper, client, _debout.ProvidePrefixWriter("SummitCOD"));
		}

		/// <summary>	Shuts down this plugin. </summary>
		///
		/// <param name="activity">	The activity. </param>

		public void Shutdown(SybeDorAlohaActivityPluginHost activity)
		{
            // Disposing and then clearing means a repeated Shutdown call disposes nothing twice.
            foreach(var child in _consumers)
                child.Dispose();

			_consumers.Clear();
		}
    }
}
