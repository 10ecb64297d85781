/*
 * Runs two TCP listeners that hand out server names: one answers newline-ended text requests, and
 * the other pushes the file server name to subscribers. Start must be called before
 * ProcessMessages, which reads the listeners Start creates, and Shutdown closes every client still
 * tracked. The state is the requesters map, which holds each client's partial input, along with
 * the subscriber list and the last published name. Each ProcessMessages call does one pass: accept
 * and read requesters, answer, publish a change, then accept subscribers.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace TelteBex
{
    /// <summary>
    /// Redundancy server the master terminal runs for the other terminals. The request port answers
    /// one text line per request ("FILESERVER" or "BOHSERVER") with the current name; the publish
    /// port sends the file server name to every subscriber when it connects and whenever it changes.
    /// Nothing blocks: all work is done in ProcessMessages, which the owner calls in its loop.
    /// </summary>
    public class RedundancyRequestServer
    {
        private readonly string name;
        private readonly int requestPort;
        private readonly int publishPort;
        private readonly string bohServer;
        private readonly ILogWriter debout;

        private TcpListener requestListener;
        private TcpListener publishListener;
        /// <summary>
        /// Each requester keeps its own buffer because a request may arrive over several reads, and
        /// bytes after the last newline wait there for a later pass.
        /// </summary>
        private readonly Dictionary<TcpClient, StringBuilder> requesters = new Dictionary<TcpClient, StringBuilder>();
        private readonly List<TcpClient> subscribers = new List<TcpClient>();
        /// <summary>
        /// This starts null, so the first ProcessMessages pass sees a change and logs a publish
        /// even when there are no subscribers yet.
        /// </summary>
        private string publishedFileServer;

        public RedundancyRequestServer(string fileServer, string name, int requestPort, int publishPort, string bohServer, ILogWriter debout)
        {
            FileServer = fileServer;
            this.name = name;
            this.requestPort = requestPort;
            this.publishPort = publishPort;
            this.bohServer = bohServer;
            this.debout = debout;
        }

        /// <summary>The file server name handed out to requesters and subscribers.</summary>
        public string FileServer { get; set; }

        public void Start()
        {
            requestListener = new TcpListener(IPAddress.Loopback, requestPort);
            requestListener.Start();
            publishListener = new TcpListener(IPAddress.Loopback, publishPort);
            publishListener.Start();
            debout.Write(LogSeverityLevel.Info, "{0} redundancy server started: requests on {1}, publishing on {2}", name, requestPort, publishPort);
        }

        /// <summary>Accepts waiting clients, answers complete requests and publishes a changed file server.</summary>
        public void ProcessMessages()
        {
            // Pending is checked first, so AcceptTcpClient is only called when a connection is
            // waiting and returns at once.
            while (requestListener.Pending())
                requesters.Add(requestListener.AcceptTcpClient(), new StringBuilder());

            // The loop walks a copy of the keys because a failing client is removed from the
            // dictionary inside it.
            foreach (var client in new List<TcpClient>(requesters.Keys))
            {
                try
                {
                    var buffer = requesters[client];
                    var stream = client.GetStream();
                    var data = new byte[1024];
                    while (stream.DataAvailable)
                        buffer.Append(Encoding.ASCII.GetString(data, 0, stream.Read(data, 0, data.Length)));

                    int end;
                    // For example, a buffer holding "fileserver\nBOH" answers FILESERVER and
                    // leaves "BOH" for a later pass.
                    while ((end = buffer.ToString().IndexOf('\n')) >= 0)
                    {
                        var request = buffer.ToString(0, end).Trim();
                        // Removing up to and including the newline lets the next IndexOf find the
                        // following request rather than this one.
                        buffer.Remove(0, end + 1);
                        var answer = Encoding.ASCII.GetBytes(Answer(request) + "\n");
                        stream.Write(answer, 0, answer.Length);
                    }
                }
                catch (Exception ex)
                {
                    debout.Write(LogSeverityLevel.Warning, "{0} request client dropped: {1}", name, ex.Message);
                    requesters.Remove(client);
                    client.Close();
                }
            }

            // Publishing before new subscribers are accepted means a subscriber accepted in this
            // pass gets the name once, from the accept loop below, not twice.
            if (FileServer != publishedFileServer)
            {
                foreach (var subscriber in new List<TcpClient>(subscribers))
                    Send(subscriber, FileServer);
                debout.Write(LogSeverityLevel.Info, "{0} published file server {1}", name, FileServer);
            }
            // The name is recorded so the next pass publishes only if FileServer has been given a
            // different value.
            publishedFileServer = FileServer;

            while (publishListener.Pending())
            {
                var subscriber = publishListener.AcceptTcpClient();
                subscribers.Add(subscriber);
                Send(subscriber, FileServer);
            }
        }

        public void Shutdown()
        {
            if (requestListener != null)
                requestListener.Stop();
            if (publishListener != null)
                publishListener.Stop();
            foreach (var client in requesters.Keys)
                client.Close();
            requesters.Clear();
            foreach (var subscriber in subscribers)
                subscriber.Close();
            subscribers.Clear();
            debout.Write(LogSeverityLevel.Info, "{0} redundancy server shut down", name);
        }

        private string Answer(string request)
        {
            // Matching ignores case, and the caller has already trimmed whitespace and the
            // newline.
            switch (request.ToUpperInvariant())
            {
                case "FILESERVER":
                    return FileServer;
                case "BOHSERVER":
                    return bohServer;
                default:
                    return "ERROR unknown request " + request;
            }
        }

        private void Send(TcpClient subscriber, string fileServer)
        {
            try
            {
                var data = Encoding.ASCII.GetBytes(fileServer + "\n");
                subscriber.GetStream().Write(data, 0, data.Length);
            }
            catch (Exception ex)
            {
                debout.Write(LogSeverityLevel.Warning, "{0} subscriber dropped: {1}", name, ex.Message);
                // Callers walk a copy of the list, so removing the subscriber here does not break
                // their loop.
                subscribers.Remove(subscriber);
                subscriber.Close();
            }
        }
    }
}
