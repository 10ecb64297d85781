using System;
using System.IO;

namespace TelmeRix.Consumers.Utils
{
    /// <summary>
    ///     Safe TCP client interface, I just put this here in case I
    ///     wanted to swap out implementations or use different socket 
    ///     implementation later.
    /// </summary>
    public interface ISafeTCPClient : IDisposable
    {
        /// <summary>
        ///     Sends data to the client, also includes a waitForResponse bool which
        ///     checks onReadEvent and returns true if the byte array contains the specified
        ///     byte.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="successByte">The success byte.</param>
        /// <returns></returns>
        bool SendToClient(byte[] data, byte successByte);

        /// <summary>
        ///     Sends to client ending in success evaluator.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="successEvaluator">The success evaluator.</param>
        /// <returns></returns>
        bool SendToClient(byte[] data, Func<Stream, bool> successEvaluator);

        /// <summary>
        ///     Sends to client.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        bool SendToClient(byte[] data);

        /// <summary>
        ///     Forcibly closes the connection.
        /// </summary>
        void CloseConnection();

        /// <summary>
        ///     Returns true if the client is connected.
        /// </summary>
        bool Connected { get;}
    }
}
