/*
 * Declares a duplex net.tcp contract: a client calls Subscribe, and the service can then call it
 * back through IGuestManagerCallback, with GuestManagerCallback named as the handler type.
 * SessionMode.Allowed permits sessions but does not require them.
 */
namespace GuestManagerCommon
{
	#region Using Directives
	using System.ServiceModel;

	using Melbevia.Platform.WcfTransport;
	#endregion

	/// <summary>
	/// Provides the service contract definition to setup the NetTcpBinding binding.
	/// </summary>
	[ServiceInterface( BindingType = typeof( MyDualNetTcpBinding ),
						CallbackHandlerType = typeof( GuestManagerCallback ),
						ServiceBehaviorConfigName = "defaultServiceBehavior" )]
	[ServiceContract( Namespace = "net.tcp://GuestManagerServices",
						SessionMode = SessionMode.Allowed,
						CallbackContract = typeof( IGuestManagerCallback ) )]
	public interface IGuestManagerSubscription
	{
        [OperationContract]
        void Subscribe();
	}
}
