/*
 * Starts the proxy plug-in the way the host does and checks that one configured forward relays
 * lines both ways. StartUpperCaseServer is the far end, replying to each line with it in capitals.
 * WriteSettings writes a forward from a free local port to that server, together with an entry
 * whose key is not a port, and sets the POS folder. The test loads the plug-in, validates the
 * config, creates the proxy and then talks through the local port.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using AlohaTransactionGateway;
using Xunit;

namespace AtgProxy.Tests
{
	public class AtgProxyTests
	{
		private static int FreePort()
		{
			// Binding port 0 lets the OS pick a free port; it is released at once, so the proxy
			// can bind it later.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		// A server that answers each line with the line in capitals.
		private static int StartUpperCaseServer()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			// Only one client is accepted, which is enough for the single connection the test
			// makes.
			new Thread(() =>
			{
				using (TcpClient client = listener.AcceptTcpClient())
				using (StreamReader reader = new StreamReader(client.GetStream()))
				using (StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true })
				{
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						writer.WriteLine(line.ToUpperInvariant());
					}
				}
			}) { IsBackground = true }.Start();
			// The listener is already started, so the port is known and accepting before the
			// thread runs.
			return ((IPEndPoint)listener.LocalEndpoint).Port;
		}

		// The forwards are read from IBERDIR\DATA once, when the settings are first used.
		private static int WriteSettings(int serverPort)
		{
			string pos = Path.Combine(Path.GetTempPath(), "atgproxy-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(pos, "DATA"));
			int localPort = FreePort();
			// The forward's key is the local port the proxy listens on, and its ip and port name
			// the far end; the notaport entry cannot be parsed as a port and is left out.
			File.WriteAllText(Path.Combine(pos, "DATA", "AlohaTransactionGateway.Proxy.cfg"), string.Format(
				"<AtgSettings><AtgSetting key=\"AtgProxy\"><AtgSetting key=\"Forwards\">"
				+ "<AtgSetting key=\"{0}\"><AtgSetting key=\"ip\" value=\"127.0.0.1\" /><AtgSetting key=\"port\" value=\"{1}\" /></AtgSetting>"
				+ "<AtgSetting key=\"notaport\"><AtgSetting key=\"ip\" value=\"127.0.0.1\" /><AtgSetting key=\"port\" value=\"{1}\" /></AtgSetting>"
				+ "</AtgSetting></AtgSetting>"
				+ "<AtgSetting key=\"AlohaTransactionGateway\"><AtgSetting key=\"IpAddressToBind\"><AtgSetting key=\"{2}\" value=\"127.0.0.1\" /></AtgSetting></AtgSetting>"
				+ "</AtgSettings>", localPort, serverPort, Environment.MachineName));
			// Each call writes a new folder; since the settings are read once, only the first call
			// in a process takes effect.
			Environment.SetEnvironmentVariable("IBERDIR", pos);
			return localPort;
		}

		// The proxy as the host starts it: the plug-in loads (its licence answer is "not licensed"),
		// the host creates the singleton, which opens each forward; a bad forward is left out.
		[Fact]
		public void ForwardCarriesTrafficBothWays()
		{
			int localPort = WriteSettings(StartUpperCaseServer());
			// The filter loads only the AtgProxy plug-in, and the log callback drops its lines.
			PlugInAssembly plugIn = new PlugInLoader(name => name == "AtgProxy", line => { }).Load(typeof(AtgProxy).Assembly.Location);
			Assert.True(plugIn.Loaded, plugIn.Reason);
			Assert.True(new AtgProxyConfigValidator().CheckConfig());

			// Creating the object opens the forwards, so the local port accepts connections from
			// here on.
			Assert.NotNull(AtgProxy.CreateObject());

			using (TcpClient client = new TcpClient("127.0.0.1", localPort))
			using (StreamReader reader = new StreamReader(client.GetStream()))
			using (StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true })
			{
				// A ten-second read timeout makes a broken forward fail the test instead of
				// hanging it.
				client.ReceiveTimeout = 10000;
				writer.WriteLine("open check 12");
				// The reply in capitals shows the line went through the proxy to the server and
				// back.
				Assert.Equal("OPEN CHECK 12", reader.ReadLine());
				writer.WriteLine("close");
				Assert.Equal("CLOSE", reader.ReadLine());
			}
		}
	}
}
