using TelmeRix.Consumers.Utils;
using TelmeRix.Data;
using TelmeRix.Router;

namespace TelmeRix
{
    /// <summary>
    ///     Interface that is used to provide route storage (which maps display boards to systems) to routers
    ///     that need to transfer them.
    /// </summary>
    public interface IStorageHelper
    {
        /// <summary>
        ///     Provides a storage object for routes.
        /// </summary>
        IRouteStorage LocalRouteStorage { get; }

        /// <summary>
        ///     Provides a storage object for routes.
        /// </summary>
        IRouteStorage MasterRouteStorage { get; }

        /// <summary>
        ///     Provides a storage object for consumer specific connection data.
        /// </summary>
        IConnectionStorage LocalConnectionStorage{ get; }

        /// <summary>
        ///     Provides a storage object for consumer specific connection data.
        /// </summary>
        IConnectionStorage MasterConnectionStorage{ get; }
    }
}
