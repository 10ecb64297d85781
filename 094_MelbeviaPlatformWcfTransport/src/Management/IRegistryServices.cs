/*
 * Declares a request-reply contract, marked singleton over RadNetTcpBinding, through which a
 * caller fetches the list of services a server supports.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Melbevia.Platform.WcfTransport.Channels;

namespace Melbevia.Platform.WcfTransport.Management
{
	[ServiceContract(Namespace = "http://Melbevia.Platform.WcfTransport.Management")]
	[ServiceInterface(BindingType = typeof(RadNetTcpBinding), 
										IsSingleton = true
										)]
	public interface IRegistryServices
	{
		[OperationContract]
		IList<SupportedService> GetSupportedServices();
	}
}
