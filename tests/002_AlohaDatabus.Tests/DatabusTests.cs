/*
 * Exercises the databus end to end and checks its wire format. One test starts a publisher and a
 * subscriber on fixed loopback ports, lets the subscriber discover and connect, then checks a
 * published message with non-ASCII text, a Ping request answered with Pong, and the disconnect
 * callback after the publisher shuts down. The other tests write a message with
 * DatabusStandardFormatter, may alter the bytes, and read them back: long attributes must survive,
 * while a changed first byte or a cut frame must raise ApplicationException.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using Aloha.Databus;
using Xunit;

namespace AlohaDatabus.Tests
{
	public class DatabusTests
	{
		const int DiscoveryPort = 21333;
		const int ConnectionPort = 21334;

		static DatabusTests()
		{
			// Discovery stays on this machine: the settings BroadcastManager reads put every
			// socket on loopback, and TTL 0 keeps the multicast group on the host.
			Environment.SetEnvironmentVariable("ALOHAMULTICASTADDRESS", "239.255.13.33");
			Environment.SetEnvironmentVariable("ALOHAUSELOCALADDRESS", "127.0.0.1");
			Environment.SetEnvironmentVariable("ALOHAMULTICASTTTL", "0");
		}

		/// <summary>
		/// Calls poll before each check because the subscriber only advances when its
		/// ProcessMessages runs; it retries every 50 ms for up to 15 seconds and returns false on
		/// timeout, so the caller's Assert reports the failure.
		/// </summary>
		static bool WaitFor(Func<bool> condition, Action poll)
		{
			var timer = Stopwatch.StartNew();
			while (timer.ElapsedMilliseconds < 15000)
			{
				poll();
				if (condition())
					return true;
				Thread.Sleep(50);
			}
			return false;
		}

		[Fact]
		public void PublisherAndSubscriberFindEachOtherAndTalk()
		{
			var publisher = new DatabusPublisher("Test", "Databus", IPAddress.Loopback, DiscoveryPort, ConnectionPort,
				request => request.Type == "Ping" ? new DatabusMessage("Pong") : null);
			DatabusMessage published = null;
			bool disconnected = false;
			var subscriber = new DatabusSubscriber("Test", "Databus", DiscoveryPort,
				message => { published = message; return null; }, 0, null, () => disconnected = true);

			publisher.Start();
			var publisherRunning = true;
			// The publisher is pumped on its own thread so it can answer while SendRequest blocks
			// the test thread waiting for the reply.
			var publisherThread = new Thread(() => { while (publisherRunning) { publisher.ProcessMessages(); Thread.Sleep(20); } });
			publisherThread.Start();
			try
			{
				subscriber.Start();
				Assert.True(WaitFor(() => subscriber.IsConnected, subscriber.ProcessMessages), "subscriber found no publisher");

				var hello = new DatabusMessage("Hello");
				// The non-ASCII text checks that attribute strings keep their characters across
				// the wire.
				hello.SetAttribute("Text", "käse");
				// Publishes again on every poll round until the subscriber's callback has stored a
				// message, so the test does not depend on the exact moment the subscription
				// becomes live.
				Assert.True(WaitFor(() => published != null, () => { publisher.Publish(hello); subscriber.ProcessMessages(); }));
				Assert.Equal("Hello", published.Type);
				Assert.Equal("käse", published.GetAttribute("Text"));

				DatabusMessage reply = subscriber.SendRequest(new DatabusMessage("Ping"), 5000);
				Assert.NotNull(reply);
				Assert.Equal("Pong", reply.Type);

				// The pump thread is stopped and joined before Shutdown, so ProcessMessages is not
				// running while the publisher closes.
				publisherRunning = false;
				publisherThread.Join();
				publisher.Shutdown();
				Assert.True(WaitFor(() => disconnected, subscriber.ProcessMessages), "disconnect not seen");
			}
			finally
			{
				// Repeats the stop on the failure paths; Join on a thread that has already ended
				// returns at once.
				publisherRunning = false;
				publisherThread.Join();
				subscriber.Shutdown();
				publisher.Shutdown();
			}
		}

		/// <summary>
		/// Writes the message to memory, lets change alter the bytes, then reads them with a second
		/// formatter, so no state is shared between writer and reader.
		/// </summary>
		static DatabusMessage RoundTrip(DatabusMessage message, Func<byte[], byte[]> change)
		{
			var stream = new MemoryStream();
			new DatabusStandardFormatter().WriteMessage(new BinaryWriter(stream), message);
			byte[] bytes = change(stream.ToArray());
			return new DatabusStandardFormatter().ReadMessage(new BinaryReader(new MemoryStream(bytes)));
		}

		[Fact]
		public void FramedMessageReadsBackIncludingLongOnes()
		{
			var message = new DatabusMessage("Order");
			// 40000 characters makes the frame far larger than the short messages above.
			message.SetAttribute("Text", new string('x', 40000));
			message.SetAttribute("Id", 7);
			DatabusMessage read = RoundTrip(message, b => b);
			Assert.Equal("Order", read.Type);
			Assert.Equal(40000, read.GetAttribute("Text").Length);
			Assert.Equal(7, read.GetIntAttribute("Id"));
		}

		[Fact]
		public void BadSignatureAndTruncatedFrameAreRejected()
		{
			var message = new DatabusMessage("Order");
			// The first case flips the lowest bit of the first byte, the second drops the last
			// three bytes; both must be refused with ApplicationException.
			Assert.Throws<ApplicationException>(() => RoundTrip(message, b => { b[0] ^= 1; return b; }));
			Assert.Throws<ApplicationException>(() => RoundTrip(message, b => { Array.Resize(ref b, b.Length - 3); return b; }));
		}
	}
}
