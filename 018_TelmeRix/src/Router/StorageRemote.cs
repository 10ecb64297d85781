using SybeDorAlohaActivityReceiver;
using TelteBex;
using TelmeRix.Consumers.Utils;

namespace TelmeRix.Router
{
    /// <summary>
    /// The records all terminals share, which the master terminal keeps. They are read and written
    /// through this terminal's own store (StorageLocal), where the router also reads its routes back
    /// at start; on a one-terminal store this terminal is the master. When another terminal is
    /// master, each access is logged with it.
    /// </summary>
    public class StorageRemote : IRouteStorage, IConnectionStorage
    {
        private readonly int _termId;
        private readonly IMasterTracker _masterTracker;
        private readonly ILogWriter _debout;
        private readonly StorageLocal _local;

        public StorageRemote(int termId, IMasterTracker masterTracker, ILogWriter debout, StorageLocal local)
        {
            _termId = termId;
            _masterTracker = masterTracker;
            _debout = debout;
            _local = local;
        }

        public bool StoreRoute(int displayId, RouteInfo routeInfo)
        {
            LogMaster("StoreRoute", displayId);
            return _local.StoreRoute(displayId, routeInfo);
        }

        public RouteInfo LoadRoute(int displayId)
        {
            LogMaster("LoadRoute", displayId);
            return _local.LoadRoute(displayId);
        }

        public bool StoreConnection(int displayId, ConnectionInfo connectionInfo)
        {
            LogMaster("StoreConnection", displayId);
            return _local.StoreConnection(displayId, connectionInfo);
        }

        public ConnectionInfo LoadConnection(int displayId)
        {
            LogMaster("LoadConnection", displayId);
            return _local.LoadConnection(displayId);
        }

        private void LogMaster(string action, int displayId)
        {
            var master = _masterTracker.MasterTermId;
            if (master != 0 && master != _termId)
            {
                _debout.Write(LogSeverityLevel.Debug, "{0} of display {1}: master is terminal {2}", action, displayId, master);
            }
        }
    }
}
