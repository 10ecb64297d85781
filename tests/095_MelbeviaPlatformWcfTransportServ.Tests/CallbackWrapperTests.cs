/*
 * Checks that one blocking invoke reaches 65 subscribers, one past the 64 a single wait can take.
 * The test registers the clients on the shared SubscriptionManager and removes them in finally so
 * that other tests do not see them.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Melbevia.Platform.Logging;
using Melbevia.Platform.WcfTransport.Server;
using Xunit;

namespace MelbeviaPlatformWcfTransportServ.Tests
{
	public interface ICountingCallback
	{
		void Notify();
	}

	public class CountingCallback : ICountingCallback
	{
		/// <summary>
		/// The count is static and never reset, so the total of 65 holds only if nothing else calls
		/// Notify on this type.
		/// </summary>
		public static int Calls;
		public void Notify() { Interlocked.Increment(ref Calls); }
	}

	public class CallbackWrapperTests
	{
		// A blocking invoke to more subscribers than one wait can take (64) reaches each of them
		// and returns once they have all been called.
		[Fact]
		public void InvokeWaitsForEverySubscriberBeyondSixtyFour()
		{
			LoggingFactory.InitializeLogging("MelbeviaPlatformLogging", "Melbevia.Platform.Logging.DotNetLoggingProvider");
			List<Guid> clients = new List<Guid>();
			try
			{
				for (int i = 0; i < 65; i++)
				{
					clients.Add(Guid.NewGuid());
					SubscriptionManager.Instance.AddClient(clients[i], typeof(ICountingCallback), new CountingCallback());
				}

				new CallbackWrapper<ICountingCallback>(cb => cb.Notify()).Invoke(10000);

				Assert.Equal(65, CountingCallback.Calls);
			}
			finally
			{
				foreach (Guid client in clients)
					SubscriptionManager.Instance.RemoveClient(client);
			}
		}
	}
}
