using System;
using System.Collections.Generic;
using System.Reflection;
using System.ServiceModel.Channels;

namespace Melbevia.Platform.WcfTransport.Client
{
	/// <summary>
	/// The client side of the service registry: each registered [ServiceInterface] contract gets an
	/// endpoint address built from BaseAddress the same way WcfServiceRegistry places it on the
	/// server (the contract's default scheme, the port adjusted for it, the contract's full name as
	/// path; broadcast contracts go to the broadcast address), one shared activator, and an in-doubt
	/// flag that discovery clears when it points the contract at a live server.
	/// </summary>
	public class WcfClientRegistry : ServiceRegistry
	{
		private static readonly WcfClientRegistry _instance = new WcfClientRegistry();

		private readonly Dictionary<Type, ClientService> _services = new Dictionary<Type, ClientService>();
		private Uri _baseAddress;
		private readonly Guid _clientId = Guid.NewGuid();

		private class ClientService
		{
			public ServiceInterfaceAttribute Attribute;
			public Uri EndpointUri;
			public bool InDoubt;
			public IClientActivator Activator;
		}

		public static WcfClientRegistry Instance
		{
			get { return _instance; }
		}

		/// <summary>
		/// The base address (scheme, server host, base port) the contracts registered after it is set
		/// are placed on.
		/// </summary>
		public Uri BaseAddress
		{
			get { return _baseAddress; }
			set { _baseAddress = value; }
		}

		/// <summary>
		/// This client's id, sent with every call (see ClientSessionBehavior).
		/// </summary>
		public Guid ClientId
		{
			get { return _clientId; }
		}

		public override ServiceAssemblyRegistryUsage RegistryUsage
		{
			get { return ServiceAssemblyRegistryUsage.Client; }
		}

		/// <summary>
		/// Raised when a call through an activator's proxy fails on the wire; the contract is then in
		/// doubt.
		/// </summary>
		public event EventHandler<InvokeServiceExceptionEventArgs> InvokeServiceExceptionRaised;

		public override void PerformServiceRegistration(Type serviceClass, Type serviceInterface)
		{
			ServiceInterfaceAttribute attribute = GetServiceInterfaceAttribute(serviceInterface);
			// Callback contracts are implemented by the client, not called.
			if (attribute == null || attribute.IsCallback)
				return;
			if (_baseAddress == null)
				throw new InvalidOperationException("BaseAddress must be set before services are registered");

			ClientService service = new ClientService();
			service.Attribute = attribute;
			UriBuilder builder = new UriBuilder(_baseAddress);
			builder.Scheme = attribute.DefaultScheme;
			if (attribute.IsBroadcast || attribute.IsMulticast)
			{
				service.EndpointUri = new Uri(UriResolver.ResolveBroadcastUri(builder.Scheme, builder.Host, _baseAddress.Port), serviceInterface.FullName);
			}
			else
			{
				builder.Port = GetAdjustedPortForScheme(builder.Scheme, _baseAddress.Port);
				service.EndpointUri = new Uri(builder.Uri, serviceInterface.FullName);
			}
			lock (_services)
				_services[serviceInterface] = service;
			_log.Info("Registered client service {0} at {1}", serviceInterface.Name, service.EndpointUri);
		}

		/// <summary>
		/// The shared activator of a registered contract, or null. A contract with a callback handler
		/// type gets a duplex activator holding an instance of that type.
		/// </summary>
		public GenericActivator<T> GetActivator<T>()
		{
			ClientService service = GetService(typeof(T));
			if (service == null)
				return null;
			lock (service)
			{
				if (service.Activator == null)
				{
					Type activatorType = service.Attribute.CallbackHandlerType == null
						? typeof(GenericActivator<T>)
						: typeof(GenericDuplexActivator<,>).MakeGenericType(typeof(T), service.Attribute.CallbackHandlerType);
					service.Activator = (IClientActivator)Activator.CreateInstance(activatorType, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
						null, new object[] { this, service.EndpointUri, true }, null);
				}
				return service.Activator as GenericActivator<T>;
			}
		}

		/// <summary>
		/// The shared duplex activator of a registered contract, with its callback object.
		/// </summary>
		public GenericDuplexActivator<T, TCallback> GetActivator<T, TCallback>() where TCallback : new()
		{
			ClientService service = GetService(typeof(T));
			if (service == null)
				return null;
			lock (service)
			{
				if (service.Activator == null)
					service.Activator = new GenericDuplexActivator<T, TCallback>(this, service.EndpointUri, true);
				return service.Activator as GenericDuplexActivator<T, TCallback>;
			}
		}

