using System.IO;

namespace Fenvivia.Ixtafen.Loyalty.Server.Network
{
    /// <summary>
    /// Interface to initiate and terminate sessions to the server
    /// </summary>
    internal interface ISessionStreamConnector 
    {
        /// <summary>
        /// Initiates a connection with the server and sets up a stream for IO operations
        /// </summary>
        /// <returns>Stream for IO operations of the server</returns>
        Stream Connect();

        /// <summary>
        /// Terminates a previously established connection
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Indicates the connection status to the server
        /// </summary>
        /// <returns>true if the connection has been established, false otherwise</returns>
        bool IsConnected();
    }
}
