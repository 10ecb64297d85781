/*
 * Runs an order-point REST server and client discovery in-process and checks that calls made on
 * the server's handler reach the client that discovery creates. xUnit builds the fixture once for
 * the test class and both tests share it. Each test fetches the discovered client, subscribes to
 * one of its events, calls the handler, and waits for the event to arrive. Dispose undoes the
 * setup in reverse: discovery, then the server, then the temporary POS folder.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using RendaTro;
using SybeDorDisplayBoard;
using SyveTix.Http;
using SyveTix.REST;
using TelteBex;
using Xunit;

namespace DraneLor.Tests
{
	// The order point's REST server (048's ZallenixOrderPointServerHandler, terminal 2) on one REST
	// server on 127.0.0.1 (AtgRestServer is a singleton), and the discovery that creates the
	// clients; settings from the POS folder's DATA\AlohaTransactionGateway.cfg.
	public class OrderPointServerFixture : IDisposable
	{
		public readonly AtgRestServer Server;
		public readonly ZallenixOrderPointServerHandler OrderPoint;
		public readonly RESTClientDiscovery Discovery;
		private readonly string dir;

		public OrderPointServerFixture()
		{
			// A folder with a random name, so no settings file from another run is picked up;
			// Dispose deletes it with all its contents.
			dir = Path.Combine(Path.GetTempPath(), "DraneLorTests" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(dir, "DATA"));
			File.WriteAllText(Path.Combine(dir, "DATA", "AlohaTransactionGateway.cfg"),
				"<AtgSettings><AtgSetting key=\"AlohaTransactionGateway\">" +
				"<AtgSetting key=\"ZallenixMainServicePort\"><AtgSetting key=\"port\" value=\"18947\"/></AtgSetting>" +
				"<AtgSetting key=\"RestDiscoveryPort\"><AtgSetting key=\"port\" value=\"45947\"/><AtgSetting key=\"group\" value=\"239.255.77.47\"/><AtgSetting key=\"interface\" value=\"127.0.0.1\"/></AtgSetting>" +
				"</AtgSetting></AtgSettings>");
			// Set before the server is initialised so the settings written above are the ones it
			// finds in the POS folder.
			Environment.SetEnvironmentVariable("IBERDIR", dir);

			Server = AtgRestServer.Initialize(ZallenixRestServerLocation.ZallenixMainService);
			var producerFactory = new HttpProducerFactory(new NullLogWriter());
			OrderPoint = new ZallenixOrderPointServerHandler(producerFactory, "2") { TerminalNumber = 2 };
			Server.RegisterHandler(OrderPoint);
			Server.Start();

			// Discovery is given the running server and the same producer factory the handler
			// uses.
			Discovery = new RESTClientDiscovery(Server, producerFactory, new NullLogWriter());
			Discovery.Factories.Add(new ZallenixOrderPointClientHandlerFactory());
			Discovery.Start();
		}

		public void Dispose()
		{
			Discovery.Dispose();
			Server.Stop();
			Directory.Delete(dir, true);
		}
	}

	public class OrderPointClientTests : IClassFixture<OrderPointServerFixture>
	{
		private readonly OrderPointServerFixture fixture;

		public OrderPointClientTests(OrderPointServerFixture fixture)
		{
			this.fixture = fixture;
		}

		private ZallenixOrderPointClientHandler Client()
		{
			// The client appears only once discovery has found the server, so the test waits for
			// it with a limit of 20000 and fails if none comes.
			var client = fixture.Discovery.WaitForClient<ZallenixOrderPointClientHandler>(20000);
			Assert.NotNull(client);
			return client;
		}

		[Fact]
		public void OrderFromServerRaisesClientEvent()
		{
			var client = Client();
			// The event may arrive on another thread; the blocking collection lets the test wait
			// up to 10000 ms for it.
			var orders = new BlockingCollection<DisplayUpdateData>();
			client.StartOrderEvent += data => orders.Add(data);

			fixture.OrderPoint.StartOrder("127.0.0.1", new DisplayUpdateData { CheckId = 20001, TerminalId = 2, SubTotal = 12.5 });

			DisplayUpdateData order;
			Assert.True(orders.TryTake(out order, 10000), "the order did not reach the client");
			Assert.Equal(20001, order.CheckId);
			Assert.Equal(12.5, order.SubTotal);
		}

		[Fact]
		public void LogInReachesClientAndStateIsReadFromServer()
		{
			var client = Client();
			var logins = new BlockingCollection<int>();
			client.LogInEvent += terminalId => logins.Add(terminalId);
			// The client starts logged out; after the log-in event it reports terminal 2 and that
			// it does not drive the display board.
			Assert.False(client.IsLoggedIn);

			fixture.OrderPoint.LogIn("127.0.0.1", 2);

			int login;
			Assert.True(logins.TryTake(out login, 10000), "the log-in did not reach the client");
			Assert.Equal(2, login);
			Assert.True(client.IsLoggedIn);
			Assert.Equal(2, client.TerminalId);
			Assert.False(client.DrivesDisplayBoard);
		}
	}
}
