using System;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Melbevia.Platform.WcfTransport
{
	/// <summary>
	/// Attribute to specify a WCF service interface
	/// </summary>
	[AttributeUsage(AttributeTargets.Interface, Inherited=false, AllowMultiple=false)]
	public	class ServiceInterfaceAttribute	:	Attribute
	{
		/// <summary>
		/// Binding config name defaults to empty, which GetBinding treats as "use the parameterless
		/// binding constructor".
		/// </summary>
		private string	_bindingConfigName = string.Empty;
		private Type	_bindingType;
		private bool	_isCallback;
		private bool	_isSingleton;
		private bool	_isBroadcast;
		private bool	_isMulticast;
		/// <summary>
		/// When true, RegisterAssembly skips this interface; it is only registered when named
		/// directly through RegisterService.
		/// </summary>
		private bool	_requireExplicitRegistration;
		
		private string	_serviceBehaviorConfigName = string.Empty;
		private string	_endpointBehaviorConfigName = string.Empty;
		private string	_endpointIdentityConfigName = string.Empty;
		private Type	_callbackHandlerType;
		private Type	_localFailOverServiceType;
		/// <summary>
		/// Kept separately from LocalFailOverServiceType so the fail-over type can also be given by
		/// name.
		/// </summary>
		private string _localFailOverServiceTypeName;
		private bool	_exposeMetadata;


		/// <summary>
		/// The configuration name for the service behavior for WCF endpoint configuration
		/// </summary>
		public string ServiceBehaviorConfigName
		{
			get { return _serviceBehaviorConfigName; }
			set { _serviceBehaviorConfigName = value; }
		}
		/// <summary>
		/// The configuration name for the endpoint behavior for WCF endpoint configuration
		/// </summary>
		public string EndpointBehaviorConfigName
		{
			get { return _endpointBehaviorConfigName; }
			set { _endpointBehaviorConfigName = value; }
		}
		/// <summary>
		/// The configuration name for the endpoint identity for this endpoint. Typically used to give 
		/// a secure endpoint.
		/// </summary>
		public string EndpointIdentityConfigName
		{
			get { return _endpointIdentityConfigName; }
			set { _endpointIdentityConfigName = value; }
		}


		/// <summary>
		/// The type of binding that this service intends to be used with
		/// </summary>
		public Type BindingType
		{
			get { return _bindingType; }
			set { _bindingType = value; }
		}
		/// <summary>
		/// The named configuration binding to be used for this service
		/// </summary>
		public string BindingConfigName
		{
			get { return _bindingConfigName; }
			set { _bindingConfigName = value; }
		}
		/// <summary>
		/// True if this is a callback endpoint
		/// </summary>
		public bool IsCallback
		{
			get { return _isCallback; }
			set { _isCallback = value; }
		}
		/// <summary>
		/// True if there should be only one instance of the service object
		/// </summary>
		public bool IsSingleton
		{
			get { return _isSingleton; }
			set { _isSingleton = value; }
		}
		/// <summary>
		/// True if the service is broadcast capable (suitable for connectionless protocols).
		/// </summary>
		public bool IsBroadcast 
		{ 
			get { return _isBroadcast; }
			set { _isBroadcast = value; }
		}
		/// <summary>
		/// True if the service is multicast capable (suitable for connectionless protocols).
		/// </summary>
		public bool IsMulticast
		{ 
			get { return _isMulticast; }
			set { _isMulticast = value; }
		}
		/// <summary>
		/// True if service requires explicit registration through <see cref="ServiceRegistry.RegisterService(Type)"/>.
		/// </summary>
		public bool RequireExplicitRegistration
		{
			get { return _requireExplicitRegistration; }
			set { _requireExplicitRegistration = value; }
		}

		/// <summary>
		/// Callback service handler type
		/// </summary>
		public Type CallbackHandlerType
		{
			get { return _callbackHandlerType; }
			set { _callbackHandlerType = value; }
		}
		/// <summary>
		/// The local fail-over service instance type that clients can call if unable to connect to the main service
		/// </summary>
		public Type LocalFailOverServiceType
		{
			get { return _localFailOverServiceType; }
			set { _localFailOverServiceType = value; }
		}
		/// <summary>
		/// The local fail-over service instance type that clients can call if unable to connect to the main service
		/// </summary>
		public string LocalFailOverServiceTypeName
		{
			get { return _localFailOverServiceTypeName; }
			set { _localFailOverServiceTypeName = value; }
		}

		/// <summary>
		/// True if metadata should be exposed over this endpoint
		/// </summary>
		public bool ExposeMetadata
		{
			get { return _exposeMetadata; }
			set { _exposeMetadata = value; }
		}

		/// <summary>
		/// Return the default scheme to use by this Wcf endpoint (http, net.tcp etc.)
		/// </summary>
		public string DefaultScheme
		{
			get
			{
				// Falls back to http when no binding type is set, it has no parameterless
				// constructor, it is not a Binding, or building it throws.
				string scheme = "http";
				try
				{
					if (BindingType != null)
					{
						ConstructorInfo constructor = BindingType.GetConstructor(Type.EmptyTypes);
						if (constructor != null)
						{
							// A throwaway binding instance is built on every read just to get its
							// Scheme.
							Binding binding = constructor.Invoke(new object[0]) as Binding;
							if (binding != null)
								scheme = binding.Scheme;
						}
					}
				}
				catch { }
				return scheme;
			}
		}
	};
}
