/*
 * Holds the process-wide REST server: one HTTP consumer listening on a port, the router that
 * dispatches its requests, and a multicast sender that advertises registered handlers for
 * discovery. The static constructor reads the discovery port, group and interface from settings
 * and builds two shared JSON serializers. Every Initialize overload ends in InitalizeBase, which
 * creates Instance only once; failures are logged and return null. Callers then register handlers
 * and call Start.
 */
using System;
using System.Reflection;
using System.Text;
using TelteBex;
using SyveTix.Http;
using SyveTix.Multicast;
using Newtonsoft.Json;

namespace SyveTix.REST
{
	public class AtgRestServer
	{
		/// <summary>
		/// Passed to each lazily created MulticastSender as its publish delay.
		/// </summary>
		private const int PublishDelay = 3000;

		public ZallenixRestServerLocation ServerLocation { get; private set; }

		public IHttpConsumer Consumer { get; private set; }

		public AtgRestRouter Router { get; private set; }

		private readonly ILogWriter Debout;
		/// <summary>
		/// The settings in the static constructor can replace this default.
		/// </summary>
		public static int MulitcastDiscoveryPort = 45888;
		/// <summary>
		/// The one local address the REST server listens on and discovery sends and receives on;
		/// null for all of this machine's addresses.
		/// </summary>
		public static string LocalAddress;
		private MulticastSender<RESTServerDiscovery> _discoverySender;

		#region JSON Serialization

		public static JsonSerializer JsonSerializerPreserveRef { get; private set; }
		public static JsonSerializer JsonSerializerNoPreserveRef { get; private set; }

		static AtgRestServer()
		{
			// the discovery port, multicast group and local interface can come from the settings
			if (AtgSettings.Instance.ContainsSettingKey("AlohaTransactionGateway"))
			{
				var line = AtgSettings.Instance.GetSettingByKey("AlohaTransactionGateway");
				MulitcastDiscoveryPort = line.GetIntValue("RestDiscoveryPort.port", 45888);
				MulticastSender<RESTServerDiscovery>.MulticastIPAddress = line.GetStringValue("RestDiscoveryPort.group", MulticastSender<RESTServerDiscovery>.MulticastIPAddress);
				// One chained assignment gives the same interface string to both the listener
				// address and the discovery sender, so both use one address; without the setting,
				// both are null.
				LocalAddress = MulticastSender<RESTServerDiscovery>.InterfaceAddress = line.GetStringValue("RestDiscoveryPort.interface", null);
			}

			// The two serializers differ only in reference handling: All writes $id/$ref markers
			// for repeated objects, while None writes each object out in full.
			JsonSerializerPreserveRef = new JsonSerializer
			{
				PreserveReferencesHandling = PreserveReferencesHandling.All,
				Formatting = Formatting.None,
			};
			JsonSerializerNoPreserveRef = new JsonSerializer
			{
				PreserveReferencesHandling = PreserveReferencesHandling.None,
				Formatting = Formatting.None,
			};
		}

		#endregion

		/// <summary>
		/// Set once by InitalizeBase and reset to null whenever an initialization step throws.
		/// </summary>
		public static AtgRestServer Instance { get; private set; }

		private AtgRestServer(ZallenixRestServerLocation serverLocation, IHttpConsumer consumer, MulticastSender<RESTServerDiscovery> discoverySender, ILogWriter debout, AtgTimer emitter)
		{
			// basic constructor code -no fancy pants
			ServerLocation = serverLocation;
			Debout = debout;
			Consumer = consumer;
			// The router takes the consumer's request callback, so the consumer must not already
			// have one.
			Router = new AtgRestRouter(Consumer, debout, emitter);
			// A null sender here is not kept empty; the DiscoverySender getter builds a default
			// one on first access.
			DiscoverySender = discoverySender;
		}

		public static AtgRestServer Initialize(ZallenixRestServerLocation serverLocation)
		{
			var debout = DeboutWriter.ProvideLogWriter("AtgRestServer", "DEBOUT.AtgRestServer");
			return Initialize(serverLocation, debout);
		}

