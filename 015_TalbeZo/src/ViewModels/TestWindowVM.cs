/*
 * Builds the single view model behind the test window. It starts the REST client on the port from
 * the AtgRestClientPort app setting and fills TestPanels with remoting-based panels. It then
 * subscribes to three REST connection factories, whose connections add more panels from background
 * threads through the UI dispatcher. Entities panels need the activity connection, so the entities
 * handler waits on an event that the activity handler signals. Static SetAtgResult,
 * SetTimingResult and SetEventResult push newest-first entries into a shared results list that
 * LastResultOK reads, and ItemsById exposes the item map of the current panel when it offers one.
 */
using System;
using System.Collections.Generic;
using System.Linq; 
using System.Windows.Forms;
using System.Windows.Threading;
using System.Threading;
using System.Configuration;
using AtgUX;
using TelteBex;
using AtgConnect;
using TalbeZo.Connections;
using TalbeZo.Commands;
using Application = System.Windows.Application;

namespace TalbeZo.ViewModels
{
	// ************************************************************************
	// TEST WINDOW
	// ************************************************************************
	class TestWindowVM: BindableObject
    {
        #region Members
        /// <summary>
        /// Static, so it is initialized before the mobilePay field initializer and the static
        /// result setters use it.
        /// </summary>
        public static readonly ILogWriter Debout = TelteBex.DeboutWriter.ProvideLogWriter("TalbeZo", "DEBOUT.TalbeZo");
        public SafeObservable<ITestWindowPanelVM> TestPanels { get; private set; }

        #region TestPanel stuff

		#region SybeDorAlohaActivity Receiver Thread
		ConnectionRESTFactory<SybeDorAlohaActivityReceiver.SybeDorAlohaActivityEvents> ActivityEventFactory;
		#endregion

		#region IAlohaEntities Thread
		 ConnectionRESTFactory<IAlohaEntities> AlohaEntitiesFactory;
		#endregion

		#region IAlohaOrder Thread
		ConnectionRESTFactory<AtgConnect.AlohaOrder.IAlohaOrder> AlohaOrderFactory;
		#endregion

		private ITestWindowPanelVM _currentTestPanel;
        public ITestWindowPanelVM CurrentTestPanel
        {
            get { return _currentTestPanel; }
            set
            {
                _currentTestPanel = value;
                RaisePropertyChanged(() => CurrentTestPanel);
            }
        }
        #endregion

        #region Commands
		CommandList _CommandList;
		#endregion

		#region singleton access
		/// <summary>
		/// Lazily creates the instance on the first call; the static result setters dereference
		/// _instance, so this must have been called before them.
		/// </summary>
		static public TestWindowVM GetTestWindowVM()
		{
			if(_instance == null)
				_instance = new TestWindowVM();
			return _instance;
		}
		#endregion
		#region singleton
		static TestWindowVM _instance = null;
		/// <summary>
		/// Serializes inserts into _results made by the static setters.
		/// </summary>
		private static object _lock = new object();
		#endregion

		#region StopAlohaEntities
		/// <summary>
		/// Stops the shared REST client first, then lets every panel run its OnClosing cleanup.
		/// </summary>
		internal void StopAlohaEntities()
		{
			AtgClient.AtgRestClient.Instance.Stop();

			foreach (ITestWindowPanelVM panel in TestPanels)
			{
				panel.OnClosing();
			}
		}
		#endregion
		#endregion Members

		public MobilePayVM mobilePay = new MobilePayVM(Debout);

