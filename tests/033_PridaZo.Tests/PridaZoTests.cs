using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using PayPalDataSimulator;
using SybeDorPayPalServer;
using TelteBex;
using Xunit;

namespace PridaZo.Tests
{
	public class PridaZoTests
	{
		// The PayPal side: answers each tab poll with the code and body the test sets.
		private class TabServer : IPayPalServerConnection, IPayPalRequest, IPayPalResponse
		{
			public int Code = 200;
			public string Body;
			/// <summary>
			/// Incremented with Interlocked because polls come from the timer while the test thread
			/// reads the count.
			/// </summary>
			public int Polls;

			/// <summary>
			/// One object serves as connection, request and response, so each poll's answer is
			/// whatever Code and Body hold when it is read.
			/// </summary>
			public IPayPalRequest GetTabs(DateTime? lastPoll = null) { Interlocked.Increment(ref Polls); return this; }
			public IPayPalResponse GetResponse() { return this; }
			public int ResponseCode { get { return Code; } }
			public byte[] GetResponseData() { return Encoding.UTF8.GetBytes(Body); }
			public Stream Data { get; set; }
			public HttpWebRequest Request { get { return null; } }
			public string LocationId { get; set; }
			public Guid Ping() { return Guid.Empty; }
			/// <summary>
			/// Only polling is faked here; the tests that pay or refund use the store simulator
			/// instead.
			/// </summary>
			public IPayPalRequest CreateInvoice(Invoice invoice) { throw new NotSupportedException(); }
			public IPayPalRequest UpdateInvoice(string InvoiceId, Invoice invoice) { throw new NotSupportedException(); }
			public IPayPalRequest GetTabImage(string photoUrl, string size) { throw new NotSupportedException(); }
			public IPayPalRequest UpdateLocation(Location loc) { throw new NotSupportedException(); }
			public IPayPalRequest PerformPayment(string invoiceId, string tabId) { throw new NotSupportedException(); }
			public IPayPalRequest PerformPaymentVoid(string tranId) { throw new NotSupportedException(); }
			public IPayPalRequest PerformPartialRefund(string tranId, double amtToRefund) { throw new NotSupportedException(); }
		}

		private static PridaZo Start(IPayPalServerConnection server)
		{
			string pos = Path.Combine(Path.GetTempPath(), "pridazo-tests");
			Directory.CreateDirectory(Path.Combine(pos, "DATA"));
			File.WriteAllText(Path.Combine(pos, "DATA", "AlohaTransactionGateway.PayPal.cfg"),
				"<AtgSettings><AtgSetting key=\"ZallenixPayPal\"><AtgSetting key=\"Server\" value=\"Sim\" />"
				+ "<AtgSetting key=\"MerchantEmail\" value=\"m@example.com\" /><AtgSetting key=\"CurrencyCode\" value=\"EUR\" /></AtgSetting></AtgSettings>");
			Environment.SetEnvironmentVariable("IBERDIR", pos);
			ILogWriter debout = DeboutWriter.ProvideLogWriter("PayPal", "DEBOUT.PayPal");
			// The 100 ms timer period is what the waits and sleeps in the tests below are sized
			// against.
			return new PridaZo(debout, server, new AtgTimer(debout, TimeSpan.FromMilliseconds(100)), AtgSettings.Instance);
		}

		private static void WaitForPolls(TabServer server, int polls)
		{
			// Checks up to 100 times, 50 ms apart (about 5 s), then pauses 150 ms so that the poll
			// just counted in GetTabs has its answer processed before the test reads Tabs.
			for (int i = 0; i < 100 && server.Polls < polls; i++) Thread.Sleep(50);
			Thread.Sleep(150);
		}

		private static string Tab(string id, DateTime expires)
		{
			// The "s" format writes yyyy-MM-ddTHH:mm:ss with no time zone.
			return "{\"id\":\"" + id + "\",\"customerName\":\"Guest " + id + "\",\"expirationDate\":\"" + expires.ToString("s") + "\"}";
		}

