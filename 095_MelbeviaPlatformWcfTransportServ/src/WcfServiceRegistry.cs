/*
 * Hosts WCF services for a server process. Each registered service class and contract interface
 * becomes a ServiceHost listening at an address built from the registry's base URI, or from an
 * appSettings override keyed by the contract's full name. The interface's
 * ServiceInterfaceAttribute chooses the binding and behaviors. Named behaviors come from the exe
 * configuration, read once in the constructor, or from lists added through AddServiceBehavior, and
 * a configuration entry of the same name wins. Singleton and local fail-over services share one
 * instance per concrete type, which FinalInitialization and Dispose walk; the opened hosts are
 * kept in a list that the lookups scan and Dispose closes in parallel.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

using Melbevia.Platform.Logging;
using Melbevia.Platform.Runtime;

namespace Melbevia.Platform.WcfTransport.Server
{
    public class WcfServiceRegistry : ServiceRegistry, IServiceRegistry, IInitializable
    {
        #region Private variables

        /// <summary>
        /// Base address resolved once in the constructor; AddService starts from it whenever no
        /// appSettings override exists, replacing only scheme and port per contract.
        /// </summary>
        Uri _serviceUri;
        /// <summary>
        /// Only hosts whose Open succeeded, in registration order; ServiceCount, the three lookups
        /// and StopServices all read this list.
        /// </summary>
        List<ServiceHost> _services = new List<ServiceHost>();
        /// <summary>
        /// Keyed by concrete service class, not by interface, so every contract implemented by the
        /// same class is served by one shared instance.
        /// </summary>
        Dictionary<Type, SingletonService> _singletonServices = new Dictionary<Type, SingletonService>();
        /// <summary>
        /// Named service behaviors from system.serviceModel; on duplicate names the first one read
        /// is kept, and this map is checked before _serviceBehaviors.
        /// </summary>
        Dictionary<string, ServiceBehaviorElement> _serviceBehaviorElements = new Dictionary<string, ServiceBehaviorElement>();
        /// <summary>
        /// Behaviors registered in code under a name; consulted only when no configuration behavior
        /// carries that name.
        /// </summary>
        Dictionary<string, ServiceBehaviorList> _serviceBehaviors = new Dictionary<string, ServiceBehaviorList>();

        class ServiceBehaviorList : System.Collections.Generic.List<System.ServiceModel.Description.IServiceBehavior> { }
        #endregion

        class SingletonService
        {
            public object ServiceObject;
            /// <summary>
            /// Cleared for instances handed in through RegisterLocalServices, so Dispose leaves
            /// objects owned by the caller undisposed.
            /// </summary>
            public bool AllowDisposal = true;
        }

        #region Public Methods

        public WcfServiceRegistry(string transportScheme, string hostAddress, int port)
            : base()
        {
            _log = LoggingFactory.GetLogger("WcfServiceRegistry");
            _serviceUri = UriResolver.ResolveUri(transportScheme, hostAddress, port);

            _log.Info("Registering services on {0}", _serviceUri);

            // Find all of the exposed service behaviors
            System.Configuration.Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            if (configuration != null)
            {
                ConfigurationSectionGroup sectionGroup = configuration.GetSectionGroup("system.serviceModel");
                // The type test also fails for a null section group, so a missing or different
                // group leaves the map empty and only code-added behaviors can be found.
                if (sectionGroup is ServiceModelSectionGroup)
                {
                    ServiceModelSectionGroup serviceModelGroup = sectionGroup as ServiceModelSectionGroup;
                    foreach (ServiceBehaviorElement serviceBehavior in serviceModelGroup.Behaviors.ServiceBehaviors)
                        if (!_serviceBehaviorElements.ContainsKey(serviceBehavior.Name))
                            _serviceBehaviorElements.Add(serviceBehavior.Name, serviceBehavior);
                }
            }
        }

        /// <summary>
        /// Order matters: base cleanup, then owned singletons are disposed, then the subscription
        /// manager, then every host is closed and waited on, and finally the singleton map is
        /// emptied.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            // Only instances this registry created are disposed; any object without IDisposable is
            // simply skipped.
            foreach (SingletonService service in _singletonServices.Values)
            {
                if (service.AllowDisposal)
                {
                    IDisposable disposableService = service.ServiceObject as IDisposable;
                    if (disposableService != null)
                        disposableService.Dispose();
                }
            }

            // Dispose of the SubscriptionManager singleton
            SubscriptionManager.Instance.Dispose();

            StopServices();

            // Emptying the map means a repeated Dispose finds no singleton to dispose twice;
            // already closed hosts are skipped by StopServices' state check.
            _singletonServices.Clear();
        }

        /// <summary>
        /// Only stored singleton instances, including local services passed in, receive this call;
        /// hosts created from a type have no instance here.
        /// </summary>
        public void FinalInitialization()
        {
            foreach (SingletonService service in _singletonServices.Values)
            {
                IInitializable initializableService = service.ServiceObject as IInitializable;
                if (initializableService != null)
                    initializableService.FinalInitialization();
            }
        }

        public override ServiceAssemblyRegistryUsage RegistryUsage
        {
            get { return ServiceAssemblyRegistryUsage.Server; }
        }

        public int ServiceCount
        {
            get { return _services.Count; }
        }

        public Uri ServiceUri
        {
            get
            {
                return _serviceUri;
            }
        }

        /// <summary>
        /// Returns null for any class never stored as a singleton; the key must be the concrete
        /// class, since the map is never keyed by interface.
        /// </summary>
        public object GetSingletonService(Type serviceType)
        {
            object serviceObject = null;
            if (_singletonServices.ContainsKey(serviceType))
                serviceObject = _singletonServices[serviceType].ServiceObject;

            return serviceObject;
        }

        /// <summary>
        /// Compares against the endpoint contract's full type name; the break leaves only the
        /// endpoint loop, so later hosts are still scanned while the result stays true.
        /// </summary>
        public bool IsServiceSupported(string fullServiceName)
        {
            Boolean supported = false;
            foreach (ServiceHost service in _services)
            {
                foreach (ServiceEndpoint endpoint in service.Description.Endpoints)
                {
                    if (endpoint.Contract.ContractType.FullName == fullServiceName)
                    {
                        supported = true;
                        break;
                    }
                }
            }
            return supported;
        }

        /// <summary>
        /// Null when no endpoint matches; if several hosts expose the same contract, the last host
        /// scanned supplies the address.
        /// </summary>
        public SupportedService GetSupportedService(string fullServiceName)
        {
            SupportedService retval = null;
            foreach (ServiceHost service in _services)
            {
                foreach (ServiceEndpoint endpoint in service.Description.Endpoints)
                {
                    if (endpoint.Contract.ContractType.FullName == fullServiceName)
                    {
                        retval = new SupportedService(endpoint.Address.Uri, endpoint.Contract.ContractType.FullName, endpoint.Contract.ContractType.AssemblyQualifiedName);
                        break;
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// One entry per endpoint, so a host with several endpoints contributes several; with no
        /// hosts the list is empty.
        /// </summary>
        public IList<SupportedService> GetSupportedServices()
        {
            IList<SupportedService> retval = new List<SupportedService>();
            foreach (ServiceHost service in _services)
            {
                foreach (ServiceEndpoint endpoint in service.Description.Endpoints)
                    retval.Add(new SupportedService(endpoint.Address.Uri, endpoint.Contract.ContractType.FullName, endpoint.Contract.ContractType.AssemblyQualifiedName));
            }
            return retval;
        }

        /// <summary>
        /// Ordinary registration passes false, so IgnoreService attributes are honoured and only
        /// attribute-marked singletons share an instance.
        /// </summary>
        public override void PerformServiceRegistration(Type serviceClass, Type serviceInterface)
        {
            AddService(serviceClass, serviceInterface, false);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns quietly for null types, callback contracts and ignored types, and logs then
        /// returns when the attribute or its BindingType is missing. Any exception is logged and
        /// rethrown, so a failed host never reaches _services.
        /// </summary>
        private void AddService(Type serviceType, Type serviceInterface, Boolean isLocalFailOverService)
        {
            try
            {
                if (serviceType == null || serviceInterface == null)
                    return;

                ServiceInterfaceAttribute serviceInterfaceAttribute = GetServiceInterfaceAttribute(serviceInterface);
                if (serviceInterfaceAttribute == null)
                {
                    _log.Error("Error in AddService. {0} does not contain ServiceInterfaceAttribute", serviceInterface.Name);
                    return;
                }

                if (serviceInterfaceAttribute.IsCallback)
                    return;

                if (!isLocalFailOverService && (HasIgnoreServiceAttribute(serviceType) || HasIgnoreServiceAttribute(serviceInterface)))
                    return;

                Binding binding = null;
                if (serviceInterfaceAttribute.BindingType == null)
                {
                    _log.Error("Error in AddService. {0} does not define a BindingType", serviceInterface.Name);
                    return;
                }

                // Create the service addresses
                Uri theServiceUri = null;

                // See if an override was specified for the service
                String overrideValue = ConfigurationManager.AppSettings[serviceInterface.FullName];
                // Two keys are tried in turn: for contract Ns.IFoo, appSettings "Ns.IFoo" first,
                // then "Ns.IFoo.Service".
                if (overrideValue == null)
                    overrideValue = ConfigurationManager.AppSettings[serviceInterface.FullName + ".Service"];
                
                if (overrideValue != null)
                {
                    UriBuilder serviceBuilder = new UriBuilder(overrideValue);
                    theServiceUri = new Uri(UriResolver.ResolveUri(serviceBuilder.Scheme, serviceBuilder.Host, serviceBuilder.Port), serviceInterface.FullName);
                }
                else
                {
                    // Keeps the registry host, swaps in the attribute's scheme and asks
                    // GetAdjustedPortForScheme for the port derived from the base port for that
                    // scheme.
                    UriBuilder serviceBuilder = new UriBuilder(_serviceUri);
                    serviceBuilder.Scheme = serviceInterfaceAttribute.DefaultScheme;
                    serviceBuilder.Port = GetAdjustedPortForScheme(serviceBuilder.Scheme, serviceBuilder.Port);
                    theServiceUri = new Uri(serviceBuilder.Uri, serviceInterface.FullName);
                }

                // Broadcast contracts keep host, port and path from the address above but switch
                // to the soap.udp scheme.
                if (serviceInterfaceAttribute.IsBroadcast)
                {
                    UriBuilder serviceBuilder = new UriBuilder(theServiceUri);
                    serviceBuilder.Scheme = "soap.udp";
                    theServiceUri = serviceBuilder.Uri;
                }
                
                // Create a ServiceHost for the service
                ServiceHost service = null;
                // Singleton and fail-over hosts wrap a shared instance; the others are built from
                // the type so WCF creates instances itself. A class without a parameterless
                // constructor yields a null host, and the AddServiceEndpoint call below then
                // throws into the catch.
                if (serviceInterfaceAttribute.IsSingleton || isLocalFailOverService)
                    service = CreateSingletonService(serviceType, theServiceUri);
                else
                    service = new ServiceHost(serviceType, theServiceUri);

                // Add the endpoint to the service
                binding = GetBinding(serviceInterfaceAttribute.BindingType, serviceInterfaceAttribute.BindingConfigName);
                // A binding that cannot be built aborts this registration by throwing, unlike the
                // missing-attribute cases that only log.
                if (binding == null)
                {
                    string errMsg = string.Format("Unable to create binding for {0}", serviceInterface.Name);
                    _log.Error(errMsg);
                    throw new System.NullReferenceException(errMsg);
                }

                service.AddServiceEndpoint(serviceInterface, binding, theServiceUri);

                // Behaviors must be in the description before Open, which is when the host applies
                // them.
                AddServiceBehaviors(serviceInterfaceAttribute, service, binding);

                // Open the ServiceHost to accept messages
                service.Open();
                // Listed only after Open succeeds, so StopServices never sees hosts that failed to
                // open.
                _services.Add(service);

                _log.Info("Registered Service:{0} Uri:{1} Contract:{2} Binding:{3} Config:{4} Open:{5} Send:{6} Receive:{7} Close:{8}"
                    , service.Description.Name, service.Description.Endpoints[0].ListenUri, service.Description.Endpoints[0].Contract.ContractType.Name
                    , service.Description.Endpoints[0].Binding.GetType().Name, serviceInterfaceAttribute.BindingConfigName
                    , service.Description.Endpoints[0].Binding.OpenTimeout, service.Description.Endpoints[0].Binding.SendTimeout
                    , service.Description.Endpoints[0].Binding.ReceiveTimeout, service.Description.Endpoints[0].Binding.CloseTimeout);
            }
            catch (Exception e)
            {
                _log.Error("Exception in AddService: {0}: {1}", serviceType.ToString(), e.Message);
                // Rethrowing fails the whole registration for the caller; within
                // RegisterLocalServices the remaining pairs are then not registered.
                throw e;
            }
        }

        /// <summary>
        /// Applies the named behavior set, the per-host session behavior and optional HTTP
        /// metadata, in that order.
        /// </summary>
        private void AddServiceBehaviors(ServiceInterfaceAttribute attribute, ServiceHost service, Binding binding)
        {
            if (!string.IsNullOrEmpty(attribute.ServiceBehaviorConfigName))
            {
                Boolean foundServiceBehavior = false;
                if (_serviceBehaviorElements.ContainsKey(attribute.ServiceBehaviorConfigName))
                {
                    foundServiceBehavior = true;

                    _log.Info("Adding Service behavior {0} to {1}", attribute.ServiceBehaviorConfigName, service.Description.Name);

                    ServiceBehaviorElement behaviorConfig = _serviceBehaviorElements[attribute.ServiceBehaviorConfigName];
                    // Each configured element is instantiated through its BehaviorType's
                    // parameterless constructor and skipped when none exists; only throttling
                    // elements have their settings copied, other behaviors keep default property
                    // values.
                    foreach(BehaviorExtensionElement ext in behaviorConfig)
                    {
                        ConstructorInfo constructor = ext.BehaviorType.GetConstructor(Type.EmptyTypes);
                        if (constructor != null)
                        {
                            IServiceBehavior behavior = constructor.Invoke(new object[] { }) as IServiceBehavior;
                            if (ext is ServiceThrottlingElement && behavior is ServiceThrottlingBehavior)
                            {
                                (behavior as ServiceThrottlingBehavior).MaxConcurrentCalls = (ext as ServiceThrottlingElement).MaxConcurrentCalls;
                                (behavior as ServiceThrottlingBehavior).MaxConcurrentInstances = (ext as ServiceThrottlingElement).MaxConcurrentInstances;
                                (behavior as ServiceThrottlingBehavior).MaxConcurrentSessions = (ext as ServiceThrottlingElement).MaxConcurrentSessions;
                            }
                            // Overwrite the code based behavior
                            if (service.Description.Behaviors.Contains(behavior.GetType()))
                                service.Description.Behaviors.Remove(behavior.GetType());
                            // Removing by type first keeps at most one behavior of each type, so
                            // the configured instance replaces any added earlier.
                            service.Description.Behaviors.Add(behavior);
                        }
                    }

                    _log.Info("ServiceBehavior {0} added to {1}", attribute.ServiceBehaviorConfigName, service.Description.Name);
                }
                else if (_serviceBehaviors.ContainsKey(attribute.ServiceBehaviorConfigName))
                {
                    foundServiceBehavior = true;

                    _log.Info("Adding Service behavior {0} to {1}", attribute.ServiceBehaviorConfigName, service.Description.Name);

                    // The same behavior instances are added to every host whose attribute names
                    // this list.
                    ServiceBehaviorList serviceBehaviors = _serviceBehaviors[attribute.ServiceBehaviorConfigName];
                    foreach (IServiceBehavior behavior in serviceBehaviors)
                    {
                        // Overwrite the code based behavior
                        if (service.Description.Behaviors.Contains(behavior.GetType()))
                            service.Description.Behaviors.Remove(behavior.GetType());

                        service.Description.Behaviors.Add(behavior);
                    }
                }
                
                // A missing named behavior only logs a warning; the host still opens without it.
                if (!foundServiceBehavior)
                    _log.Warn("Service behavior {0} required by {1} but not provided", attribute.ServiceBehaviorConfigName, service.Description.Name);
            }

            // Every non-broadcast host gets its own new ServerSessionBehavior; broadcast hosts get
            // none.
            if (!attribute.IsBroadcast)
                service.Description.Behaviors.Add(new ServerSessionBehavior());

            // Allow for a ?WSDL to be sent to a caller
            if (attribute.ExposeMetadata && binding.Scheme == "http")
            {
                // A metadata behavior already present, for instance from a named behavior set, is
                // left as configured rather than having HttpGetEnabled forced.
                if (!service.Description.Behaviors.Contains(typeof(ServiceMetadataBehavior)))
                {
                    ServiceMetadataBehavior metadataBehavior = new ServiceMetadataBehavior();
                    metadataBehavior.HttpGetEnabled = true;
                    service.Description.Behaviors.Add(metadataBehavior);
                }
            }
        }

        /// <summary>
        /// Reuses the instance stored for the type, including one from RegisterLocalServices, so
        /// several contracts of one class share it; otherwise constructs and stores one. Returns
        /// null without storing when no parameterless constructor exists. WCF accepts an instance
        /// host only when the class uses InstanceContextMode.Single, else Open throws.
        /// </summary>
        private ServiceHost CreateSingletonService(Type serviceType, Uri address)
        {
            ServiceHost service = null;
            object serviceInstance = null;

            if (_singletonServices.ContainsKey(serviceType))
            {
                serviceInstance = _singletonServices[serviceType].ServiceObject;
            }
            else
            {
                // Create a service object
                ConstructorInfo constructor = serviceType.GetConstructor(Type.EmptyTypes);
                if (constructor != null)
                {
                    serviceInstance = constructor.Invoke(new object[] { });

                    // Add it to the singleton services
                    SingletonService singletonService = new SingletonService();
                    singletonService.ServiceObject = serviceInstance;
                    _singletonServices.Add(serviceType, singletonService);
                }
            }

            if (serviceInstance != null)
                service = new ServiceHost(serviceInstance, address);

            return service;
        }

        /// <summary>
        /// Add the local services into the service registry.
        /// </summary>
        /// <param name="localServices"></param>
        public void RegisterLocalServices(IDictionary<Type, Object> localServices)
        {
            // First pass stores every instance before any host opens, so CreateSingletonService
            // finds them instead of constructing new objects. Key is the runtime type: a second
            // instance of an already stored type is ignored and the first is served for both
            // contracts.
            foreach (KeyValuePair<Type, Object> pair in localServices)
            {
                Type serviceType = pair.Value.GetType();
                if (!_singletonServices.ContainsKey(serviceType))
                {
                    SingletonService singletonService = new SingletonService();
                    singletonService.ServiceObject = pair.Value;
                    singletonService.AllowDisposal = false; // This service came from the outside
                    _singletonServices.Add(serviceType, singletonService);
                }
            }

            foreach (KeyValuePair<Type, Object> pair in localServices)
            {
                Type serviceType = pair.Value.GetType();
                // True forces the singleton path and bypasses IgnoreService attributes for local
                // services.
                AddService(serviceType, pair.Key, true);
            }
        }

        /// <summary>
        /// Several behaviors may accumulate under one name and are applied in insertion order; only
        /// hosts registered afterwards receive them, since behaviors are attached at registration.
        /// </summary>
        public void AddServiceBehavior(String behaviorConfigName, IServiceBehavior behavior)
        {
            if (!_serviceBehaviors.ContainsKey(behaviorConfigName))
                _serviceBehaviors.Add(behaviorConfigName, new WcfServiceRegistry.ServiceBehaviorList());

            _serviceBehaviors[behaviorConfigName].Add(behavior);
        }

        /// <summary>
        /// Starts the close of every channel dispatcher and then of the host without waiting
        /// between them, then waits for all. A failure starting a dispatcher close aborts that
        /// dispatcher; a failure elsewhere aborts the whole host; both are logged.
        /// </summary>
        private void StopServices()
        {
            List<IAsyncResult> completeList = new List<IAsyncResult>();
            
            // The list's lock is held across starting and waiting on every close.
            lock (_services)
            {
                foreach (ServiceHost service in _services)
                {
                    if (service.State != CommunicationState.Closed)
                    {
                        // Make a list of all the pending closes, so that they can be closed in parallel
                        try
                        {
                            foreach (ChannelDispatcher channelDispatcher in service.ChannelDispatchers)
                            {
                                try
                                {
                                    completeList.Add(CloseCommunicationObject(channelDispatcher));
                                }
                                catch (Exception e)
                                {
                                    channelDispatcher.Abort();
                                    _log.Error("Exception closing ChannelDispatcher: {0}: {1}", service.Description, e.Message);
                                }
                            }

                            completeList.Add(CloseCommunicationObject(service));
                        }
                        catch (Exception e)
                        {
                            service.Abort();
                            _log.Error("Exception closing ServiceHost: {0}: {1}", service.Description, e.Message);
                        }
                    }
                }

                // Wait for the pending closes to complete
                int openCount = 1;
                // The loop repeats until every close reports completion, waiting up to 500 ms on
                // each close that is still pending. There is no overall timeout, so one close that
                // never completes blocks disposal. An empty list passes through at once; a close that could not begin (aborted, no result)
                // is not waited for.
                while (openCount > 0)
                {
                    // Reset on every pass; e.g. with three closes and one still running, the pass
                    // counts 1, waits up to 500 ms and a further pass rechecks all three.
                    openCount = 0;
                    foreach (IAsyncResult result in completeList)
                    {
                        if (result != null && !result.IsCompleted)
                        {
                            openCount++;
                            // The wait's own result is ignored; completion is read again through
                            // IsCompleted on the next pass.
                            result.AsyncWaitHandle.WaitOne(500, false);
                        }
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Delegate shape for a method that receives a callback object of the given type.
    /// </summary>
    public delegate void CallbackMethodDelegate<TInterfaceType>(TInterfaceType callback);
}