		private static AtgRestServer Initialize(ZallenixRestServerLocation serverLocation, ILogWriter debout)
		{
			debout.WriteFunctionStart("Initialize", serverLocation, debout);
			try
			{
				// Client has no fixed port, so it must go through InitializeClient instead.
				if (serverLocation == ZallenixRestServerLocation.Client)
				{
					throw new ArgumentException("Client not a valid value without port!", "serverLocation");
				}

				int port;
				// Each known location maps to a default port of 8889 or 8887 before any setting
				// overrides it; unknown values throw.
				switch (serverLocation)
				{
					case ZallenixRestServerLocation.ZallenixMainService:
					case ZallenixRestServerLocation.BOH:
					case ZallenixRestServerLocation.EQL_Local:
						port = 8889;
						break;
					case ZallenixRestServerLocation.ZallenixFenviviaProcess:
					case ZallenixRestServerLocation.LocalInstallationOnly:
					case ZallenixRestServerLocation.AlohaTransport:
						port = 8887;
						break;
					default:
						throw new ArgumentException(string.Format("Unknown server location: {0}!", serverLocation), "serverLocation");
				}

				// look for a port setting..
				if (AtgSettings.Instance.ContainsSettingKey("AlohaTransactionGateway"))
				{
					var line = AtgSettings.Instance.GetSettingByKey("AlohaTransactionGateway");
					var confPortStr = serverLocation + "Port";
					// The setting key is the enum name plus "Port.port". For example,
					// ZallenixMainService reads "ZallenixMainServicePort.port", and falls back to 8889 if it
					// is absent.
					port = line.GetIntValue(confPortStr + ".port", port);
				}

				// "+" is passed when no local address is configured, matching the null meaning all
				// addresses.
				var consumer = new HttpConsumer(LocalAddress ?? "+", port, debout);

				// This public overload makes its own log writer and ping timer; its return value
				// is ignored, and Instance is read afterwards.
				Initialize(serverLocation, consumer, null);
			}
			catch (Exception e)
			{
				debout.WriteException("Initialize", e);
				Instance = null;
			}
			finally
			{
				debout.WriteFunctionReturning("Initialize", Instance);
			}

			return Instance;
		}

		public static AtgRestServer Initialize(ZallenixRestServerLocation serverLocation, IHttpConsumer consumer, MulticastSender<RESTServerDiscovery> discoverySender)
		{
			var debout = DeboutWriter.ProvideLogWriter("AtgRestServer", "DEBOUT.AtgRestServer");

			// With the default PingTimeoutSeconds of 5, the timer span is TimeSpan(0, 0, 5).
			return Initialize(serverLocation, consumer, discoverySender, debout, new AtgTimer(debout, new TimeSpan(0, 0, AtgRestRouter.PingTimeoutSeconds)));
		}

		public static AtgRestServer Initialize(ZallenixRestServerLocation serverLocation, IHttpConsumer consumer, MulticastSender<RESTServerDiscovery> discoverySender, ILogWriter debout, AtgTimer emitter)
		{
			debout.WriteFunctionStart("Initialize");

			try
			{
				InitalizeBase(serverLocation, consumer, discoverySender, debout, emitter);
			}
			catch (Exception e)
			{
				debout.WriteException("Initialize", e);
				Instance = null;
			}
			finally
			{
				debout.WriteFunctionReturning("Initialize", Instance);
			}

			return Instance;
		}

		public static AtgRestServer InitializeClient(int port, string clientName)
		{
			var debout = DeboutWriter.ProvideLogWriter("AtgRestServer-" + clientName, "DEBOUT.AtgRestServer-" + clientName);

			var info = Assembly.GetExecutingAssembly().GetName().Version.ToString();
			debout.Write(LogSeverityLevel.Info, ".....................................");
			debout.Write(LogSeverityLevel.Info, "AtgRestServer {0} is created...", info);
			debout.Write(LogSeverityLevel.Info, "Port is {0}, Client is {1}", port, clientName);
			debout.Write(LogSeverityLevel.Info, ".....................................");

			debout.WriteFunctionStart("InitializeClient");

			try
			{
				//this is a client - NO discvoery sender
				var consumer = new HttpConsumer(LocalAddress ?? "+", port, debout);

				// A null sender only defers creation: the DiscoverySender getter builds one if
				// Start or RegisterHandler is later called.
				InitalizeBase(ZallenixRestServerLocation.Client, consumer, null, debout, new AtgTimer(debout, new TimeSpan(0, 0, AtgRestRouter.PingTimeoutSeconds)));
			}
			catch (Exception e)
			{
				debout.WriteException("InitializeClient", e);
				Instance = null;
			}
			finally
			{
				debout.WriteFunctionReturning("InitializeClient", Instance);
			}

			return Instance;
		}

