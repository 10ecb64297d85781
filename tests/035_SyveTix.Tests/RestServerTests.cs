using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using GalviVik;
using GalviVik.SubHandlers;
using Newtonsoft.Json.Linq;
using SyveTix.Http;
using SyveTix.REST;
using TelteBex;
using Xunit;

namespace SyveTix.Tests
{
	// The project has no client or client factory for GalviVik's routes (085 is the server side
	// only), so the tests bring a small one; the server, router, encryption and discovery are 035's.
	public class GalviVikTestClient : RESTRouterHandlerClient
	{
		public GalviVikTestClient(HttpProducerFactoryBase producerFactory, string serverHandlerId)
			: base(producerFactory, serverHandlerId)
		{
		}

		public override string ServerUriPrefix { get { return "GalviVik"; } }

		public override string UriPrefix { get { return "GalviVikTestClient"; } }

		public HttpResponse PostInput(int termId, string inputName, JObject data)
		{
			return Producer.SendHttpRequest(new HttpRequest("POST", GetServerUrl(String.Format("/Term/{0}/Input/{1}", termId, inputName)), data, true));
		}
	}

	public class GalviVikTestClientFactory : RESTRouterHandlerClientFactoryBase
	{
		public override string ServerUriPrefix { get { return "GalviVik"; } }

		public override Type GetClientType() { return typeof(GalviVikTestClient); }

		protected override RESTRouterHandlerClient GetClient(HttpProducerFactoryBase producerFactory, string handlerId)
		{
			return new GalviVikTestClient(producerFactory, handlerId);
		}
	}

	// Answers GalviVik input requests with the body it was given.
	public class EchoInputHandler : ZallenixWebRequestHandlerBase
	{
		public HttpRequest LastRequest;

		public override bool CanHandle(RequestType type, HttpRequest request, int termId, string parameter)
		{
			return type == RequestType.Input;
		}

		public override RESTResponse Handle(IGalviVikContext context, RequestType type, HttpRequest request, int termId, string parameter)
		{
			LastRequest = request;
			return new RESTResponse(HttpStatusCode.OK, request.ContentBody, "application/json", System.Text.Encoding.UTF8);
		}
	}

	// One REST server for the process (AtgRestServer is a singleton), started the way a host
	// starts it: its port, the discovery port, group and interface come from the POS folder's
	// DATA\AlohaTransactionGateway.cfg, all on 127.0.0.1.
	public class RestServerFixture : IDisposable
	{
		public const int ServerPort = 18931;
		public readonly AtgRestServer Server;
		public readonly GalviVikHandler GalviVik;
		public readonly EchoInputHandler Echo = new EchoInputHandler();
		public readonly RESTClientDiscovery Discovery;
		private readonly string dir;

		public RestServerFixture()
		{
			dir = Path.Combine(Path.GetTempPath(), "SyveTixTests" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(dir, "DATA"));
			File.WriteAllText(Path.Combine(dir, "DATA", "AlohaTransactionGateway.cfg"),
				"<AtgSettings><AtgSetting key=\"AlohaTransactionGateway\">" +
				"<AtgSetting key=\"ZallenixMainServicePort\"><AtgSetting key=\"port\" value=\"" + ServerPort + "\"/></AtgSetting>" +
				"<AtgSetting key=\"RestDiscoveryPort\"><AtgSetting key=\"port\" value=\"45931\"/><AtgSetting key=\"group\" value=\"239.255.77.31\"/><AtgSetting key=\"interface\" value=\"127.0.0.1\"/></AtgSetting>" +
				"</AtgSetting></AtgSettings>");
			Environment.SetEnvironmentVariable("IBERDIR", dir);

			Server = AtgRestServer.Initialize(ZallenixRestServerLocation.ZallenixMainService);
			var producerFactory = new HttpProducerFactory(new NullLogWriter());
			GalviVik = new GalviVikHandler(producerFactory, null);
			GalviVik.RegisterHandler(Echo);
			Server.RegisterHandler(GalviVik);
			Server.Start();

			Discovery = new RESTClientDiscovery(Server, producerFactory, new NullLogWriter());
			Discovery.AddLoadedFactories();
			Discovery.Start();
		}

