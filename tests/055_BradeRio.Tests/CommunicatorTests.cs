using System;
using System.IO;
using AlohaTransactionGateway;
using BradeRio;
using SybeDorDisplayBoardConnect;
using Xunit;

namespace BradeRio.Tests
{
	// The POS folder the settings read (IBERDIR, read once per process): the routes file goes under it.
	public class PosFolder : IDisposable
	{
		public readonly string Dir = Path.Combine(Path.GetTempPath(), "braderio-" + Guid.NewGuid().ToString("N"));

		public PosFolder()
		{
			Directory.CreateDirectory(Path.Combine(Dir, "EXTDATA"));
			Environment.SetEnvironmentVariable("IBERDIR", Dir);
		}

		public void Dispose()
		{
			Directory.Delete(Dir, true);
		}
	}

	public class CommunicatorTests : IClassFixture<PosFolder>
	{
		private readonly string PosDir;

		public CommunicatorTests(PosFolder folder)
		{
			PosDir = folder.Dir;
		}

		// The router as the host starts it: the plug-in loads (its licence answer is "not licensed")
		// and the host creates the remoting singleton through CreateObject.
		private static ICommunicator StartRouter()
		{
			PlugInAssembly plugIn = new PlugInLoader(name => name == "TelmeRix", line => { }).Load(typeof(Communicator).Assembly.Location);
			Assert.True(plugIn.Loaded, plugIn.Reason);
			return (ICommunicator)Communicator.CreateObject();
		}

		private static DisplayInfo Route(int terminal, int display)
		{
			return new DisplayInfo { TerminalId = terminal, DisplayId = display };
		}

		[Fact]
		public void RoutesAreSetLookedUpAndSaved()
		{
			ICommunicator router = StartRouter();
			router.ResetDisplayRoutes(new[] { Route(1, 5), Route(2, 6) });

			Assert.True(router.IsAlive());
			Assert.True(router.DisplayRoutesLoaded());
			Assert.Equal(6, router.GetDisplayId(2));
			Assert.Equal(1, router.GetTerminalId(5));
			Assert.Equal(0, router.GetDisplayId(9));

			string[] saved = Directory.GetFiles(PosDir, "*DisplayRoutes.dat", SearchOption.AllDirectories);
			Assert.Single(saved);
			Assert.True(new DisplayRoutes().LoadRoutes(saved[0]));
			Assert.Equal(new[] { Route(1, 5), Route(2, 6) }, DisplayRoutes.CurrentRoutes);
		}

		// A board belongs to one terminal: rerouting takes it from its old terminal.
		[Fact]
		public void RerouteMovesBoardAndChecksIds()
		{
			ICommunicator router = StartRouter();
			router.ResetDisplayRoutes(new[] { Route(1, 5), Route(2, 6) });

			Assert.True(router.RerouteToDisplay(2, 5, true));
			Assert.Equal(0, router.GetDisplayId(1));
			Assert.Equal(5, router.GetDisplayId(2));

			// Direct routing wants ids from 1; plain routing reports only a change.
			Assert.False(router.RerouteToDisplay(0, 5, true));
			Assert.False(router.RerouteToDisplay(2, 5, false));
			Assert.True(router.RerouteToDisplay(3, 7, false));
			Assert.Equal(7, router.GetDisplayId(3));
		}
	}
}
