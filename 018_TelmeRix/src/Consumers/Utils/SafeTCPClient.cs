using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TelteBex;

namespace TelmeRix.Consumers.Utils
{
    /// <remarks>
    ///     Provides an exception safe, thread safe interface to a persistent TCP Client Connection
    /// </remarks>
    public class SafeTCPClient : ISafeTCPClient, IDisposable
    {
        #region Constants
        /// <summary>
        /// Not read anywhere in this class; Read sizes its buffer from ReceiveBufferSize instead.
        /// </summary>
        private const int DefaultRxBufferSize = 512;
        #endregion
        #region Member Variables

        private readonly ILogWriter Debout;

        // Record of the network configuration
        private readonly TimeSpan _defaultRxTimeout = TimeSpan.FromMilliseconds(60000);
        /// <summary>
        /// A send that cannot complete within 1 second fails with an exception, which Write turns
        /// into a false result.
        /// </summary>
        private readonly TimeSpan _defaultTxTimeout = TimeSpan.FromMilliseconds(1000);
        public readonly string HostAddress;
        public readonly int PortNumber;
        private readonly IPEndPoint _ipEndPoint;
        private TcpClient _tcpClient;
        private Stream _tcpStream;

        private int _rxBufferSize;
        private int _milisecondCloseDelay;
        private readonly TimeSpan MinimumCloseDelay = TimeSpan.FromMilliseconds(3000);
        #endregion

        #region Construction
        /// <summary>
        ///     Constructor for SafeTCPClient
        /// </summary>
        /// <param name="hostAddress">Host address in IP4 format, format: [A.B.C.D]</param>
        /// <param name="portNumber">Port Number for host connection</param>
        /// <param name="debout">Logger</param>
        public SafeTCPClient(string hostAddress, int portNumber, ILogWriter debout)
        {
            // The outer try/finally makes sure the function-end entry is logged even when
            // validation or parsing throws.
            try
            {
                // Assigned first, because every failure path below writes to the logger.
                Debout = debout ?? new NullLogWriter();
                Debout.WriteFunctionStart("SafeTCPClient(ctor)", hostAddress, portNumber);

                // Assign Configuration items
                HostAddress = hostAddress;
                PortNumber = portNumber;

                // Only the lower bound is checked here; a port above 65535 is rejected by
                // IPEndPoint, and the general catch logs and rethrows that.
                if (PortNumber <= 0)
                {
                    throw new ArgumentOutOfRangeException("portNumber", portNumber, @"Port number must be positive and non zero");
                }

                try
                {
                    // Parse accepts only a literal address, not a host name, so no name lookup
                    // happens here.
                    var ipAddress = IPAddress.Parse(HostAddress);
                    _ipEndPoint = new IPEndPoint(ipAddress, PortNumber);
                }
                catch (ArgumentNullException)
                {
                    Debout.Write(LogSeverityLevel.Critical, "SafeTCPClient Construtor Exception: Host Address argument is null");
                    throw;
                }
                catch (FormatException)
                {
                    Debout.Write(LogSeverityLevel.Critical, "SafeTCPClient Construtor Exception: Invalid Host Address Format: {0}", hostAddress);
                    Debout.Write("  Possible causes:");
                    Debout.Write("    1) Incomplete address: 192.168.1 or something similar ");
                    Debout.Write("    2) A leading 0 indicates that the value is in octal notation (range [0,7]): 08 and above are invalid");
                    Debout.Write("          Example: 192.168.1.09 is not valid");
                    Debout.Write("       Solution: Remove leading 0");
                    Debout.Write("          Example: 192.168.1.9 is valid");
                    throw;
                }
                catch (Exception exception)
                {
                    Debout.WriteException("SafeTCPClient construtor", exception);
                    throw;
                }
            }
            finally
            {
                Debout.WriteFunctionEnd("SafeTCPClient(ctor)");
            }
        }