		#region Constructor
		private TestWindowVM(): base()
        {
            Debout.WriteFunctionStart("TestWindowVM(ctor)");

			_CommandList = new CommandList();

			// Int32.Parse throws if the setting is missing or not numeric, so the view model
			// cannot be built without a valid port.
			int port = Int32.Parse(ConfigurationManager.AppSettings["AtgRestClientPort"]);
			AtgClient.AtgRestClient.Initialize(port, "TalbeZo-AtgClient");

			TestPanels = new SafeObservable<ITestWindowPanelVM>();
			#region SybeDorAlohaActivityEvents
			// This remoting connection is shared: both the activity panel and TableServiceVM are
			// given it.
			ConnectionRemoting<SybeDorAlohaActivityReceiver.SybeDorAlohaActivityEvents> ActivityEvents
				= new ConnectionRemoting<SybeDorAlohaActivityReceiver.SybeDorAlohaActivityEvents>(SybeDorAlohaActivityReceiver.Connection.URI,
																							SybeDorAlohaActivityReceiver.Connection.Port,
																							Debout);
			Debout.Write("TestWindowVM - ActivityEventFactory URI={0} port={1}", SybeDorAlohaActivityReceiver.Connection.URI,
																				 SybeDorAlohaActivityReceiver.Connection.Port);

			TestPanels.Add(new AlohaActivityVM(ActivityEvents));

			#endregion SybeDorAlohaActivityEvents

			#region IAlohaEntities
			ConnectionRemoting<IAlohaEntities> AlohaEntities
				= new ConnectionRemoting<IAlohaEntities>("AtgFOHConnect.rem", 7788, Debout);

			TestPanels.Add(new DepotViewerVM(AlohaEntities));
			TestPanels.Add(new TableServiceVM(AlohaEntities, ActivityEvents));
			
			TestPanels.Add(new StressTestVM(AlohaEntities));
			TestPanels.Add(new GuestSimulatorVM(Debout));
			var loyaltyVM = new LoyaltyClientVM(Debout);
			TestPanels.Add(loyaltyVM);
			
			// Selects the first panel added, AlohaActivityVM; the DiscoveryVM inserted at index 0
			// later does not change this selection.
			CurrentTestPanel = TestPanels.First();

			#endregion IAlohaEntities

			#region Clients

			ActivityEventFactory = new ConnectionRESTFactory<SybeDorAlohaActivityReceiver.SybeDorAlohaActivityEvents>(Debout);
			Debout.Write("TestWindowVM - ActivityEventFactory={0}", ActivityEventFactory != null);
			// Each handler is attached before GetConnections runs, so any ConnectionRestAddedEvent
			// raised by that call reaches it.
			ActivityEventFactory.ConnectionRestAddedEvent += ActivityEventFactory_ConnectionRestAddedEvent;

			#region IAlohaEntities
			AlohaEntitiesFactory = new ConnectionRESTFactory<IAlohaEntities>(Debout);
			Debout.Write("TestWindowVM - AlohaEntitiesFactory={0}", AlohaEntitiesFactory != null);
			AlohaEntitiesFactory.ConnectionRestAddedEvent += AlohaEntitiesFactory_ConnectionRestAddedEvent;
			#endregion IAlohaEntities
			#region IAlohaOrder
			AlohaOrderFactory = new ConnectionRESTFactory<AtgConnect.AlohaOrder.IAlohaOrder>(Debout);
			AlohaOrderFactory.ConnectionRestAddedEvent += AlohaOrderFactory_ConnectionRestAddedEvent;
			#endregion IAlohaOrder

			ActivityEventFactory.GetConnections();
			AlohaEntitiesFactory.GetConnections();
			AlohaOrderFactory.GetConnections();

			// The REST client is started only after all three factories are wired and queried.
			AtgClient.AtgRestClient.Instance.Start();

			#endregion Clients

			// Inserted at index 0 so the discovery panel heads the list.
			TestPanels.Insert(0, new DiscoveryVM());
			loyaltyVM.InitializeRestFactory();
			// mobilePay is not added to TestPanels here; the entities connection handler adds it.
			mobilePay.InitializeRestFactory();
			TestPanels.Add(new DatabusServerVM(Debout));

            Debout.WriteFunctionEnd("TestWindowVM(ctor)");
        }
		#endregion Constructor

		#region threads and handlers
		/// <summary>
		/// Signalled once an activity REST connection is recorded; as an AutoResetEvent it releases
		/// one waiter and then resets.
		/// </summary>
		AutoResetEvent _activityFound = new AutoResetEvent(false);
		/// <summary>
		/// Serializes entities handler threads, so only one waits on _activityFound at a time and
		/// each connection's panels are added together.
		/// </summary>
		object entitiesAddedLock = new object();
		TalbeZo.Connections.ConnectionREST<SybeDorAlohaActivityReceiver.SybeDorAlohaActivityEvents>
									_currentActivityRestHandler = null;

		void ActivityEventFactory_ConnectionRestAddedEvent(TalbeZo.Connections.ConnectionREST<SybeDorAlohaActivityReceiver.SybeDorAlohaActivityEvents> connection)
		{
			// Work runs on a background thread, so the factory's event call returns at once and
			// the thread does not keep the process alive.
			Thread newThread = new Thread(() =>
			{
				try
				{
					Debout.WriteFunctionStart("ActivityEventFactory_ConnectionRestAddedEvent", connection);

					// Recorded before the panel is added and before signalling, so a waiting
					// entities handler sees a non-null connection.
					_currentActivityRestHandler = connection;
					// Invoke marshals the add onto the UI thread and blocks until it completes.
					Application.Current.Dispatcher.Invoke(new Action(delegate
					{
						TestPanels.Add(new AlohaActivityVM(connection));
					}));

					_activityFound.Set();
				}
				catch (Exception e)
				{
					Debout.WriteException("", e);
				}
				finally
				{
					Debout.WriteFunctionEnd("ActivityEventFactory_ConnectionRestAddedEvent");
				}

			}) { IsBackground = true };
			newThread.Start();
		}