		/// <summary>
		/// A new activator of a registered contract for the given host and port; the caller owns and
		/// disposes it.
		/// </summary>
		public GenericActivator<T> CreateNewActivator<T>(string host, int port)
		{
			ClientService service = GetService(typeof(T));
			if (service == null)
				return null;
			UriBuilder builder = new UriBuilder(service.EndpointUri);
			builder.Host = host;
			builder.Port = port;
			return new GenericActivator<T>(this, builder.Uri, false);
		}

		public Uri GetEndpointUriForService(Type serviceType)
		{
			ClientService service = GetService(serviceType);
			return service == null ? null : service.EndpointUri;
		}

		/// <summary>
		/// Points a contract at a (live) server: the activator reconnects there and the contract is
		/// no longer in doubt.
		/// </summary>
		public void SetEndpointUriForService(Type serviceType, Uri endpointUri)
		{
			ClientService service = GetService(serviceType);
			if (service == null)
				return;
			service.EndpointUri = endpointUri;
			service.InDoubt = false;
			if (service.Activator != null)
				service.Activator.SetEndpointUri(endpointUri);
		}

		public bool GetInDoubtForService(Type serviceType)
		{
			ClientService service = GetService(serviceType);
			return service != null && service.InDoubt;
		}

		/// <summary>
		/// Every called contract is in doubt until discovery finds a server for it; broadcast
		/// contracts have no server and are never in doubt.
		/// </summary>
		public void SetInDoubtForAllServices()
		{
			foreach (ClientService service in GetServices())
				if (!service.Attribute.IsBroadcast && !service.Attribute.IsMulticast)
					service.InDoubt = true;
		}

		/// <summary>
		/// The contracts whose endpoint is on the server's host are in doubt.
		/// </summary>
		public void SetInDoubtForServer(Uri serverUri)
		{
			foreach (ClientService service in GetServices())
				if (!service.Attribute.IsBroadcast && !service.Attribute.IsMulticast
					&& string.Equals(service.EndpointUri.Host, serverUri.Host, StringComparison.OrdinalIgnoreCase))
					service.InDoubt = true;
		}

		public bool AreAnyServicesInDoubt()
		{
			foreach (ClientService service in GetServices())
				if (service.InDoubt)
					return true;
			return false;
		}

		/// <summary>
		/// True when a contract in doubt has a local fail-over service, which a fault tolerant master
		/// can take over.
		/// </summary>
		public bool AreAnyMasterCapableServicesInDoubt()
		{
			foreach (ClientService service in GetServices())
				if (service.InDoubt && (service.Attribute.LocalFailOverServiceType != null || !string.IsNullOrEmpty(service.Attribute.LocalFailOverServiceTypeName)))
					return true;
			return false;
		}

		internal Binding CreateBinding(Type serviceType)
		{
			ClientService service = GetService(serviceType);
			return GetBinding(service.Attribute.BindingType, service.Attribute.BindingConfigName);
		}

		/// <summary>
		/// A call to the endpoint failed: the contract is in doubt and the server (its host at the
		/// base scheme and port) is reported.
		/// </summary>
		internal void OnInvokeServiceException(Type serviceType, Uri endpointUri, bool tracked, Exception exception)
		{
			ClientService service = GetService(serviceType);
			if (tracked && service != null)
				service.InDoubt = true;
			_log.Warn("Call to {0} at {1} failed: {2}", serviceType.Name, endpointUri, exception.Message);

			Uri serverUri = _baseAddress == null
				? new UriBuilder(endpointUri.Scheme, endpointUri.Host, endpointUri.Port).Uri
				: UriResolver.ResolveUri(_baseAddress.Scheme, endpointUri.Host, _baseAddress.Port);
			EventHandler<InvokeServiceExceptionEventArgs> handler = InvokeServiceExceptionRaised;
			if (handler != null)
				handler(this, new InvokeServiceExceptionEventArgs(serverUri, serviceType, exception));
		}

		private ClientService GetService(Type serviceType)
		{
			ClientService service;
			lock (_services)
				_services.TryGetValue(serviceType, out service);
			return service;
		}

		private List<ClientService> GetServices()
		{
			lock (_services)
				return new List<ClientService>(_services.Values);
		}
	}
}