        /// <summary>
        /// A null endPoint throws when the address is read below, and that exception is logged and
        /// rethrown.
        /// </summary>
        public SafeTCPClient(IPEndPoint endPoint, ILogWriter debout)
        {
            Debout = debout ?? new NullLogWriter();
            Debout.WriteFunctionStart("SafeTCPClient(ctor)", endPoint);

            // Assign Configuration items
            try
            {
                _ipEndPoint = endPoint;
                HostAddress = _ipEndPoint.Address.ToString();
                PortNumber = _ipEndPoint.Port;
            }
            catch (Exception exception)
            {
                Debout.WriteException("SafeTCPClient construtor", exception);
                throw;
            }
            finally
            {
                Debout.WriteFunctionEnd("SafeTCPClient(ctor)");
            }
        }
        #endregion

        #region Internals
        /// <summary>
        ///     Access point to the persistant network Client
        /// </summary>
        private TcpClient Client
        {
            get
            {
                if (_tcpClient == null)
                {
                    // The client is created and connected lazily on first access, so reading
                    // Client or Connected can block on a connect.
                    Debout.Write(2, LogSeverityLevel.Progress, "Creating TCP Client");

                    // The field is set before Connect runs. If Connect throws, the field keeps an
                    // unconnected client until Connected's catch clears it and the next access
                    // connects again.
                    _tcpClient = new TcpClient();

                    // Must set the time out prior to connection
                    _tcpClient.SendTimeout = (int) (_defaultTxTimeout.TotalMilliseconds);
                    _tcpClient.ReceiveTimeout = (int) (_defaultRxTimeout.TotalMilliseconds);
                    // Disables Nagle buffering so short frames and single bytes go out at once
                    // instead of waiting to be coalesced.
                    _tcpClient.NoDelay = true;

                    _tcpClient.Connect(_ipEndPoint);
                }

                return _tcpClient;
            }
        }

        /// <summary>
        ///     Retrieve the network stream.  Construct it from client stream
        ///     Ensure that the stream is valid
        /// </summary>
        /// <returns>Stream if available, else null</returns>
        private Stream GetStream()
        {
            // Ensure that the stream is valid
            if (!Connected)
            {
                // Close sleeps for CloseDelay when anything was open, so recovering from a dropped
                // link pays that delay before Client reconnects below.
                Close();
            }
            if (_tcpStream == null)
            {
                try
                {
                    _tcpStream = Client.GetStream();
                    if (_tcpStream == null)
                    {
                        Debout.Write("GetStream() : Failed to retrieved network stream");
                    }
                    else
                    {
                        Debout.Write("GetStream() : Successfully retrieved network stream");
                    }
                }
                catch (Exception e)
                {
                    Debout.Write(LogSeverityLevel.Warning, "Unable to get client stream!");
                    Debout.WriteException("Client.GetStream()", e);
                    Close();
                    // Returning null tells Write, Read and ReadByte to report failure instead of
                    // throwing.
                    _tcpStream = null;
                }
            }
            return _tcpStream;
        }

        /// <summary>
        ///     Test for connection status.
        ///     Connection is up or dropped upon failed read or write
        /// </summary>
        public bool Connected
        {
            get
            {
                // Reading Client creates and connects a new client when none exists, so this check
                // also acts as a reconnect. Because of that, the null test below never returns
                // false.
                try
                {
                    // Check if connection is already closed
                    if (Client == null)
                    {
                        return false;
                    }

                    // The connection is closed either if the socket is disconnected
                    // OR if there's no data in the socket to be read
                    return !Client.Client.Poll(1, SelectMode.SelectRead) || Client.Client.Available != 0;
                }
                catch (Exception e)
                {
                    Debout.WriteException("Connected", e);
                    // Dropping the reference makes the next Client access build a fresh
                    // connection.
                    _tcpClient = null;
                    return false;
                }
            }
        }

