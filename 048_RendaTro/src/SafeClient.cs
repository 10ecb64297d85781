using System.Runtime.CompilerServices;
using TelteBex;

namespace RendaTro
{
    /// <summary>
    /// Safe client class that wraps a normal client, overrides disconnect.
    /// </summary>
    class SafeClient : IClient
    {
        /// <summary>
        /// Every IClient member passes straight through to this client. Only Close behaves
        /// differently, waiting for sends counted by QueueSendDataCommand.
        /// </summary>
        private readonly IClient m_Client;

        /// <summary>
        /// Create a new safe client for a client it will wrap.
        /// </summary>
        /// <param name="client">Client to wrap.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SafeClient(IClient client)
        {
            AccessManager.CheckClass();
            m_Client = client;
        }

        #region ZALLENIX.Common.Client Members

        /// <summary>
        /// Hostname of remote system.
        /// </summary>
        public string HostAddress
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_Client.HostAddress; }
        }

        /// <summary>
        /// TCP/IP port number.
        /// </summary>
        public int PortNumber
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_Client.PortNumber; }
        }

        /// <summary>
        /// Is the socket connected.
        /// </summary>
        public bool Connected
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_Client.Connected; }
        }

        /// <summary>
        /// Amount of time to wait while sending data to other system.
        /// Set to zero for infinite timeout.
        /// </summary>
        public int SendTimeout
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_Client.SendTimeout; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_Client.SendTimeout = value; }
        }

        /// <summary>
        /// Amount of time to wait while receiving data from other system.
        /// Set to zero for infinite timeout.
        /// </summary>
        public int ReceiveTimeout
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_Client.ReceiveTimeout; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_Client.ReceiveTimeout = value; }
        }

        /// <summary>
        /// The amount of time (in milliseconds) to wait before disconnecting instead of
        /// disconnecting (must be greater than or equal to zero).  The default is zero, 
        /// or don't wait.  If you set this to greater than zero, your session will
        /// remain live for X number of milliseconds after the socket disconnects.
        /// </summary>
        public int CloseDelay
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_Client.CloseDelay;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                m_Client.CloseDelay = value;
            }
        }

        /// <summary>
        /// Attempt to connect to the server and return whether or not you are connected.
        /// </summary>
        /// <returns>Whether or not you are connected.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Connect()
        {
            return m_Client.Connect();
        }

        /// <summary>
        /// Disconnect from the network if not disconnected already.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Close()
        {
            lock (m_Lock)
            {
                // if we are not currently sending, might as well close connection now
                if (m_NumberOfPendingSendThreads == 0)
                {
                    m_WantToClose = false; // no reason to want to close, clear variable
                    m_Client.Close();
                    return;
                }

                // Otherwise the close is only recorded. It happens when UnqueueSendDataCommand brings
                // the pending count back to zero.
                WantToClose();
            }
        }

        /// <summary>
        /// Signal that we want to close connection, current requests should finish, then close connection.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WantToClose()
        {
            // Setting the flag closes nothing by itself. SendReceiveRequestCompleted acts on it.
            m_WantToClose = true;
            return;
        }

        /// <summary>
        /// When any send or receive request closes out, see if we need to drive a close request now.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SendReceiveRequestCompleted()
        {
            // check if we are done making requests (and have already requested closing connection)
            if (m_WantToClose == true && m_NumberOfPendingSendThreads == 0)
            {
                // Close sees a count of zero here, so it clears the flag and closes the wrapped
                // client.
                Close();
            }
        }

        /// <summary>
        /// Reconnect to the other system.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Reconnect()
        {
            return m_Client.Reconnect();
        }

        /// <summary>
        /// Send data to another system.
        /// </summary>
        /// <param name="dataToSend">Data to send to the system.</param>
        /// <returns>True if data sent, false otherwise.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Write(byte[] dataToSend)
        {
            // Write and the other send calls do not change the pending count. Callers must bracket
            // them with QueueSendDataCommand and UnqueueSendDataCommand for Close to wait for
            // them.
            return m_Client.Write(dataToSend);
        }

        /// <summary>
        /// Write a byte to another system.
        /// </summary>
        /// <param name="value">The byte to write.</param>
        /// <returns>True if wrote byte, false otherwise.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool WriteByte(byte value)
        {
            return m_Client.WriteByte(value);
        }

        /// <summary>
        /// Read data from another system.
        /// </summary>
        /// <param name="strBuffer">Output string to receive read data.</param>
        /// <returns>Number of bytes read.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Read(out string strBuffer)
        {
            return m_Client.Read(out strBuffer);
        }

        /// <summary>
        /// Read a single byte from another system.
        /// </summary>
        /// <returns>
        /// The result of the wrapped client's read.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ReadByte()
        {
            return m_Client.ReadByte();
        }

        /// <summary>
        /// Flush Receive Buffer for the socket
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int FlushReceiveBuffer()
        {
            return m_Client.FlushReceiveBuffer();
        }

        /// <summary>
        /// Send, receive data from another system.
        /// </summary>
        /// <param name="dataToSend">Data to send to the system.</param>
        /// <param name="outString">Data system sent back.</param>
        /// <returns>True if sent and receive was successful, false otherwise.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SendReceive(byte[] dataToSend, out string outString)
        {
            return m_Client.SendReceive(dataToSend, out outString);
        }

        /// <summary>
        /// Send, receive data from another system.
        /// </summary>
        /// <param name="dataToSend">Data to send to the system.</param>
        /// <param name="successByte">The success byte.</param>
        /// <returns>True if sent and receive was successful, false otherwise.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SendReceive(byte[] dataToSend, byte successByte)
        {
            return m_Client.SendReceive(dataToSend, successByte);
        }

        /// <summary>
        /// Send an object to another system.
        /// </summary>
        /// <param name="messageType">The type corresponding to the data that is being streamed.</param>
        /// <param name="data">Object to pass over the channel.</param>
        /// <returns>Whether or not the message was sent without error.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SendObject(string messageType, object data)
        {
            return m_Client.SendObject(messageType, data);
        }

        #endregion

        // Number of sends still pending; closing the connection waits until it drops to zero.
        private int m_NumberOfPendingSendThreads = 0;
        /// <summary>
        /// Set when Close is called while sends are pending, and cleared when the deferred close
        /// actually runs.
        /// </summary>
        private bool m_WantToClose = false;
        // Guards the pending count and the close flag.
        private readonly object m_Lock = new object();


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void QueueSendDataCommand()
        {
            // Each call must be matched by exactly one UnqueueSendDataCommand, or the count stays
            // above zero and a requested close never happens.
            lock (m_Lock)
            {
                ++m_NumberOfPendingSendThreads;
            }
        }

        /// <summary>
        /// IMPORTANT: must make sure QueueSendDataCommand get decremented no matter what!
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UnqueueSendDataCommand()
        {
            lock (m_Lock)
            {
                --m_NumberOfPendingSendThreads;
                // Clamped at zero so an extra unqueue cannot leave the count negative, which would
                // make Close defer forever.
                if (m_NumberOfPendingSendThreads < 0)
                {
                    m_NumberOfPendingSendThreads = 0;
                }
                // Runs on every unqueue, so the last pending send to finish carries out a deferred
                // close.
                SendReceiveRequestCompleted();
            }
        }
    }
}
