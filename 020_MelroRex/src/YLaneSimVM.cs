/*
 * Serves car images over TCP on one background thread. The thread accepts one connection at a
 * time, reads a request, draws the image with YLaneImageBuilder, writes one XML reply and raises
 * ImageSent. Start opens the listener and Stop closes it. Closing the listener ends the accept
 * loop, so Start can run again afterwards.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace MelroRex
{
    /// <summary>
    /// The YLane car-image server the display-board plug-in asks for a check's car picture: each
    /// connection sends &lt;Request&gt;&lt;CarImage&gt;&lt;CheckId/&gt;&lt;DisplayBoardId/&gt;&lt;/CarImage&gt;&lt;/Request&gt;
    /// and gets &lt;Response&gt;&lt;CarImage&gt;&lt;Image&gt;base64 JPEG&lt;/Image&gt;&lt;/CarImage&gt;&lt;/Response&gt;
    /// back, drawn for that check and lane. Every image sent is reported through ImageSent.
    /// </summary>
    public class YLaneSimVM
    {
        private readonly IPAddress _address;
        private readonly int _port;
        private TcpListener _server;
        private Thread _serviceThread;

        public YLaneSimVM(IPAddress addr, int port)
        {
            _address = addr;
            _port = port;
        }

        public event EventHandler<ImageSentArgs> ImageSent = delegate { };

        public void Start()
        {
            // While the service thread is alive, Start does nothing. After Stop, the thread has
            // ended, so a new listener and thread are made.
            if ((_serviceThread != null) && _serviceThread.IsAlive) { return; }
            _server = new TcpListener(_address, _port);
            _server.Start();
            _serviceThread = new Thread(() =>
            {
                try
                {
                    // Each connection is handled to the end and disposed before the next one is
                    // accepted. One request is answered per connection.
                    while (true)
                    {
                        using (TcpClient client = _server.AcceptTcpClient())
                        {
                            HandleRequest(client);
                        }
                    }
                }
                catch (SocketException)
                {
                    // Stop closed the listener.
                }
            });
            // As a background thread it does not keep the process running on exit.
            _serviceThread.IsBackground = true;
            _serviceThread.Start();
        }

        public void Stop()
        {
            if (_server != null)
            {
                // Only the listener is closed here. A connection already being handled finishes
                // first, and then the blocked accept fails.
                _server.Stop();
            }
        }

        private void HandleRequest(TcpClient client)
        {
            NetworkStream stream = client.GetStream();
            StringBuilder received = new StringBuilder();
            byte[] buffer = new byte[1024];
            // Reads until the text so far holds the closing tag. If the peer closes first (Read
            // returns 0), the request is dropped with no reply.
            while (!received.ToString().Contains("</Request>"))
            {
                int count = stream.Read(buffer, 0, buffer.Length);
                if (count == 0) { return; }
                received.Append(Encoding.UTF8.GetString(buffer, 0, count));
            }
            string text = received.ToString();
            // Parsing starts at "<Request>", so any text before it, such as an XML declaration, is
            // skipped.
            XElement carImage = XElement.Parse(text.Substring(text.IndexOf("<Request>"))).Element("CarImage");
            // The explicit XElement cast to int parses the element's text as a number.
            int checkId = (int)carImage.Element("CheckId");
            int laneId = (int)carImage.Element("DisplayBoardId");

            System.Drawing.Image image = YLaneImageBuilder.CreateImage(checkId, laneId);
            XElement response = new XElement("Response",
                new XElement("CarImage", new XElement("Image", YLaneImageBuilder.ConvertImage(image))));
            // DisableFormatting writes the reply on one line without indentation.
            byte[] reply = Encoding.UTF8.GetBytes(response.ToString(SaveOptions.DisableFormatting));
            stream.Write(reply, 0, reply.Length);

            // Raised on the service thread after the reply is written, so handlers run on that
            // thread.
            ImageSent(this, new ImageSentArgs
            {
                RequestFrom = client.Client.RemoteEndPoint as IPEndPoint,
                CheckId = checkId,
                LaneId = laneId,
                Time = DateTime.Now,
                Image = image
            });
        }
    }
}
