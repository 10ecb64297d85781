using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using TelteBex;
using SyveTix.Http;
using SyveTix.Multicast;

namespace SyveTix.REST
{
	/// <summary>
	/// The client side of REST server discovery. It receives the RESTServerDiscovery announcements
	/// that AtgRestServer multicasts for its handlers, asks the client factories whose
	/// ServerUriPrefix matches for a client of the announced server (TryCreateClient), registers the
	/// client with the local AtgRestServer's router (key exchange and event registration with the
	/// server) and hands it to whoever waits for it. A server that announces again with a new GUID
	/// (it restarted) gets a new client in place of the old one.
	/// </summary>
	public class RESTClientDiscovery : IDisposable
	{
		private readonly AtgRestServer _localServer;
		private readonly HttpProducerFactoryBase _producerFactory;
		private readonly ILogWriter _debout;
		private readonly MulticastReciever<RESTServerDiscovery> _reciever;
		private readonly object _lock = new object();
		// by server address, port, uri prefix and handler id: the server's GUID and its client
		private readonly Dictionary<string, KeyValuePair<string, RESTRouterHandlerClient>> _clients = new Dictionary<string, KeyValuePair<string, RESTRouterHandlerClient>>();
		// servers whose client is being made (one receiving thread per local address may hear each)
		private readonly HashSet<string> _creating = new HashSet<string>();

		/// <summary>Raised on the receiving thread for each client created and registered.</summary>
		public event Action<RESTRouterHandlerClient> ClientCreated;

		public List<RESTRouterHandlerClientFactoryBase> Factories { get; private set; }

		public RESTClientDiscovery(AtgRestServer localServer, HttpProducerFactoryBase producerFactory, ILogWriter debout)
		{
			_localServer = localServer;
			_producerFactory = producerFactory;
			_debout = debout;
			Factories = new List<RESTRouterHandlerClientFactoryBase>();
			_reciever = new MulticastReciever<RESTServerDiscovery>(AtgSettings.Instance.TermStr, AtgRestServer.MulitcastDiscoveryPort, debout);
			_reciever.MulticastRecievedEvent += OnDiscovery;
		}

		/// <summary>
		/// Adds one factory of each class of the loaded assemblies that derives from
		/// RESTRouterHandlerClientFactoryBase and has a public parameterless constructor.
		/// </summary>
		public void AddLoadedFactories()
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type type in types)
				{
					if (type != null && !type.IsAbstract && IsFactory(type) && type.GetConstructor(Type.EmptyTypes) != null)
					{
						lock (_lock)
						{
							if (!Factories.Exists(f => f.GetType() == type))
							{
								Factories.Add((RESTRouterHandlerClientFactoryBase)Activator.CreateInstance(type));
								_debout.Write(LogSeverityLevel.Info, "REST client factory {0}", type.FullName);
							}
						}
					}
				}
			}
		}

		/// <summary>Whether the type is a client factory; a type whose base classes don't load (a WPF type under
		/// Mono, for one) is not.</summary>
		private static bool IsFactory(Type type)
		{
			try
			{
				return typeof(RESTRouterHandlerClientFactoryBase).IsAssignableFrom(type);
			}
			catch (TypeLoadException)
			{
				return false;
			}
		}

		public void Start()
		{
			_reciever.Start();
		}

		public void Stop()
		{
			_reciever.Stop();
		}

		public void Dispose()
		{
			_reciever.Dispose();
		}

		/// <summary>The clients created so far.</summary>
		public List<RESTRouterHandlerClient> Clients
		{
			get
			{
				lock (_lock)
				{
					var clients = new List<RESTRouterHandlerClient>();
					foreach (var entry in _clients.Values)
					{
						clients.Add(entry.Value);
					}
					return clients;
				}
			}
		}

		/// <summary>
		/// Waits up to millisecondsTimeout for a client of type T (one created earlier counts) and
		/// returns it; null when none came in time.
		/// </summary>
		public T WaitForClient<T>(int millisecondsTimeout) where T : RESTRouterHandlerClient
		{
			DateTime deadline = DateTime.UtcNow.AddMilliseconds(millisecondsTimeout);
			lock (_lock)
			{
				while (true)
				{
					foreach (var entry in _clients.Values)
					{
						T client = entry.Value as T;
						if (client != null)
						{
							return client;
						}
					}
					int wait = (int)(deadline - DateTime.UtcNow).TotalMilliseconds;
					if (wait <= 0)
					{
						return null;
					}
					Monitor.Wait(_lock, wait);
				}
			}
		}

		private void OnDiscovery(RESTServerDiscovery discovery)
		{
			string key = String.Format("{0}:{1}/{2}/{3}", discovery.Address, discovery.Port, discovery.UriPrefix, discovery.HandlerId);
			RESTRouterHandlerClient oldClient = null;
			List<RESTRouterHandlerClientFactoryBase> factories;
			lock (_lock)
			{
				KeyValuePair<string, RESTRouterHandlerClient> known;
				if (_clients.TryGetValue(key, out known))
				{
					if (known.Key == discovery.GUID)
					{
						return;
					}
					oldClient = known.Value;
				}
				if (!_creating.Add(key))
				{
					return;
				}
				factories = new List<RESTRouterHandlerClientFactoryBase>(Factories);
			}
			try
			{
				CreateClient(discovery, key, oldClient, factories);
			}
			finally
			{
				lock (_lock)
				{
					_creating.Remove(key);
				}
			}
		}

		private void CreateClient(RESTServerDiscovery discovery, string key, RESTRouterHandlerClient oldClient, List<RESTRouterHandlerClientFactoryBase> factories)
		{
			foreach (var factory in factories)
			{
				if (factory.ServerUriPrefix != discovery.UriPrefix)
				{
					continue;
				}
				_debout.Write(LogSeverityLevel.Info, "Discovered {0}, asking {1}", discovery, factory);
				var client = factory.TryCreateClient(_localServer.Consumer, _producerFactory, discovery.Address, discovery.Port, discovery.GUID, discovery.UriPrefix, discovery.HandlerId, _debout);
				if (client == null)
				{
					continue;
				}
				if (oldClient != null)
				{
					_localServer.Router.RemoveHandler(oldClient);
				}
				// Registration exchanges the keys with the server and registers the client's events.
				_localServer.Router.RegisterHandler(client);
				if (_localServer.Router.InvalidHandlers.Contains(client))
				{
					_localServer.Router.InvalidHandlers.RemoveHandler(client);
					_debout.Write(LogSeverityLevel.Error, "Client {0} did not register with {1}:{2}", client.GetType().Name, discovery.Address, discovery.Port);
					continue;
				}
				lock (_lock)
				{
					_clients[key] = new KeyValuePair<string, RESTRouterHandlerClient>(discovery.GUID, client);
					Monitor.PulseAll(_lock);
				}
				var created = ClientCreated;
				if (created != null)
				{
					created(client);
				}
				return;
			}
		}
	}
}
