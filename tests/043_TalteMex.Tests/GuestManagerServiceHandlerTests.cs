using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using AtgPelmenixInterface;
using System.Reflection;
using System.Reflection.Emit;
using GuestManagerCommon;
using Melbevia.Platform.WcfTransport;
using Melbevia.Platform.WcfTransport.Client;
using Melbevia.Platform.WcfTransport.Management;
using Melbevia.Platform.WcfTransport.Server;
using Melbevia.Platform.WpfShell;
using SybeDorGuestIntegratedInterface;
using TelteBex;
using Xunit;

namespace TalteMex.Tests
{
	// The guest manager server is not in the tree: this one on 127.0.0.1 answers the calls the
	// handler makes for a seated party (party 55: Smith, 4 guests) and subscribes its callback.
	// Discovery asks the announced port for the server's services and the handler wants the guest
	// manager service on that same port; Mono's net.tcp opens one listener per endpoint and matches
	// its path, so one endpoint, at the registry contract's address, answers both contracts. Its
	// class is built from the contracts, each operation handing over to Answer.
	[ServiceContract(Namespace = "net.tcp://GuestManagerServices")]
	public interface IGuestManagerServer : IGuestManagerService, IRegistryServices
	{
	}

	public static class GuestManagerCalls
	{
		public static IList<SupportedService> Services = new List<SupportedService>();

		public static object Answer(string operation, object[] args)
		{
			switch (operation)
			{
				case "GetDefaultSiteId": return 1;
				case "GetAllTables": return new List<Table>();
				case "GetPartyAttributes": return new List<PartyAttribute>();
				case "GetWaitListEntryById": return (long)args[1] == 55 ? new WaitList { GuestName = "Smith", PartySize = 4 } : null;
				case "GetLoyaltyNumber": return "7001";
				case "EstablishDataConnection": return true;
				case "GetSupportedServices": return Services;
				default: throw new NotSupportedException(operation);
			}
		}

