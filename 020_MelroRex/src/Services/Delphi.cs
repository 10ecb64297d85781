/*
 * Runs a TCP server on a background thread that accepts display-board clients and gives each
 * connection its own handler thread. The listener thread checks once a second and only accepts
 * while IsEnabled is true. Each handler checks its socket, waits ResponseTime seconds once data
 * arrives, then reads byte by byte. It raises MessageAdded whenever an ETX byte (3) is read, with
 * an empty response array, and writes nothing back. Changing IsEnabled starts or stops the
 * service, and Stop aborts the listener and every handler still running.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MelroRex.Interfaces;

namespace MelroRex.Services
{
    class Delphi : IDisplayBoardService
    {
        int _port;
        IPAddress _address;
        /// <summary>
        /// Every handler thread this instance starts is added here and kept, so Stop can reach any
        /// that are still alive.
        /// </summary>
        private readonly List<Thread> _clientThreads = new List<Thread>();
        private bool _enabled = true;
        private bool _working = true;
        private Thread _serviceThread;

        public Delphi(IPAddress addr, int port)
        {
            _address = addr;
            _port = port;
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>
        /// Assigning a different value starts or stops the service; assigning the current value
        /// does nothing.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                if(_enabled != value)
                {
                    _enabled = value;
                    if(value)
                    {
                        Start();
                    }
                    else
                    {
                        Stop();
                    }
                }
            }
        }

        public bool IsWorking
        {
            get
            {
                return _working;
            }
            set
            {
                _working = value;
            }
        }

        /// <summary>
        /// Seconds a handler waits after data arrives before it reads; zero or less means no wait.
        /// For example, 3 delays the reading of each burst by three seconds.
        /// </summary>
        public int ResponseTime
        {
            get;
            set;
        }

        public void Start()
        {
            // Returns early while the listener thread is still alive, so a second Start does not
            // bind the port again.
            if((_serviceThread != null) && _serviceThread.IsAlive) { return; }
            InitServiceThread();
        }

        private void InitServiceThread()
        {
            _serviceThread = new Thread(
                () =>
                {
                    TcpListener server = null;
                    try
                    {
                        // Binding happens when the thread runs, so a bind failure shows up on the
                        // listener thread rather than in Start.
                        server = new TcpListener(_address,_port);
                        server.Start();
                        while (true)
                        {
                            // Pending is checked first so AcceptTcpClient does not block. The loop
                            // sleeps in one-second steps while no client is waiting or while the
                            // service is disabled.
                            while (server.Pending() == false || IsEnabled == false)
                            {
                                Thread.Sleep(TimeSpan.FromSeconds(1));
                            }
                            TcpClient client = server.AcceptTcpClient();
                            CreateClientHandlerThread(client);
                        }
                    }
                    finally
                    {
                        // Runs however the thread ends, including when Stop aborts it, so the
                        // listening port is released.
                        if (server != null)
                        {
                            server.Stop();
                        }
                    }
                });
            _serviceThread.Start();
        }

        /// <summary>
        /// The handler thread owns the TcpClient, and the finally block closes it on every exit
        /// path.
        /// </summary>
        private void CreateClientHandlerThread(TcpClient client)
        {
            Thread hander = new Thread(
                () =>
                {
                    try
                    {
                        NetworkStream stream = client.GetStream();
                        while (true)
                        {
                            // Checked before each read cycle; a closed peer or a failed socket
                            // ends the handler.
                            if (!IsClientConnected(client)) { return; }
                            else if (!stream.DataAvailable)
                            {
                                Thread.Sleep(TimeSpan.FromSeconds(1));
                            }
                            else
                            {
                                // The delay is applied once per burst of available data, before
                                // any of its bytes are read.
                                if(ResponseTime > 0)
                                {
                                    Thread.Sleep(TimeSpan.FromSeconds(ResponseTime));
                                }

                                // A new 1024-byte buffer is made per burst. HandleRecord receives
                                // the whole array, so any unused tail is zeros.
                                byte[] requestBuffer = new byte[1024];
                                int requestBufferIdx = 0;
                                while (stream.DataAvailable)
                                {
                                    byte b = (byte)stream.ReadByte();
                                    requestBuffer[requestBufferIdx++] = b;
                                    // A burst that fills all 1024 bytes ends the handler and
                                    // closes the connection. This holds even if the last byte is
                                    // ETX, because this check comes first.
                                    if (requestBufferIdx == requestBuffer.Length)
                                    {
                                        return;
                                    }
                                    else if (b == 3) //ETX
                                    {
                                        // RemoteEndPoint is cast with as, so an endpoint that is
                                        // not an IPEndPoint arrives as null.
                                        HandleRecord(requestBuffer, client.Client.RemoteEndPoint as IPEndPoint);
                                    }
                                }

                            }
                        }
                    }
                    catch (System.IO.IOException)
                    {
                        // The peer reset or closed the connection; the finally closes the client.
                    }
                    finally
                    {
                        client.Close();
                    }
                });
            _clientThreads.Add(hander);
            hander.Start();
        }

        /// <summary>
        /// A zero-timeout Poll is true both when data is waiting and when the peer has closed; a
        /// one-byte Peek tells these apart without consuming data. For example, after the peer
        /// closes, Poll is true, Peek returns 0, and the result is false. A null, unconnected or
        /// throwing socket also gives false.
        /// </summary>
        private bool IsClientConnected(TcpClient client)
        {
            try
            {
                if ((client != null) && (client.Client != null) && client.Client.Connected)
                {
                    if (client.Client.Poll(0, SelectMode.SelectRead))
                    {
                        byte[] buff = new byte[1];
                        if (client.Client.Receive(buff, SocketFlags.Peek) == 0)
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }

                    return true;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Raises MessageAdded with the raw buffer and an empty response. The caller discards the
        /// returned 0.
        /// </summary>
        private byte HandleRecord(byte[] record, IPEndPoint client)
        {
            MessageAdded(this, new MessageAddedArgs(client, record, new byte[0]));
            return 0;
        }

        /// <summary>
        /// Aborts the listener first so no new clients are accepted, then every recorded handler
        /// that is still alive. Finished handlers stay in the list.
        /// </summary>
        public void Stop()
        {
            if((_serviceThread != null) && _serviceThread.IsAlive)
            {
                _serviceThread.Abort();
            }
            foreach(Thread thr in _clientThreads)
            {
                if(thr.IsAlive)
                {
                    thr.Abort();
                }
            }
        }

        /// <summary>
        /// Starts with an empty delegate, so raising the event needs no null check when nobody
        /// subscribes.
        /// </summary>
        public event ServiceEventDelegate MessageAdded = delegate { };

    }
}
