using System;
using System.Collections.Generic;
using System.Collections;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Reflection;
using System.IO;
using System.Xml;

using Melbevia.Platform.Logging;

namespace Melbevia.Platform.WcfTransport
{
	/// <summary>
	/// The abstract class ServiceRegistry provides the basic registry implementation for Melbevia WCF services.
	/// 
	/// It provides the base methods to register one or more service class interfaces, register
	/// assemblies and perform a configuration based service registration.	
	/// </summary>
	public abstract class ServiceRegistry : IDisposable, IRegistry
	{
		protected string _assemblyPath;

		/// <summary>
		/// The registry usage that this registry serves.
		/// </summary>
		public abstract ServiceAssemblyRegistryUsage RegistryUsage { get; }

		/// <summary>
		/// Holds interface names, not full names, so two interfaces with the same simple name in
		/// different namespaces share one entry.
		/// </summary>
		protected ArrayList _whiteListedInterfaces = new ArrayList();

		/// <summary>
		/// The constructor for the ServiceRegistry class.
		/// </summary>
		public ServiceRegistry() { }
		/// <summary>
		/// The assembly search path when it is not in the immediate path.
		/// </summary>
		public string AssemblySearchPath
		{
			get { return _assemblyPath; }
			set { _assemblyPath = value; }
		}

		/// <summary>
		/// This method returns an array of names of interfaces that were white listed by the ServiceInterfaceWhiteListAttribute.
		/// </summary>
		public string[] WhiteListInterfaces
		{
			get
			{
				return (string[]) _whiteListedInterfaces.ToArray(typeof(System.String));
			}
		}

		/// <summary>
		/// Implemented by each concrete host; serviceClass is null when only an interface was
		/// registered.
		/// </summary>
		public abstract void PerformServiceRegistration(Type serviceClass, Type serviceInterface);

		/// <summary>
		/// Register the assemblies with the names in the provided collection
		/// </summary>
		public void RegisterAssemblies(ICollection assemblyNamesOrAssemblies)
		{
			// Each item must be a string name or an Assembly; any other item throws, after earlier
			// items have already been registered.
			foreach( object o in assemblyNamesOrAssemblies)
			{
				if ( o is string )
				{
					RegisterAssembly( o as string );
				}
				else if ( o is Assembly )
				{
					RegisterAssembly( o as Assembly );
				}
				else
				{
					throw new InvalidOperationException("Assembly names or assemblies must be passed in the collection.");
				}
			}
		}

		/// <summary>
		/// Register all annotated service interfaces within the provided assembly
		/// </summary>
		public void RegisterAssembly(string assemblyName)
		{
			try
			{
				Assembly assembly = this.LoadAssembly(assemblyName);
				RegisterAssembly(assembly);
			}
			catch ( Exception ex )
			{
				// Load and registration errors are both reported as a load failure, with the real
				// cause kept as the inner exception.
				string message = string.Format("Unable to load assembly: {0}", assemblyName);
				_log.Error(message);
				throw new InvalidOperationException(message, ex);
			}
		}

		/// <summary>
		/// Register all annotated service interfaces within the provided assembly
		/// </summary>
		public void RegisterAssembly(Assembly assembly)
		{
			this.RegisterAssembly(assembly, ServiceRegistryFilter.All);
		}

		/// <summary>
		/// Register all annotated service interfaces within the provided assembly
		/// </summary>
		public void RegisterAssembly(Assembly assembly, ServiceRegistryFilter filter )
		{
			// Every type is offered, including classes; each ServiceInterface-marked interface they
			// implement that does not require explicit registration is then registered, so a shared
			// interface can be registered once per implementing class.
			foreach( Type type in assembly.GetTypes() )
			{
				ServiceInterfaceAttribute serviceInterfaceAttribute = (ServiceInterfaceAttribute)Attribute.GetCustomAttribute(type, typeof(ServiceInterfaceAttribute));
				// Only types marked RequireExplicitRegistration are skipped here; unmarked classes
				// still pass through to have their interfaces checked.
				if (serviceInterfaceAttribute == null
					||
					!(serviceInterfaceAttribute.RequireExplicitRegistration))
				{
					if (type.IsInterface)
					{
						RegisterSingleService(null, type, filter);
					}
					else
					{
						foreach (Type serviceInterface in type.GetInterfaces())
						{
							ServiceInterfaceAttribute interfaceAttribute = GetServiceInterfaceAttribute(serviceInterface);
							if (interfaceAttribute == null || !interfaceAttribute.RequireExplicitRegistration)
							{
								RegisterSingleService(type, serviceInterface, filter);
							}
						}
					}
				}

			}
		}

