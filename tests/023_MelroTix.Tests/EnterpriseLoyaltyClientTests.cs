/*
 * Checks that the enterprise loyalty client created by REST discovery gets answers back as events.
 * EnterpriseLoyaltyServer publishes two POST routes that each reply with no content and then
 * broadcast an event to the client, one carrying a configuration and one carrying a lookup result
 * under the caller's request id. The fixture starts one REST server with that handler, registers
 * the client factory with discovery, and is shared by both tests. Each test subscribes to an
 * event, makes the call, and waits up to 10000 ms for the event.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Newtonsoft.Json.Linq;
using SybeDorEnterpriseLoyaltyClient;
using SyveTix.Http;
using SyveTix.REST;
using TelteBex;
using Xunit;

namespace MelroTix.Tests
{
	// Stands in for 022's AtgEnterpriseLoyaltyServerHandler (022 does not compile yet, and 035's
	// RESTServerBuilder cannot build interface routes under Mono): the routes it publishes under
	// "AtgEnterpriseLoyalty" for the calls used here, and its events sent the way RESTServerBuilder
	// forwards them, to "/{prefix}Client/{id}/{event}" with the event's parameters by name.
	public class EnterpriseLoyaltyServer : RESTRouterHandlerServer
	{
		/// <summary>
		/// Registered under id 2, the same id that Raise puts in the event path.
		/// </summary>
		public EnterpriseLoyaltyServer(HttpProducerFactoryBase factory)
			: base(factory, "2")
		{
		}

		public override string UriPrefix { get { return "AtgEnterpriseLoyalty"; } }

		private void Raise(string evt, JObject args)
		{
			// Posts the event to every client, with its arguments as named JSON fields.
			SendBroadcastEvent(new HttpRequest("POST", "/AtgEnterpriseLoyaltyClient/2/" + evt, args, false));
		}

		[RESTHandler("^/RequestStoreConfiguration$", RESTHandlerAttribute.MethodType.POST)]
		public HttpStatusCode RequestStoreConfiguration()
		{
			// The event goes out before the route returns its empty 204 reply, so the
			// configuration reaches the client only through the event.
			Raise("ConfigurationUpdated", new JObject { ["loyaltyConfigData"] = new JObject { ["StoreId"] = "1234" }, ["cached"] = true });
			return HttpStatusCode.NoContent;
		}

		[RESTHandler("^/PerformLookUp$", RESTHandlerAttribute.MethodType.POST)]
		public HttpStatusCode PerformLookUp(JObject p)
		{
			// Builds the failure reason from the first search term and sends the caller's reqId
			// back, so the client can match the result to its request.
			var found = new LoyaltyResult { failureReason = "no member " + p["searchText"][0] };
			Raise("LoyaltyOperationResultEvent", new JObject { ["reqId"] = p["reqId"], ["result"] = JToken.FromObject(found) });
			return HttpStatusCode.NoContent;
		}
	}

	// One REST server on 127.0.0.1 (AtgRestServer is a singleton) with the loyalty server and the
	// discovery that creates the clients; settings from the POS folder's DATA\AlohaTransactionGateway.cfg.
	public class LoyaltyServerFixture : IDisposable
	{
		public readonly AtgRestServer Server;
		public readonly RESTClientDiscovery Discovery;
		private readonly string dir;

		public LoyaltyServerFixture()
		{
			dir = Path.Combine(Path.GetTempPath(), "MelroTixTests" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(dir, "DATA"));
			// Uses a port and multicast group of its own, different from those of the other
			// fixtures in these tests.
			File.WriteAllText(Path.Combine(dir, "DATA", "AlohaTransactionGateway.cfg"),
				"<AtgSettings><AtgSetting key=\"AlohaTransactionGateway\">" +
				"<AtgSetting key=\"ZallenixMainServicePort\"><AtgSetting key=\"port\" value=\"18953\"/></AtgSetting>" +
				"<AtgSetting key=\"RestDiscoveryPort\"><AtgSetting key=\"port\" value=\"45953\"/><AtgSetting key=\"group\" value=\"239.255.77.53\"/><AtgSetting key=\"interface\" value=\"127.0.0.1\"/></AtgSetting>" +
				"</AtgSetting></AtgSettings>");
			Environment.SetEnvironmentVariable("IBERDIR", dir);

			Server = AtgRestServer.Initialize(ZallenixRestServerLocation.ZallenixMainService);
			var producerFactory = new HttpProducerFactory(new NullLogWriter());
			Server.RegisterHandler(new EnterpriseLoyaltyServer(producerFactory));
			Server.Start();

			Discovery = new RESTClientDiscovery(Server, producerFactory, new NullLogWriter());
			Discovery.Factories.Add(new MelroTixFactory());
			Discovery.Start();
		}

		public void Dispose()
		{
			Discovery.Dispose();
			Server.Stop();
			Directory.Delete(dir, true);
		}
	}

	public class EnterpriseLoyaltyClientTests : IClassFixture<LoyaltyServerFixture>
	{
		private readonly LoyaltyServerFixture fixture;

		public EnterpriseLoyaltyClientTests(LoyaltyServerFixture fixture)
		{
			this.fixture = fixture;
		}

		// The handler class is internal: callers use it as the ExternalLoyaltyInterface.
		private ExternalLoyaltyInterface Client()
		{
			// The as-cast yields null if the discovered client does not implement
			// ExternalLoyaltyInterface, which the NotNull assertion then reports.
			var client = fixture.Discovery.WaitForClient<RESTRouterHandlerClient>(20000) as ExternalLoyaltyInterface;
			Assert.NotNull(client);
			return client;
		}

		[Fact]
		public void LookUpResultComesBackUnderItsRequestId()
		{
			var client = Client();
			var results = new BlockingCollection<string>();
			client.LoyaltyOperationResultEvent += (reqId, result) => results.Add(reqId + " " + result.failureReason);

			// Searching for Smith comes back as failure reason no member Smith under request id
			// r7.
			client.PerformLookUp("r7", new[] { "Smith" }, MemberLookupType.Generic);

			string result;
			Assert.True(results.TryTake(out result, 10000), "the result did not reach the client");
			Assert.Equal("r7 no member Smith", result);
		}

		[Fact]
		public void StoreConfigurationComesBackAsEvent()
		{
			var client = Client();
			var updates = new BlockingCollection<string>();
			// The handler turns the event's JSON into the data indexed by StoreId; the bool cached
			// prints as True, giving 1234 True.
			client.ConfigurationUpdated += (data, cached) => updates.Add(data["StoreId"] + " " + cached);

			client.RequestStoreConfiguration();

			string update;
			Assert.True(updates.TryTake(out update, 10000), "the configuration did not reach the client");
			Assert.Equal("1234 True", update);
		}
	}
}
