/*
 * Runs a TCP server that treats each burst of incoming bytes as one request and replies with a
 * JSON acknowledgement. A listener thread accepts clients while IsEnabled is true and starts a
 * handler thread for each connection. Each handler waits ResponseTime seconds after data appears,
 * then drains everything available in 256-byte reads. It passes the collected bytes to
 * HandleRecord, which raises MessageAdded and returns an ACK or NAK body chosen by IsWorking, and
 * that body is written back. No delimiter is looked for, so a request is whatever has arrived by
 * the time DataAvailable turns false.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MelroRex.Interfaces;

namespace MelroRex.Services
{
    class SummitCOD : IDisplayBoardService
    {
        IPAddress _address;
        int _port;
        /// <summary>
        /// Every handler thread started is kept here for Stop to abort.
        /// </summary>
        private readonly List<Thread> _clientThreads = new List<Thread>();
        private bool _enabled = true;
        private bool _working = true;
        private Thread _serviceThread;

        public SummitCOD(IPAddress addr, int port)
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
        /// Only a real change acts: true starts the service and false stops it.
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
        /// Read on each request by GetReturnByte, which picks the ACK or NAK body.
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
        /// Seconds to wait after data appears before reading it. Because the wait comes before the
        /// drain, more of a split message may have arrived by then.
        /// </summary>
        public int ResponseTime
        {
            get;
            set;
        }

        public void Start()
        {
            // Avoids a second listener while one is alive.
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
                            // Checking Pending first keeps AcceptTcpClient from blocking; clients
                            // are not accepted while disabled.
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
                        // Runs even when the thread is aborted, so the port is released.
                        if (server != null)
                        {
                            server.Stop();
                        }
                    }
                });
            _serviceThread.Start();
        }

        private void CreateClientHandlerThread(TcpClient client)
        {
            // Each client has its own thread, which closes the client in its finally block.
            Thread hander = new Thread(
                () =>
                {
                    try
                    {
                        NetworkStream stream = client.GetStream();
                        while (true)
                        {
                            // Ends the handler once the peer has closed or the socket fails.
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

                                // The 256 bytes are only the chunk size. The list grows with the
                                // burst, so this loop sets no limit on request size.
                                byte[] requestBuffer = new byte[256];
                                List<Byte> requestBufferList = new List<Byte>();
                                while (stream.DataAvailable)
                                {

                                    // Read reports how many bytes it copied, and only that many
                                    // are added. For example, 300 waiting bytes become reads of
                                    // 256 and 44, and one 300-byte record.
                                    int Length = stream.Read(requestBuffer, 0, requestBuffer.Length);
                                    for (int i = 0; i < Length; i++)
                                        requestBufferList.Add(requestBuffer[i]);
                                }

                                byte[] response = HandleRecord(requestBufferList.ToArray(), client.Client.RemoteEndPoint as IPEndPoint);
                                // Exactly one reply is written per burst, on the same stream.
                                stream.Write(response, 0, response.Length);
            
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
        /// Poll(0) is true for waiting data or a closed peer; a zero-byte Peek means closed.
        /// Exceptions and unconnected sockets give false.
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
        /// The subscriber's response array is the same one that is written back to the client.
        /// </summary>
        private byte[] HandleRecord(byte[] record, IPEndPoint client)
        {
            
            byte[] response= GetReturnByte();
            MessageAdded(this, new MessageAddedArgs(client, record, response));
            return response;
        }

        /// <summary>
        /// Builds a new ASCII array on every call; the two bodies differ only in their Type value.
        /// </summary>
        private byte[] GetReturnByte()
        {

            if (IsWorking)
            {
                //Return ACK
                return System.Text.Encoding.ASCII.GetBytes("{\"Type\":\"ACK\",\"Description\":\"\",\"Version\":\"1.0\"}");
            }
            else  //Return NAK
            {
                return System.Text.Encoding.ASCII.GetBytes("{\"Type\":\"NAK\",\"Description\":\"\",\"Version\":\"1.0\"}");
            }
        }

        /// <summary>
        /// Aborts the listener thread, then each recorded handler still alive.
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
        /// The empty default delegate means raising it needs no subscriber check.
        /// </summary>
        public event ServiceEventDelegate MessageAdded = delegate { };

        #endregion
    }
}
