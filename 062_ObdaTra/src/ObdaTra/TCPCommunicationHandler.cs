/*
 * Exchanges length-prefixed request and response messages with a remote host over TCP, using the
 * host and port configured for a client provider. Connect(clientProvider, timeout) stores the
 * endpoint and timeout, opens the socket (with a bounded wait unless the timeout is -1) and wraps
 * it in a NetworkStream; any failure tears down through Disconnect. SendReceive queues the
 * exchange on a static pool shared by all instances and waits up to _timeout; on the worker it
 * reconnects first if the stream is missing or the peer has closed. Disconnect runs its teardown
 * on the same pool, or inline when the thread-static _onWorker flag marks the current thread as a
 * SendReceive worker. Each message is a 4-byte big-endian byte count followed by the UTF-8 text.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TelteBex;
using BraviNor;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Amib.Threading;

using System.Text;
using System.IO;

namespace ObdaTra
{
    public class TCPCommunicationHandler : ICommunicationHandler, IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Set only by Dispose(bool), and read only there.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Created lazily by the parameterless Connect and set to null by Disconnect, so the next
        /// Connect builds a fresh socket.
        /// </summary>
        private Socket _socket;
        /// <summary>
        /// Wraps _socket without owning it (ownsSocket is false), so closing the stream leaves the
        /// socket for Disconnect to shut down; SendReceive treats null here as "reconnect first".
        /// </summary>
        private NetworkStream _networkStream;
        /// <summary>
        /// One pool for every instance; it is built in the static constructor before any instance
        /// exists.
        /// </summary>
        static private SmartThreadPool _threadPool;
        /// <summary>
        /// True on a worker of _threadPool that runs a SendReceive. A Disconnect there, direct or
        /// through a failed Connect, tears down on that worker instead of queuing behind it.
        /// </summary>
        [ThreadStatic]
        static private bool _onWorker;

        /// <summary>
        /// Milliseconds for every WaitOne in this class; -1 means wait without limit.
        /// </summary>
        private int  _timeout;
        /// <summary>
        /// Stored by Connect(serviceItem, timeout) so reconnects inside SendReceive reach the same
        /// host.
        /// </summary>
        private string _remoteHostIP;
        private int _remotePort;
      
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TCPCommunicationHandler(string clientProvider)
        {
            // Until Connect supplies a timeout, connects block and SendReceive and Disconnect wait
            // without limit.
            _timeout = -1;
            // The endpoint read here is only logged; Connect looks up the provider again and
            // stores the endpoint itself.
            var configData = AtgSettings.Instance.GetLoyaltyServiceProvider(clientProvider);
            var remoteHostName = configData.HostIP;
            var remoteHostPort = configData.HostPort;

            global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Detail, string.Format("Using IP address->{0} and port->{1} to connect to processing host", remoteHostName, remoteHostPort));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Connect(string clientProvider, int timeout = -1)
        {
            // The lookup result is passed on as is; a null item makes the private overload return
            // false without changing any field.
            var configData = AtgSettings.Instance.GetLoyaltyServiceProvider(clientProvider);
            return Connect(configData, timeout);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool Connect(TelteBex.Config.Loyalty.LoyaltyProviderItem serviceItem, int timeout)
        {
            global::ObdaTra.LoyaltyLog.Writer.WriteFunctionStart(3, "Connect", serviceItem, timeout );

            bool isConnected = false;

            // With no provider entry, the previous endpoint and timeout stay and the result is
            // false.
            if (serviceItem != null)
            {
                _timeout = timeout;
                
                _remoteHostIP = serviceItem.HostIP;
                _remotePort = serviceItem.HostPort;

                isConnected = Connect();
            }

            return global::ObdaTra.LoyaltyLog.Writer.WriteFunctionReturning<bool>(3, "Connect", isConnected );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool Connect()
        {
            global::ObdaTra.LoyaltyLog.Writer.WriteFunctionStart(3, "Connect", _remoteHostIP, _remotePort, _timeout );

            bool isConnected = false;
            try
            {
                // IPAddress.Parse accepts only a literal address; a host name or null throws, and
                // the catch below turns that into a false result.
                IPEndPoint remoteEndPoint =
                    new IPEndPoint(IPAddress.Parse(_remoteHostIP), _remotePort);

                // An existing socket is reused; only after Disconnect has cleared it is a new one
                // made for the endpoint's address family.
                if (_socket == null)
                {
                    _socket = new Socket(remoteEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                }

                if (_timeout != -1)
                {
                    var state = new ConnectState
                    {
                        _socket = _socket,
                        _isConnected = false,
                        _autoEvent = new ManualResetEvent(false)
                    };
                    
                    // ConnectionCallback finishes the connect and sets the event in state, which
                    // releases the wait below.
                    var result = _socket.BeginConnect(remoteEndPoint, ConnectionCallback, state);

                    // block a limited amount of time trying to Connect
                    state._autoEvent.WaitOne(_timeout);

                    // Example: with _timeout 5000 and a host that accepts after 200 ms, the
                    // callback has run, IsCompleted is true and the third branch reads
                    // state._isConnected; with no answer in 5000 ms, IsCompleted is false and the
                    // finally block tears the pending socket down.
                    if (result.CompletedSynchronously)
                    {
                        //the BeginConnect completed synchronously
                        _socket.EndConnect(result);
                        isConnected = true;
                    }
                    else if (result.IsCompleted == false)
                    {
                        //connect is still waiting after the timeout interval
                        isConnected = false;
                    }
                    else
                    {
                        //the calback has been executed and we are now connected, the async state variable should indicate we are connected
                        isConnected = state._isConnected ;
                    }

                    // The stream is built only once a connect has succeeded, and an existing
                    // stream is kept.
                    if (isConnected)
                    {
                        if (_networkStream == null)
                        {
                            _networkStream = new NetworkStream(_socket, false);
                        }
                    }

                }
                else
                {
                    // block indefinitely to Connect
                    _socket.Connect(remoteEndPoint);
                    
                    if (_networkStream == null)
                    {
                        _networkStream = new NetworkStream(_socket, false);
                    }

                    isConnected = true;
                }
            }
            catch (Exception ex)
            {
                // Every failure, including a bad address, is logged and reported as not connected.
                global::ObdaTra.LoyaltyLog.Writer.WriteException("TCPCommunicationHandler Connect()", ex, "Connect", 194);
                isConnected = false;
            }
            finally
            {
                // A failed attempt always leaves both fields null, so the next Connect starts with
                // a new socket; on a SendReceive worker this Disconnect runs inline.
                if (isConnected == false)
                {
                    Disconnect();
                }
            }

            return global::ObdaTra.LoyaltyLog.Writer.WriteFunctionReturning<bool>(3, "Connect", isConnected );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Disconnect()
        {
            global::ObdaTra.LoyaltyLog.Writer.WriteFunctionStart(3, "Disconnect" );

            // Stays true unless the teardown throws or the wait for it times out.
            bool disconnected = true;

            using (var isDone = new ManualResetEvent(false))
            {

                // The stream is flushed and closed before the socket is shut down, because closing
                // the stream does not close the socket it wraps.
                Amib.Threading.Action workAction = delegate
                {
                    try
                    {
                        if (_networkStream != null)
                        {
                            global::ObdaTra.LoyaltyLog.Writer.Write(4, "_networkStream.Flush");
                            _networkStream.Flush();

                            global::ObdaTra.LoyaltyLog.Writer.Write(4, "_networkStream.Close");
                            _networkStream.Close();
                            _networkStream.Dispose();
                            _networkStream = null;
                        }

                        if (_socket != null)
                        {
                            // Shutdown and Disconnect are wrapped separately, so if Shutdown
                            // throws (for example on a socket that never connected),
                            // Disconnect(true) still runs and the field is still cleared.
                            try
                            {
                                global::ObdaTra.LoyaltyLog.Writer.Write(4, "_socket.Shutdown");
                                _socket.Shutdown(SocketShutdown.Both);
                            }
                            catch (Exception) { }
                            try
                            {
                                global::ObdaTra.LoyaltyLog.Writer.Write(4, "_socket.Disconnect");
                                _socket.Disconnect(true);
                            }
                            catch (Exception) { }
                            _socket = null;
                        }
                    }
                   
                    catch (Exception ex)
                    {
                        global::ObdaTra.LoyaltyLog.Writer.WriteException("Disconnect(workThread)", ex, "Disconnect", 250);
                        disconnected = false;
                    }
                    finally
                    {
                        try
                        {
                            isDone.Set();
                        }
                        catch (Exception) { }
                        // Both fields are cleared even if the teardown threw part-way, so callers
                        // always see "not connected" afterwards.
                        _networkStream = null;
                        _socket = null;
                    }
                };

                // On a worker already, the teardown runs here: queued, it would wait for a free
                // worker, and with every worker in a SendReceive that reconnects none comes. The
                // SendReceive's own wait still limits it by _timeout.
                if (_onWorker)
                {
                    workAction();
                    return global::ObdaTra.LoyaltyLog.Writer.WriteFunctionReturning<bool>(3, "Disconnect", disconnected );
                }

                // Off a worker, the teardown runs on the pool and is waited for with the same
                // _timeout used by SendReceive.
                var workItemResult = _threadPool.QueueWorkItem(workAction);
                
                // If the teardown does not finish in time, the pool item is cancelled if it has
                // not completed and the result is false.
                if (isDone.WaitOne(_timeout) == false)
                {
                    if (workItemResult.IsCompleted == false)
                        workItemResult.Cancel(true);
                    
                    global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Error, "Disconnect timed out!");
                    disconnected = false;
                }
            }
            return global::ObdaTra.LoyaltyLog.Writer.WriteFunctionReturning<bool>(3, "Disconnect", disconnected );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConnectionCallback(IAsyncResult ar)
        {
            // The state is the ConnectState passed to BeginConnect in Connect.
            ConnectState state = ar.AsyncState as ConnectState;

            if (state != null)
            {
                try
                {
                    // The flag starts false, so any exception below leaves Connect reading "not
                    // connected".
                    state._isConnected = false ;

                    // A synchronous completion is finished by Connect's own EndConnect call; the
                    // finally block still sets the event.
                    if (ar.CompletedSynchronously)
                    {
                        return;
                    }
                    
                    if ((state._socket != null) && (!state._isConnected))
                    {
                        // EndConnect rethrows the connect error; an ObjectDisposedException means
                        // the socket was closed while the connect was still pending.
                        state._socket.EndConnect(ar);
                        state._isConnected = true;
                    }
                }
                catch (ObjectDisposedException ode)
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Error, "TCPCommunicationHandler.Connect was canceled {0}", ode);
                }
                catch (SocketException se)
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Error, "ConnectionCallback Socket Exception: {0}", se.Message);
                }
                catch (Exception ex)
                {
                    global::ObdaTra.LoyaltyLog.Writer.WriteException("ConnectionCallback", ex, "ConnectionCallback", 315);
                }
                finally
                {
                    // The event is set on every path so the waiting Connect is released promptly
                    // rather than waiting out the full timeout.
                    if (state._autoEvent != null)
                    {
                        state._autoEvent.Set();
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool SocketConnected()
        {
            try
            {
                if (_socket == null || _networkStream == null)
                {
                    return false;
                }
                return !(_socket.Poll(1, SelectMode.SelectRead) && _socket.Available == 0);
            }
            catch(Exception ex)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("SocketConnected", ex, "SocketConnected", 338);
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool SendReceive(string requestMsg, ref string responseMsg, out string strError)
        {
            global::ObdaTra.LoyaltyLog.Writer.WriteFunctionStart("TCPCommunicationHandler.SendReceive");

            // The delegate writes these captured locals, because it cannot use the ref or out
            // parameters; they are copied out after the wait.
            var localResponseMsg = string.Empty;
            var localStrError = string.Empty;
            responseMsg   = string.Empty;
            strError      = string.Empty;
            bool executed = true;

            using (var isDone = new ManualResetEvent(false))
            {

                Amib.Threading.Func<bool> sendReceiveThreadWork = delegate
                {
                    // Marks this pool thread so that Disconnect, whether called directly or
                    // through a failed Connect, tears down inline instead of queuing.
                    _onWorker = true;
                    try
                    {

                        // Reconnects when there is no stream or when SocketConnected finds that
                        // the peer has closed.
                        if (this._networkStream == null || this.SocketConnected() == false)
                        {
                            this.Disconnect();
                            if (this.Connect() == false)
                            {
                                global::ObdaTra.LoyaltyLog.Writer.Write(TelteBex.LogSeverityLevel.Error, "Unable to connect to remote host.");
                                executed = false;
                                localStrError = "Loyalty processor is not available at this time";
                                return executed;
                            }
                        }

                        // Stale bytes are drained so that the length prefix read below belongs to
                        // this request's response.
                        if (_networkStream.DataAvailable)
                        {
                            global::ObdaTra.LoyaltyLog.Writer.Write("Clearing network stream of old data");
                            while (_networkStream.DataAvailable)
                            {
                                byte[] b = new byte[1024];
                                _networkStream.Read(b, 0, 1024);
                            }
                        }


                        StringWriter stringWriter = new StringWriter();
                        stringWriter.Write(requestMsg);

                        global::ObdaTra.LoyaltyLog.Writer.Write(TelteBex.LogSeverityLevel.Detail, "SendReceive, Connection made..");

                        string xmlStrRequestMsg = stringWriter.GetStringBuilder().ToString();
                        global::ObdaTra.LoyaltyLog.Writer.Write(TelteBex.LogSeverityLevel.Detail, "SendReceive, Sending {0}", xmlStrRequestMsg);

                        // The length prefix counts UTF-8 bytes, not characters: "é" is one
                        // character but two bytes.
                        Byte[] bufferXml = System.Text.Encoding.UTF8.GetBytes(xmlStrRequestMsg);

                        global::ObdaTra.LoyaltyLog.Writer.Write("requestMessage length {0}, bufferXml {1}",
                            requestMsg.Length, bufferXml.Length);

                        int messageLength = bufferXml.Length;
                        // Example: 300 bytes is 0x0000012C; on a little-endian host the swap makes
                        // GetBytes yield 00 00 01 2C, which is big-endian on the wire.
                        messageLength = IPAddress.HostToNetworkOrder(messageLength);

                        Byte[] messageLengthBytes = BitConverter.GetBytes(messageLength);
                        Byte[] sendBytes = new Byte[messageLengthBytes.Length + bufferXml.Length];
                        Array.Copy(messageLengthBytes, 0, sendBytes, 0, messageLengthBytes.Length);
                        Array.Copy(bufferXml, 0, sendBytes, messageLengthBytes.Length, bufferXml.Length);

                        // One reconnect and retry is made; if the second Write also fails, the
                        // exception goes to the outer catch.
                        try
                        {
                            _networkStream.Write(sendBytes, 0, sendBytes.Length);
                        }
                        catch (Exception ex2)
                        {
                            global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Error, "_networkStream.Write error: {0}", ex2.Message);
                            Disconnect();
                            if (Connect() == false)
                            {
                                global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Error, "Unable to connect to remote host.");
                                executed = false;
                                return executed;
                            }
                            _networkStream.Write(sendBytes, 0, sendBytes.Length);
                        }

                        _networkStream.Flush();

                        //Response
                        Byte[] rbufferLength = new Byte[4];
                        // Read may return fewer than 4 bytes; the count is only logged.
                        int iReadCount = _networkStream.Read(rbufferLength, 0, 4);
                        global::ObdaTra.LoyaltyLog.Writer.Write(TelteBex.LogSeverityLevel.Detail, "SendReceive, Read ->{0} bytes", iReadCount);
                        // The prefix is converted from network order to host order, so 00 00 01 2C
                        // reads as 300.
                        if (BitConverter.IsLittleEndian)
                            Array.Reverse(rbufferLength);
                        messageLength = BitConverter.ToInt32(rbufferLength, 0);

                        global::ObdaTra.LoyaltyLog.Writer.Write("SendReceive, msgLength {0}", messageLength);

        
                        // A zero length yields an empty payload and falls into the "no response"
                        // branch below.
                        if (messageLength < 0)
                            throw new InvalidDataException(string.Format("Invalid response length {0}", messageLength));

                        iReadCount = 0;
                        using (var responseStream = new MemoryStream())
                        {
                            byte[] chunk = new byte[1024];
                            // Reads in chunks of at most 1024 bytes until messageLength bytes have
                            // arrived; a Read returning 0 means the peer closed, and the loop then
                            // stops with partial data.
                            while (iReadCount < messageLength)
                            {
                                int chunkCount = _networkStream.Read(chunk, 0, Math.Min(chunk.Length, messageLength - iReadCount));
                                if (chunkCount <= 0)
                                    break;
                                responseStream.Write(chunk, 0, chunkCount);
                                iReadCount += chunkCount;
                            }
                            rbufferLength = responseStream.ToArray();
                        }
                        global::ObdaTra.LoyaltyLog.Writer.Write(TelteBex.LogSeverityLevel.Detail, "SendReceive, Read ->{0} bytes", iReadCount);

                        // Converting the UTF-8 bytes to UTF-16 and decoding those gives the same
                        // text as decoding the UTF-8 bytes directly.
                        string decodedString = Encoding.Unicode.GetString(Encoding.Convert(Encoding.UTF8, Encoding.Unicode, rbufferLength));
                        global::ObdaTra.LoyaltyLog.Writer.Write(TelteBex.LogSeverityLevel.Detail, "SendReceive, Received {0}", decodedString);
                        localResponseMsg = decodedString;

                        _networkStream.Flush();

                        // A response of 0 or 1 characters counts as no response and makes the
                        // result false.
                        if (localResponseMsg.Length > 1)
                            global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Detail, "TCPCommunicationHandler.SendReceive() successfully recieved the response from processing host, response length->{0}", localResponseMsg.Length);
                        else
                        {
                            global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Detail, "TCPCommunicationHandler.SendReceive() recieved no response from processing host");
                            executed = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Detail, "TCPCommunicationHandler.SendReceive() recieved no response from processing host");

                        //set user friendly message
                        localStrError = "Loyalty processor is not available at this time";
                        localResponseMsg = "";
                        executed = false;

                        //write debug information
                        global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Error, ex.Message);
                        global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Error, ex.StackTrace);

                        // Sets the shared connection-failure flag, then tears down inline so the
                        // next call reconnects.
                        SingletonConnStatus.ConnectionFailed = true;
                        Disconnect();
                    }
                    finally
                    {
                        try
                        {
                            // Releases the caller's wait on every path, whether the exchange
                            // succeeded or failed.
                            isDone.Set();
                        }

                        catch (Exception) { }
                    }
                    // The caller does not read this value; results travel through executed and the
                    // captured locals.
                    return false;
                };
                //queue work on the thread pool and wait for it completion to enforce timeout
                var workItemResult = _threadPool.QueueWorkItem(sendReceiveThreadWork);

                // On timeout the pool item is cancelled if still running, and the result is false.
                if (isDone.WaitOne(_timeout) == false)
                {
                    if (workItemResult.IsCompleted == false)
                        workItemResult.Cancel(true);
                    
                    global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Error, "TCPCommunicationHandler.SendReceive Timed Out!");
                    executed = false;
                }

                //assign result
                responseMsg = localResponseMsg;
                strError = localStrError;
                global::ObdaTra.LoyaltyLog.Writer.WriteFunctionReturning<bool>("TCPCommunicationHandler.SendReceive", executed);
            }

            return executed;
        }

        /// <summary>
        /// Reports that this handler has no backup host.
        /// </summary>
        public bool HasBackup
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return false;
            }
        }

        #region Static Constructor

        /// <summary>
        /// The pool has exactly eight workers for all instances, so at most eight exchanges or
        /// teardowns run at once and the rest queue.
        /// </summary>
        static TCPCommunicationHandler()
        {
            _threadPool = new SmartThreadPool(new STPStartInfo
            {
                MinWorkerThreads = 8,
                MaxWorkerThreads = 8
            });
        }

        #endregion Constructor

       

        #region IDisposable Members

        /// <summary>
        /// Dispose only sets the flag; socket and stream teardown happens through Disconnect.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                // Indicate that the instance has been disposed.
                _disposed = true;
            }
        }

        /// <summary>
        /// The finalizer passes false so only the flag logic in Dispose(bool) runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        ~TCPCommunicationHandler()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }

        #endregion

        /// <summary>
        /// Carries the socket, the result flag and the wake-up event from Connect to
        /// ConnectionCallback across the asynchronous connect.
        /// </summary>
        private class ConnectState
        {
            #region Public Properties

            public Socket _socket { get; set; }

            public bool _isConnected { get; set; }

            public ManualResetEvent _autoEvent { get; set; }

            #endregion
        }
    }
}
