/*
 * Starts the lane simulator on a free loopback port, sends it one car-image request over TCP, and
 * checks both the XML reply carrying a Base64 JPEG and the ImageSent event the simulator raises
 * for it.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml.Linq;
using MelroRex;
using Xunit;

namespace MelroRex.Tests
{
	public class YLaneSimTests
	{
		private static int FreePort()
		{
			// Port 0 lets the operating system pick a free port; the probe is stopped so the
			// simulator can bind that same port.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		// The display-board plug-in's request for a check's car image, answered with a JPEG drawn for it.
		[Fact]
		public void CarImageRequestIsAnsweredAndReported()
		{
			int port = FreePort();
			YLaneSimVM server = new YLaneSimVM(IPAddress.Loopback, port);
			ImageSentArgs sent = null;
			server.ImageSent += (sender, args) => sent = args;
			server.Start();
			try
			{
				string reply;
				using (TcpClient client = new TcpClient())
				{
					client.Connect(IPAddress.Loopback, port);
					NetworkStream stream = client.GetStream();
					XDocument request = new XDocument(new XDeclaration("1.0", "UTF-8", null),
						new XElement("Request", new XElement("CarImage", new XElement("CheckId", 65537), new XElement("DisplayBoardId", 3))));
					// XDocument.ToString leaves out the declaration, so it is written first.
					byte[] bytes = Encoding.UTF8.GetBytes(request.Declaration + request.ToString());
					stream.Write(bytes, 0, bytes.Length);
					// ReadToEnd returns only at end of stream, so the test depends on the
					// simulator closing the connection after its reply.
					reply = new StreamReader(stream, Encoding.UTF8).ReadToEnd();
				}

				string image = XDocument.Parse(reply).Root.Element("CarImage").Element("Image").Value;
				byte[] jpeg = Convert.FromBase64String(image);
				// 0xFF 0xD8 is the JPEG start-of-image marker.
				Assert.Equal(0xFF, jpeg[0]);
				Assert.Equal(0xD8, jpeg[1]);

				Assert.NotNull(sent);
				Assert.Equal(65537, sent.CheckId);
				// The request's DisplayBoardId comes back as the event's LaneId.
				Assert.Equal(3, sent.LaneId);
				Assert.Equal(200, sent.Image.Width);
			}
			finally
			{
				server.Stop();
			}
		}
	}
}
