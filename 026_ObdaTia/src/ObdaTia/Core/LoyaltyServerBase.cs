/*
 * Runs a TCP server on background threads for a loyalty provider and leaves the reading of each
 * connection to a subclass through HandleStream. Start launches one listener thread that polls for
 * pending connections and gives each accepted client its own thread. Each client thread polls for
 * incoming data and passes the stream to HandleStream. Both kinds of thread sleep 100 ms between
 * checks and exit once Stop sets the shared _isStopRequested flag. Stop then joins the threads and
 * aborts any that outlive the wait, and the listener marks the view model as running for as long
 * as it lives.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TelteBex;

namespace ObdaTia.Core
{
    internal abstract class LoyaltyServerBase
    {
        /// <summary>
        /// The listener thread sets IsRunning on this view model to true on entry and to false
        /// whenever it exits, for any reason.
        /// </summary>
        protected readonly LoyaltyVM _vm;
        /// <summary>
        /// The listener adds to this list as clients connect, and only Stop empties it, so threads
        /// that have finished stay listed until then.
        /// </summary>
        protected readonly List<Thread> _clientThreads = new List<Thread>();
        protected Thread _serviceThread;
        protected bool _isStopRequested;

        public LoyaltyServerBase(LoyaltyVM vm)
        {
            _vm = vm;
        }

        protected abstract string ServerName { get; }

        public void Start(IPAddress address, int port)
        {
            LogHandler.Debout.WriteFunctionStart("Start", address, port);
            try
            {
                // A live service thread means a server is already running, so a second Start
                // is ignored with a warning.
                if (_serviceThread != null && _serviceThread.IsAlive)
                {
                    LogHandler.Debout.Write(LogSeverityLevel.Warning, "Cannot start server, is running");
                    return;
                }
                // The flag must be cleared before the thread starts; otherwise a restart after
                // Stop would see the old true value and exit at once.
                _isStopRequested = false;
                LogHandler.Debout.Write("Starting {0} listener thread", ServerName);
                _serviceThread = new Thread(() => RunServer(address, port)) { IsBackground = true, Name = string.Format("{0}.Listener", ServerName) };
                _serviceThread.Start();
            }
            catch (Exception ex)
            {
                // Failures while creating or starting the thread are logged and not rethrown, so
                // Start never throws to its caller.
                LogHandler.Debout.WriteException("Start", ex, "Start", 55);
            }
            LogHandler.Debout.WriteFunctionEnd("Start");
        }

        /// <summary>
        /// Waits up to 300 ms for each client thread and then up to 500 ms for the listener, so
        /// with three clients Stop can block for about 1.4 s. The client list is cleared even when
        /// there is no listener.
        /// </summary>
        public void Stop()
        {
            LogHandler.Debout.Write("{0} Stop Requested", ServerName);
            _isStopRequested = true;

            foreach (var clientThread in _clientThreads)
            {
                clientThread.Join(300);
                if (clientThread.IsAlive)
                {
                    clientThread.Abort();
                }
            }
            _clientThreads.Clear();
            
            if (_serviceThread == null)
            {
                LogHandler.Debout.Write("Stop called without service thread");
                return;
            }

            _serviceThread.Join(500);
            if (_serviceThread.IsAlive)
            {
                _serviceThread.Abort();
            }

            _serviceThread = null;
        }

        /// <summary>
        /// The loop ends only by returning on a stop request or through an exception; in either
        /// case the finally stops the listener and clears IsRunning.
        /// </summary>
        private void RunServer(IPAddress address, int port)
        {
            _vm.IsRunning = true;
            var server = default(TcpListener);
            try
            {
                LogHandler.Debout.Write("Starting listener thread");
                server = new TcpListener(address, port);
                server.Start();

                while (true)
                {
                    LogHandler.Debout.Write("Waiting for Connection");
                    // Polling Pending instead of blocking in AcceptTcpClient lets the loop notice
                    // a stop request within about 100 ms.
                    while (!server.Pending())
                    {
                        Thread.Sleep(100);
                        if (_isStopRequested)
                        {
                            LogHandler.Debout.Write("Stop Requested, exiting listener thread");
                            return;
                        }
                    }
                    var client = server.AcceptTcpClient();
                    CreateClientHandlerThread(client);
                }
            }
            catch (Exception ex)
            {
                LogHandler.Debout.WriteException("Start(thread)", ex, "RunServer", 125);
            }
            finally
            {
                if(server != null)
                {
                    server.Stop();
                }
                _vm.IsRunning = false;
                LogHandler.Debout.Write("Exiting listener thread");
            }
        }

        /// <summary>
        /// Each client runs on its own background thread, and that thread closes the client in its
        /// finally on every exit path.
        /// </summary>
        private void CreateClientHandlerThread(TcpClient client)
        {
            LogHandler.Debout.WriteFunctionStart("CreateClientHandlerThread", client);
            var thread = new Thread(() =>
                {
                    try
                    {
                        LogHandler.Debout.Write("Starting stream handler thread");
                        var stream = client.GetStream();
                        while (true)
                        {
                            if (!IsClientConnected(client))
                            {
                                LogHandler.Debout.Write("Client Socket is disconnected, exiting");
                                stream.Dispose();
                                return;
                            }

                            // The stop flag is checked only while the stream is idle, so a client
                            // that keeps sending keeps being handled until its data pauses.
                            if (!stream.DataAvailable)
                            {
                                Thread.Sleep(100);
                                if (!_isStopRequested)
                                    continue;
                                LogHandler.Debout.Write("Stop requested, exiting client thread");
                                stream.Dispose();
                                return;
                            }
                            LogHandler.Debout.Write("Handling incoming data");
                            HandleStream(stream);
                        }
                    }
                    finally
                    {
                        LogHandler.Debout.Write("Exiting stream handler thread");
                        client.Close();
                    }
                }) { IsBackground = true, Name="Client Stream Thread" };
            thread.Start();
            _clientThreads.Add(thread);
            LogHandler.Debout.WriteFunctionEnd("CreateClientHandlerThread");
        }

        /// <summary>
        /// When the socket is readable, peeking one byte tells data apart from a close: zero bytes
        /// means the peer has closed the connection. A socket that has data, or that is not
        /// readable at all, counts as connected. Peek leaves the byte in place for HandleStream,
        /// and any exception counts as disconnected.
        /// </summary>
        private bool IsClientConnected(TcpClient client)
        {
            try
            {
                if (client != null && client.Client != null && client.Client.Connected)
                {
                    /* pear to the documentation on Poll:
                    * When passing SelectMode.SelectRead as a parameter to the Poll method it will return 
                    * -either- true if Socket.Listen(Int32) has been called and a connection is pending;
                    * -or- true if data is available for reading; 
                    * -or- true if the connection has been closed, reset, or terminated; 
                    * otherwise, returns false
                    */
                    if (client.Client.Poll(0, SelectMode.SelectRead))
                    {
                        byte[] buff = new byte[1];
                        return (client.Client.Receive(buff, SocketFlags.Peek) != 0);
                    }
                    return true;
                }
                return false;

            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Runs on the client's own thread each time data is waiting, and receives that client's
        /// stream.
        /// </summary>
        protected abstract void HandleStream(NetworkStream networkStream);
    }
}
