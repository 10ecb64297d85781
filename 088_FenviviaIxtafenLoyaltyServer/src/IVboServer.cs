using Fenvivia.Ixtafen.Loyalty.Common.PropBag;

namespace Fenvivia.Ixtafen.Loyalty.Server
{
    /// <summary>
    /// Supported Server interface. VBO servers must implement this interface.
    /// </summary>
    internal interface IVboServer
    {
        /// <summary>
        /// Acknowledge the transaction 
        /// </summary>
        /// <param name="txid"></param>
        void Acknowledge(string txid);

        /// <summary>
        /// Connect to the server
        /// </summary>
        void Connect();

        /// <summary>
        /// Disconnect immediately and directly (wo aborting transaction).
        /// </summary>
        void ForceDisconnect();

        /// <summary>
        /// Disconnect from the server
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Post comp info to the server and wait for a response
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        PropertyBag Post(PostOptions parameters);

        /// <summary>
        /// Query the server for comp info and wait for a response
        /// </summary>
        /// <param name="txid"></param>
        /// <returns></returns>
        PropertyBag Query(string txid);
    }
}