		/// <summary>
		/// Register all annotated service interfaces within the provided assemblies
		/// </summary>
		public void RegisterAssembly(string assemblyName, ServiceRegistryFilter filter)
		{
			try
			{
				Assembly assembly = this.LoadAssembly(assemblyName);
				this.RegisterAssembly(assembly, filter);
			}
			catch (Exception ex)
			{
				string message = string.Format("Unable to load assembly: {0}", assemblyName);
				_log.Error(message);
				throw new InvalidOperationException(message, ex);
			}
		}

		/// <summary>
		/// Register service classes from within the provided collection
		/// </summary>
		public void RegisterServices(ICollection serviceClasses)
		{
			foreach( object o in serviceClasses)
			{
				if ( o is Type )
				{
					RegisterService( o as Type );
				}
				else
				{
					throw new InvalidOperationException("Service classes types must be passed in the collection.");
				}
			}
		}

		/// <summary>
		/// Register all exposed interfaces on the provided service class
		/// </summary>
		public void RegisterService(Type serviceClass)
		{
			// An interface passed directly is registered with no service class.
			if (serviceClass.IsInterface)
			{
				RegisterSingleService(null, serviceClass, ServiceRegistryFilter.All);
			}
			else
			{
				foreach( Type serviceInterface in serviceClass.GetInterfaces() )
				{
					RegisterSingleService( serviceClass, serviceInterface, ServiceRegistryFilter.All );
				}
			}
		}

		/// <summary>
		/// Register all exposed interfaces on the provided service class based on the filter.
		/// </summary>
		public void RegisterService(Type serviceClass, ServiceRegistryFilter filter)
		{
			if (serviceClass.IsInterface)
			{
				RegisterSingleService(null, serviceClass, filter );
			}
			else
			{
				foreach( Type serviceInterface in serviceClass.GetInterfaces() )
				{
					RegisterSingleService( serviceClass, serviceInterface, filter );
				}
			}
		}

		/// <summary>
		/// Register all exposed interfaces on the provided service class
		/// </summary>
		public void RegisterService(Type serviceClass, Type serviceInterface)
		{
			RegisterSingleService( serviceClass, serviceInterface, ServiceRegistryFilter.All );
		}

		/// <summary>
		/// Register the interface of the service as an endpoint on the service host
		/// </summary>
		private void RegisterSingleService(Type serviceClass, Type selectedType, ServiceRegistryFilter filter)
		{
			// Interfaces without ServiceInterfaceAttribute are never registered, but may still be
			// white listed below.
			ServiceInterfaceAttribute configAttribute = (ServiceInterfaceAttribute)Attribute.GetCustomAttribute(selectedType, typeof(ServiceInterfaceAttribute));
			if (configAttribute != null)
			{
				bool shouldRegister = false;
				switch (filter)
				{
					case ServiceRegistryFilter.All:
						shouldRegister = true;
						break;

					case ServiceRegistryFilter.BroadcastOnly:
						shouldRegister = configAttribute.IsBroadcast;
						break;
					
					case ServiceRegistryFilter.MulticastOnly:
						shouldRegister = configAttribute.IsMulticast;
						break;
					
					// Unknown filter values register everything, the same as All.
					default:
						shouldRegister = true;
						break;
				}

				if (shouldRegister)
				{
					if (serviceClass != null)
					{
						_log.Info("Registering service class {0} with interface {1}", serviceClass.Name, selectedType.Name );
					}
					else
					{
						_log.Info("Registering interface {0}", selectedType.Name );
					}
					PerformServiceRegistration(serviceClass, selectedType);
				}
			}

			// White listing is independent of the filter and of registration, so an interface
			// filtered out can still appear in WhiteListInterfaces.
			object[] customAttributes = selectedType.GetCustomAttributes( typeof(ServiceInterfaceWhiteListAttribute), true);
			if (  (customAttributes != null) && (customAttributes.Length > 0))
			{
				if ( !_whiteListedInterfaces.Contains(selectedType.Name) )
					_whiteListedInterfaces.Add(selectedType.Name);
			}

		}

