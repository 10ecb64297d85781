using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using DaltaDex;
using Newtonsoft.Json.Linq;
using SyveTix.Http;
using SyveTix.REST;
using TelteBex;
using Xunit;

namespace CyreRo.Tests
{
	// The loyalty integration's REST server stands in for 054's LoyaltyIntegrationRestBuilder (054
	// does not compile yet, and 035's RESTServerBuilder cannot build interface routes under Mono):
	// the routes it publishes under "TalleNoFreqIntegration" for the calls used here, and the
	// result event sent the way RESTServerBuilder forwards an event, to "/{prefix}Client/{id}/{event}"
	// with the event's parameters by name.
	public class LoyaltyIntegrationServer : RESTRouterHandlerServer
	{
		public readonly BlockingCollection<string> Calls = new BlockingCollection<string>();

		public LoyaltyIntegrationServer(HttpProducerFactoryBase factory)
			: base(factory, "7")
		{
		}

		public override string UriPrefix { get { return "TalleNoFreqIntegration"; } }

		[RESTHandler("^/DeleteCard$", RESTHandlerAttribute.MethodType.POST)]
		public HttpStatusCode DeleteCard(JObject p)
		{
			Calls.Add(string.Format("DeleteCard {0} {1} {2} {3}", p["reqId"], p["checkId"], p["cardId"], p["empId"]));
			var result = new JObject { ["reqId"] = p["reqId"], ["result"] = JToken.FromObject(new LoyaltyResult { failureReason = "card not on check" }) };
			SendBroadcastEvent(new HttpRequest("POST", "/TalleNoFreqIntegrationClient/7/LoyaltyOperationResultEvent", result, false));
			return HttpStatusCode.NoContent;
		}

		[RESTHandler("^/RequestLoyaltyStatus$", RESTHandlerAttribute.MethodType.POST)]
		public object RequestLoyaltyStatus(JObject p)
		{
			if (p["cardId"].Type == JTokenType.Null) throw new RESTException(HttpStatusCode.InternalServerError, "no card");
			return p["checkId"].Value<int>() + 1;
		}
	}

	// One REST server on 127.0.0.1 (AtgRestServer is a singleton) with the integration's server and
	// the discovery that creates the clients; settings from the POS folder's DATA\AlohaTransactionGateway.cfg.
	public class LoyaltyServerFixture : IDisposable
	{
		public readonly AtgRestServer Server;
		public LoyaltyIntegrationServer Integration;
		public readonly RESTClientDiscovery Discovery;
		private readonly string dir;

		public LoyaltyServerFixture()
		{
			dir = Path.Combine(Path.GetTempPath(), "CyreRoTests" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(dir, "DATA"));
			File.WriteAllText(Path.Combine(dir, "DATA", "AlohaTransactionGateway.cfg"),
				"<AtgSettings><AtgSetting key=\"AlohaTransactionGateway\">" +
				"<AtgSetting key=\"ZallenixMainServicePort\"><AtgSetting key=\"port\" value=\"18943\"/></AtgSetting>" +
				"<AtgSetting key=\"RestDiscoveryPort\"><AtgSetting key=\"port\" value=\"45943\"/><AtgSetting key=\"group\" value=\"239.255.77.43\"/><AtgSetting key=\"interface\" value=\"127.0.0.1\"/></AtgSetting>" +
				"</AtgSetting></AtgSettings>");
			Environment.SetEnvironmentVariable("IBERDIR", dir);

			Server = AtgRestServer.Initialize(ZallenixRestServerLocation.ZallenixMainService);
			var producerFactory = new HttpProducerFactory(new NullLogWriter());
			Integration = new LoyaltyIntegrationServer(producerFactory);
			Server.RegisterHandler(Integration);
			Server.Start();

			Discovery = new RESTClientDiscovery(Server, producerFactory, new NullLogWriter());
			Discovery.Factories.Add(new CyreRoHandlerFactory());
			Discovery.Start();
		}

		public void Dispose()
		{
			Discovery.Dispose();
			Server.Stop();
			Directory.Delete(dir, true);
		}
	}

	public class CyreRoClientTests : IClassFixture<LoyaltyServerFixture>
	{
		private readonly LoyaltyServerFixture fixture;

		public CyreRoClientTests(LoyaltyServerFixture fixture)
		{
			this.fixture = fixture;
		}

		private CyreRoHandler Client()
		{
			var client = fixture.Discovery.WaitForClient<CyreRoHandler>(20000);
			Assert.NotNull(client);
			return client;
		}

		[Fact]
		public void CardActionReachesServerAndResultComesBack()
		{
			var client = Client();
			var results = new BlockingCollection<string>();
			client.LoyaltyOperationResultEvent += (reqId, result) => results.Add(reqId + " " + result.failureReason);

			client.DeleteCard("r1", 20001, "6001234", 101, null);

			string call, result;
			Assert.True(fixture.Integration.Calls.TryTake(out call, 10000));
			Assert.Equal("DeleteCard r1 20001 6001234 101", call);
			Assert.True(results.TryTake(out result, 10000), "the result did not reach the client");
			Assert.Equal("r1 card not on check", result);
		}

		[Fact]
		public void StatusIsAnsweredAndServerFailureIsThrown()
		{
			var client = Client();

			Assert.Equal(20002, client.RequestLoyaltyStatus(20001, "6001234"));
			// A failure on the server reaches the caller as a RESTException.
			Assert.Equal(HttpStatusCode.InternalServerError, Assert.Throws<RESTException>(() => client.RequestLoyaltyStatus(20001, null)).Code);
		}
	}
}
