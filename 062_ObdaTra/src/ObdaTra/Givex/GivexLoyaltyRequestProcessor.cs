/*
 * Forwards base64-encoded loyalty requests to a remote host over TLS and returns the reply
 * base64-encoded. Each operation opens a new TCP connection through the nested ConnectionMonitor,
 * wraps it in an SslStream that accepts only certificates with no policy errors, and disposes it
 * before returning, so no connection is kept between calls. HandleRequest decodes the request and
 * TrySendRequest sends it while holding m_lock. SendRequest then writes once and reads once into a
 * 2048-byte buffer, and the reply is encoded again. Connect and PingServer open a connection under
 * the same lock to test reachability, and Connect also completes the TLS handshake. Failures are
 * logged by exception type; Connect and PingServer turn them into false, while a failed send
 * becomes an IOException.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using TelteBex;
using DaltaDex;
using SybeDorCommon;


namespace ObdaTra.Givex
{
    public class GivexLoyaltyRequestProcessor : ILoyaltyRequestProcessor, SybeDorServiceBase, IDisposable
    {
        /// <summary>
        /// Is in class due to the disposal of Tcpclient, to prevent the object from going out of context
        /// </summary>
        private class ConnectionMonitor : IDisposable
        {
            private TcpClient _tcpClient;
            private SslStream _sslStream;
            private string _host;

            public void Connect(String host, int port)
            {
                // A second Connect on the same instance throws, so each monitor wraps exactly one
                // connection.
                if (_tcpClient != null)
                {
                    throw new InvalidOperationException();
                }

                _tcpClient = new TcpClient(host, port);
                _host = host;
            }

            public Stream GetSecureStream()
            {
                if (_tcpClient == null)
                {
                    throw new InvalidOperationException();
                }

                // The stream is created and authenticated on the first call only; later calls
                // return the same authenticated stream.
                if (_sslStream == null)
                {
                    // Create an SSL stream that will close the client's stream.
                    _sslStream = new SslStream(
                        _tcpClient.GetStream(),
                        false,
                        RemoteCertificateValidation,
                        null
                        );

                    // The server name must match the name on the server certificate.
                    AuthenticateAsClient();
                }

                return _sslStream;
            }

            private void AuthenticateAsClient()
            {
                try
                {
                    // _host is the expected server name. An AuthenticationException is logged here
                    // and rethrown, so the caller's LogException logs it again under its own
                    // method name.
                    _sslStream.AuthenticateAsClient(_host);
                }
                catch (AuthenticationException e)
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Error, "AuthenticationException. Message = {0}", e.Message);
                    throw;
                }
            }

            public void Dispose()
            {
                if (_tcpClient != null)
                {
                    // Closing the TcpClient ends the connection under the SslStream; nulling the
                    // field makes a repeated Dispose do nothing.
                    _tcpClient.Close();
                    _tcpClient = null;
                }
            }

            private static bool RemoteCertificateValidation(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
            {
                // Any nonzero flag, such as a name mismatch or a chain error, is logged and
                // rejected, which makes AuthenticateAsClient throw AuthenticationException.
                if (sslPolicyErrors != SslPolicyErrors.None)
                {
                    global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Warning, @"SslPolicyErrors: " + sslPolicyErrors);
                }

                // Allow any certificate so long as it doesn't have any errors associated with it.
                return sslPolicyErrors == SslPolicyErrors.None;
            }
        }

        /// <summary>
        /// Custom log category for request, ping and response debug messages; LogResponse writes
        /// only when this category is switched on.
        /// </summary>
        private const string DEBUG_CATEGORY_GIVEX_ATG_SERVICE = "DebugGivexService";

        private string m_id = null;
        private string m_connectionString = null;
        private string m_host = null;
        private int m_port = 0;
        // Read timeout in milliseconds; a positive timeout given to Connect replaces it. The
        // default matches the 120 seconds the remote queue waits for a command.
        private int m_timeout = 120000;

        private global::ObdaTra.JALLAREL.SimpleMonitor m_monitor = null;

        /// <summary>
        /// Every connection opened by this instance is opened while holding this lock, so at most
        /// one session to the host is open at a time.
        /// </summary>
        private object m_lock = new object();
        /// <summary>
        /// Identity returned by Ping; it is fixed for the life of this instance, so callers can
        /// tell whether they still reach the same processor.
        /// </summary>
        private Guid m_guid = Guid.NewGuid();

        private string Host
        {
            get { return m_host; }
        }

        #region ILoyaltyRequestProcessor Members

        public void Dispose()
        {
            m_monitor.StopMonitoring();
        }

        public string GetConnectionMonitorStackTrace()
        {
            return m_monitor.GetStackTrace(true);
        }

        public Guid Ping()
        {
            // Ping does not contact the server; it reports the online state held by m_monitor and
            // throws when offline.
            if (m_monitor.IsOnline)
            {
                return m_guid;
            }
            else
            {
                throw new Exception("LoyaltyService is offline");
            }
        }
        #endregion

        /// <summary>
        /// Opens and closes a plain TCP connection without TLS, so success only shows that the port
        /// accepts connections.
        /// </summary>
        private bool PingServer()
        {
            long start = Stopwatch.GetTimestamp();

            bool result = false;

            try
            {
                lock (m_lock)
                {
                    using (var monitor = new ConnectionMonitor())
                    {
                        monitor.Connect(m_host, m_port);
                    }
                }
                result = true;
            }
            catch (Exception e)
            {
                LogException("PingServer", "PING", e);
            }

            // Elapsed ticks become milliseconds: with a Frequency of 10,000,000, a difference of
            // 25,000,000 ticks logs 2500ms.
            start = Stopwatch.GetTimestamp() - start;

            global::ObdaTra.LoyaltyLog.Writer.WriteCustom(DEBUG_CATEGORY_GIVEX_ATG_SERVICE, LogSeverityLevel.Information,
                                            "Ping = {0} ({1}ms)", result ? "OK" : "FAIL", (start * 1000) / Stopwatch.Frequency);

            return result;
        }

        /// <summary>
        /// Connects to the Loyalty Server.
        /// </summary>
        /// <param name="providerName">id as defined in config file</param>
        /// <returns>true on successful connection.  Otherwise returns false.</returns>
        public Boolean Connect(String providerName, int timeout = -1)
        {
            // Zero or a negative value, including the default -1, leaves the previous m_timeout in
            // place.
            if (timeout > 0)
            {
                m_timeout = timeout;
            }

            try
            {
                lock (m_lock)
                {
                    // The connection is not kept: a full TCP connect and TLS handshake are made
                    // and then disposed, which checks reachability and the certificate;
                    // providerName is not used.
                    using (var monitor = new ConnectionMonitor())
                    {
                        monitor.Connect(m_host, m_port);
                        monitor.GetSecureStream();
                    }
                }
                global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Information, "Successfully connected to {0} on port {1}", m_host, m_port);
                return true;
            }
            catch (Exception e)
            {
                LogException("Connect", "CONNECT", e);
            }

            return false;
        }

        /// <summary>
        /// There is nothing to close because each request uses its own connection, so this returns
        /// true every time.
        /// </summary>
        public bool CloseConnections()
        {
            return true;
        }

        /// <summary>
        /// Handles a handshake or swipe
        /// </summary>
        public HandleRequestResult HandleRequest(String providerName, String messageLoyalty)
        {
            global::ObdaTra.LoyaltyLog.Writer.WriteCustom(DEBUG_CATEGORY_GIVEX_ATG_SERVICE, "HandleRequest: " + messageLoyalty);
            // messageLoyalty must be base64; invalid text yields null here and a result of false
            // with a null response instead of an exception.
            byte[] requestBytes = GetRequestBytesFromString(messageLoyalty);
            if (requestBytes != null)
            {
                return TrySendRequest(requestBytes, messageLoyalty);
            }

            return new HandleRequestResult(false, null);
        }

        private HandleRequestResult TrySendRequest(byte[] requestBytes, string requestString)
        {
            // The reply is limited to this 2048-byte buffer.
            byte[] responseBytes = new byte[2048];
            int responseLen = -1;

            try
            {
                lock (m_lock)
                {
                    // commands are queued so this should be called in sequence anyway, however lets be extra careful here...
                    responseLen = SendRequest(requestBytes, responseBytes);
                }
            }
            catch (Exception e)
            {
                LogException("HandleRequest", requestString, e);
                // Any failure, whether from the socket, TLS or a read timeout, is logged and then
                // rethrown as an IOException that wraps the original.
                throw new IOException("HandleRequest failed", e);
            }

            // A length of 0, meaning the server closed the stream without data, gives a null
            // response string but still a success result.
            string responseString = GetResponseStringFromBytes(responseBytes, responseLen);

            LogResponse(responseLen, responseString);

            return new HandleRequestResult(true, responseString);
        }

        private int SendRequest(byte[] request, byte[] responseBytes)
        {
            int bytesRead = -1;

            using (var monitor = new ConnectionMonitor())
            {
                monitor.Connect(m_host, m_port);
                Stream stream = monitor.GetSecureStream();
                stream.ReadTimeout = m_timeout;
                stream.Write(request, 0, request.Length);
                stream.Flush();

                // Only one Read is made: it returns between 1 and 2048 bytes as they arrive, or 0
                // if the server closed the stream, and the ReadTimeout raises an IOException if
                // nothing arrives in time.
                bytesRead = stream.Read(responseBytes, 0, responseBytes.Length);
            }

            return bytesRead;
        }

        private static byte[] GetRequestBytesFromString(string str)
        {
            try
            {
                return Convert.FromBase64String(str);
            }
            catch (Exception e)
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteException("GetBytesFromString", e);
            }

            return null;
        }

        private static string GetResponseStringFromBytes(byte[] bytes, int length)
        {
            // For example, bytes 01 02 03 with length 3 give "AQID"; a length of 0 or -1 gives
            // null.
            if (length > 0)
            {
                return Convert.ToBase64String(bytes, 0, length);
            }

            return null;
        }

        private void LogResponse(int length, string response)
        {
            if (global::ObdaTra.LoyaltyLog.Writer.IsCustomDeboutOn(DEBUG_CATEGORY_GIVEX_ATG_SERVICE))
            {
                global::ObdaTra.LoyaltyLog.Writer.WriteCustom(DEBUG_CATEGORY_GIVEX_ATG_SERVICE, "ResponseLength = {0}, Response = {1}",
                    length, response ?? "null");
            }
        }

        /// <summary>
        /// Socket, IO and authentication failures are logged as one-line warnings; any other
        /// exception type goes to WriteException with its full details.
        /// </summary>
        private void LogException(string methodName, string payload, Exception ex)
        {
            if (ex is SocketException)
            {
                LogSocketException((SocketException) ex, methodName);
                return;
            }
            if (ex is IOException)
            {
                LogIOException((IOException) ex, methodName);
                return;
            }
            if (ex is AuthenticationException)
            {
                LogAuthenticationException((AuthenticationException) ex, methodName);
                return;
            }

            global::ObdaTra.LoyaltyLog.Writer.WriteException(methodName, ex);
        }

        private void LogAuthenticationException(AuthenticationException ex, string methodName)
        {
            global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Warning,
                "{0}: AuthenticationException. Message = {1} ",
                methodName, ex.Message);
        }

        private void LogIOException(IOException ex, string methodName)
        {
            global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Warning,
                "{0}: IOException. Message = {1} ",
                methodName, ex.Message);
        }

        /// <summary>
        /// SocketErrorCode shows the cause, for example ConnectionRefused when nothing listens on
        /// the port.
        /// </summary>
        private void LogSocketException(SocketException ex, string methodName)
        {
            global::ObdaTra.LoyaltyLog.Writer.Write(LogSeverityLevel.Warning,
                "{0}: SocketException. SocketErrorCode = {1}, Message = {2} ",
                methodName, ex.SocketErrorCode, ex.Message);
        }
    }
}
