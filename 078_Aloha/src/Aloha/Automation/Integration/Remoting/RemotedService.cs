/*
 * Is a remoting service object that lives for the whole process and answers Ping, so a client can
 * check that it is reachable.
 */
namespace Aloha.Automation.Integration.Remoting
{
    using System;

    using log4net;

    using Reflection;

    public class RemotedService : MarshalByRefObject, IRemotedService
    {
        private static readonly ILog Log = LoggerRetriever.GetLogger(typeof(RemotedService));

        /// <summary>
        /// Returning null gives the object no lease, so remoting never times it out and disconnects
        /// it.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void Ping()
        {
            Log.Debug("Player was pinged.");
        }
    }
}
