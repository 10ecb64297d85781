/*
 * Publishes a MarshalByRefObject on a TCP remoting channel and connects to such services on other
 * machines. The Channel value supplies both the port and the name. That name is the channel name,
 * the object URI and the last segment of the client's tcp URL. Both methods return null instead of
 * throwing: registration returns null when the socket cannot be opened, and lookup returns null on
 * any error.
 */
namespace Aloha.Automation.Integration.Remoting
{
    using System;
    using System.Net.Sockets;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Channels;
    using System.Runtime.Remoting.Channels.Tcp;
    using System.Runtime.Serialization.Formatters;

    using log4net;

    using Reflection;

    public class RemotingHelper
    {
        private static readonly ILog Log = LoggerRetriever.GetLogger(typeof(RemotingHelper));

        public static ObjRef RegisterAsSingletonService(MarshalByRefObject service, Channel channel)
        {
            Log.DebugFormat("Player lifetime service: {0} Channel: {1} Port: {2}", service.GetLifetimeService(), channel.Name, channel.Port);
            // Low filter level limits which types the binary formatter will deserialize from
            // callers.
            BinaryServerFormatterSinkProvider provider = new BinaryServerFormatterSinkProvider {TypeFilterLevel = TypeFilterLevel.Low};
            Log.InfoFormat("Registering {0} as service on channel {1} Port {2}", service, channel.Name, channel.Port);
            try
            {
                // With custom errors off, remote callers receive full exception details instead of
                // a generic error.
                RemotingConfiguration.CustomErrorsMode = CustomErrorsModes.Off;
                Log.DebugFormat("Creating TcpServerChannel for channel {0}, port {1}", channel.Name, channel.Port);
                TcpServerChannel tcpChannel = new TcpServerChannel(channel.Name, channel.Port, provider);
                Log.DebugFormat("Registering {0} channel", channel.Name);
                // Passing false registers the channel without enabling security.
                ChannelServices.RegisterChannel(tcpChannel, false);

                Log.DebugFormat("Marshalling service {0} channel {1}", service, channel.Name);
                // Publishes the object under channel.Name as its URI, which is the path that
                // GetRemotingURI builds for clients.
                return RemotingServices.Marshal(service, channel.Name);
            }
            catch (SocketException e)
            {
                Log.Info("Another application is already up, created a channel, so we won't do anything here.", e);
                return null;
            }
        }

        public static T GetService<T>(string machineName, Channel channel) where T : class, IRemotedService
        {
            Log.DebugFormat("Getting service for machine {0} on channel {1}.", machineName, channel);
            Log.DebugFormat("Retrieving player channel for player type {0}", typeof(T));
            string remotingURI = GetRemotingURI(machineName, channel);

            try
            {
                // Connect only creates a proxy. The Ping forces a real round trip, so an
                // unreachable host or a missing service fails here. If the cast yields null, the
                // Ping throws and that is caught as well.
                T service = RemotingServices.Connect(typeof(T), remotingURI) as T;
                service.Ping();

                return service;
            }
            catch (Exception e)
            {
                // Every failure, including an unreachable host, is logged only at debug level and
                // turned into a null return.
                Log.Debug(e);
            }

            return null;
        }

        private static string GetRemotingURI(string host, Channel channel)
        {
            return string.Format(@"tcp://{0}:{1}/{2}", host, channel.Port, channel.Name);
        }
    }
}
