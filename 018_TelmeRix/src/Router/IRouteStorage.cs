using System.Linq;

namespace TelmeRix.Router
{
    /// <summary>
    ///     Provides methods for an object to read or write routes to a persistant store.
    /// </summary>
    public interface IRouteStorage
    {
        /// <summary>
        ///     Attempts to store a route for a specific display board, returns true if it is
        ///     able to store the data.
        /// </summary>
        /// <param name="displayId">The display board ID number.</param>
        /// <param name="routeInfo">The data to store.</param>
        /// <returns>true if the data was stored.</returns>
        bool StoreRoute(int displayId, RouteInfo routeInfo);

        /// <summary>
        ///     Attempts to load config data for a specific display board.
        /// </summary>
        /// <param name="displayId">The display board ID number.</param>
        /// <returns>The config data, or null of the function is unable to read from the store.</returns>
        RouteInfo LoadRoute(int displayId);
    }
}