		// A terminal logs in: the tabs are polled and the open ones handed out.
		[Fact]
		public void LoggedInTerminalGetsOpenTabs()
		{
			// T2 expired an hour ago, so only T1 should be handed out.
			TabServer server = new TabServer { Body = "{\"tabs\":[" + Tab("T1", DateTime.Now.AddHours(1)) + "," + Tab("T2", DateTime.Now.AddHours(-1)) + "]}" };
			PridaZo paypal = Start(server);
			Assert.Null(paypal.Tabs);

			paypal.Login(3);
			WaitForPolls(server, 1);

			Tab[] tabs = paypal.Tabs;
			Assert.Equal(1, paypal.NumberOnlineTerminals());
			Assert.Equal(new[] { "T1" }, Array.ConvertAll(tabs, t => t.id));
		}

		// A customer checked in at the store stand-in pays an invoice for two items and a tip.
		[Fact]
		public void CheckedInCustomerPaysAnInvoice()
		{
			PayPalTestServer store = new PayPalTestServer(null);
			Tab jones = store.CheckIn("Jones");
			PridaZo paypal = Start(store);
			paypal.Login(1);
			// Waits up to about 5 s for the first poll to fill Tabs with the simulator's one
			// checked-in tab.
			for (int i = 0; i < 100 && paypal.Tabs == null; i++) Thread.Sleep(50);
			Assert.Equal(jones.id, Assert.Single(paypal.Tabs).id);

			double total;
			Item[] items = { new Item { name = "Burger", quantity = 2, unitPrice = 8.5 }, new Item { name = "Tax", quantity = 1, unitPrice = 1.36 } };
			string invoice = paypal.CreateInvoice(items, 3.0, out total);
			// 2 × 8.5 + 1.36 + a 3.0 tip = 21.36, compared to two decimal places.
			Assert.Equal(21.36, total, 2);

			string[] payment = paypal.PerformPayment(jones.id, invoice);
			paypal.Logout(1);
			Assert.StartsWith("TX-", payment[0]);
			Assert.Equal("", payment[1]);
		}

		// An item is added to the invoice before it is paid: the payment records the updated total, which a partial refund then reduces.
		[Fact]
		public void UpdatedInvoiceIsPaidAndPartlyRefunded()
		{
			PayPalTestServer store = new PayPalTestServer(null);
			Tab smith = store.CheckIn("Smith");
			PridaZo paypal = Start(store);
			paypal.Login(1);
			for (int i = 0; i < 100 && paypal.Tabs == null; i++) Thread.Sleep(50);

			double total;
			string invoice = paypal.CreateInvoice(new[] { new Item { name = "Burger", quantity = 1, unitPrice = 8.5 } }, 0, out total);
			// The updated total is 8.5 + 3.5 = 12.0, so the 8.5 refund below is only part of it.
			Assert.True(paypal.UpdateInvoice(invoice, new[] { new Item { name = "Burger", quantity = 1, unitPrice = 8.5 }, new Item { name = "Fries", quantity = 1, unitPrice = 3.5 } }, 0));
			string[] payment = paypal.PerformPayment(smith.id, invoice);
			paypal.Logout(1);
			Assert.StartsWith("TX-", payment[0]);

			Assert.StartsWith("RF-", paypal.PerformPartialRefund(payment[0], 8.5));
		}

		// 304 keeps the tabs, any other answer drops them; the last logout stops the polling.
		[Fact]
		public void PollAnswersAndLogoutDecideTheTabs()
		{
			TabServer server = new TabServer { Body = "{\"tabs\":[" + Tab("T1", DateTime.Now.AddHours(1)) + "]}" };
			PridaZo paypal = Start(server);
			paypal.Login(1);
			paypal.Login(2);
			WaitForPolls(server, 1);

			server.Code = 304;
			server.Body = "";
			// The target is computed at call time, so this waits for the next poll after the
			// answer changed.
			WaitForPolls(server, server.Polls + 1);
			Assert.Single(paypal.Tabs);

			server.Code = 500;
			WaitForPolls(server, server.Polls + 1);
			Assert.Null(paypal.Tabs);

			paypal.Logout(1);
			paypal.Logout(2);
			// 300 ms lets a poll already under way finish; no new poll in the following 400 ms,
			// four timer periods, shows the polling has stopped.
			Thread.Sleep(300);
			int polls = server.Polls;
			Thread.Sleep(400);
			Assert.Equal(polls, server.Polls);
			Assert.Equal(0, paypal.NumberOnlineTerminals());
		}
	}
}
