using System;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Melbevia.Platform.WcfTransport.Client
{
	internal interface IClientActivator
	{
		void SetEndpointUri(Uri endpointUri);
	}

	/// <summary>
	/// Holds the channel factory and proxy of one contract at one endpoint. The proxy is rebuilt
	/// after the endpoint changes or the channel fails; a call that fails on the wire is reported to
	/// the registry (the contract is then in doubt) and rethrown to the caller.
	/// </summary>
	public class GenericActivator<T> : IClientActivator, IDisposable
	{
		private readonly WcfClientRegistry _registry;
		private readonly bool _tracked;
		private readonly object _lock = new object();
		private Uri _endpointUri;
		private ChannelFactory<T> _factory;
		private ICommunicationObject _channel;
		private T _proxy;

		internal GenericActivator(WcfClientRegistry registry, Uri endpointUri, bool tracked)
		{
			_registry = registry;
			_endpointUri = endpointUri;
			_tracked = tracked;
		}

		/// <summary>
		/// True while the registry has the contract in doubt (no live server known for it).
		/// </summary>
		public bool ServerIsInDoubt
		{
			get { return _tracked && _registry.GetInDoubtForService(typeof(T)); }
		}

		public Uri GetEndpointUri()
		{
			return _endpointUri;
		}

		public void SetEndpointUri(Uri endpointUri)
		{
			lock (_lock)
			{
				_endpointUri = endpointUri;
				CloseChannel();
			}
		}

		public T Proxy
		{
			get
			{
				lock (_lock)
				{
					if (_channel == null || _channel.State == CommunicationState.Faulted || _channel.State == CommunicationState.Closed)
					{
						CloseChannel();
						Binding binding = _registry.CreateBinding(typeof(T));
						_factory = CreateChannelFactory(binding, new EndpointAddress(_endpointUri));
						_factory.Endpoint.Behaviors.Add(new ClientSessionBehavior(_registry.ClientId));
						T channel;
						try
						{
							channel = _factory.CreateChannel();
						}
						catch (SocketException ex)
						{
							// Mono's net.tcp connects as the channel is made and fails with the
							// socket's error, where .NET fails the first call as endpoint not found.
							EndpointNotFoundException notFound = new EndpointNotFoundException(ex.Message, ex);
							_registry.OnInvokeServiceException(typeof(T), _endpointUri, _tracked, notFound);
							throw notFound;
						}
						_channel = (ICommunicationObject)channel;
						_channel.Faulted += Channel_Faulted;
						_channel.Closed += Channel_Closed;
						_proxy = (T)new InvokeProxy(this, channel).GetTransparentProxy();
					}
					return _proxy;
				}
			}
		}

		protected virtual ChannelFactory<T> CreateChannelFactory(Binding binding, EndpointAddress address)
		{
			return new ChannelFactory<T>(binding, address);
		}

		/// <summary>
		/// Closes the channel and factory; the next use of Proxy builds new ones.
		/// </summary>
		protected void CloseChannel()
		{
			if (_channel != null)
			{
				_channel.Faulted -= Channel_Faulted;
				_channel.Closed -= Channel_Closed;
				Close(_channel);
				_channel = null;
			}
			if (_factory != null)
			{
				Close(_factory);
				_factory = null;
			}
			_proxy = default(T);
		}

		/// <summary>
		/// Three seconds, as ServiceRegistry gives its own closes; a peer that does not answer the
		/// close then gets the channel aborted.
		/// </summary>
		private static readonly TimeSpan CloseTimeout = new TimeSpan(0, 0, 3);

		private static void Close(ICommunicationObject communicationObject)
		{
			try
			{
				if (communicationObject.State == CommunicationState.Faulted)
					communicationObject.Abort();
				else if (communicationObject.State != CommunicationState.Closed)
					communicationObject.Close(CloseTimeout);
			}
			catch (Exception)
			{
				communicationObject.Abort();
			}
		}

		private void Channel_Faulted(object sender, EventArgs e)
		{
			OnServiceStateChange(ServiceState.Faulted);
			((ICommunicationObject)sender).Abort();
		}

		private void Channel_Closed(object sender, EventArgs e)
		{
			OnServiceStateChange(ServiceState.Closed);
		}

		protected virtual void OnServiceStateChange(ServiceState state) { }

		public void Dispose()
		{
			lock (_lock)
				CloseChannel();
		}

		/// <summary>
		/// Passes each call to the channel and reports the failures of the wire (not service faults).
		/// Casts go to whatever the channel implements (IContextChannel, ICommunicationObject).
		/// </summary>
		private class InvokeProxy : RealProxy, IRemotingTypeInfo
		{
			private readonly GenericActivator<T> _owner;
			private readonly object _channel;

			public InvokeProxy(GenericActivator<T> owner, object channel) : base(typeof(T))
			{
				_owner = owner;
				_channel = channel;
			}

			public string TypeName { get; set; }

			public bool CanCastTo(Type fromType, object o)
			{
				return fromType.IsInstanceOfType(_channel);
			}

			public override IMessage Invoke(IMessage msg)
			{
				IMethodCallMessage call = (IMethodCallMessage)msg;
				object[] args = call.Args;
				try
				{
					object result = call.MethodBase.Invoke(_channel, args);
					return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
				}
				catch (TargetInvocationException ex)
				{
					Exception inner = ex.InnerException;
					if ((inner is CommunicationException && !(inner is FaultException)) || inner is TimeoutException || inner is SocketException)
						_owner._registry.OnInvokeServiceException(typeof(T), _owner._endpointUri, _owner._tracked, inner);
					return new ReturnMessage(inner, call);
				}
			}
		}
	}

	/// <summary>
	/// An activator of a duplex contract: the callbacks of the service go to CallbackObject.
	/// </summary>
	public class GenericDuplexActivator<T, TCallback> : GenericActivator<T> where TCallback : new()
	{
		private readonly TCallback _callbackObject = new TCallback();

		internal GenericDuplexActivator(WcfClientRegistry registry, Uri endpointUri, bool tracked)
			: base(registry, endpointUri, tracked)
		{
		}

		public TCallback CallbackObject
		{
			get { return _callbackObject; }
		}

		/// <summary>
		/// Raised when the channel faults or closes by itself (not when the activator replaces it).
		/// </summary>
		public event EventHandler<ServiceStateEventArgs> ServiceStateChange;

		/// <summary>
		/// Drops the channel and factory so the next call connects anew.
		/// </summary>
		public void RebuildChannelFactory()
		{
			SetEndpointUri(GetEndpointUri());
		}

		protected override ChannelFactory<T> CreateChannelFactory(Binding binding, EndpointAddress address)
		{
			return new DuplexChannelFactory<T>(new InstanceContext(_callbackObject), binding, address);
		}

		protected override void OnServiceStateChange(ServiceState state)
		{
			EventHandler<ServiceStateEventArgs> handler = ServiceStateChange;
			if (handler != null)
				handler(this, new ServiceStateEventArgs(state));
		}
	}
}
