/*
 * Message strategy that passes traffic through unchanged and only logs its direction and size.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelteBex;
using TCPProxyServer;
using System.Net.Sockets;

namespace AtgProxy
{
    class DeboutMessageStrategy : IMessageStrategy
    {
        public DeboutMessageStrategy(ILogWriter d)
        {
            debout = d;
        }
        public event MessageIntercept OnIntercept;

        private ILogWriter debout;

        public byte[] InterceptData(NetworkStream data, bool inbound)
        {
            List<Byte> l = new List<byte>();
            // Reads only bytes that are already buffered, so a call can return part of a message
            // or an empty array. The arrow logged for inbound data is <--.
            while(data.DataAvailable)
            {
                l.Add((byte)data.ReadByte());
            }
            debout.Write("InterceptData: {0} {1} bytes",inbound ? "<--" : "-->", l.Count);
            return l.ToArray();
        }
    }
}
