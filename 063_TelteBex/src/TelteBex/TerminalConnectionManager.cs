using System;
using System.Collections.Generic;
using System.Threading;

namespace TelteBex
{
    /// <summary>
    /// Remoting proxies of one object that every terminal publishes (tcp://host:port/uri), one per
    /// terminal number. A terminal's host is the terminal name without its number (TermStr)
    /// followed by the terminal number, e.g. TERM2.
    /// </summary>
    public class TerminalConnectionManager<T> : IDisposable where T : class
    {
        private readonly ILogWriter log;
        private readonly string termPrefix;
        private readonly string uri;
        private readonly int port;
        private readonly TwoWaysClientTerminal terminal = new TwoWaysClientTerminal();
        private readonly Dictionary<int, T> proxies = new Dictionary<int, T>();

        public TerminalConnectionManager(ILogWriter log, string termStr, string uri, int port)
        {
            this.log = log ?? new NullLogWriter();
            termPrefix = (termStr ?? "TERM").TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
            this.uri = uri;
            this.port = port;
        }

        /// <summary>Calls the action on the terminal's object; false when it failed.</summary>
        public bool Get(int termId, Action<T> action)
        {
            return Get(termId, Timeout.InfiniteTimeSpan, action);
        }

        /// <summary>Calls the action on the terminal's object; false when it failed or did not end
        /// within the timeout. A failed proxy is made again on the next call.</summary>
        public bool Get(int termId, TimeSpan timeout, Action<T> action)
        {
            T remote;
            lock (proxies)
            {
                if (!proxies.TryGetValue(termId, out remote))
                {
                    remote = terminal.Connect<T>(termPrefix + termId, port, uri, "TerminalConnectionManager", log);
                    proxies[termId] = remote;
                }
            }
            Exception error = null;
            Thread call = new Thread(() =>
            {
                try
                {
                    action(remote);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            }) { IsBackground = true };
            call.Start();
            if (!call.Join(timeout))
            {
                log.Write(LogSeverityLevel.Warning, "TerminalConnectionManager: terminal {0} did not answer within {1}", termId, timeout);
                return false;
            }
            if (error != null)
            {
                log.WriteException("TerminalConnectionManager.Get", error);
                lock (proxies)
                {
                    proxies.Remove(termId);
                }
                return false;
            }
            return true;
        }

        public void Dispose()
        {
            terminal.Disconnect();
        }
    }
}
