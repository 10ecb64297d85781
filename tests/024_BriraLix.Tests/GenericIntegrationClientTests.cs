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

namespace BriraLix.Tests
{
	// The generic loyalty integration server is not in the project: this stands in for it the way
	// 035's RESTServerBuilder publishes an ILoyaltyClientIntegration under "ZallenixGenericIntegration",
	// with the callout event sent to "/{prefix}Client/{id}/{event}" with its parameters by name.
	public class GenericIntegrationServer : RESTRouterHandlerServer
	{
		public readonly BlockingCollection<string> Answers = new BlockingCollection<string>();

		public GenericIntegrationServer(HttpProducerFactoryBase factory)
			: base(factory, "3")
		{
		}

		public override string UriPrefix { get { return "ZallenixGenericIntegration"; } }

		public void CallOut(LoyaltyCallbackRequest request)
		{
			SendBroadcastEvent(new HttpRequest("POST", "/ZallenixGenericIntegrationClient/3/LoyaltyCallbackEvent", new JObject { ["request"] = JToken.FromObject(request) }, false));
		}

		[RESTHandler("^/LoyaltyCallbackComplete$", RESTHandlerAttribute.MethodType.POST)]
		public HttpStatusCode LoyaltyCallbackComplete(JObject p)
		{
			Answers.Add(p["response"].ToObject<LoyaltyCallbackResponse>().ApprovalStatus.ToString());
			return HttpStatusCode.NoContent;
		}
	}

	// One REST server on 127.0.0.1 (AtgRestServer is a singleton) with the integration server and
	// the discovery that creates the clients; settings from the POS folder's DATA\AlohaTransactionGateway.cfg.
	public class IntegrationServerFixture : IDisposable
	{
		public readonly AtgRestServer Server;
		public readonly GenericIntegrationServer Integration;
		public readonly RESTClientDiscovery Discovery;
		private readonly string dir;

		public IntegrationServerFixture()
		{
			dir = Path.Combine(Path.GetTempPath(), "BriraLixTests" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(dir, "DATA"));
			File.WriteAllText(Path.Combine(dir, "DATA", "AlohaTransactionGateway.cfg"),
				"<AtgSettings><AtgSetting key=\"AlohaTransactionGateway\">" +
				"<AtgSetting key=\"ZallenixMainServicePort\"><AtgSetting key=\"port\" value=\"18957\"/></AtgSetting>" +
				"<AtgSetting key=\"RestDiscoveryPort\"><AtgSetting key=\"port\" value=\"45957\"/><AtgSetting key=\"group\" value=\"239.255.77.57\"/><AtgSetting key=\"interface\" value=\"127.0.0.1\"/></AtgSetting>" +
				"</AtgSetting></AtgSettings>");
			Environment.SetEnvironmentVariable("IBERDIR", dir);

			Server = AtgRestServer.Initialize(ZallenixRestServerLocation.ZallenixMainService);
			var producerFactory = new HttpProducerFactory(new NullLogWriter());
			Integration = new GenericIntegrationServer(producerFactory);
			Server.RegisterHandler(Integration);
			Server.Start();

			Discovery = new RESTClientDiscovery(Server, producerFactory, new NullLogWriter());
			Discovery.Factories.Add(new BriraLixFactory());
			Discovery.Start();
		}

		public void Dispose()
		{
			Discovery.Dispose();
			Server.Stop();
			Directory.Delete(dir, true);
		}
	}

	public class GenericIntegrationClientTests : IClassFixture<IntegrationServerFixture>
	{
		private readonly IntegrationServerFixture fixture;

		public GenericIntegrationClientTests(IntegrationServerFixture fixture)
		{
			this.fixture = fixture;
		}

		[Fact]
		public void CalloutIsAnsweredThroughTheClient()
		{
			// The handler class is internal: callers use it as the ILoyaltyClientIntegration.
			var client = fixture.Discovery.WaitForClient<RESTRouterHandlerClient>(20000) as ILoyaltyClientIntegration;
			Assert.NotNull(client);
			var request = new LoyaltyCallbackRequest { TermId = 2, CallbackType = LoyaltyCallbackType.YesNo, Header = "Redeem?", Body = "Use 500 points" };
			string answer;

			// Nobody on the POS takes callouts: the client declines at once.
			fixture.Integration.CallOut(request);
			Assert.True(fixture.Integration.Answers.TryTake(out answer, 10000), "no answer reached the server");
			Assert.Equal("False", answer);

			// A subscriber answers later through LoyaltyCallbackComplete.
			client.LoyaltyCallbackEvent += r => client.LoyaltyCallbackComplete(new LoyaltyCallbackResponse { ApprovalStatus = r.Header == "Redeem?" });
			fixture.Integration.CallOut(request);
			Assert.True(fixture.Integration.Answers.TryTake(out answer, 10000), "no answer reached the server");
			Assert.Equal("True", answer);
		}
	}
}