		/// <summary>
		/// Register the interface of the service as an endpoint on the service host
		/// </summary>
		public void RegisterService(string assemblyName, string serviceClassName)
		{
			try
			{
				Assembly assembly = this.LoadAssembly(assemblyName);
				// A class name not found in the assembly yields null, which fails inside
				// RegisterService and is reported as a registration failure.
				RegisterService(assembly.GetType(serviceClassName));
			}
			catch ( Exception ex )
			{
				string message = string.Format("Unable to load or register assembly and class: {0}: {1}", assemblyName, serviceClassName);
				_log.Error(message);
				throw new InvalidOperationException(message, ex);
			}
		}

		protected ILogger _log = LoggingFactory.GetLogger();

		#region IDisposable methods
		/// <summary>
		/// Dispose of the unmanaged resources for this class.
		/// </summary>
		public virtual void Dispose()
		{
		}
		#endregion
		/// <summary>
		/// Load and register each configured assembly and each named service class
		/// 
		/// Configured by ServiceAssembly and ServiceClass child elements.
		/// 
		/// <services>
		///		<ServiceAssembly name="Some.Service.Assembly" />
		///		<ServiceClass assembly="Some.Service.Assembly" name="Some.Service.Assembly.SomeService" />
		/// </services>
		/// </summary>
		public void RegisterConfiguredServices(XmlElement element)
		{
			_log.Info("Registering services.");
			if (element == null)
			{
				_log.Error("No services configured");
				return;
			}
			
			try
			{
				// Each assembly and class is registered separately; one failure is logged and the
				// rest continue.
				foreach ( XmlElement assemblyElement in element.SelectNodes("./ServiceAssembly") )
				{
					string assemblyName = assemblyElement.GetAttribute("name");
					try
					{
						_log.Info("Registering service assembly {0}", assemblyName );
						RegisterAssembly( assemblyName );
					}
					catch ( Exception ex )
					{
						_log.Error("Failed to register service assembly {0}: {1}", assemblyName, ex );
					}
				}

				// Service classes are registered after all whole assemblies, so a class also in a
				// listed assembly may be registered twice.
				foreach ( XmlElement classElement in element.SelectNodes("./ServiceClass") )
				{
					string assemblyName = classElement.GetAttribute("assembly");
					string className = classElement.GetAttribute("name");
					try
					{
						_log.Info("Registering service class {0}:{1}", assemblyName, className );
						RegisterService( assemblyName, className );
					}
					catch ( Exception ex )
					{
						_log.Error("Failed to register service class {0}:{1}: {2}", assemblyName, className, ex );
					}
				}
			}
			catch ( XmlException ex )
			{
				_log.Error("Invalid service config XML: {0}", ex);
			}
		}

		/// <summary>
		/// Method to perform (optional) assembly inspection and load the assembly.
		/// </summary>
		/// <param name="assemblyName">The assembly name to load.</param>
		/// <returns>The assembly.</returns>
		protected virtual Assembly LoadAssembly(string assemblyName)
		{
			Assembly result = null;
			if (AssemblySearchPath != null)
			{
				AssemblyName propName = new AssemblyName(assemblyName);
				// Only the simple name is kept, so version and culture in the name are dropped and
				// the file loaded is search path + name + ".dll".
				string path = Path.Combine(AssemblySearchPath, propName.Name);
				path += ".dll";
				result = Assembly.LoadFrom(path);
			}
			else
			{
				result = Assembly.Load(assemblyName);
			}
			return result;
		}

		/// <summary>
		/// Method to retrieve and return the service interface attribute.
		/// </summary>
		/// <param name="serviceInterface">The service interface for which to retrieve the attribute.</param>
		/// <returns>The ServiceInterface attribute object.</returns>
		protected virtual ServiceInterfaceAttribute GetServiceInterfaceAttribute(Type serviceInterface)
		{
			return (ServiceInterfaceAttribute)Attribute.GetCustomAttribute(serviceInterface, typeof(ServiceInterfaceAttribute));
		}

