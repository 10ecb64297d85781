/*
 * Describes discovery as broadcast one-way UDP messages in query and answer pairs: asking whether
 * servers or a named service are available, and announcing them. The notifications interface has
 * one event per contract operation plus four events with no matching operation.
 */
using System;
using System.ServiceModel;

namespace Melbevia.Platform.WcfTransport.Management
{
	using Melbevia.Platform.WcfTransport.Channels;

	[ServiceContract(Namespace = "http://Melbevia.Platform.WcfTransport.Management", SessionMode = SessionMode.NotAllowed)]
	[ServiceInterface(BindingType = typeof(UdpBinding), IsSingleton = true, IsBroadcast = true)]
	public interface IDiscoveryService
	{
		/// <summary>
		/// One-way: the sender gets no reply or fault, so any answer must arrive as a separate
		/// message.
		/// </summary>
		[OperationContract(IsOneWay = true)]
		void OnIsServerAvailable();

		[OperationContract(IsOneWay = true)]
		void OnServerAvailable(ServerAvailableEventArgs args);

		[OperationContract(IsOneWay = true)]
		void OnIsServiceSupported(ServiceStatusEventArgs args);

		[OperationContract(IsOneWay = true)]
		void OnServiceSupported(ServiceStatusEventArgs args);
	}

  public interface IDiscoveryServiceNotifications
  {
		/// <summary>
		/// Plain EventArgs, as the matching operation OnIsServerAvailable takes no argument.
		/// </summary>
		event EventHandler<EventArgs> IsServerAvailable;
	  event EventHandler<ServerAvailableEventArgs> ServerAvailable;
	  event EventHandler<ServiceStatusEventArgs> IsServiceSupported;
	  event EventHandler<ServiceStatusEventArgs> ServiceSupported;

    event EventHandler<ServerAvailableEventArgs> NewServerAvailable;
    event EventHandler<ServiceStatusEventArgs> ServiceStatusChanged;
    event EventHandler<ServerInDoubtEventArgs> ServerInDoubtChanged;
    event EventHandler<MasterStatusChangeEventArgs> MasterStatusChanged;
  }
}
