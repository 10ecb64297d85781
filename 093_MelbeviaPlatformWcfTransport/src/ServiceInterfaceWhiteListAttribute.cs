using System;

namespace Melbevia.Platform.WcfTransport
{
	/// <summary>
	/// Attribute to specify a WCF service interface by specifying it in a list of response supported interfaces.
	/// 
	/// The attribute is not used in any pipeline operations and simply marks the service as one to return in
	/// a list of supported service interfaces.
	/// </summary>
	[AttributeUsage(AttributeTargets.Interface, Inherited=false, AllowMultiple=false)]
	public class ServiceInterfaceWhiteListAttribute : Attribute
	{
		/// <summary>
		/// Constructs the ServiceInterfaceWhiteListAttribute.
		/// </summary>
		public ServiceInterfaceWhiteListAttribute(){}
	}
}
