namespace TelmeRix.Consumers.Utils
{
    /// <summary>
    ///     This interface provides read/write access to some connection related data associated with a specific consumer.
    /// </summary>
    /// <remarks>
    ///     The reason this interface exists is so that the routers can take on the responsibilty of deciding where a message
    ///     will be sent or routed to, but the consumers are allowed to store and update connection specific data which is
    ///     not shared.
    /// </remarks>
    public interface IConnectionStorage
    {
        /// <summary>
        ///     This function attempts to store a ConnectionInfo object in the underlying storage. It returns true if the
        ///     write 
        ///     was successfull.
        /// </summary>
        bool StoreConnection(int displayId, ConnectionInfo connectionInfo);

        /// <summary>
        ///     This function attempts to load connection information from storage. The returned object will be null if
        ///     it could not be located.
        /// </summary>
        ConnectionInfo LoadConnection(int displayId);
    }
}
