/*
 * Fetches a check's car image from a TCP image service and saves it to a share on the named
 * server. The constructor takes the service address from one AtgThirdPartyConnection entry.
 * HandleYLaneImageForNewCar records the request as current and runs Request on a background
 * thread. Request sends one XML request, reads until the closing Response tag, decodes the base64
 * Image and writes it under the ExtData folder. The current client, check and lane are shared with
 * GetCurrentRequestInfo and CancelCurrentRequest under requestLock.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using System.Xml.XPath;
using TelteBex;

namespace ZallenixYLane
{
    /// <summary>
    /// Client of the YLane car-image service (the first AtgThirdPartyConnection entry: ip, port).
    /// One request at a time: it asks for the image of a check's car on a lane
    /// (Request/CarImage/CheckId, DisplayBoardId), reads Response/CarImage/Image (base64) and
    /// stores it on the file server as EXTDATA\Images\{checkId}.
    /// </summary>
    public class ZallenixYLane
    {
        private readonly ILogWriter log;
        private readonly AtgSettings settings;
        private readonly IPEndPoint endpoint;
        private readonly object requestLock = new object();
        private TcpClient currentClient;
        private int currentCheckId;
        private int currentLaneId;

        /// <summary>Throws when no YLane service is set up.</summary>
        public ZallenixYLane(ILogWriter log, AtgSettings settings)
        {
            this.log = log;
            this.settings = settings;
            AtgSetting connections = settings.GetSettingByKey("AtgThirdPartyConnection");
            // The keys are sorted by their default ordering and the lowest one is taken, not the
            // first one stored.
            AtgSetting first = connections == null ? null : connections.GetSettingByKey(connections.GetSettingKeys().OrderBy(x => x).FirstOrDefault());
            if (first == null)
            {
                throw new InvalidOperationException("YLane image service not set up (AtgThirdPartyConnection)");
            }
            // A malformed ip or port string makes the parse throw, so construction fails. The port
            // must fit in 0 to 65535.
            endpoint = new IPEndPoint(IPAddress.Parse(first.GetStringValue("ip")), ushort.Parse(first.GetStringValue("port")));
        }

        /// <summary>True while a request runs; its check and lane come back.</summary>
        public bool GetCurrentRequestInfo(out int checkId, out int laneId)
        {
            lock (requestLock)
            {
                checkId = currentCheckId;
                laneId = currentLaneId;
                // currentClient alone marks a running request. checkId and laneId keep the last
                // request's values after it ends.
                return currentClient != null;
            }
        }

        public void CancelCurrentRequest()
        {
            lock (requestLock)
            {
                if (currentClient != null)
                {
                    // Closing the client makes the pending Connect or Read on the request thread
                    // throw. Its catch block logs that, and its finally then finds the field no
                    // longer pointing at it.
                    currentClient.Close();
                    currentClient = null;
                }
            }
        }

        /// <summary>Starts the request in the background; the image goes to the file server named.</summary>
        public void HandleYLaneImageForNewCar(string server, int checkId, int laneId)
        {
            // A new request replaces the current one without closing it. The older thread keeps
            // running, and its finally sees a different currentClient, so it leaves the new
            // request's state in place.
            TcpClient client = new TcpClient();
            lock (requestLock)
            {
                currentClient = client;
                currentCheckId = checkId;
                currentLaneId = laneId;
            }
            // A background thread does not keep the process alive at exit.
            new Thread(() => Request(client, server, checkId, laneId)) { IsBackground = true, Name = "YLaneImage" }.Start();
        }

        private void Request(TcpClient client, string server, int checkId, int laneId)
        {
            try
            {
                client.Connect(endpoint);
                NetworkStream stream = client.GetStream();
                XDocument request = new XDocument(new XElement("Request", new XElement("CarImage", new XElement("CheckId", checkId), new XElement("DisplayBoardId", laneId))));
                byte[] bytes = Encoding.UTF8.GetBytes(request.ToString());
                stream.Write(bytes, 0, bytes.Length);
                MemoryStream received = new MemoryStream();
                byte[] buffer = new byte[4096];
                int read;
                // Everything received so far is decoded and searched before each read. The loop
                // stops once the closing Response tag has arrived, even if the service keeps the
                // connection open, and also when the peer closes and Read returns 0.
                while (!Encoding.UTF8.GetString(received.ToArray()).Contains("</Response>") && (read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    received.Write(buffer, 0, read);
                }
                XDocument response = XDocument.Parse(Encoding.UTF8.GetString(received.ToArray()));
                byte[] image = Convert.FromBase64String(response.XPathSelectElement("Response/CarImage/Image").Value);
                string extData = settings.ExtDataDir;
                // Suppose ExtDataDir is D:\Pos\EXTDATA and server is SRV1. Skipping two characters
                // past the colon drops the drive part and leaves Pos\EXTDATA, so the folder
                // becomes \\SRV1\Pos\EXTDATA\Images. A path with no colon loses only its first
                // character.
                string folder = Path.Combine(@"\\" + server, Path.Combine(extData.Substring(extData.IndexOf(':') + 2), "Images"));
                Directory.CreateDirectory(folder);
                // The file name is the bare check id with no extension. WriteAllBytes overwrites
                // an earlier image stored for the same check.
                File.WriteAllBytes(Path.Combine(folder, checkId.ToString()), image);
                log.Write("YLane image of check {0} on lane {1} stored in {2}", checkId, laneId, folder);
            }
            catch (Exception ex)
            {
                // Every failure, including a cancel, is only logged. Nothing is reported back to
                // the caller.
                log.WriteException("ZallenixYLane.Request", ex);
            }
            finally
            {
                lock (requestLock)
                {
                    if (currentClient == client)
                    {
                        currentClient = null;
                    }
                }
                client.Close();
            }
        }
    }
}
