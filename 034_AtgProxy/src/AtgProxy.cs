/*
 * Exposes one process-wide AtgProxy through a remoting singleton attribute. Building it chains the
 * private constructors down to a ProxyServerManager. That manager's constructor reads the forward
 * settings and starts the listeners, so getting the instance is what starts proxying.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using TelteBex;
using TCPProxyServer;
using Amib.Threading;

namespace AtgProxy
{
    /// <summary>
    /// A singleton to proxy connections from parts of our system to newer components of our system
    /// </summary>
    [SybeDorServiceProxy.ZallenixRemoteSingleton("AtgProxy.rem", "AtgProxy")]
    public class AtgProxy : MarshalByRefObject
    {
        private static AtgProxy _instance;

        private ILogWriter debout;
        private AtgSettings settings;
        private ProxyServerManager proxyManager;

        public static AtgProxy CreateObject()
        {
            // The instance is created on the first call to CreateObject or Instance, and later
            // calls return the same object.
            return _instance ?? (_instance = new AtgProxy());
        }

        public static AtgProxy Instance { get { return CreateObject(); } }

        public override object InitializeLifetimeService()
        {
          // A null lease means the remoting lifetime service never expires this remoted object.
          return (null);
        }

        private AtgProxy()
            : this(DeboutWriter.ProvideLogWriter("AtgProxy", "DEBOUT.AtgProxy"), AtgSettings.Instance)
        { }

        private AtgProxy(ILogWriter debout, AtgSettings settings)
            : this(debout, settings, new DeboutMessageStrategy(debout))
        { }

        private AtgProxy(ILogWriter debout, AtgSettings settings, IMessageStrategy strategy)
            : this(debout, settings, new ProxyServerManager(debout,settings))
        { 
        }

        public AtgProxy(ILogWriter debout, AtgSettings settings, ProxyServerManager proxyManager)
        {
            this.debout = debout;
            this.settings = settings;
            this.proxyManager = proxyManager;
        }
    }
}
