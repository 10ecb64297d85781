using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;

namespace TelteBex
{
    /// <summary>
    /// The serving end of .NET remoting between the POS terminals and the back office: one TCP
    /// channel that both listens and calls back, and the objects published on it.
    /// </summary>
    public static class TwoWaysServerTerminal
    {
        /// <summary>
        /// Registers a TCP channel named name listening on port. fullTypeFilter lets the callers
        /// pass their own objects (callbacks, events) through the channel.
        /// </summary>
        public static void CreateChannels(int port, string name, bool fullTypeFilter, ILogWriter log)
        {
            if (ChannelServices.GetChannel(name) != null)
            {
                return;
            }
            BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
            serverProvider.TypeFilterLevel = fullTypeFilter ? TypeFilterLevel.Full : TypeFilterLevel.Low;
            IDictionary properties = new Hashtable();
            properties["name"] = name;
            properties["port"] = port;
            ChannelServices.RegisterChannel(new TcpChannel(properties, new BinaryClientFormatterSinkProvider(), serverProvider), false);
            if (log != null)
            {
                log.Write(LogSeverityLevel.Info, "Remoting channel {0} listening on port {1}", name, port);
            }
        }

        /// <summary>Publishes the object under uri on the registered channels.</summary>
        public static ObjRef StartServerActivateRemoteObject(MarshalByRefObject remoteObject, string uri)
        {
            return RemotingServices.Marshal(remoteObject, uri);
        }
    }

    /// <summary>
    /// The calling end: a TCP channel that also listens (on any free port) so the server can call
    /// back, and proxies of the server's published objects.
    /// </summary>
    public class TwoWaysClientTerminal
    {
        private TcpChannel channel;

        public T Connect<T>(string server, int port, string uri, string channelName)
        {
            return Connect<T>(server, port, uri, channelName, null);
        }

        public T Connect<T>(string server, int port, string uri, string channelName, ILogWriter log)
        {
            if (ChannelServices.GetChannel(channelName) == null)
            {
                BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
                serverProvider.TypeFilterLevel = TypeFilterLevel.Full;
                IDictionary properties = new Hashtable();
                properties["name"] = channelName;
                properties["port"] = 0;
                channel = new TcpChannel(properties, new BinaryClientFormatterSinkProvider(), serverProvider);
                ChannelServices.RegisterChannel(channel, false);
            }
            string url = string.Format("tcp://{0}:{1}/{2}", server, port, uri);
            if (log != null)
            {
                log.Write("TwoWaysClientTerminal connecting to {0}", url);
            }
            return (T)Activator.GetObject(typeof(T), url);
        }

        /// <summary>Unregisters the channel that this terminal registered.</summary>
        public void Disconnect()
        {
            if (channel != null)
            {
                ChannelServices.UnregisterChannel(channel);
                channel = null;
            }
        }
    }
}