		private static void InitalizeBase(ZallenixRestServerLocation serverLocation, IHttpConsumer consumer, MulticastSender<RESTServerDiscovery> discoverySender, ILogWriter debout, AtgTimer emitter)
		{
			debout.WriteFunctionStart("InitalizeBase");

			try
			{
				// Only the first successful call builds the server. Later calls keep the existing
				// Instance and ignore their own location, consumer and sender.
				if (Instance == null)
				{
					Instance = new AtgRestServer(serverLocation, consumer, discoverySender, debout, emitter);
				}
			}
			catch (Exception e)
			{
				debout.WriteException("InitalizeBase", e);
				Instance = null;
			}
			finally
			{
				debout.WriteFunctionEnd("InitalizeBase");
			}
		}

		public MulticastSender<RESTServerDiscovery> DiscoverySender
		{
			get
			{
				// The sender is created on first use from the terminal string in settings, the
				// discovery port and PublishDelay, and then reused.
				return _discoverySender ??
					   (_discoverySender =
						new MulticastSender<RESTServerDiscovery>(AtgSettings.Instance.TermStr, MulitcastDiscoveryPort, PublishDelay, Debout));
			}
			set
			{
				_discoverySender = value;
			}
		}

		private string GetConsumerAddresses(IHttpConsumer consumer)
		{
			var sb = new StringBuilder();

			// Addresses are joined with ";", so two addresses give "a;b" and an empty list gives
			// an empty string.
			foreach (var a in consumer.Addresses)
			{
				if (sb.Length > 0)
				{
					sb.Append(";");
				}
				sb.Append(a);
			}

			return sb.ToString();
		}

		private RESTServerDiscovery GetDiscovery(RESTRouterHandlerServer handler)
		{
			return new RESTServerDiscovery
			{
				Address = GetConsumerAddresses(Consumer),
				Port = Consumer.Port,
				GUID = Consumer.GUID,
				UriPrefix = handler.UriPrefix,
				HandlerId = handler.HandlerId ?? string.Empty
			};
		}

		public void RegisterHandler(RESTRouterHandlerServer handler)
		{
			Debout.WriteFunctionStart("AtgRestServer.RegisterHandler", handler);
			try
			{
				// router registration might fail if the handler already
				// exists or if the handler doesn't implement a valid regex
				Router.RegisterHandler(handler);

				// registration must be the last thing we do...
				DiscoverySender.ObjectsToSend.Add(GetDiscovery(handler));

			}
			catch (Exception e)
			{
				Debout.WriteException("AtgRestServer.RegisterHandler", e);
			}
			finally
			{
				Debout.WriteFunctionEnd("AtgRestServer.RegisterHandler");
			}
		}


		public void RemoveHandler(RESTRouterHandlerServer handler)
		{
			Debout.WriteFunctionStart("AtgRestServer.RemoveHandler", handler);
			try
			{
				Router.RemoveHandler(handler);
				DiscoverySender.ObjectsToSend.Remove(GetDiscovery(handler));
			}
			catch (Exception e)
			{
				Debout.WriteException("AtgRestServer.RemoveHandler", e);
			}
			finally
			{
				Debout.WriteFunctionEnd("AtgRestServer.RemoveHandler");
			}
		}

		public void Start()
		{
			Debout.WriteFunctionStart("AtgRestServer.Start");
			try
			{
				// The consumer starts before discovery, so handlers are advertised only after
				// listening starts. If the consumer throws, discovery is not started.
				Consumer.Start();
				DiscoverySender.Start();
			}
			catch (Exception e)
			{
				Debout.WriteException("AtgRestServer.Start", e);
			}
			finally
			{
				Debout.WriteFunctionEnd("AtgRestServer.Start");
			}
		}

		public void Stop()
		{
			Debout.WriteFunctionStart("AtgRestServer.Stop");
			try
			{
				// If stopping the consumer throws, the discovery sender is left running.
				Consumer.Stop();
				DiscoverySender.Stop();
			}
			catch (Exception e)
			{
				Debout.WriteException("AtgRestServer.Stop", e);
			}
			finally
			{
				Debout.WriteFunctionEnd("AtgRestServer.Stop");
			}
		}
	}
}
