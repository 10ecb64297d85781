/*
 * Runs a client against a live terminal server and drives a check through it: log in, clock in,
 * open a tab and a check, save and restore items, order, pay and close. The fixture starts the POS
 * and the REST server, then listens for that server's announcements. Each test waits for discovery
 * to produce the MelsaLia client and works only through its interfaces, and the first test then
 * reads FohState to confirm the result. Tests that log in also log out in finally, so the terminal
 * is free for the next test.
 */
using System;
using System.Linq;
using AlohaFOHLib;
using AtgConnect;
using AtgConnect.Tests;
using MelsaLia;
using SyveTix.Http;
using SyveTix.REST;
using TelteBex;
using Xunit;

namespace MelsaLia.Tests
{
	// The POS terminal as 013's tests run it: AlohaEntities over the front-of-house stand-in, and the
	// activity interceptor that starts the terminal's REST server (127.0.0.1:18813) with the
	// ATGConnect handlers. The discovery hears that server's announcements and creates 014's client.
	public class TerminalServerFixture : IDisposable
	{
		public readonly PosFixture Pos;
		public readonly AlohaActivityHandler Handler;
		public readonly RESTClientDiscovery Discovery;

		public TerminalServerFixture()
		{
			Pos = new PosFixture();
			Handler = new AlohaActivityHandler();
			// Discovery builds clients through the REST server's HTTP producer; both loggers
			// discard their output.
			Discovery = new RESTClientDiscovery(AtgRestServer.Instance, new HttpProducerFactory(new NullLogWriter()), new NullLogWriter());
			// The factory is added before Start so it is present when the first announcement is
			// heard.
			Discovery.Factories.Add(new MelsaLiaHandlerFactory());
			Discovery.Start();
		}

		/// <summary>
		/// Discovery stops first, then the REST server, then the POS remoting channel.
		/// </summary>
		public void Dispose()
		{
			Discovery.Dispose();
			AtgRestServer.Instance.Stop();
			Pos.Dispose();
		}
	}

	public class MelsaLiaClientTests : IClassFixture<TerminalServerFixture>
	{
		private readonly TerminalServerFixture fixture;

		public MelsaLiaClientTests(TerminalServerFixture fixture)
		{
			this.fixture = fixture;
		}

		[Fact]
		public void CheckOnATab_IsOrderedPaidAndClosedThroughTheClient()
		{
			// Waits up to 20 seconds for discovery to produce a client; null means none appeared
			// in time.
			IAlohaEntities entities = fixture.Discovery.WaitForClient<MelsaLiaHandler>(20000);
			Assert.NotNull(entities);
			Assert.True(entities.IsReady);

			ITerminalOps terminal = entities.FindTerminalOps(1);
			IEmployeeOps employee;
			// Password 1234 logs in employee 100, as the next assertion checks.
			Assert.Equal(0, terminal.LogInPassword("1234", out employee).Code);
			try
			{
				Assert.Equal(100, employee.Data.Id);
				IEmployeeOps other;
				// While one employee is logged in, a second login with another password does not
				// return code 0.
				Assert.NotEqual(0, terminal.LogInPassword("2345", out other).Code);
				// Clocking in only when needed keeps the test repeatable against the shared POS
				// state.
				if (!employee.ClockedIn)
					Assert.Equal(0, employee.ClockIn(1).Code);

				ITableOps tab;
				Assert.Equal(0, terminal.AddTab("Jones", out tab).Code);
				ICheckOps check;
				Assert.Equal(0, employee.AddCheck(tab, out check).Code);
				// Items saved on the check come back through the client's restore.
				Assert.Equal(0, check.SaveTransItems(new[] { new TransDataItem("Guests", TransDataItemType.Int, 3) }).Code);
				var restored = new[] { new TransDataItem("Guests", TransDataItemType.Int, 0) };
				// The restored value starts at 0 and is overwritten with the saved 3.
				Assert.Equal(0, check.RestoreTransItems(ref restored).Code);
				Assert.Equal(3, restored[0].IntValue());
				int entryId;
				Assert.Equal(0, check.AddItem(entities.FindItem(1001), out entryId).Code);
				Assert.Equal(0, check.OrderAllItems(entities.FindOrderMode(1)).Code);
				// A payment by manager is applied with the manager given; an unknown one is refused.
				Payment payment;
				// The unknown manager 4242 gets the POS's could-not-find-employee error code, and
				// no payment is returned.
				Assert.Equal(FohState.Error(FohState.ErrCouldNotFindEmployeeFromId).ErrorCode, check.ApplyCashPaymentExact(new ManagerInfo { Id = 4242 }, out payment).Code);
				Assert.Null(payment);
				Assert.Equal(0, check.ApplyCashPayment(new ManagerInfo { Id = 100 }, 8.50, out payment).Code);
				Assert.Equal(8.50, payment.Amount, 2);
				Assert.Contains(check.GetPayments(), p => p.Id == payment.Id);
				Assert.Equal(0, check.CloseCheck().Code);

				// Reads the POS state directly to confirm the check closed with exactly the one
				// item.
				FohCheck posCheck = FohState.Check(check.Id);
				Assert.True(posCheck.Closed);
				Assert.Equal(1001, posCheck.Entries.Single().ItemId);
			}
			finally
			{
				Assert.Equal(0, terminal.LogOut().Code);
			}
		}

		[Fact]
		public void WrongPassword_AnswersItsPosError()
		{
			IAlohaEntities entities = fixture.Discovery.WaitForClient<MelsaLiaHandler>(20000);
			IEmployeeOps employee;
			Assert.Equal(FohState.Error(FohState.ErrCouldNotFindEmployeeFromId).ErrorCode, entities.FindTerminalOps(1).LogInPassword("0000", out employee).Code);
			Assert.Null(employee);
		}

		[Fact]
		public void Queue_ReadsItsServerValues()
		{
			ITerminalOps terminal = fixture.Discovery.WaitForClient<MelsaLiaHandler>(20000).FindTerminalOps(1);
			IEmployeeOps employee;
			Assert.Equal(0, terminal.LogInPassword("1234", out employee).Code);
			try
			{
				IQueueOps queue;
				Assert.Equal(0, terminal.GetQueue(1, out queue).Code);
				Assert.True(queue.AllowNewOrder);
			}
			finally
			{
				Assert.Equal(0, terminal.LogOut().Code);
			}
		}
	}
}
