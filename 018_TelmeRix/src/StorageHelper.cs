/*
 * Builds the local and master storage objects for one terminal and exposes each through both its
 * route and connection storage interfaces. The master storage receives the terminal id, the master
 * tracker and the local storage object, and each pair of properties returns the same underlying
 * object.
 */
using System.Linq.Expressions;
using AtgConnect;
using TelmeRix.Consumers.Utils;
using TelmeRix.Router;
using TelteBex;
using SybeDorAlohaActivityReceiver;

namespace TelmeRix
{
    public class StorageHelper : IStorageHelper
    {
        private StorageLocal _localStorage;
        private StorageRemote _masterStorage;

        public StorageHelper(int termId, IAlohaEntities local, IMasterTracker _masterTracker, ILogWriter debout)
        {
            _localStorage = new StorageLocal(local, debout);
            _masterStorage = new StorageRemote(termId, _masterTracker, debout, _localStorage);
        }

        public IRouteStorage LocalRouteStorage
        {
            get { return _localStorage; }
        }

        public IRouteStorage MasterRouteStorage
        {
            get { return _masterStorage; }
        }

        public IConnectionStorage LocalConnectionStorage
        {
            get { return _localStorage; }
        }

        public IConnectionStorage MasterConnectionStorage
        {
            get { return _masterStorage; }
        }
    }
}
