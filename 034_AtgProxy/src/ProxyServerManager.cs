/*
 * Builds and starts one TcpProxyServer per key under AtgProxy.Forwards, and all of them share one
 * thread pool and one bind address. The servers that start are kept in Proxies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using TCPProxyServer;
using TelteBex;
using Amib.Threading;

namespace AtgProxy
{
    public class ProxyServerManager
    {
        List<TcpProxyServer> Proxies = new List<TcpProxyServer>();
        private ILogWriter debout;
        private SmartThreadPool stp;
        public ProxyServerManager(ILogWriter d, AtgSettings settings)
        {
            debout = d;
            // Fixed at 16 workers, shared by every proxy built below.
            stp = new SmartThreadPool(new STPStartInfo() { MaxWorkerThreads = 16, MinWorkerThreads = 16});
            AtgSetting ports = settings.GetSettingByKey("AtgProxy.Forwards");
            IPAddress ipBind;
            try
            {
                // The bind address is looked up by machine name. A missing entry or an address
                // that fails to parse falls back to IPAddress.Any.
                ipBind = IPAddress.Parse(
                    settings.GetSettingByKey("AlohaTransactionGateway.IpAddressToBind")
                    .GetStringValue(Environment.MachineName));
            }
            catch (Exception)
            {
                debout.Write(LogSeverityLevel.Warning, "Could not find address to bind for machine named {0}, listening on IPAddress.Any", Environment.MachineName);
                ipBind = IPAddress.Any;
            }
            foreach (String key in ports.GetSettingKeys())
            {
                try
                {
                    debout.Write("Building proxy for port {0}", key);
                    IPAddress host = IPAddress.Parse(ports.GetSettingByKey(key).GetStringValue("ip"));
                    int port = ports.GetSettingByKey(key).GetIntValue("port");
                    int localport = int.Parse(key);
                    TCPProxyServer.TcpProxyServer server = new TCPProxyServer.TcpProxyServer(
                        debout, port, host, localport, ipBind, new DeboutMessageStrategy(debout), stp);
                    server.OnConnect += 
                        delegate(TcpServerConnection connection)
                        {
                            // The handler captures server so it can report that server's current
                            // connection count.
                            debout.Write("OnConnect: Address {0}, Connected Clients Count {1}", connection.ToString(), server.Connections.Count);
                        };
                    server.OnError += delegate(TcpProxyServer proxyServer, Exception exception)
                    {
                        debout.WriteException("server.OnError", exception);
                    };
                    server.Start();
                    // A server is added only after Start succeeds, so a key that throws is logged
                    // and skipped while the remaining keys still get proxies.
                    Proxies.Add(server);
                }
                catch (Exception e)
                {
                    debout.Write(LogSeverityLevel.Severe, "Error creating proxy for setting key {0}", key);
                    debout.WriteException("ProxyServerManager.ctor", e);
                }
            }
            // The count covers only the servers that started.
            debout.Write("Created {0} proxies", Proxies.Count);

        }
    }
}
