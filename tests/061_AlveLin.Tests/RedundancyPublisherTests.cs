/*
 * Creates the AlveLin publisher through a FOH host over a temp POS folder, raises IAmMaster and
 * FileServer on it, then talks to it on two loopback TCP ports. Port 42991 pushes each file-server
 * name as a line, and port 42990 answers newline-terminated requests. The test expects a
 * subscriber to see FSRV1 and then FSRV2, FILESERVER to return the name, WHO to return an ERROR
 * line, and Shutdown to close both ports.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using AlohaFOHDriver;
using Xunit;

namespace AlveLin.Tests
{
    /// <summary>The redundancy publisher as the FOH (stubs/AlohaFOH driver) creates it and makes this terminal master.</summary>
    public class RedundancyPublisherTests : IDisposable
    {
        private readonly string m_pos = Path.Combine(Path.GetTempPath(), "alvelin-" + Guid.NewGuid().ToString("N"));
        private readonly FohHost m_host = new FohHost(new StringWriter());

        public RedundancyPublisherTests()
        {
            Directory.CreateDirectory(Path.Combine(m_pos, "TMP"));
            // The publisher reads IBERDIR and LOCALDIR, and the TMP subfolder exists before the
            // host creates it; Dispose clears both variables.
            Environment.SetEnvironmentVariable("IBERDIR", m_pos);
            Environment.SetEnvironmentVariable("LOCALDIR", m_pos);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("IBERDIR", null);
            Environment.SetEnvironmentVariable("LOCALDIR", null);
        }

        private static string ReadLine(NetworkStream stream)
        {
            var line = "";
            int b;
            // Reads one byte at a time until a newline, a zero byte or end of stream (-1). A
            // closed connection therefore yields an empty string, which the shutdown assertion
            // relies on.
            while ((b = stream.ReadByte()) > 0 && b != '\n')
                line += (char)b;
            return line;
        }

        private static TcpClient Connect(int port)
        {
            // Tries 51 times, 100 ms apart, because the publisher's listeners may not be open yet;
            // the last SocketException is rethrown.
            for (int i = 0; ; i++)
            {
                try { return new TcpClient("127.0.0.1", port); }
                catch (SocketException) { if (i == 50) throw; Thread.Sleep(100); }
            }
        }

        [Fact]
        public void MasterAnswersRequestsAndPublishesFileServerChangesUntilShutdown()
        {
            Assert.NotNull(m_host.Create(typeof(AlveLin)));
            m_host.Raise("IAmMaster", FohHost.Values());
            m_host.Raise("FileServer", FohHost.Values("serverName", "FSRV1"));

            using (var subscriber = Connect(42991))
            using (var requester = Connect(42990))
            {
                subscriber.ReceiveTimeout = requester.ReceiveTimeout = 5000;
                Assert.Equal("FSRV1", ReadLine(subscriber.GetStream()));

                var request = System.Text.Encoding.ASCII.GetBytes("FILESERVER\nWHO\n");
                requester.GetStream().Write(request, 0, request.Length);
                Assert.Equal("FSRV1", ReadLine(requester.GetStream()));
                Assert.StartsWith("ERROR", ReadLine(requester.GetStream()));

                m_host.Raise("FileServer", FohHost.Values("serverName", "FSRV2"));
                Assert.Equal("FSRV2", ReadLine(subscriber.GetStream()));

                m_host.Raise("Shutdown", FohHost.Values());
                Assert.Equal("", ReadLine(subscriber.GetStream()));
            }
            // After Shutdown, the request port refuses connections.
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", 42990));
        }
    }
}
