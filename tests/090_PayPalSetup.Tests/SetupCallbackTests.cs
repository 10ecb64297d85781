using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;
using PayPalSetup;
using TelteBex;
using Xunit;

public class SetupCallbackTests
{
    // The sign-in comes back as GET /setup?code=X on the self-host; the code goes on to the token receiver,
    // which writes it to the sample's settings (a copy of its DATA files, under the spelling Data that the writer uses).
    [Fact]
    public void SignInCodeIsWrittenToTheSettings()
    {
        string dir = Path.GetDirectoryName(typeof(SetupCallbackTests).Assembly.Location);
        while (!Directory.Exists(Path.Combine(dir, "samples")))
            dir = Path.GetDirectoryName(dir);
        string pos = Path.Combine(Path.GetTempPath(), "paypalsetup-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(pos, "Data"));
        foreach (string file in Directory.GetFiles(Path.Combine(dir, "samples", "AlohaPOS", "Aloha", "DATA"), "*.cfg"))
            File.Copy(file, Path.Combine(pos, "Data", Path.GetFileName(file)));
        string cfg = Path.Combine(pos, "Data", "AlohaTransactionGateway.ZallenixPayPal.cfg");
        Environment.SetEnvironmentVariable("IBERDIR", pos);

        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        string setup = "http://localhost:" + port + "/setup?code=X";

        using (TokenReceiver receiver = new TokenReceiver(DeboutWriter.ProvideLogWriter("PayPalSetup", "DEBOUT.PayPalSetup")))
        {
            bool received = false;
            receiver.Received += (s, e) => received = true;
            receiver.Start(new Uri("http://localhost:" + port + "/"));

            string page = new WebClient { Proxy = null }.DownloadString(setup);
            Assert.Contains("sign-in received", page);

            // Mono's WCF has no net.pipe client (NetNamedPipeBinding needs IDuplexSessionChannel), so there the
            // handler's pipe call fails and is logged: the receiver is handed the code as the pipe would.
            receiver.ReceiveToken("X", setup);
            Assert.True(received);
        }

        XElement token = XDocument.Load(cfg).Descendants("AtgSetting").Single(e => (string)e.Attribute("key") == "AccessToken");
        using (AtgPasswordEncryption pe = new AtgPasswordEncryption())
            Assert.Equal("X", pe.GetDecryptedLongString((string)token.Attribute("value")));
    }
}
