namespace GuestManagerCommon
{
	#region Using Directives

	using System.ServiceModel;
	using Melbevia.Platform.WcfTransport;
	// (was using Melbevia.Platform.Wcf.Common: no part declares it and nothing here is taken from it)
	#endregion

	/// <summary>
	/// Has its own binding and behavior config names, separate from the main web contract, so its
	/// endpoint is set up independently.
	/// </summary>
	[ServiceInterface( BindingType = typeof( MyWSHttpBindingEFrequency ),
		ServiceBehaviorConfigName = "myHttpServiceBehaviorEFrequency",
		EndpointBehaviorConfigName = "myHttpEndpointBehaviorEFrequency",
		EndpointIdentityConfigName = "myHttpEndpointIdentityEFrequency" )]
	[ServiceContract( Namespace = "http://GuestManagerTextingServices" )]
	public interface ITextingService
	{
		/// <summary>
		/// Takes and returns one string; the request payload travels encrypted inside it.
		/// </summary>
		[OperationContract]
		[FaultContract( typeof( PELMENIXExceptionDetail ) )]
		string ProcessEncryptedRequest( string Request );
	}
}