		void AlohaEntitiesFactory_ConnectionRestAddedEvent(TalbeZo.Connections.ConnectionREST<IAlohaEntities> connection)
		{
			Thread newThread = new Thread(() =>
			{
				try
				{
					lock(entitiesAddedLock)
					{
						Debout.WriteFunctionStart("AlohaEntitiesFactory_ConnectionRestAddedEvent", connection);
						// Without an activity connection yet, this thread blocks until the
						// activity handler signals; once one is recorded, later entities
						// connections skip the wait.
						if (_currentActivityRestHandler == null)
						{
							_activityFound.WaitOne();
						}
						{
							Application.Current.Dispatcher.Invoke(new Action(delegate
							{
								TestPanels.Add(new DepotViewerVM(connection));
							}));

							Application.Current.Dispatcher.Invoke(new Action(delegate
							{
								// Pairs this entities connection with the most recently recorded
								// activity connection.
								TestPanels.Add(new TableServiceVM(connection, _currentActivityRestHandler));
							}));

							Application.Current.Dispatcher.Invoke(new Action(delegate
							{
								TestPanels.Add(new StressTestVM(connection));
							}));
							// mobilePay is one shared instance, so it is added only for the first
							// entities connection.
							if (!TestPanels.Contains(mobilePay))
							{
								Application.Current.Dispatcher.Invoke(new Action(delegate
								{
									TestPanels.Add(mobilePay);
								}));
							}
						}
					}
				}
				catch (Exception e)
				{
					Debout.WriteException("", e);
				}
				finally
				{
					Debout.WriteFunctionEnd("AlohaEntitiesFactory_ConnectionRestAddedEvent");
				}
			}) { IsBackground = true };
			newThread.Start();
		}

		void AlohaOrderFactory_ConnectionRestAddedEvent(TalbeZo.Connections.ConnectionREST<AtgConnect.AlohaOrder.IAlohaOrder> connection)
		{
			Thread newThread = new Thread(() =>
			{
				try
				{
					Debout.WriteFunctionStart("AlohaOrderFactory_ConnectionRestAddedEvent", connection);
					Application.Current.Dispatcher.Invoke(new Action(delegate
					{
						TestPanels.Add(new AlohaOrderVM(connection));
					}));
				}
				catch (Exception e)
				{
					Debout.WriteException("AlohaOrderFactory_ConnectionRestAddedEvent", e);
				}
				finally
				{
					Debout.WriteFunctionEnd("AlohaOrderFactory_ConnectionRestAddedEvent");
				}
			}) { IsBackground = true };
			newThread.Start();
		}
		#endregion

		#region items
		/// <summary>
		/// Returns null when the current panel does not implement IAlohaEntitesItems.
		/// </summary>
		static public System.Collections.Generic.Dictionary<Int64, AtgConnect.Item> ItemsById
		{
			get
			{
				IAlohaEntitesItems allPanels = GetTestWindowVM().CurrentTestPanel as IAlohaEntitesItems;
				if (allPanels != null)
					return allPanels.ItemsById;

				return null;
			}
		}
		#endregion

		#region Commands
		public CommandList CommandList
		{
			get { return _CommandList; }
		}

		static public void ExecuteCommand(CommandAction cmd)
		{
			cmd.Execute();
		}
		#endregion Commands

		#region SetResult
		/// <summary>
		/// Inserting at 0 keeps the newest result first, which LastResultOK relies on; only this
		/// setter raises a change notification for AtgResults.
		/// </summary>
		public static void SetAtgResult(string caller, AtgResult result)
		{
			if (Debout != null)
				Debout.Write(string.Format("{0} -> {1} {2}", caller, result.Code, result.UserMessage));
			lock (_lock)
			{
				_instance._results.Insert(0, new AtgResultVM(caller, result));
			}
			_instance.UpdateResults();
		}

		public static void SetTimingResult(string caller, TimeSpan timing)
		{
			if (Debout != null)
				Debout.Write("{0} -> {1} sec", caller, timing.TotalSeconds.ToString());
			lock (_lock)
			{
				_instance._results.Insert(0, new AtgResultVM(caller, timing));
			}
		}

		public static void SetEventResult(string caller, string message)
		{
			if(Debout != null)
				Debout.Write("Event Logged, {0} -> {1} sec", caller, message);
			lock (_lock)
			{
				_instance._results.Insert(0, new AtgResultVM(caller, message));
			}
		}
		#endregion

		#region private support for SetResult
		private void UpdateResults()
		{
			RaisePropertyChanged(() => AtgResults);
		}
		private SafeObservable<AtgResultVM> _results = new SafeObservable<AtgResultVM>();
		#endregion

		#region Properties
		public SafeObservable<AtgResultVM> AtgResults
		{
			get { return _results; }
		}

		/// <summary>
		/// Reads the newest result; an empty list, on which First throws, reports true.
		/// </summary>
		public static bool LastResultOK
		{
			get
			{
				try
				{
					return _instance._results.First().IsOkResult;
				}
				catch(Exception)
				{
					return true;
				}
			}
		}
		#endregion

		#region InitCommands
		protected override void InitCommands()
		{
			base.InitCommands();
		}

		#endregion InitCommands
	}
}
