/*
 * Captures a car image for each order start. On a StartOrder message it opens a TCP connection to
 * the image server, writes an XML request holding the check id and display id, and polls the
 * socket until a whole Response element arrives or 20 seconds pass. The Base64 image in the reply
 * is decoded, encrypted with a key and IV derived from the check id, and written to a directory on
 * a file server found through a lookup delegate. The file is named by the check's human-readable
 * id. Only after the file is written is the display refreshed for this terminal and check.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using AlohaFOHLib;
using TelteBex;
using TelmeRix.Data;

namespace TelmeRix.Consumers
{
    public class YLaneImageCapture : BaseConsumer
    {
        private readonly System.Net.IPEndPoint _address;
        private readonly string _imageDir;
        private readonly Func<string> _fileServerLookup;
        private readonly SybeDorRefreshDisplay _screenRefresher;
        private readonly int _termId;
        /// <summary>
        /// These timings work together in ReadResponse. With no data waiting it sleeps 100 ms per
        /// poll, logs progress at most every 5 s, and throws once 20 s have passed since reading
        /// began.
        /// </summary>
        private readonly TimeSpan readSleepTime = TimeSpan.FromMilliseconds(100);
        private readonly TimeSpan readMessageDelay = TimeSpan.FromSeconds(5);
        private readonly TimeSpan giveUpDelay = TimeSpan.FromSeconds(20);

        public YLaneImageCapture(IPEndPoint imageServer, string imageDir, Func<string> fileServerLookup, int termId, SybeDorRefreshDisplay screenRefresher, IDisplayBoardRouter router, ILogWriter debout) : base(router, debout)
        {
            _address = imageServer;
            _imageDir = imageDir;
            _fileServerLookup = fileServerLookup;
            _screenRefresher = screenRefresher;
            _termId = termId;
        }

        protected override bool CanHandleMessage(RoutedMessageEventArgs msg)
        {
            // Only StartOrder messages are accepted here; the other order handlers below have
            // empty bodies.
            return msg.MessageType == DisplayBoardMessages.StartOrder;
        }

        protected override void HandleStartOrder(int displayId, StartOrderDto startOrderDto)
        {
            using (var client = new TcpClient())
            {
                client.Connect(_address);
                if (!client.Connected)
                {
                    _debout.Write("Failed to connect to {0}", _address);
                    return;
                }

                using (var stream = client.GetStream())
                using (var writer = new StreamWriter(stream))
                using (var xmlWriter = XmlWriter.Create(writer))
                {
                    // The display id is sent as DisplayBoardId. The flush pushes the buffered XML
                    // onto the socket before polling starts; without it the server could still be
                    // waiting for the request while ReadResponse runs down to its timeout.
                    var request = BuildRequest(startOrderDto.CheckId, displayId);
                    request.WriteTo(xmlWriter);
                    xmlWriter.Flush();
                    var response = ReadResponse(stream);
                    HandleResponse(response, startOrderDto.CheckId);
                }
            }
        }

        private void HandleResponse(XNode response, int checkId)
        {
            // The steps run in order: extraction, then file write, then refresh. An exception in
            // any step (no Image element, bad Base64, an I/O failure) stops the later ones, so no
            // refresh is sent for an image that was not stored.
            var image = ExtractImage(response);
            EncryptAndStoreImage(image, checkId);
            _screenRefresher.AtgRefreshDisplay(_termId, checkId);
        }

        private void EncryptAndStoreImage(string imageData, int checkId)
        {
            // The file is named by the human-readable id, but the key and IV come from the plain
            // check id text, so reading the file back needs the check id and not just the file
            // name. FileMode.Create replaces any earlier file for the same check.
            var humanReadableId = TelteBex.Utils.GetHumanReadableId(checkId);
            var key = checkId.ToString();
            var fileName = humanReadableId.ToString();
            var encryptedFilePath = GetImageFilePath(fileName);
            CreateDirectoryIfNecessary(encryptedFilePath);
            var imageBytes = Convert.FromBase64String(imageData);
            var keyBytes = Aes256.CreateCryptoVector(key, 32);
            var ivBytes = Aes256.CreateCryptoVector(key, 16);
            var encryptedImage = Aes256.Encrypt(imageBytes, keyBytes, ivBytes, _debout);
            _debout.Write("Preparing to save {0}", encryptedFilePath);
            using (var stream = new FileStream(encryptedFilePath, FileMode.Create))
                stream.Write(encryptedImage, 0, encryptedImage.Length);
        }
        private void CreateDirectoryIfNecessary(string encryptedFilePath)
        {
            var path = System.IO.Path.GetDirectoryName(encryptedFilePath);
            System.IO.Directory.CreateDirectory(path);
        }

        private string GetImageFilePath(string fileName)
        {
            _debout.WriteFunctionStart(3, "GetImageFilePath", fileName);
            var fileServer = _fileServerLookup();
            // A drive root (such as "C:\", when this machine is the file server) is used as it is; a host name becomes a share path.
            var uncPath = fileServer.EndsWith(@":\") ? fileServer : string.Format(@"\\{0}", fileServer);
            _debout.Write(3, "Got UNC path \"{0}\"", uncPath);
            // For server "host", image directory "Images" and file "1234" the path is
            // \\host\Images\1234; for a server value of C:\ it is C:\Images\1234.
            return _debout.WriteFunctionReturning(3, "GetImageFilePath", Path.Combine(Path.Combine(uncPath, _imageDir), fileName));
        }

        private static string ExtractImage(XNode response)
        {
            // The XPath is evaluated from the document node, so the root must be Response. If this
            // element is absent the selection yields null and reading Value throws.
            return response.XPathSelectElement(@"Response/CarImage/Image").Value;
        }

        private static XNode BuildRequest(int checkId, int laneId)
        {
            var document = new XDocument(
                new XDeclaration("1.0", "UTF-8", null),
                new XElement("Request",
                    new XElement("CarImage",
                        new XElement("CheckId", checkId),
                        new XElement("DisplayBoardId", laneId))));
            return document;
        }

        private XNode ReadResponse(NetworkStream stream)
        {
            _debout.WriteFunctionStart("ReadResponse");
            var waitStart = DateTime.Now;
            var messageSend = waitStart;
            using (var memStream = new MemoryStream())
            {
                var readBuffer = new byte[1024];
                while (true)
                {
                    if (stream.DataAvailable)
                    {
                        // Read is only called after DataAvailable reports data, so it does not sit
                        // waiting here. A zero-byte read means the server closed the connection;
                        // the loop then stops with whatever arrived, and XDocument.Load throws on
                        // an incomplete document.
                        var numRead = stream.Read(readBuffer, 0, readBuffer.Length);
                        if (numRead > 0)
                        {
                            memStream.Write(readBuffer, 0, numRead);
                            if (IsStreamComplete(memStream))
                                break;
                        }
                        else
                            break;
                    }
                    else
                    {
                        // The give-up check counts from waitStart, not from the last data
                        // received, and it runs only while no data is waiting.
                        if (DateTime.Now - messageSend > readMessageDelay)
                        {
                            messageSend = DateTime.Now;
                            _debout.Write("Still waiting for response, received {0} bytes.", memStream.Length);
                        }
                        if (DateTime.Now - waitStart > giveUpDelay)
                        {
                            _debout.Write("Exceeded delay of {0}, giving up request", giveUpDelay);
                            throw new TimeoutException("Timed out waiting for image response");
                        }
                        System.Threading.Thread.Sleep(readSleepTime);
                    }
                }
                memStream.Position = 0;
                using (var reader = new StreamReader(memStream))
                {
                    // With DTD processing prohibited and no resolver set, a DOCTYPE in the reply
                    // makes Load throw, and no external resource is fetched.
                    var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                    using (var xmlReader = XmlReader.Create(reader, settings))
                    {
                        var response = XDocument.Load(xmlReader);
                        return _debout.WriteFunctionReturning("ReadResponse", response);
                    }
                }
            }
        }

        private static bool IsStreamComplete(MemoryStream memStream)
        {
            var success = false;
            // Completion needs at least 21 bytes, the combined length of both tags, and only
            // checks that both tags appear somewhere in the text. The whole buffer is decoded
            // again on each call, and the position is moved back to the end afterwards so the next
            // Write appends instead of overwriting the start.
            if (memStream.Length >= "<Response>".Length + "</Response>".Length)
            {
                memStream.Seek(0, SeekOrigin.Begin);
                var bytes = new byte[memStream.Length];
                memStream.Read(bytes, 0, bytes.Length);
                var readValue = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length).Trim();
                success = readValue.Contains("<Response>") && readValue.Contains("</Response>");
                memStream.Seek(0, SeekOrigin.End);
            }
            return success;
        }

        /// <summary>
        /// This override and the four after it do nothing, so only the start of an order triggers a
        /// capture.
        /// </summary>
        protected override void HandleAddItem(int displayId, AddItemDto addItemDto)
        {
        }

        protected override void HandleCancelOrder(int displayId, CancelOrderDto cancelOrderDto)
        {
        }

        protected override void HandleDeleteItem(int displayId, DeleteItemDto deleteItemDto)
        {
        }

        protected override void HandleFinishOrder(int displayId, FinishOrderDto finishOrderDto)
        {
        }

        protected override void HandleUpdateItem(int displayId, UpdateItemDto updateItemDto)
        {
        }
    }
}