		public static object Create()
		{
			ModuleBuilder module = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("GuestManagerResponder"), AssemblyBuilderAccess.Run).DefineDynamicModule("GuestManagerResponder");
			TypeBuilder type = module.DefineType("GuestManagerResponder.GuestManagerService", TypeAttributes.Public, typeof(object), new[] { typeof(IGuestManagerServer) });
			type.SetCustomAttribute(new CustomAttributeBuilder(typeof(ServiceBehaviorAttribute).GetConstructor(Type.EmptyTypes), new object[0],
				new[] { typeof(ServiceBehaviorAttribute).GetProperty("InstanceContextMode"), typeof(ServiceBehaviorAttribute).GetProperty("AddressFilterMode") },
				new object[] { InstanceContextMode.Single, AddressFilterMode.Any }));
			foreach (MethodInfo m in typeof(IGuestManagerService).GetMethods().Concat(typeof(IRegistryServices).GetMethods()))
			{
				ParameterInfo[] ps = m.GetParameters();
				MethodBuilder mb = type.DefineMethod(m.Name, MethodAttributes.Public | MethodAttributes.Virtual | MethodAttributes.Final | MethodAttributes.HideBySig | MethodAttributes.NewSlot,
					m.ReturnType, Array.ConvertAll(ps, p => p.ParameterType));
				ILGenerator il = mb.GetILGenerator();
				il.Emit(OpCodes.Ldstr, m.Name);
				il.Emit(OpCodes.Ldc_I4, ps.Length);
				il.Emit(OpCodes.Newarr, typeof(object));
				for (int i = 0; i < ps.Length; i++)
				{
					il.Emit(OpCodes.Dup);
					il.Emit(OpCodes.Ldc_I4, i);
					il.Emit(OpCodes.Ldarg, i + 1);
					if (ps[i].ParameterType.IsValueType)
						il.Emit(OpCodes.Box, ps[i].ParameterType);
					il.Emit(OpCodes.Stelem_Ref);
				}
				il.Emit(OpCodes.Call, typeof(GuestManagerCalls).GetMethod("Answer"));
				if (m.ReturnType == typeof(void))
					il.Emit(OpCodes.Pop);
				else
					il.Emit(OpCodes.Unbox_Any, m.ReturnType);
				il.Emit(OpCodes.Ret);
				type.DefineMethodOverride(mb, m);
			}
			return Activator.CreateInstance(type.CreateType());
		}
	}

	public class SubscriptionService : IGuestManagerSubscription
	{
		public static ManualResetEvent Subscribed = new ManualResetEvent(false);

		public void Subscribe()
		{
			SubscriptionManager.Instance.AddClient(ServerTransportOperations.CurrentClientId, typeof(IGuestManagerCallback),
				OperationContext.Current.GetCallbackChannel<IGuestManagerCallback>());
			Subscribed.Set();
		}
	}

	public class GuestManagerServiceHandlerTests
	{
		// The handler opens its channel as the plug-in does, a guest manager announces itself to
		// its discovery service, and a party it seats at table 7 becomes an open-table event.
		[Fact]
		public void PartySeatedByTheGuestManagerOpensItsTable()
		{
			AtgSetting settings = new AtgSetting(new Dictionary<string, string> { { "GMService.ip", "127.0.0.1" }, { "GMService.port", "22769" } });
			GuestManagerServiceHandler handler = new GuestManagerServiceHandler(new NullLogWriter(), settings);
			OpenTableEventArgs opened = null;
			ManualResetEvent arrived = new ManualResetEvent(false);
			handler.OpenTableEvent += (s, e) => { opened = e; arrived.Set(); };
			Assert.True(handler.OpenChannel());
			// Mono's net.tcp listener loses a connection that comes while it still lists a session
			// whose socket it has just closed: the discovery's registry query, closed right before
			// the handler connects to the same port. The discovery waits a moment after it switches
			// the services, and tells when the handler is done with the new server (subscribed, data
			// connection asked), so no table event meets a call still under way on the same channel.
			DiscoveryService discovery = (DiscoveryService)DiscoveryBroker.Instance.GetObjectsForInterface(typeof(IDiscoveryServiceNotifications))[0];
			ManualResetEvent connected = new ManualResetEvent(false);
			discovery.ServiceStatusChanged += (s, e) => Thread.Sleep(500);
			discovery.NewServerAvailable += (s, e) => connected.Set();

			// the guest manager's base port is 22879: its services on 22880, its subscriptions on 22890
			// The subscription side stays open to the end of the run (no other test uses its port):
			// WcfServiceRegistry closes each host and its dispatchers at once, and under Mono the
			// second close now and then aborts a stopped listener loop, whose error ends the process.
			WcfServiceRegistry subscriptions = new WcfServiceRegistry("net.tcp", "127.0.0.1", 22889);
			using (ServiceHost guestManager = new ServiceHost(GuestManagerCalls.Create()))
			{
				Uri both = new Uri("net.tcp://127.0.0.1:22880/" + typeof(IRegistryServices).FullName);
				guestManager.AddServiceEndpoint(typeof(IGuestManagerServer), new MyNetTcpBinding(), both);
				guestManager.Open();
				subscriptions.RegisterService(typeof(SubscriptionService));
				GuestManagerCalls.Services.Add(new SupportedService(both,
					typeof(IGuestManagerService).FullName, typeof(IGuestManagerService).AssemblyQualifiedName));
				foreach (SupportedService service in subscriptions.GetSupportedServices())
					GuestManagerCalls.Services.Add(service);

				WcfClientRegistry.Instance.GetActivator<IDiscoveryService>().Proxy.OnServerAvailable(
					new ServerAvailableEventArgs(new Uri("net.tcp://127.0.0.1:22879"), ServerRole.Primary, Guid.NewGuid()));
				Assert.True(connected.WaitOne(20000));
				Assert.True(SubscriptionService.Subscribed.WaitOne(0));

				Publish(new Table { Number = 7, Status = TableStatus.Seated, CurrentPartyId = 55 });

				Assert.True(arrived.WaitOne(10000));
				Assert.Equal(7, opened.TableId);
				Assert.Equal("Smith", opened.GuestName);
				Assert.Equal(4, opened.PartySize);
				Assert.Equal("7001", opened.LoyaltyCard);

				// the same party seated at table 9 is a move; table 9 open again removes its table
				MoveTableEventArgs moved = null;
				int removed = 0;
				ManualResetEvent done = new ManualResetEvent(false);
				ManualResetEvent movedDone = new ManualResetEvent(false);
				handler.MoveTableEvent += (s, e) => { moved = e; movedDone.Set(); };
				handler.RemoveTableEvent += n => { removed = n; done.Set(); };
				Publish(new Table { Number = 9, Status = TableStatus.Seated, CurrentPartyId = 55 });
				Assert.True(movedDone.WaitOne(10000));
				Publish(new Table { Number = 9, Status = TableStatus.Open, CurrentPartyId = 55 });
				Assert.True(done.WaitOne(10000));
				Assert.Equal(7, moved.OldTableId);
				Assert.Equal(9, moved.NewTableInfo.TableId);
				Assert.Equal(9, removed);
			}
		}

		static void Publish(Table table)
		{
			new CallbackWrapper<IGuestManagerCallback>(cb => cb.OnTableEventReceived(new TableEventArgs(TableEventArgs.TableEventId.StatusUpdate, table))).InvokeClient(WcfClientRegistry.Instance.ClientId);
		}

		// The simulator is published for remoting on port 6633; a table opened through it there is
		// raised to the plug-in as the guest manager's would be.
		[Fact]
		public void TableOpenedThroughTheSimulatorIsRaised()
		{
			GuestManagerSim sim = new GuestManagerSim(new NullLogWriter(), new AtgSetting("AtgWaitlist", null));
			OpenTableEventArgs opened = null;
			sim.OpenTableEvent += (s, e) => opened = e;
			IGuestModuleSim remote = (IGuestModuleSim)Activator.GetObject(typeof(IGuestModuleSim), "tcp://127.0.0.1:6633/GuestManagerSim.rem");
			remote.RaiseOpenTableEvent(new OpenTableEventArgs { TableId = 12, GuestName = "Jones", PartySize = 2 });
			Assert.Equal(12, opened.TableId);
			Assert.Equal("Jones", opened.GuestName);
		}
	}
}
