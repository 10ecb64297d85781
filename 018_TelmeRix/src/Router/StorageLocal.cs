/*
 * Keeps each display board's route and connection records as named string attributes of that
 * board's object, and converts them with RouteInfo (ToString, Deserialize) and ConnectionInfo
 * (ToString, Parse). Store reports whether the write succeeded and logs a failed one. Load gives
 * null when the read fails.
 */
using AtgConnect;
using TelteBex;
using TelmeRix.Consumers.Utils;

namespace TelmeRix.Router
{
    /// <summary>
    /// Keeps a board's route and connection records as attributes of the display board object
    /// (class 128, the display board records) in this terminal's POS.
    /// </summary>
    public class StorageLocal : IRouteStorage, IConnectionStorage
    {
        private const int DisplayBoardClassId = (int)TelteBex.FenviviaClasses.EXTERNALDISPLAYDEFN;
        /// <summary>
        /// Both records sit on the same board object, so the two attribute names must differ or one
        /// record would overwrite the other.
        /// </summary>
        private const string RouteName = "TELMERIXROUTE";
        private const string ConnectionName = "TELMERIXCONNECTION";
        private readonly IAlohaEntities _entities;
        private readonly ILogWriter _debout;

        public StorageLocal(IAlohaEntities entities, ILogWriter debout)
        {
            _entities = entities;
            _debout = debout;
        }

        public bool StoreRoute(int displayId, RouteInfo routeInfo)
        {
            return Store(displayId, RouteName, routeInfo.ToString());
        }

        public RouteInfo LoadRoute(int displayId)
        {
            return RouteInfo.Deserialize(Load(displayId, RouteName), _debout);
        }

        public bool StoreConnection(int displayId, ConnectionInfo connectionInfo)
        {
            return Store(displayId, ConnectionName, connectionInfo.ToString());
        }

        public ConnectionInfo LoadConnection(int displayId)
        {
            return ConnectionInfo.Parse(Load(displayId, ConnectionName));
        }

        private bool Store(int displayId, string name, string value)
        {
            var result = _entities.SetObjectAttribute(DisplayBoardClassId, displayId, name, value);
            // The failure is logged with the attribute name, display id and the result's message
            // before false is returned.
            if (!AtgResult.Succeeded(result))
            {
                _debout.Write(LogSeverityLevel.Error, "Could not store {0} of display {1}: {2}", name, displayId, result.Message);
            }
            return AtgResult.Succeeded(result);
        }

        private string Load(int displayId, string name)
        {
            string value;
            var result = _entities.GetObjectAttribute(DisplayBoardClassId, displayId, name, out value);
            // A failed read returns null rather than whatever value holds. For a board whose
            // connection was never stored, ConnectionInfo.Parse then returns null too.
            return AtgResult.Succeeded(result) ? value : null;
        }
    }
}
