/*
 * Contract for a client that connects to a host and port, can close or reconnect, writes bytes,
 * reads text or single bytes, and sends a request and gets a reply.
 */
using System.Net.Sockets;


namespace RendaTro
{
    #region interface IClient
    public interface IClient
    {
        string HostAddress { get; }
        int PortNumber { get; }
        bool Connected { get; }

        int SendTimeout { get; set; }   // 0 = sync, non-zero = time out in millisec
        int ReceiveTimeout { get; set; }    // 0 = sync, non-zero = time out in millisec
        int CloseDelay { get; set; }

        bool Connect();
        void Close();
        bool Reconnect();

        bool Write(byte[] dataToSend);
        bool WriteByte(byte value);

        int Read(out string strBuffer);
        int ReadByte();
        int FlushReceiveBuffer();

        /// <summary>
        /// The two SendReceive overloads differ: this one returns the reply text through an out
        /// parameter, while the next takes a byte and returns only a bool.
        /// </summary>
        bool SendReceive(byte[] dataToSend, out string outString);
        bool SendReceive(byte[] dataToSend, byte successByte);
        bool SendObject(string messageType, object data);
    }

    #endregion
}
