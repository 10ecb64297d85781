namespace Melbevia.Platform.WcfTransport.Client
{
	using System;
	using System.ServiceModel;
	using System.ServiceModel.Channels;
	using System.ServiceModel.Description;
	using System.ServiceModel.Dispatcher;

	/// <summary>
	/// Puts the client id of the registry on every message the endpoint sends, as the header
	/// "TransportClientId" that the server's ServerSessionMessageInspector reads (its callbacks
	/// then know the originating client).
	/// </summary>
	public class ClientSessionBehavior : IEndpointBehavior, IClientMessageInspector
	{
		private readonly Guid _clientId;

		public ClientSessionBehavior(Guid clientId)
		{
			_clientId = clientId;
		}

		public object BeforeSendRequest(ref Message request, IClientChannel channel)
		{
			request.Headers.Add(MessageHeader.CreateHeader("TransportClientId", "http://Melbevia.Platform.WcfTransport", _clientId));
			return null;
		}

		public void AfterReceiveReply(ref Message reply, object correlationState) { }

		public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
		{
			clientRuntime.MessageInspectors.Add(this);
		}

		public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }
		public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher) { }
		public void Validate(ServiceEndpoint endpoint) { }
	}
}
