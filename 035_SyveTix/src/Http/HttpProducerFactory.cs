/*
 * Creates HttpProducer instances that share the credential and proxy settings held by the factory.
 * Callers set the four Http* properties on the factory and then call CreateProducer for each
 * consumer address, port and GUID. Each producer copies the settings at creation, so changing them
 * later affects only producers created afterwards.
 */
using System;

using TelteBex;

namespace SyveTix.Http
{
    /// <summary>
    /// Factory class to create HttpProducers
    /// </summary>
    public abstract class HttpProducerFactoryBase
    {
        public abstract IHttpProducer CreateProducer(string consumerAddress, int consumerPort, string consumerGUID);

        public HttpProducerFactoryBase(ILogWriter debout)
        {
            Debout = debout;
            HttpUserName = String.Empty;
            HttpUserPwd = String.Empty;
            // Empty defaults mean no proxy: HttpProducer assigns a proxy only when the proxy
            // server string is non-empty.
            HttpProxyServer = String.Empty;
        }
        public string HttpUserName { get; set; } // UserName
        public string HttpUserPwd { get; set; } // Password
        public string HttpProxyServer { get; set; } // Proxy server address      
        public int HttpProxyPort { get; set; } // Proxy server port
        public ILogWriter Debout { get; private set; }
    }
    public class HttpProducerFactory : HttpProducerFactoryBase
    {
        public HttpProducerFactory(ILogWriter debout) : base(debout)
        {
        }

        public override IHttpProducer CreateProducer(string consumerAddress, int consumerPort, string consumerGUID)
        {
            Debout.WriteFunctionStart("HttpProducerFactory.CreateProducer", consumerAddress, consumerPort, consumerGUID);
            // Settings are passed by value into the new producer; later changes to this factory do
            // not reach it.
            return new HttpProducer(HttpUserName, HttpUserPwd, HttpProxyServer, HttpProxyPort, consumerAddress, consumerPort, consumerGUID, Debout);
        }
    }
}
