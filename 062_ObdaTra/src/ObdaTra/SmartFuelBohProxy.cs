using System;

using TelteBex;
using VelroTec;
using SybeDorServiceProxy;

namespace ObdaTra
{
	[ZallenixRemoteSingleton("ObdaTra.SmartFuelBohProxy.rem", "ZallenixSmartFuelLoyalty")]
	public class SmartFuelBohProxy : MarshalByRefObject, ISmartFuelServerProxy, IDisposable
	{
		/// <summary>
		/// Shared by all callers. CreateObject sets it and Dispose releases it.
		/// </summary>
		private static SmartFuelRequestProcessorBase loyaltyProcessor = null;
		private static ISmartFuelServerProxy myXmlRpcProxy = null;
		private bool isDisposed = false;

		private SmartFuelRequestProcessorBase requestProcessor = null;

		public static ISmartFuelServerProxy CreateObject()
		{
				// Builds the processor and proxy on the first call only. Later calls return the
				// same proxy.
				if (myXmlRpcProxy == null)
				{
					global::ObdaTra.LoyaltyLog.Writer.Write("Creating SmartFuelBohProxy object");

					loyaltyProcessor = new SmartFuelBohRequestProcessor(new SmartFuelWebServiceProxy(), global::ObdaTra.LoyaltyLog.Writer);

					myXmlRpcProxy = new SmartFuelBohProxy(loyaltyProcessor);

					global::ObdaTra.LoyaltyLog.Writer.Write("Creating SmartFuelBohProxy object created");

				}
			return myXmlRpcProxy;
		}

		/// <summary>
		/// Returning null gives the remoted object an unlimited lease, so remoting does not discard
		/// it while idle.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}

		#region Constructor/Destructor
		/// <summary>
		/// Constructor. 
		/// </summary>
		/// <param name="processor"></param>
		protected SmartFuelBohProxy(SmartFuelRequestProcessorBase processor)
		{
			requestProcessor = processor;
		}

		/// <summary>
		/// Finalizer, releases only unmanaged resources.
		/// </summary>
		~SmartFuelBohProxy()
		{
			Dispose(false);
		}
		#endregion Constructor/Destructor

		#region IDisposable Members

		/// <summary>
		/// Releases all resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Protected version of Dispose; managed resources are only released when disposing.
		/// </summary>
		/// <param name="disposing"></param>
		protected void Dispose(bool disposing)
		{
			// The finalizer passes false, so the processor is only disposed by an explicit Dispose
			// call.
			if (!isDisposed)
			{
				if (disposing)
				{
					// Release all managed resources.
					loyaltyProcessor.Dispose();
					loyaltyProcessor = null;
				}
			}
			// Set on every path, so any later call does nothing.
			isDisposed = true;
		}
		#endregion IDisposable Members

		#region Public Methods

		/// <summary>
		/// Just passed through.
		/// </summary>
		public bool Ping()
		{
			// Connection is permanent until we get a log off message.
			return true;
		}

		/// <summary>
		/// Just passed through.
		/// </summary>
		public bool Connect()
		{
			// Connection is permanent until we get a log off message.
			return true;
		}

		/// <summary>
		/// Just passed through.
		/// </summary>
		public bool CloseConnection()
		{
			// Connection is permanent until we get a log off message.
			return true;
		}

        public SmartFuelAccumulationResponse HandleRequest(SmartFuelAccumulationRequest request)
		{
			// Passes the request straight to the processor given at construction. Nothing is
			// checked or locked here.
			return requestProcessor.Authorize(request);
		}

		#endregion
	}
}
