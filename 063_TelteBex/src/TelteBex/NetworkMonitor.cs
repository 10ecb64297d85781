// Network availability watching, and the cash drop states.
using System;
using System.IO;
using System.Runtime.InteropServices;
namespace TelteBex
{
    public enum NetworkState { Online, Offline }
    public class NetworkStateArgs : EventArgs { public NetworkStateArgs(NetworkState state) { State = state; } public NetworkState State { get; private set; } }
    public delegate void NetworkStateChangedDel(NetworkStateArgs args);
    /// <summary>Watches the machine's network availability and reports each change.</summary>
    public class NetworkMonitor
    {
        private readonly ILogWriter m_Log;
        public event NetworkStateChangedDel NetworkStateChanged;
        public NetworkMonitor(ILogWriter log)
        {
            m_Log = log;
            // The handler is added to the system-wide NetworkChange event and is never removed, so
            // it lives as long as the process, and it runs on a thread the runtime picks rather
            // than the caller's.
            System.Net.NetworkInformation.NetworkChange.NetworkAvailabilityChanged += (s, e) =>
            {
                // Copying the event into a local means a subscriber who leaves between the null
                // check and the call cannot cause a null reference.
                var handler = NetworkStateChanged;
                m_Log.Write("Network available: {0}", e.IsAvailable);
                if (handler != null) handler(new NetworkStateArgs(e.IsAvailable ? NetworkState.Online : NetworkState.Offline));
            };
        }
    }
    public enum CASH_DROP_STATUS { CASH_DROP_NOT, CASH_DROP_DO, CASH_DROP_PENDING, CASH_DROP_NOT_AVAILABLE }
}
