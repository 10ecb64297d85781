/*
 * Runs one TCP peer connection on two background threads. A receiver thread decodes framed
 * messages through the shared formatter and appends them to a received queue. A sender thread
 * polls an outgoing queue every 5 ms and writes each message. Callers on other threads enqueue
 * with Send and drain with GetNextReceivedMessage; the two lists are the only state they share
 * with the threads, and each is guarded by locking the list itself. Whichever thread ends first,
 * through shutdown, a closed socket or an error, closes the client and calls Shutdown, which
 * brings the other thread down too.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Net.Sockets;
using System.Threading;
using Aloha.Platform;
namespace Aloha.Databus
{
    /// <summary>
    /// Data Exchange connection between a single pair of subscriber
    /// and publisher processes.
    /// </summary>
    class DatabusConnection
    {
        /// <summary>
        /// Create a new connection on a given socket to the remote client.
        /// </summary>
        /// <param name="client">The socket being used to communicate.</param>
        public DatabusConnection(TcpClient client)
        {
            Client = client;
            // The peer address is captured once so that log lines can still name the peer after
            // the socket has been closed.
            _clientName = Client.Client.RemoteEndPoint.ToString();
            ReceivedMessages = new List<DatabusMessage>();
            OutgoingMessages = new List<DatabusMessage>();
            // The counter is static, so numbers rise across every instance in the order they are
            // created; the first connection gets 1 because of the pre-increment.
            Number = ++ConnectionCounter;
        }
        /// <summary>
        /// ToString() overridden to return the connection number.
        /// </summary>
        public override string ToString()
        {
            // Invariant culture keeps the text independent of the calling thread's culture
            // settings.
            return Number.ToString(CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Start sending and receiving messages.
        /// </summary>
        public void Start()
        {
            Logger.Info("DatabusConnection: Connected to {0}", _clientName);
            // The threads are only created here, so Send rejects messages until Start has run and
            // at least one thread has set its running flag.
            ReceiveThreadObject = new Thread(ReceiveThread);
            ReceiveThreadObject.Name = "DatabusReceiver";
            ReceiveThreadObject.Priority = ThreadPriority.AboveNormal;
            ReceiveThreadObject.Start();
            SendThreadObject = new Thread(SendThread);
            SendThreadObject.Name = "DatabusSender";
            SendThreadObject.Priority = ThreadPriority.AboveNormal;
            SendThreadObject.Start();

            // Wait for both threads to be running.
            while ((!IsReceiveThreadRunning || !IsSendThreadRunning) && !IsShutdownInProgress)
            {
                // Each thread sets its running flag as its first step, which ends this wait. If a
                // thread fails at once, its Shutdown call sets IsShutdownInProgress, so Start
                // returns instead of polling forever.
                Thread.Sleep(5);
            }
        }
        /// <summary>
        /// Send a message to the remote client.
        /// </summary>
        /// <returns>True if successful.</returns>
        public bool Send(DatabusMessage message)
        {
            // IsRunning is true while either thread is alive. Before Start, or after both threads
            // have exited, the message is refused and false is returned.
            if (!IsRunning)
                return false;

            lock(OutgoingMessages)
            {
                // Messages are appended at the end and taken from index 0 by
                // GetNextOutgoingMessage, so they go out in the order Send was called.
                OutgoingMessages.Add(message);
            }
            return true;
        }
        /// <summary>
        /// Get the next outgoing message waiting in the queue, if any.
        /// </summary>
        /// <returns>Message or null.</returns>
        DatabusMessage GetNextOutgoingMessage()
        {
            DatabusMessage message = null;
            lock(OutgoingMessages)
            {
                if (OutgoingMessages.Count > 0)
                {
                    message = OutgoingMessages[0];
                    // Removing index 0 keeps first-in, first-out order, and an empty queue yields
                    // null. Both the send and the receive threads rely on this.
                    OutgoingMessages.RemoveAt(0);
                }
            }
            return message;
        }
        /// <summary>
        /// Callback for a received message.
        /// </summary>
        void Receive(DatabusMessage message)
        {
            lock(ReceivedMessages)
            {
                // Tagging the source connection lets a message handler send its reply back over
                // the same connection the request arrived on.
                message.SourceConnection = this;
                ReceivedMessages.Add(message);
            }
        }
        /// <summary>
        /// Get the next message received.
        /// </summary>
        /// <returns>Message or null.</returns>
        public DatabusMessage GetNextReceivedMessage()
        {
            DatabusMessage message = null;
            lock(ReceivedMessages)
            {    
                if (ReceivedMessages.Count > 0)
                {
                    message = ReceivedMessages[0];
                    ReceivedMessages.RemoveAt(0);
                }
            }
            return message;
        }
        /// <summary>
        /// Running in a thread to receive messages for this connection.
        /// </summary>
        void ReceiveThread()
        {
            try
            {
                IsReceiveThreadRunning = true;
                try
                {
                    using (NetworkStream networkStream = Client.GetStream())
                    {
                        BinaryReader reader = new BinaryReader(networkStream);

                        while (!IsShutdownInProgress)
                        {
                            if (IsDebugging)
                                Logger.Info("DatabusConnection: waiting to receive message...");

                            // ReadMessage blocks until a whole message arrives, and it throws on a
                            // bad signature, a bad length or a truncated body. When Shutdown
                            // closes the socket, the blocked read fails with an IOException, which
                            // ends the loop.
                            DatabusMessage message = _formatter.ReadMessage(reader);
                            // This tick stamp feeds SecondsSinceLastDataReceived.
                            LastDataReceivedTime = Environment.TickCount;

                            if (IsDebugging)
                                Logger.Info("DatabusConnection: Received message: {0}", message.Type);

                            // Send back to the client local side for processing.
                            Receive(message);
                        }
                        Logger.Info("DatabusConnectionReceiver: Closing connection to {0}", _clientName);
                        networkStream.Close();
                    }
                }
                catch(IOException ioe)
                {
                    // The socket error code inside the IOException is checked. ConnectionAborted
                    // is logged as a local close, for example from Shutdown, and ConnectionReset
                    // as a close by the peer. Any other IOException is rethrown to the outer
                    // handler, which logs it as an error.
                    SocketException socketEx = ioe.InnerException as SocketException;
                    if (socketEx != null && GetSocketError(socketEx) == SocketError.ConnectionAborted)
                    {
                        Logger.Info("DatabusConnectionReceiver: {0} disconnected: We closed connection.", _clientName);
                    }
                    else if (socketEx != null && GetSocketError(socketEx) == SocketError.ConnectionReset)
                    {
                        Logger.Info("DatabusConnectionReceiver: {0} disconnected: Remote end closed the connection.", _clientName);
                    }
                    else
                    {
                        throw;
                    }
                }
                finally
                {
                    // Closing the client here means the sender thread's next write fails, so
                    // losing one direction also stops the other.
                    Client.Close();
                    IsReceiveThreadRunning = false;
                }
            }
            catch (Exception e)
            {
                Logger.Error("DatabusConnectionReceiver: {0} exception {1}", _clientName, e.Message);
                IsReceiveThreadRunning = false;
                // ExceptionHandler.RethrowIfCritical may rethrow the exception. If it does not,
                // the method falls through to Shutdown.
                ExceptionHandler.RethrowIfCritical(e);
            }
            // Both threads call Shutdown when they end, and the IsShutdownInProgress check makes
            // the second call return at once.
            Shutdown();
        }
        /// <summary>
        /// Running in a thread to handle sending messages in connection.
        /// </summary>
        void SendThread()
        {
            try
            {
                IsSendThreadRunning = true;
                String clientName = Client.Client.RemoteEndPoint.ToString();

                try
                {
                    using (NetworkStream networkStream = Client.GetStream())
                    {
                        BinaryWriter writer = new BinaryWriter(networkStream);
                        while (!IsShutdownInProgress)
                        {
                            // A null result means the queue was empty, and the loop just sleeps.
                            DatabusMessage message = GetNextOutgoingMessage();
                            if (message != null)
                            {
                                if (IsDebugging)
                                    Logger.Info("DatabusConnection: Sending message: {0}", message.Type);

                                _formatter.WriteMessage(writer, message);
                                LastDataSentTime = Environment.TickCount;
                            }

                            // The sleep runs after every pass, including passes that sent a
                            // message, so the queue drains at no more than about one message per 5
                            // ms.
                            Thread.Sleep(5);
                        }
                        Logger.Info("DatabusConnectionSender: Closing connection to {0}", clientName);
                        networkStream.Close();
                    }
                }
                catch(IOException ioe)
                {
                    SocketException socketEx = ioe.InnerException as SocketException;
                    if (socketEx != null && GetSocketError(socketEx) == SocketError.ConnectionAborted)
                    {
                        Logger.Info("DatabusConnectionSender: {0} disconnected: We closed connection.", _clientName);
                    }
                    else if (socketEx != null && GetSocketError(socketEx) == SocketError.ConnectionReset)
                    {
                        Logger.Info("DatabusConnectionSender: {0} disconnected: Remote end closed the connection.", _clientName);
                    }
                    else
                    {
                        throw;
                    }
                }
                finally
                {
                    Client.Close();
                    IsSendThreadRunning = false;
                }
            }
            catch (Exception e)
            {
                Logger.Error("DatabusConnectionSender: {0} exception {1}", _clientName, e.Message);
                IsSendThreadRunning = false;
                ExceptionHandler.RethrowIfCritical(e);
            }
            Shutdown();
        }
        /// <summary>
        /// Get the current socket error value from a socket exception.
        /// </summary>
        SocketError GetSocketError(SocketException socketEx)
        {
            return socketEx.SocketErrorCode;
        }
        /// <summary>
        /// Shutdown all communication.
        /// </summary>
        public void Shutdown()
        {
            // The flag both makes repeat calls return early and is what the two thread loops check
            // to stop.
            if (IsShutdownInProgress)
                return;

            IsShutdownInProgress = true;

            // Abort any active send/receive on the client connection.
            try
            {
                // Closing the underlying socket interrupts any blocking read or write, so each
                // thread leaves its loop through the IOException path.
                Client.Client.Close();
                Client.Close();
            }
            catch(Exception e)
            {
                Logger.Error("DatabusConnection: Shutdown error: {0}", e.Message);
                ExceptionHandler.RethrowIfCritical(e);
            }

            // Wait until the clean up is complete for this connection.
            for (int attempts = 0; attempts < 100; attempts++)
            {
                // The wait lasts at most 100 × 10 ms, about one second, for both threads to clear
                // their running flags.
                if (!IsRunning)
                    break;

                Thread.Sleep(10);
            }

            // If still running, force it.
            if (IsReceiveThreadRunning)
            {
                Logger.Warning("DatabusConnectionReceiver: Shutdown timeout, aborting...");
                // Aborting the thread is the last resort when a thread has not exited within the
                // wait. The flag is cleared by hand because the thread's finally block may not
                // have run yet.
                ReceiveThreadObject.Abort();
                IsReceiveThreadRunning = false;
            }
            if (IsSendThreadRunning)
            {
                Logger.Warning("DatabusConnectionSender: Shutdown timeout, aborting...");
                SendThreadObject.Abort();
                IsSendThreadRunning = false;
            }
        }
        public bool IsRunning
        {
            get { return IsReceiveThreadRunning || IsSendThreadRunning; }
        }
        private bool IsReceiveThreadRunning { get; set; }
        private bool IsSendThreadRunning { get; set; }
        private bool IsShutdownInProgress { get; set; }
        /// <summary>
        /// This is a constant false, so the debug log lines in both threads are never written.
        /// </summary>
        private static bool IsDebugging { get { return false; } }
        private Thread ReceiveThreadObject { get; set; }
        private Thread SendThreadObject { get; set; }
        readonly string _clientName;
        private TcpClient Client { get; set; }
        private List<DatabusMessage> ReceivedMessages { get; set; }
        private List<DatabusMessage> OutgoingMessages { get; set; }
        readonly DatabusStandardFormatter _formatter = new DatabusStandardFormatter();
        private int LastDataSentTime { get; set; }
        public int SecondsSinceLastDataSent
        {
            // Integer division truncates the result, so for example 2999 ms elapsed reports 2
            // seconds.
            get { return (Environment.TickCount - LastDataSentTime)/1000; }
        }
        private int LastDataReceivedTime { get; set; }
        public int SecondsSinceLastDataReceived
        {
            get { return (Environment.TickCount - LastDataReceivedTime)/1000; }
        }
        public int SecondsSinceLastActivity
        {
            // This reports the smaller of the two values, that is, the more recent direction. For
            // example, a send 10 s ago and a receive 3 s ago give 3.
            get { return Math.Min(SecondsSinceLastDataSent, SecondsSinceLastDataReceived); }
        }
        public int Number { get; private set; }
        /// <summary>
        /// This counter is shared by all instances and is read only in the constructor.
        /// </summary>
        private static int ConnectionCounter = 0;
        protected static readonly ILogger Logger = TraceLogger.GetNewLogger("Aloha.Databus");
    }
}