		public void Dispose()
		{
			Discovery.Dispose();
			Server.Stop();
			Directory.Delete(dir, true);
		}
	}

	public class RestServerTests : IClassFixture<RestServerFixture>
	{
		private readonly RestServerFixture fixture;

		public RestServerTests(RestServerFixture fixture)
		{
			this.fixture = fixture;
		}

		[Fact]
		public void EncryptedRequestReachesGalviVikHandler()
		{
			var client = fixture.Discovery.WaitForClient<GalviVikTestClient>(20000);
			Assert.NotNull(client);

			var response = client.PostInput(3, "Guests", new JObject { ["count"] = 4 });

			Assert.Equal(HttpStatusCode.OK, response.StatusCode);
			Assert.True(fixture.Echo.LastRequest.EncryptContents);
			Assert.Equal(4, fixture.Echo.LastRequest.GetValue<JObject>()["count"].Value<int>());
			Assert.Equal(4, response.GetValue<JObject>()["count"].Value<int>());
		}

		// Query values reach the server's handler as the client gave them.
		[Fact]
		public void QueryParametersArriveAsGiven()
		{
			var client = fixture.Discovery.WaitForClient<GalviVikTestClient>(20000);
			Assert.NotNull(client);
			var parameters = new NameValueCollection { { "note", "fish & chips = #1" }, { "table", "12" } };

			var response = client.Producer.SendHttpRequest(new HttpRequest("POST", client.GetServerUrl("/Term/3/Input/Guests", parameters), new JObject(), true));

			Assert.Equal(HttpStatusCode.OK, response.StatusCode);
			NameValueCollection received = fixture.Echo.LastRequest.GetParameters();
			Assert.Equal("fish & chips = #1", received["note"]);
			Assert.Equal("12", received["table"]);
		}

		// A reply with only a status code (no handler for a page: 404) is sent at once.
		[Fact]
		public void StatusOnlyReplyIsSent()
		{
			var request = WebRequest.Create("http://127.0.0.1:" + RestServerFixture.ServerPort + "/GalviVik/Term/3/Resources/logo.png");
			request.Timeout = 10000;
			var e = Assert.Throws<WebException>(() => request.GetResponse());
			Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)e.Response).StatusCode);
		}

		// The producer hands its caller the status the consumer answered, not a 500 of its own.
		[Fact]
		public void ProducerReturnsTheConsumersErrorStatus()
		{
			var producer = new HttpProducerFactory(new NullLogWriter()).CreateProducer("127.0.0.1", RestServerFixture.ServerPort, null);
			Assert.Equal(HttpStatusCode.NotFound, producer.SendHttpRequest(new HttpRequest("/GalviVik/Term/3/Resources/logo.png")).StatusCode);
		}

		[Fact]
		public void DiscoveryCreatesClientOfAnnouncedServer()
		{
			var client = fixture.Discovery.WaitForClient<GalviVikTestClient>(20000);

			Assert.NotNull(client);
			// The server listens and announces on the ports its settings give, from 127.0.0.1.
			Assert.Equal(45931, fixture.Server.DiscoverySender.Port);
			Assert.Equal(RestServerFixture.ServerPort, client.Producer.ConsumerPort);
			Assert.Equal("127.0.0.1", client.Producer.ConsumerAddress);
			// The client registered with the server for its events, and the server answers its ping.
			Assert.Contains(fixture.GalviVik.EventProducers, p => p.ClientUrlPrefix == client.UriPrefix);
			Assert.True(client.VerifyAttachedServer());
			// A server announces itself every few seconds; it still has one client.
			Assert.Single(fixture.Discovery.Clients, c => c is GalviVikTestClient);
		}
	}
}
