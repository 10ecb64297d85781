using System;

namespace Melbevia.Platform.WcfTransport.Client
{
	/// <summary>
	/// A call through a client proxy failed on the wire; ServerUri is the base address of the
	/// server the call went to.
	/// </summary>
	public class InvokeServiceExceptionEventArgs : EventArgs
	{
		public InvokeServiceExceptionEventArgs(Uri serverUri, Type serviceType, Exception exception)
		{
			ServerUri = serverUri;
			ServiceType = serviceType;
			Exception = exception;
		}

		public Uri ServerUri { get; private set; }
		public Type ServiceType { get; private set; }
		public Exception Exception { get; private set; }
	}

	public enum ServiceState
	{
		Opened,
		Faulted,
		Closed
	}

	/// <summary>
	/// The channel of a duplex activator changed state.
	/// </summary>
	public class ServiceStateEventArgs : EventArgs
	{
		public ServiceStateEventArgs(ServiceState state)
		{
			State = state;
		}

		public ServiceState State { get; private set; }
	}
}