		/// <summary>
		/// Returns the Binding object for the specified Binding type and configuration name.
		/// </summary>
		/// <param name="type">The type of Binding requested.</param>
		/// <param name="configName">The named configuration for the type of binding requested.</param>
		/// <returns>The instance of the specified binding type </returns>
		protected virtual Binding GetBinding(Type type, string configName)
		{
			Binding result = null;
			// An empty config name builds the binding from defaults; otherwise the string
			// constructor reads the named binding configuration. A null config name throws here.
			if (configName.Length == 0)
			{
				ConstructorInfo bindingCtor = type.GetConstructor(System.Type.EmptyTypes);
				if (bindingCtor == null)
				{
                    _log.Error("Error in GetBinding. Unable to get constructor for binding {0}", type.Name);
					return null;
				}
				result = bindingCtor.Invoke(null) as Binding;
			}
			else
			{
				ConstructorInfo bindingCtor = type.GetConstructor(new Type[] { typeof(string)});
				if (bindingCtor == null)
				{
                    _log.Error("Error in GetBinding. Unable to get parameter constructor for binding {0}", type.Name);
					return null;
				}
				result = bindingCtor.Invoke(new object[] { configName }) as Binding;
			}
			return result;
		}

		/// <summary>
		/// Method returns true if the service interface type and class implementing it should not be registered.
		/// </summary>
		/// <param name="serviceType">A class interface or class type.</param>
		/// <returns>true if the class and assembly are to be ignored for service interface registration.</returns>
		protected virtual bool HasIgnoreServiceAttribute(Type serviceType)
		{
			bool retVal=false;
			if (serviceType != null)
			{
				object attr = Attribute.GetCustomAttribute(serviceType, typeof(IgnoreServiceInterfaceAttribute));
				
				// if the attribute is not there, return false.
				retVal = ( attr != null );
			}
			return retVal;
		}

		/// <summary>
		/// Adjusts the basePort value based on the provided scheme, and the settings in the UriResolver class.
		/// for example if the base port is 8080, and the scheme is http, then the port is 0, and http will
		/// be used for a listening port.
		/// </summary>
		/// <param name="scheme">The uri scheme.</param>
		/// <param name="basePort">The default base port number.</param>
		/// <returns>The adjusted port number.</returns>
		protected virtual int GetAdjustedPortForScheme(string scheme, int basePort)
		{
			return UriResolver.GetAdjustedPortForScheme(scheme, basePort);
		}

		#region Async Close

		/// <summary>
		/// Method to close a CommunicationObject. The method provides the proper try/catch for the call to the EndClose
		/// callback method. The call back method is CloseCommunicationObjectCompleted.
		/// </summary>
		/// <param name="commObject">The Communication object to close. The object usually derives from the CommunicationObject core
		/// object.</param>
		/// <returns>The asynchronous result object which can be used if one desires to pend until the close of the communication object
		/// has completed.</returns>
		protected virtual IAsyncResult CloseCommunicationObject(CommunicationObject commObject)
		{
			// Close is given three seconds before WCF times it out.
			TimeSpan timeout = new TimeSpan(0, 0, 3);
			
			IAsyncResult result = null;
			try
			{
				result = commObject.BeginClose(timeout, new AsyncCallback(CloseCommunicationObjectCompleted), commObject);
			}
			catch (CommunicationException ) 
			{
				// A channel that fails to begin closing is aborted so it does not stay half open;
				// the result is then null.
				commObject.Abort();
			}
			catch (TimeoutException ) 
			{
				commObject.Abort();
			}
			catch (Exception exception) 
			{
				commObject.Abort();
				_log.Error("Exception in CloseCommunicationObject: {0}", exception.Message);
			}
			return result;
		}

		/// <summary>
		/// Method to complete the closing of a CommunicationObject. The method provides the getting of the exception in the
		/// receipt of the the CommunicationObject object (the AsyncState on the AsyncResult object). This method should be
		/// wired up to the call back handler of the BeginClose method in a CommunicationObject.
		/// <see cref="CloseCommunicationObject"/>.
		/// </summary>
		/// <param name="ar">The AsyncResult object for the CommunicationObject.</param>
		protected virtual void CloseCommunicationObjectCompleted(IAsyncResult ar)
		{
			try
			{
				// A null result is ignored; the catch blocks below would then fail on
				// ar.AsyncState.
				if (ar != null)
				{
					((CommunicationObject)ar.AsyncState).EndClose(ar);
				}
			}
			catch (CommunicationException)
			{
				((CommunicationObject)ar.AsyncState).Abort();
			}
			catch ( TimeoutException ) 
			{
				((CommunicationObject)ar.AsyncState).Abort();
			}
			catch (Exception exception) 
			{
				((CommunicationObject)ar.AsyncState).Abort();
				_log.Error("Exception in CloseCommunicationObjectCompleted: {0}", exception.Message);
			}
		}

		#endregion
	}
}
