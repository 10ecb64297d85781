/*
 * Checks that OpenTableQueue keeps a party whose handling threw, reading its private WaitingEvents
 * through reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DraroTia;
using SybeDorGuestIntegratedInterface;
using TelteBex;
using Xunit;

namespace TalteMex.Tests
{
	public class OpenTableQueueTests
	{
		// A party whose seating fails with an exception is handed out again on the next event.
		[Fact]
		public void PartyIsHandedOutAgainAfterItsSeatingThrew()
		{
			using (OpenTableQueue queue = new OpenTableQueue(new NullLogWriter(), "127.0.0.", "", false))
			{
				OpenTableEventArgs party = new OpenTableEventArgs { TableId = 7, GuestName = "Smith", PartySize = 4 };
				queue.Add(party);
				var waiting = (IEnumerable<OpenTableEventArgs>)typeof(OpenTableQueue).GetMethod("WaitingEvents", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(queue, null);
				// The loop body throws on the first party handed out, standing in for a seating
				// that failed.
				Assert.Throws<InvalidOperationException>(() => { foreach (OpenTableEventArgs p in waiting) throw new InvalidOperationException(); });
				// Enumerating the same sequence again still yields the party, so the exception did
				// not remove it.
				Assert.Equal(new[] { party }, waiting.ToArray());
			}
		}
	}
}
