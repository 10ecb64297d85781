/*
 * Runs a TCP server that answers clients while it parses their bytes. A listener thread accepts
 * clients while IsEnabled is true and starts one handler thread per connection. Each handler waits
 * ResponseTime seconds after data arrives, then reads byte by byte into a 1024-byte buffer. An EOT
 * byte (4) sends the buffer to HandleRecord, which raises MessageAdded and writes back one ACK or
 * NAK byte chosen by IsWorking. An ETX byte (3) writes back a fixed ASCII description instead.
 * Stop aborts the listener and all handlers still running.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MelroRex.Interfaces;

namespace MelroRex.Services
{
    class MireVia : IDisplayBoardService
    {
        IPAddress _address;
        int _port;
        /// <summary>
        /// Holds every handler thread ever started here, so Stop can abort the live ones.
        /// </summary>
        private readonly List<Thread> _clientThreads = new List<Thread>();
        private bool _enabled = true;
        private bool _working = true;
        private Thread _serviceThread;

        public MireVia(IPAddress addr, int port)
        {
            _address = addr;
            _port = port;
        }

        public void Dispose()
        {
            Stop();
        }

        #region IDisplayBoardService Members

        /// <summary>
        /// Only a change of value acts: true calls Start and false calls Stop.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    if (value)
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

        /// <summary>
        /// GetReturnByte reads this for every EOT, so changing it affects the next reply without a
        /// restart.
        /// </summary>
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
        /// Delay in seconds before a burst is read; for example, 2 means each burst waits two
        /// seconds before any reply.
        /// </summary>
        public int ResponseTime
        {
            get;
            set;
        }

        public void Start()
        {
            // Prevents a second listener thread, and so a second bind, while the first is alive.
            if ((_serviceThread != null) && _serviceThread.IsAlive) { return; }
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
                        server = new TcpListener(_address, _port);
                        server.Start();
                        while (true)
                        {
                            // Pending is tested before AcceptTcpClient so the accept never blocks;
                            // no client is taken while disabled.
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
                        // Runs even when Stop aborts the thread, so the port is freed.
                        if (server != null)
                        {
                            server.Stop();
                        }
                    }
                });
            _serviceThread.Start();
        }

        /// <summary>
        /// One thread per client; the finally block closes the client however the loop ends.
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
                            // A peer that closed or a socket that throws ends the handler.
                            if (!IsClientConnected(client))
                            {
                                return;
                            }
                            else if (!stream.DataAvailable)
                            {
                                Thread.Sleep(TimeSpan.FromSeconds(1));
                            }
                            else
                            {
                                if (ResponseTime > 0)
                                {
                                    Thread.Sleep(TimeSpan.FromSeconds(ResponseTime));
                                }

                                // The buffer is per burst and is not cleared when a record is
                                // handled, so bytes before an ETX stay in it and go out with a
                                // later EOT in the same burst.
                                byte[] requestBuffer = new byte[1024];
                                int requestBufferIdx = 0;
                                while (stream.DataAvailable)
                                {
                                    byte b = (byte)stream.ReadByte();
                                    requestBuffer[requestBufferIdx++] = b;
                                    // When 1024 bytes fill up, the handler returns before any EOT
                                    // or ETX check and the connection closes.
                                    if (requestBufferIdx == requestBuffer.Length)
                                    {
                                        return;
                                    }
                                    else if (b == 4) //EOT
                                    {
                                        // EOT is answered at once, on the same stream, with the
                                        // single byte HandleRecord returns, before the next byte
                                        // is read.
                                        stream.WriteByte(HandleRecord(requestBuffer, client.Client.RemoteEndPoint as IPEndPoint));
                                    }
                                    else if (b == 3) //ETX
                                    {
                                        // ETX gets this fixed ASCII text as its reply and raises
                                        // no MessageAdded event.
                                        string response = "Display:1024x768 POS:40 TDS Protocol";
                                        byte[] responseBuffer = System.Text.Encoding.ASCII.GetBytes(response);
                                        stream.Write(responseBuffer, 0, responseBuffer.Length);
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
        /// Poll(0) is true for waiting data or a closed peer; a Peek of 0 bytes means closed. Any
        /// exception or an unconnected socket counts as disconnected.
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
        /// The same byte goes into the event's response array and is returned for writing, so
        /// subscribers see exactly what the client receives.
        /// </summary>
        private byte HandleRecord(byte[] record, IPEndPoint client)
        {
            byte response = GetReturnByte();
            MessageAdded(this, new MessageAddedArgs(client, record, new byte[] { response }));
            return response;
        }

        /// <summary>
        /// IsWorking is read at each call, so the reply follows the flag's current value.
        /// </summary>
        private byte GetReturnByte()
        {
            if (IsWorking)
            {
                //Send ACK
                return 6; //ACK
            }
            else
            {
                //Send NAK
                return 21; //NACK
            }
        }

        /// <summary>
        /// Aborts the listener, then each recorded handler that is still alive.
        /// </summary>
        public void Stop()
        {
            if ((_serviceThread != null) && _serviceThread.IsAlive)
            {
                _serviceThread.Abort();
            }
            foreach (Thread thr in _clientThreads)
            {
                if (thr.IsAlive)
                {
                    thr.Abort();
                }
            }
        }

        /// <summary>
        /// The empty default delegate lets MessageAdded be raised with no subscribers.
        /// </summary>
        public event ServiceEventDelegate MessageAdded = delegate { };

        #endregion
    }
}
