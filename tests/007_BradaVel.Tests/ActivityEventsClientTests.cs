/*
 * Starts one activity REST server and its client discovery per test class from a temporary POS
 * folder, then checks that the client discovery creates relays what happens on the receiver. The
 * fixture writes DATA\AlohaTransactionGateway.cfg, points IBERDIR at that folder, registers the
 * receiver's REST handler on the server and starts discovery with the activity-events client
 * factory. Each test first waits for that client, then drives either the receiver or the client
 * itself and checks what the client's subscribers get.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using SyveTix.Http;
using SyveTix.REST;
using TelteBex;
using Xunit;

namespace BradaVel.Tests
{
	// The back-office side as the host runs it: one REST server (AtgRestServer is a singleton) on
	// 127.0.0.1 serving the activity receiver's REST handler, and the discovery that creates the
	// clients of the servers that announce themselves. Port, discovery port, group and interface
	// come from the POS folder's DATA\AlohaTransactionGateway.cfg.
	public class ActivityServerFixture : IDisposable
	{
		/// <summary>
		/// This port is written into the config below and also asserted as the consumer port the
		/// client's producer reports, so the two must stay equal.
		/// </summary>
		public const int ServerPort = 18937;
		public readonly AtgRestServer Server;
		public readonly BelriLio.BelriLio Receiver;
		public readonly RESTClientDiscovery Discovery;
		private readonly string dir;

		public ActivityServerFixture()
		{
			// A fresh GUID-named folder per fixture keeps test runs from reading each other's
			// config; Dispose deletes it with everything in it.
			dir = Path.Combine(Path.GetTempPath(), "BradaVelTests" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(dir, "DATA"));
			File.WriteAllText(Path.Combine(dir, "DATA", "AlohaTransactionGateway.cfg"),
				"<AtgSettings><AtgSetting key=\"AlohaTransactionGateway\">" +
				"<AtgSetting key=\"ZallenixMainServicePort\"><AtgSetting key=\"port\" value=\"" + ServerPort + "\"/></AtgSetting>" +
				"<AtgSetting key=\"RestDiscoveryPort\"><AtgSetting key=\"port\" value=\"45937\"/><AtgSetting key=\"group\" value=\"239.255.77.37\"/><AtgSetting key=\"interface\" value=\"127.0.0.1\"/></AtgSetting>" +
				"</AtgSetting></AtgSettings>");
			// IBERDIR must point at the new folder before the server and discovery are created,
			// since the port, group and interface come from the config under it.
			Environment.SetEnvironmentVariable("IBERDIR", dir);

			Server = AtgRestServer.Initialize(ZallenixRestServerLocation.ZallenixMainService);
			Receiver = BelriLio.BelriLio.CreateObject(new NullLogWriter());
			Server.RegisterHandler(Receiver.ServerHandler);
			Server.Start();

			Discovery = new RESTClientDiscovery(Server, new HttpProducerFactory(new NullLogWriter()), new NullLogWriter());
			// Discovery is given only this one factory, so without it no
			// ZallenixAlohaActivityEventsClientHandler is created and every Client() call fails
			// after its wait.
			Discovery.Factories.Add(new ZallenixAlohaActivityEventsClientHandlerFactory());
			Discovery.Start();
		}

		public void Dispose()
		{
			// Discovery is disposed before the server stops, the reverse of the order they were
			// started in.
			Discovery.Dispose();
			Server.Stop();
			Directory.Delete(dir, true);
		}
	}

	public class ActivityEventsClientTests : IClassFixture<ActivityServerFixture>
	{
		private readonly ActivityServerFixture fixture;

		public ActivityEventsClientTests(ActivityServerFixture fixture)
		{
			this.fixture = fixture;
		}

		private ZallenixAlohaActivityEventsClientHandler Client()
		{
			// Waits up to 20000 ms for discovery to produce the client; a null result fails the
			// test here instead of later with a NullReferenceException.
			var client = fixture.Discovery.WaitForClient<ZallenixAlohaActivityEventsClientHandler>(20000);
			Assert.NotNull(client);
			return client;
		}

		[Fact]
		public void ActivityOnReceiverArrivesAsClientEvent()
		{
			var client = Client();
			// The event comes back through the REST round trip, so a BlockingCollection lets the
			// test wait for it below for up to 10000 ms.
			var calls = new BlockingCollection<string>();
			client.AddItemEvent += (termId, employeeId, queueId, tableId, checkId, entryId) =>
				calls.Add(string.Format("AddItem {0} {1} {2} {3} {4} {5}", termId, employeeId, queueId, tableId, checkId, entryId));

			// The arguments come back in the same order: termId 3, employeeId 101, queueId 7,
			// tableId 12, checkId 20001, entryId 5, which formats as "AddItem 3 101 7 12 20001 5".
			fixture.Receiver.AddItem(3, 101, 7, 12, 20001, 5);

			string call;
			Assert.True(calls.TryTake(out call, 10000), "the event did not reach the client");
			Assert.Equal("AddItem 3 101 7 12 20001 5", call);
			// The producer names the server's loopback address and the fixture's port as its
			// consumer.
			Assert.Equal("127.0.0.1", client.Producer.ConsumerAddress);
			Assert.Equal(ActivityServerFixture.ServerPort, client.Producer.ConsumerPort);
		}

		[Fact]
		public void PrintXmlGoesThroughClientSubscribers()
		{
			var client = Client();

			// No subscriber on the client: it hands the document back as it came.
			Assert.Equal("<check>1</check>", fixture.Receiver.PrintXML(3, 0, "<check>1</check>"));

			// A subscriber that answers no document cancels the print.
			client.PrintXMLEvent += (ref SybeDorAlohaActivityReceiver.PrintXMLArgs args) => args.OutXML = null;
			Assert.Null(fixture.Receiver.PrintXML(3, 0, "<check>1</check>"));
		}

		[Fact]
		public void ItemAvailabilityReachesItsSubscribers()
		{
			var client = Client();
			string call = null;
			// The timeStamp argument is left out of the formatted string, so only the other four
			// values are compared.
			client.ItemAvailabilityEvent += (termId, itemId, itemCount, isAvailable, timeStamp) =>
				call = string.Format("ItemAvailability {0} {1} {2} {3}", termId, itemId, itemCount, isAvailable);

			// The body the receiver's server handler broadcasts (051's ServerHandler.ItemAvailability).
			client.ItemAvailability(Newtonsoft.Json.Linq.JObject.Parse("{\"termId\":3,\"itemId\":1001,\"itemCount\":4,\"isAvailable\":true}"));

			// The JSON is handed straight to the client, so this checks the client's parsing and
			// dispatch without the receiver or the server in between.
			Assert.Equal("ItemAvailability 3 1001 4 True", call);
		}
	}
}
