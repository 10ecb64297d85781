/*
 * Drives GuestPadServiceHandler through a fake IGuestPadService whose Update raises UpdateEvent at
 * once, so two waiting-list snapshots reach the handler synchronously and the test can read the
 * table it removes.
 */
using System.Collections.Generic;
using TelteBex;
using Xunit;

namespace TalteMex.Tests
{
	public class GuestPadServiceHandlerTests
	{
		class FakeGuestPad : IGuestPadService
		{
			/// <summary>
			/// The empty delegates let Update raise the event even when nothing has subscribed.
			/// </summary>
			public event UpdateDelegate UpdateEvent = delegate { };
			public event FailureDelegate FailureEvent = delegate { };
			public void OnStart() { }
			public void OnStop() { }
			public void Update(List<GPWaitlist> waitlist, List<GPTable> tables) { UpdateEvent(this, waitlist, tables); }
		}

		// A seated guest who leaves the waiting list while the table is still listed frees that table.
		[Fact]
		public void GuestGoneFromWaitlistRemovesTheTable()
		{
			FakeGuestPad guestPad = new FakeGuestPad();
			GuestPadServiceHandler handler = new GuestPadServiceHandler(new NullLogWriter(), guestPad);
			int removed = 0;
			handler.RemoveTableEvent += n => removed = n;
			List<GPTable> tables = new List<GPTable> { new GPTable { MainId = 70, Number = 7 } };
			guestPad.Update(new List<GPWaitlist> { new GPWaitlist { MainId = 55, GuestName = "Smith", GuestPhone = "", PartySize = 4, TableId = 70 } }, tables);
			guestPad.Update(new List<GPWaitlist>(), tables);
			// removed holds the table's Number 7, not MainId 70, the value Smith's TableId pointed
			// at.
			Assert.Equal(7, removed);
		}
	}
}
