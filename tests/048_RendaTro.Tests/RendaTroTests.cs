/*
 * Runs the RendaTro plug-in against a POS folder built in the temp directory. PosFixture writes
 * the gateway config and aloha.ini, points IBERDIR and TERM at them, loads the plug-in handler
 * through a FOH host and starts REST client discovery. xUnit shares that one fixture across all
 * tests in RendaTroTests. The tests cover order-point delivery over REST, manual board routing and
 * its restore, the order-point client's refusals, online orders published on a local databus,
 * culture-independent Delphi packets and the online-order wait time. DisplayRoutes takes its data
 * from static delegates, so UseTwoBoards must run before a DisplayRoutes is built, and its
 * delegates stay set for later tests in the process.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml;
using Aloha.Databus;
using DraneLor;
using RendaTro;
using SyveTix.Http;
using SyveTix.REST;
using TelteBex;
using Xunit;

namespace RendaTro.Tests
{
	// The POS folder of terminal 2: the order point REST server's port and discovery, one board
	// with its check-in summary (DATA\AlohaTransactionGateway.cfg) and the online orders' databus
	// discovery port (aloha.ini), all on 127.0.0.1. The handler the POS creates starts the REST
	// server; the order point's client is made by discovery, as on the order point device.
	public class PosFixture : IDisposable
	{
		/// <summary>
		/// The online-order test hands this port, and the one above it, to its DatabusPublisher, so
		/// the publisher matches what the handler reads from aloha.ini.
		/// </summary>
		public const int DatabusDiscoveryPort = 21348;
		/// <summary>
		/// SingleOrDefault leaves this null when the FOH host loads no ZallenixAlohaActivityHandler
		/// and throws when it loads more than one; the first test asserts that it is set.
		/// </summary>
		public readonly ZallenixAlohaActivityHandler Handler;
		/// <summary>
		/// Started in the constructor and disposed in Dispose; tests wait on it for the order point
		/// client that the REST server announces.
		/// </summary>
		public readonly RESTClientDiscovery Discovery;
		private readonly string dir;

		public PosFixture()
		{
			// A GUID-named folder per fixture keeps separate runs from sharing config files;
			// Dispose deletes it.
			dir = Path.Combine(Path.GetTempPath(), "RendaTroTests" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(dir, "DATA"));
			File.WriteAllText(Path.Combine(dir, "DATA", "AlohaTransactionGateway.cfg"),
				"<AtgSettings><AtgSetting key=\"AlohaTransactionGateway\">" +
				"<AtgSetting key=\"ZallenixFenviviaProcessPort\"><AtgSetting key=\"port\" value=\"18948\"/></AtgSetting>" +
				"<AtgSetting key=\"RestDiscoveryPort\"><AtgSetting key=\"port\" value=\"45948\"/><AtgSetting key=\"group\" value=\"239.255.77.48\"/><AtgSetting key=\"interface\" value=\"127.0.0.1\"/></AtgSetting>" +
				"</AtgSetting><AtgSetting key=\"RendaTros\">" +
				"<AtgSetting key=\"Board1\"><AtgSetting key=\"DisplayId\" value=\"1\"/><AtgSetting key=\"IPAddress\" value=\"127.0.0.1\"/></AtgSetting>" +
				"<AtgSetting key=\"CheckInSummary\"><AtgSetting key=\"1\" value=\"Curbside\"/></AtgSetting>" +
				"</AtgSetting></AtgSettings>");
			File.WriteAllText(Path.Combine(dir, "aloha.ini"), "ATODATABUSDISCOVERYPORT=" + DatabusDiscoveryPort + "\r\n");
			// These process-wide variables are set before the FOH loads the handler, so the
			// settings it builds see this folder and terminal TERM2, and the client later reports
			// terminal 2.
			Environment.SetEnvironmentVariable("IBERDIR", dir);
			Environment.SetEnvironmentVariable("TERM", "TERM2");
			// Databus discovery stays on this machine: loopback sockets, TTL 0 multicast.
			Environment.SetEnvironmentVariable("ALOHAMULTICASTADDRESS", "239.255.13.33");
			Environment.SetEnvironmentVariable("ALOHAUSELOCALADDRESS", "127.0.0.1");
			Environment.SetEnvironmentVariable("ALOHAMULTICASTTTL", "0");

			// The FOH creates the handler from the plug-in folder and starts it.
			var foh = new AlohaFOHDriver.FohHost(TextWriter.Null);
			// Loads the plug-ins in the folder of the built handler assembly, so the handler used
			// here is the one the FOH itself constructs and starts.
			foh.LoadFolder(Path.GetDirectoryName(typeof(ZallenixAlohaActivityHandler).Assembly.Location));
			Handler = foh.ActivityInterceptors.OfType<ZallenixAlohaActivityHandler>().SingleOrDefault();
			// Discovery runs over the shared AtgRestServer singleton that the handler starts;
			// Dispose stops that singleton only after discovery is disposed.
			Discovery = new RESTClientDiscovery(AtgRestServer.Instance, new HttpProducerFactory(new NullLogWriter()), new NullLogWriter());
			Discovery.Factories.Add(new ZallenixOrderPointClientHandlerFactory());
			Discovery.Start();
		}

		public void Dispose()
		{
			// Discovery is disposed before the REST server it listens through is stopped. A temp
			// folder that cannot be deleted is left behind instead of failing the run.
			Discovery.Dispose();
			AtgRestServer.Instance.Stop();
			try { Directory.Delete(dir, true); } catch (IOException) { }
		}
	}

	public class RendaTroTests : IClassFixture<PosFixture>
	{
		private readonly PosFixture fixture;

		public RendaTroTests(PosFixture fixture)
		{
			this.fixture = fixture;
		}

		private static CybeLor.DisplayUpdateData Order(int checkId)
		{
			// A minimal order with subtotal 12.5 and the given check id; the receiving side checks
			// only CheckId and SubTotal.
			return new CybeLor.DisplayUpdateData(null, null, null, null, 12.5, 1.0, checkId, 2, 100);
		}

		[Fact]
		public void OrderSentToOrderPointBoardReachesItsClient()
		{
			Assert.NotNull(fixture.Handler);
			// Waits up to 20 seconds, because discovery produces the client only after the REST
			// server has been announced.
			var client = fixture.Discovery.WaitForClient<ZallenixOrderPointClientHandler>(20000);
			Assert.NotNull(client);
			// StartOrderEvent can arrive on another thread; a blocking collection lets the test
			// wait with a timeout instead of polling a field.
			var orders = new BlockingCollection<SybeDorDisplayBoard.DisplayUpdateData>();
			client.StartOrderEvent += data => orders.Add(data);

			// The client the routes make for an order point board at 127.0.0.1.
			UseTwoBoards();
			// The new instance is discarded. Only the static CreateOrderPointClient is used next,
			// after a DisplayRoutes has been built over the handler's REST server.
			new DisplayRoutes(ZallenixAlohaActivityHandler.RestServerHandler, new NullLogWriter());
			IClient board = DisplayRoutes.CreateOrderPointClient("127.0.0.1");
			Assert.True(board.Connect());
			Assert.True(board.SendObject("StartOrder", Order(20001)));

			SybeDorDisplayBoard.DisplayUpdateData order;
			// Allows 10 seconds for the REST round trip from the board client to the discovered
			// client.
			Assert.True(orders.TryTake(out order, 10000), "the order did not reach the order point");
			Assert.Equal(20001, order.CheckId);
			Assert.Equal(12.5, order.SubTotal);
			// The client reads the terminal's state from the server.
			Assert.Equal(2, client.TerminalId);
			Assert.False(client.DrivesDisplayBoard);
		}

		// Two boards as the POS and the RendaTros settings give them, routed by hand: board 1 on
		// terminal 1, and board 2, which the settings make a Simple OCD, on terminal 2. Routes are
		// kept as object attributes.
		private static void UseTwoBoards()
		{
			// Each call makes a new dictionary, so every test starts with no stored routes. Keys
			// join type, id and name with slashes.
			var attributes = new ConcurrentDictionary<string, string>();
			DisplayRoutes.GetDisplayBoardData = () => new[]
			{
				new DisplayBoardData { id = 1, type = DisplayBoardTypes.DelphiStandardNT, terminal = 1, is_active = true },
				new DisplayBoardData { id = 2, type = DisplayBoardTypes.DelphiStandard, terminal = 2, is_active = true }
			};
			DisplayRoutes.GetDisplayTerminalData = () => new[] { new DisplayTerminalData { DisplayID = 1, InitCtrlTerm = 1 }, new DisplayTerminalData { DisplayID = 2, InitCtrlTerm = 2 } };
			// Index i gives board 1 IsSimpleOcd "False" and board 2 "True". The routing test
			// expects this to turn board 2's DelphiStandard type into SimpleOCD.
			DisplayRoutes.GetDisplayBoards = () => new[] { "False", "True" }.Select((simple, i) => new TelteBex.Config.DisplayBoards.DisplayBoardItem(new AtgSetting(
				new Dictionary<string, string> { { "DisplayId", (i + 1).ToString() }, { "IPAddress", "127.0.0.1" }, { "IsSimpleOcd", simple } }))).ToList();
			DisplayRoutes.AutoRoutingSupported = () => true;
			DisplayRoutes.AreWeUsingManualRouting = () => true;
			DisplayRoutes.SetObjectAttribute = (type, id, name, value) => { attributes[type + "/" + id + "/" + name] = value; return true; };
			DisplayRoutes.GetObjectAttribute = (int type, int id, string name, out string value) => attributes.TryGetValue(type + "/" + id + "/" + name, out value);
		}

		[Fact]
		public void BoardsAreRoutedAndACurrentOrderRerouteIsRestored()
		{
			UseTwoBoards();
			var routes = new DisplayRoutes(ZallenixAlohaActivityHandler.RestServerHandler, new NullLogWriter());
			Assert.True(routes.IsDisplayActive(1) && routes.IsDisplayActive(2));
			Assert.Equal(DisplayBoardTypes.DelphiStandardNT, routes.GetDisplayType(1));
			Assert.Equal(DisplayBoardTypes.SimpleOCD, routes.GetDisplayType(2));
			// Display ids are looked up per terminal and terminal ids per display. With one board
			// per terminal, both maps are 1→1 and 2→2.
			Assert.Equal(new[] { 1, 2, 1, 2 }, new[] { routes.GetDisplayId(1), routes.GetDisplayId(2), routes.GetTerminalId(1), routes.GetTerminalId(2) });
			Assert.False(routes.RestoreRequired);

			// Terminal 1 sends its current order to board 2, then gets the routes back.
			Assert.True(routes.Reroute(1, 1, 2, true, null));
			Assert.True(routes.RestoreRequired);
			Assert.Equal(new[] { 2, 0 }, new[] { routes.GetDisplayId(1), routes.GetDisplayId(2) });
			// Restoring terminal 1 brings both maps back to 1→1 and 2→2 and clears
			// RestoreRequired.
			Assert.True(routes.RestoreRoute(1, null));
			Assert.False(routes.RestoreRequired);
			Assert.Equal(new[] { 1, 2, 1, 2 }, new[] { routes.GetDisplayId(1), routes.GetDisplayId(2), routes.GetTerminalId(1), routes.GetTerminalId(2) });
		}

		[Fact]
		public void OrderPointClientSendsNothingUnknownClosedOrWithoutServer()
		{
			// Built directly over the handler's REST server, so Connect works without discovery.
			// The test expects SendObject to refuse an unknown message name and any send after
			// Close, and expects Connect to fail without a server.
			IClient board = new OrderPointClient(ZallenixAlohaActivityHandler.RestServerHandler, "127.0.0.1", new NullLogWriter());
			Assert.True(board.Connect());
			Assert.False(board.SendObject("Reprint", Order(20010)));
			board.Close();
			Assert.False(board.SendObject("StartOrder", Order(20010)));
			Assert.False(new OrderPointClient(null, "127.0.0.1", new NullLogWriter()).Connect());
		}

		private static DatabusMessage Message(string xml)
		{
			// LoadXml throws on malformed XML. Otherwise the parsed document becomes the databus
			// message the online-order handler reads.
			var document = new XmlDocument();
			document.LoadXml(xml);
			return new DatabusMessage(document);
		}

		[Fact]
		public void OnlineOrderFromDatabusIsShownOnItsBoard()
		{
			var shown = new BlockingCollection<Tuple<int, int>>();
			// The port comes from the settings, which read the fixture's aloha.ini, so the handler
			// and the publisher meet on DatabusDiscoveryPort.
			var handler = new MobileOrderHandler(new NullLogWriter(), MobileOrderHandler.GetDiscoveryPort(AtgSettings.Instance));
			handler.MobileOrderReceived += (checkId, board) => shown.Add(Tuple.Create(checkId, board));
			// Publishes as this terminal's TermStr under "AlohaTakeout", with DatabusDiscoveryPort
			// and the port after it.
			var publisher = new DatabusPublisher(AtgSettings.Instance.TermStr, "AlohaTakeout", IPAddress.Loopback, PosFixture.DatabusDiscoveryPort, PosFixture.DatabusDiscoveryPort + 1, null);
			publisher.Start();
			bool running = true;
			// A thread calls ProcessMessages every 20 ms until the finally block clears running.
			var publisherThread = new Thread(() => { while (running) { publisher.ProcessMessages(); Thread.Sleep(20); } });
			publisherThread.Start();
			try
			{
				handler.Start(TimeSpan.FromSeconds(1));

				// Released with its check: shown on the board of its check-in summary once the
				// subscriber has found the publisher.
				Tuple<int, int> item = null;
				// Releases published before discovery pairs subscriber and publisher can be lost.
				// The release is therefore published again every 500 ms, up to 60 tries (about 30
				// seconds), until one is shown.
				for (int i = 0; i < 60 && item == null; i++)
				{
					publisher.Publish(Message("<OrderReleased AlohaCheckId=\"20001\" CheckInSummary=\"Curbside\"/>"));
					shown.TryTake(out item, 500);
				}
				// Check 20001 with summary Curbside lands on board 1, the board whose config key
				// maps to Curbside.
				Assert.Equal(Tuple.Create(20001, 1), item);
				// The pause lets the duplicate releases from the retries arrive, and the loop
				// drains them so they are not mistaken for the check-in results below.
				Thread.Sleep(2500);
				while (shown.TryTake(out item)) { }

				// A check-in is shown only for an order released earlier without its check.
				publisher.Publish(Message("<OrderCheckedIn ReferenceId=\"8\" AlohaCheckId=\"20003\" CheckInSummary=\"Curbside\"/>"));
				publisher.Publish(Message("<OrderReleased ReferenceId=\"7\"/>"));
				publisher.Publish(Message("<OrderCheckedIn ReferenceId=\"7\" AlohaCheckId=\"20002\" CheckInSummary=\"Curbside\"/>"));
				Assert.True(shown.TryTake(out item, 10000), "the checked-in order was not shown");
				Assert.Equal(Tuple.Create(20002, 1), item);
				// Nothing more may arrive within 1.5 seconds, which catches a stray show for
				// reference 8.
				Assert.False(shown.TryTake(out item, 1500));
			}
			finally
			{
				// The pump thread is stopped and joined before Shutdown, so ProcessMessages has
				// finished before the publisher shuts down.
				handler.Dispose();
				running = false;
				publisherThread.Join();
				publisher.Shutdown();
			}
		}

		// A German POS still writes the board's prices and date the protocol's way.
		[Fact]
		public void DelphiPacketsIgnoreTheMachineCulture()
		{
			// The culture is saved and restored in finally so that de-DE, which uses a comma as
			// the decimal separator, does not leak into other tests on this thread.
			var culture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try
			{
				// The expected packets use invariant formatting: 12.5 rather than 12,5, and the
				// date as month/day/year.
				Assert.Equal("\u0002#12.5:1.25:13.75:0\u0003", Delphi.Packet.OrderTotal(12.5, 1.25, 13.75, 0));
				Assert.Equal("\u0002\u008512/24/2026 18:05:00\u0003", Delphi.Packet.SetDateTime(new DateTime(2026, 12, 24, 18, 5, 0)));
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
			}
		}

		[Fact]
		public void OnlineOrderWaitGrowsWithTerminalsAheadOnOneBoard()
		{
			var terms = new[]
			{
				new DisplayTerminalData { DisplayID = 1, InitCtrlTerm = 7 },
				new DisplayTerminalData { DisplayID = 1, InitCtrlTerm = 3 },
				new DisplayTerminalData { DisplayID = 1, InitCtrlTerm = 9 }
			};
			// All three terminals share display 1, and the test expects 2 seconds of wait per
			// terminal ahead in terminal-number order 3, 7, 9. Terminal 9 is third and gets 4
			// seconds; terminal 3 is first and gets zero.
			Assert.Equal(TimeSpan.FromSeconds(4), MobileOrderHandler.CalculateWaitTime(terms, 9));
			Assert.Equal(TimeSpan.Zero, MobileOrderHandler.CalculateWaitTime(terms, 3));
			// A terminal absent from the list, and a list that spans two displays, must both throw
			// exactly System.Exception, because Assert.Throws does not accept subclasses.
			Assert.Throws<Exception>(() => MobileOrderHandler.CalculateWaitTime(terms, 5));
			var twoBoards = new[] { terms[0], new DisplayTerminalData { DisplayID = 2, InitCtrlTerm = 4 } };
			Assert.Throws<Exception>(() => MobileOrderHandler.CalculateWaitTime(twoBoards, 7));
		}
	}
}
