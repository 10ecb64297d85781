/*
 * Runs a configuration pass by loading each named assembly, creating every concrete type in it
 * that implements the requested interface, and passing each new instance to the subclass's
 * ConfigureFromObject. The subclass decides what to do with the instances; this class only finds
 * and builds them.
 */
using System;
using System.Reflection;
using Melbevia.Platform;

namespace Melbevia.Platform.Configuration
{
	/// <summary>
	/// Summary description for AssemblyConfigurator.
	/// </summary>
	public abstract class AssemblyConfigurator : Configurator
	
	{		
		protected string[] m_Assemblies;
		protected Type m_RequestedInterfaceType;

		protected abstract void ConfigureFromObject(IConfigurable configurable, object obj);

		public AssemblyConfigurator(Type interfaceType, params string[] assemblyNames) {
			m_RequestedInterfaceType = interfaceType;
			// The names are copied, so later changes to the caller's array do not change which
			// assemblies are searched.
			m_Assemblies = (string[]) assemblyNames.Clone();
		}
		
		public override void Configure(IConfigurable configurable) {
			base.Configure(configurable);
			
			foreach (string assemblyName in m_Assemblies) {
				try {
					Assembly assembly = Assembly.Load(assemblyName);
					if (assembly != null) {
						
						foreach (Type type in assembly.GetTypes())
						{
							// The interface is matched by full name, so a type implementing a
							// same-named interface from another assembly also matches.
							if (!type.IsAbstract && type.GetInterface(m_RequestedInterfaceType.FullName) != null)
							{
								// Each matched type needs a public parameterless constructor; any
								// failure here is caught below.
								ConstructorInfo constructor = type.GetConstructor(Type.EmptyTypes);
								object instance = constructor.Invoke(null);
								ConfigureFromObject(configurable, instance);
							}				
						}
					}
				}
				catch (System.Exception e) {					
					// The first failing assembly stops the loop. Assemblies after it are not
					// processed, and those before it keep their effects.
					throw new InvalidOperationException (string.Format("Errors loading config from assembly {0} in AssemblyConfigurator.Configure: {1}", assemblyName, e.Message), e);
				}
			}
		}
	}
}
