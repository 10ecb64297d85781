using System;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;

namespace TelteBex
{
    /// <summary>
    /// Reaches a T service that another process on this machine publishes over an IPC channel
    /// named after the program (ipc://name/T).
    /// </summary>
    public class IpcClientServer<T>
    {
        private static readonly object channelLock = new object();
        private readonly string name;

        public IpcClientServer(string name)
        {
            this.name = name;
        }

        public T ConnectToService()
        {
            lock (channelLock)
            {
                bool registered = false;
                foreach (IChannel channel in ChannelServices.RegisteredChannels)
                {
                    registered |= channel is IpcClientChannel || channel is IpcChannel;
                }
                if (!registered)
                {
                    ChannelServices.RegisterChannel(new IpcClientChannel(), false);
                }
            }
            return (T)Activator.GetObject(typeof(T), string.Format("ipc://{0}/{1}", name, typeof(T).Name));
        }
    }
}
