using System;

namespace Melbevia.Platform.WcfTransport
{
	/// <summary>
	/// The IgnoreServiceInterfaceAttribute marks a class to be ignored for all registrations when a call is made to RegisterAssembly, RegisterService,
	/// or RegisterServices on WcfTransport.ServiceRegistry.
	/// 
	/// There are three uses when this attribute is used.
	///		1) On a service class that will service all registered service class interfaces. When applied, no interfaces WILL be registered from it.
	///		2) On an interface that a service class may implement. When applied, the interface WILL NOT be registered.
	///		3) On a service class that implements interfaces, that are mucked out by the IgnoreServiceInterfaceAttribute.
	///			All registered service class interfaces WILL be registered, except those that are on the interface object itself. 
	/// 
	/// NOTE: The IgnoreServiceInterfaceAttribute does NOT propagate where applied. Simply apply this to either, but NOT both object type.
	///	</summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = false)]
	public class IgnoreServiceInterfaceAttribute : Attribute
	{
		/// <summary>
		/// Constructor for the IgnoreServiceInterfaceAttribute.
		/// </summary>
		public IgnoreServiceInterfaceAttribute(){}
	}
}
