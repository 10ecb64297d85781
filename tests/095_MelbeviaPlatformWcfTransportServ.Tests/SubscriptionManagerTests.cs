/*
 * Checks that lookups on the shared SubscriptionManager stay consistent while a second thread
 * keeps adding and removing the same client.
 */
using System;
using System.Threading;
using Melbevia.Platform.Logging;
using Melbevia.Platform.WcfTransport.Server;
using Xunit;

namespace MelbeviaPlatformWcfTransportServ.Tests
{
	public interface ILookedUpCallback
	{
		void Notify();
	}

	public class LookedUpCallback : ILookedUpCallback
	{
		public void Notify() { }
	}

	public class SubscriptionManagerTests
	{
		// A client looked up while another thread subscribes and removes it: each lookup answers
		// the client's callback or nothing, and none fails half-way.
		[Fact]
		public void LookupWhileAClientComesAndGoesAnswersItOrNothing()
		{
			LoggingFactory.InitializeLogging("MelbeviaPlatformLogging", "Melbevia.Platform.Logging.DotNetLoggingProvider");
			Guid client = Guid.NewGuid();
			LookedUpCallback callback = new LookedUpCallback();
			Exception failure = null;
			int done = 0;
			Thread writer = new Thread(() =>
			{
				// The writer loops until the main thread sets done; Volatile makes sure it sees
				// that write.
				while (Volatile.Read(ref done) == 0)
				{
					SubscriptionManager.Instance.AddClient(client, typeof(ILookedUpCallback), callback);
					SubscriptionManager.Instance.RemoveClient(client);
				}
			});
			writer.Start();
			try
			{
				DateTime until = DateTime.UtcNow.AddSeconds(5);
				// The check runs for up to five seconds and stops at the first exception.
				while (failure == null && DateTime.UtcNow < until)
				{
					try
					{
						object found = SubscriptionManager.Instance[client, typeof(ILookedUpCallback)];
						Assert.True(found == null || found == callback);
						foreach (object each in SubscriptionManager.Instance[typeof(ILookedUpCallback)])
							Assert.Same(callback, each);
					}
					catch (Exception ex)
					{
						// A failed assertion is stored, not thrown, so the writer thread is
						// stopped and joined before the test fails.
						failure = ex;
					}
				}
			}
			finally
			{
				Volatile.Write(ref done, 1);
				writer.Join();
			}
			Assert.Null(failure);
		}
	}
}