        /// <summary>
        ///     Gets/Sets the number of bytes received from host
        /// </summary>
        private int ReceiveBufferSize
        {
            get { return _rxBufferSize; }
            set
            {
                // Values of 128 or less are logged and ignored, which leaves the previous size in
                // place.
                if (value > 128)
                {
                    _rxBufferSize = value;
                }
                else
                {
                    Debout.Write(LogSeverityLevel.Warning, @"Invalid Rx Buffer Size specified: " + value);
                }
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        ///     Attempts to close the persistant TCP connection
        /// </summary>
        public void Close()
        {
            Debout.Write(LogSeverityLevel.Progress, "Closing Connection to Host ={0}:{1}", HostAddress, PortNumber);

            // Default value, connection has not been closed
            var stillOpen = _tcpStream != null || _tcpClient != null;

            if (_tcpStream != null)
            {
                Debout.Write(3, "  Closing Network Stream");

                // Close failures are logged and swallowed so that the client is still closed and
                // both fields are still cleared.
                try
                {
                    _tcpStream.Close();
                }
                catch (IOException ioex)
                {
                    Debout.Write(LogSeverityLevel.Critical, "Stream.Close() IOException: " + ioex.Message);
                }
                catch (Exception ex)
                {
                    Debout.Write(LogSeverityLevel.Critical, "Stream.Close() : " + ex.Message);
                }
                _tcpStream = null;
            }

            if (_tcpClient != null)
            {
                Debout.Write(3, "  Closing TCP Client stream");

                try
                {
                    _tcpClient.Close();
                }
                catch (Exception ex)
                {
                    Debout.Write(LogSeverityLevel.Critical, "TcpClient.Close() : " + ex.Message);
                }
                _tcpClient = null;
            }

            if (stillOpen)
            {
                Debout.Write(3, LogSeverityLevel.Progress, "Close() is Waiting {0} seconds before returning", CloseDelay / 1000.0);
                Thread.Sleep(CloseDelay);
            }
        }

        /// <summary>
        ///     Get / Set the delay time in miliseconds for closing the connection after messaging
        /// </summary>
        public int CloseDelay
        {
            get { return _milisecondCloseDelay; }
            set { _milisecondCloseDelay = Math.Min(value, (int) MinimumCloseDelay.TotalMilliseconds); }
        }

        /// <summary>
        ///     Just sends some data to the client and does no error checking
        /// </summary>
        /// <param name="data">Data to be sent to client</param>
        public bool SendToClient(byte[] data)
        {
            // Runs outside the try, so null data throws to the caller instead of returning false.
            Debout.WriteFunctionStart(2, "SendToClient", data.Length);
            var result = false;
            try
            {
                // Stale bytes are discarded first so that nothing left over from an earlier
                // exchange is mistaken for a reply.
                FlushReceiveBuffer();
                result = Write(data);
            }
            catch (Exception ex)
            {
                Debout.WriteException("SendToClient", ex);
                result = false;
            }
            finally
            {
                Debout.WriteFunctionReturning(2, "SendToClient", result);
            }
            return result;
        }

        /// <summary>
        ///     Close the TCP connection
        /// </summary>
        public void CloseConnection()
        {
            // Close the persistant network stuff
            Close();
        }
        #endregion

        #region Send Routines
        /// <summary>
        ///     Sends data to a client and monitors return value(s)
        /// </summary>
        /// <param name="data">Data to be sent</param>
        /// <param name="successByte">Required return value for a successful transmision</param>
        /// <returns>True, if the  send is successful, False otherwise</returns>
        public bool SendToClient(byte[] data, byte successByte)
        {
            // Runs outside the try, so null data throws to the caller.
            Debout.WriteFunctionStart(2, "SendToClient", data.Length, successByte);
            var result = false;
            try
            {
                FlushReceiveBuffer();
                if (!Write(data))
                {
                    // The finally block still runs and logs false for this early exit.
                    return false;
                }

                // Wait till ACK or NAK response is detected
                result = CheckSuccessReturn(successByte);
            }
            catch (Exception ex)
            {
                Debout.WriteException("SendToClient", ex);
                result = false;
            }
            finally
            {
                Debout.WriteFunctionReturning(2, "SendToClient", result);
            }
            return result;
        }

        /// <summary>
        /// Blocks for one reply byte, up to the receive timeout, and succeeds only if that byte
        /// equals successByte. A NAK or any other value is logged as critical and yields false.
        /// </summary>
        private bool CheckSuccessReturn(byte successByte)
        {
            Debout.WriteFunctionStart(2, "CheckSuccessReturn", successByte);
            var result = false;
            try
            {
                var code = ReadByte();
                // A negative code means there was no stream, the stream ended, or the read threw.
                if (code < 0 || code != successByte)
                {
                    // Not the response we are looking for

                    if (code >= 0)
                    {
                        if (code != FormattedMessageConsumer.NAK)
                        {
                            // Device returned an unexpected value
                            Debout.Write(LogSeverityLevel.Critical, "SendReceive(string, byte) : Received byte value ({0}) instead of expected Success byte value ({1})", code, successByte);
                        }
                        else if (successByte == FormattedMessageConsumer.ACK)
                        {
                            // Device has NAK'ed the message
                            Debout.Write(LogSeverityLevel.Critical, "SendReceive(string, byte) : Received <NAK> instead of <ACK>");
                        }
                        else
                        {
                            // Device has NAK'ed the message
                            Debout.Write(LogSeverityLevel.Critical, "SendReceive(string, byte) : Received <NAK> instead of Success byte value ({0})", (char) successByte);
                        }
                    }
                    else
                    {
                        // Either End of stream reached or an exception
                        Debout.Write(LogSeverityLevel.Critical, "SendReceive(string, byte) Failed : ReadByte() returned {0}", code);
                    }
                }
                result = (code == successByte);
            }
            catch (Exception ex)
            {
                Debout.WriteException("CheckSuccessReturn", ex);
                _tcpClient = null;
            }
            finally
            {
                Debout.WriteFunctionReturning(2, "CheckSuccessReturn", result);
            }
            return result;
        }
        #endregion

        #region Send/Receive Callback Routine

        /// <summary>
        /// After a successful write the evaluator gets the live stream and decides success by
        /// reading the reply itself. It may receive null if the stream cannot be obtained, and any
        /// exception it throws yields false.
        /// </summary>
        public bool SendToClient(byte[] data, Func<Stream, bool> successEvaluator)
        {
            Debout.WriteFunctionStart(2, "SendToClient", data.Length);
            var result = false;
            try
            {
                FlushReceiveBuffer();
                if (!Write(data))
                {
                    return false;
                }
                result = successEvaluator(GetStream());
            }
            catch (Exception ex)
            {
                Debout.WriteException("SendToClient", ex);
                result = false;
            }
            finally
            {
                Debout.WriteFunctionReturning(2, "SendToClient", result);
            }
            return result;
        }

        #endregion

        #region Hidden Internal methods
        /// <summary>
        ///     Remove all responses in the receiving queue
        /// </summary>
        /// <returns>Number of bytes flushed from queue</returns>
        private int FlushReceiveBuffer()
        {
            Debout.WriteFunctionStart(3, "FlushReceiveBuffer");
            var numBytes = 0;

            try
            {
                // Make sure we have an active connection first
                if (Connected)
                {
                    // Get the number of bytes ready for Rx
                    var inQueue = Client.Available;
                    // Available counts the bytes already buffered by the socket, so the read below
                    // does not block.
                    if (inQueue > 0)
                    {
                        // These bytes are received prior to any requests, they should be ignored
                        var stream = GetStream();
                        if (stream != null)
                        {
                            var buffer = new byte[inQueue];
                            // A single Read may return fewer bytes than requested. Bytes it does
                            // not take stay queued and are not retried here.
                            var bytesRead = stream.Read(buffer, 0, buffer.Length);
                            if (bytesRead == buffer.Length)
                            {
                                Debout.Write(LogSeverityLevel.Progress, "FlushReceiveBuffer : Flushed {0} bytes from receive buffer", bytesRead);
                            }
                            else if (bytesRead > 0)
                            {
                                Debout.Write(LogSeverityLevel.Warning, "FlushReceiveBuffer : Flushed only {0} bytes out of {1} from receive buffer", bytesRead, buffer.Length);
                            }
                            numBytes = bytesRead;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so a failed flush never stops the send that
                // follows.
                Debout.WriteException("FlushReceiveBuffer", ex);
            }
            finally
            {
                Debout.WriteFunctionReturning(3, "FlushReceiveBuffer", numBytes);
            }
            return numBytes;
        }

        /// <summary>
        ///     Writes bytes to the network device
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns>True, for successful write, false otherwise</returns>
        private bool Write(byte[] buffer)
        {
            // Retrieve the stream
            var stream = GetStream();
            if (stream == null)
            {
                return false;
            }
            try
            {
                // Transmit the data
                stream.Write(buffer, 0, buffer.Length);
                return true;
            }
            catch (Exception ex)
            {
                Debout.WriteException("Stream.Write()", ex);
            }
            return false;
        }

        /// <summary>
        ///     Writes a single byte to the network device
        /// </summary>
        /// <param name="value">value to be written</param>
        /// <returns>True, for successful write, false otherwise</returns>
        private bool WriteByte(byte value)
        {
            // Retrieve the stream
            var stream = GetStream();
            if (stream == null)
            {
                return false;
            }
            try
            {
                // Transmit the data
                stream.WriteByte(value);
                return true;
            }
            catch (Exception ex)
            {
                Debout.WriteException("Stream.WriteByte()", ex);
            }
            return false;
        }

        /// <summary>
        ///     Performs a network read
        /// </summary>
        /// <param name="outString">string containing results of network read</param>
        /// <returns>number of bytes received</returns>
        private int Read(out string outString)
        {
            outString = string.Empty;

            // Retrieve the stream
            var stream = GetStream();

            if (stream == null)
            {
                return outString.Length;
            }
            try
            {
                // The buffer size comes from ReceiveBufferSize, which only accepts values above
                // 128.
                var buffer = new byte[ReceiveBufferSize];

                // Receive from the device
                var bytesRead = stream.Read(buffer, 0, buffer.Length);

                if (bytesRead > 0)
                {
                    var bytesInQueue = bytesRead;

                    // Convert the bytes to ASCII
                    var builder = new StringBuilder();
                    while (bytesInQueue > 0)
                    {
                        // Only convert those bytes read from the buffer
                        for (var i = 0; i < bytesInQueue; i++)
                        {
                            // Each byte becomes one char, so the string length equals the number
                            // of bytes received and no multi-byte decoding is done.
                            builder.Append((char) buffer[i]);
                        }

                        // Wait 1/2 second for more data to arrive, if more data arrives, read it in and add it to our buffer
                        try
                        {
                            // Every chunk adds a 500 ms pause, so a reply arriving in 3 chunks
                            // takes at least 1.5 seconds to return.
                            Thread.Sleep(500);
                            bytesInQueue = ((Client.Available > 0) ? stream.Read(buffer, 0, buffer.Length) : 0);
                        }
                        catch (Exception)
                        {
                            // A failed follow-up read ends the loop but keeps what was already
                            // collected.
                            bytesInQueue = 0;
                        }
                    }

                    outString = builder.ToString();
                    Debout.Write(3, LogSeverityLevel.Progress, "Received: " + outString.Replace("\n", "<NL>").Replace("\r", "<CR>"));
                }
                else
                {
                    // NOTE : Connection is managed in the Connected member.  We do not deal with it here.
                    // NOTE : Receiving 0 bytes is not necessarily an error, the result may be "nothing to report"
                    Debout.Write(LogSeverityLevel.Warning, "Stream.Read Failed: Received {0} bytes of data", bytesRead);
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("Stream.Read()", ex);
            }
            // Returns 0 when there was no stream, no data, or an exception, because outString
            // stays empty in those cases.
            return outString.Length;
        }

        /// <summary>
        ///     Reads a single byte from the stream
        /// </summary>
        /// <returns>byte read from the stream, if bytesRead &lt; 0, representative of an error condition</returns>
        private int ReadByte()
        {
            // Stays -1 when the stream is missing or the read throws, the same value ReadByte
            // gives at end of stream.
            var value = -1;

            // Retrieve the stream
            var stream = GetStream();
            if (stream == null)
            {
                return value;
            }

            try
            {
                // Receive from the device
                value = stream.ReadByte();
                if (value < 0)
                {
                    // Received Nothing, or invalid data
                    Debout.Write(3, LogSeverityLevel.Progress, "Stream.ReadByte Reached the end of the stream");
                }
                else if (value == FormattedMessageConsumer.NAK)
                {
                    // Receive received NAK
                    Debout.Write(LogSeverityLevel.Warning, "Received: NAK");
                }
                else if (value == FormattedMessageConsumer.ACK)
                {
                    // Receive received ACK
                    Debout.Write(3, LogSeverityLevel.Progress, "Received: ACK");
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("Stream.ReadByte()", ex);
            }

            return value;
        }

        #endregion

        /// <summary>
        /// Goes through Close, so disposing can sleep for CloseDelay.
        /// </summary>
        public void Dispose()
        {
            Close();
        }
    }
}
