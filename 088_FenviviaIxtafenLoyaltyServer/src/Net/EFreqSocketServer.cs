/*
 * Carries loyalty requests to the server and reads its answers over one stream held by the
 * instance. Connect opens the session, wrapping it in SSL when configured, and counts callers.
 * Post, Query and Acknowledge build a request bag; Exchange frames it, writes it, and reads
 * exactly one reply from the same stream. CheckReply then turns error answers into typed
 * exceptions. Exchanges must not overlap, since each one reads the next frame off the shared
 * stream.
 */
using System;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using Fenvivia.Ixtafen.Loyalty.Common.Extensions;
using Fenvivia.Ixtafen.Loyalty.Common.PropBag;
using Fenvivia.Ixtafen.Loyalty.Server.Api;
using Fenvivia.Ixtafen.Loyalty.Server.Exceptions;
using Fenvivia.Ixtafen.Loyalty.Server.Network;

namespace Fenvivia.Ixtafen.Loyalty.Server.Net
{
    /// <summary>
    /// The loyalty server over a socket session. Each message, either way, is a 32-bit
    /// little-endian length followed by a property bag of that many bytes (PropertyBagCodex,
    /// version 1). A request bag names its command (POST, QUERY or ACK), the sign-in (company,
    /// password, machine) and the transaction ID; a POST also carries the poster and the
    /// transaction. The server answers every request with one bag. A POST or ACK answer with a
    /// non-zero "result" is raised here (errorCode, errorMessage); a QUERY answer is the
    /// transaction's result and is left to the caller. A read that times out raises
    /// CommunicationTimeoutException.
    /// Connections are counted: each Connect needs a Disconnect before the session closes, and
    /// ForceDisconnect closes it at once.
    /// </summary>
    internal sealed class EFreqSocketServer : IVboServer
    {
        internal const int BAG_VERSION = 1;

        private readonly EFreqCommOptions _options;
        private readonly ISessionStreamConnector _session;
        private Stream _stream;
        private int _connectCount;

        public EFreqSocketServer(EFreqCommOptions options, ISessionStreamConnector session)
        {
            _options = options;
            _session = session;
        }

        public void Connect()
        {
            // The session is opened, or reopened, for the first caller, or when the stream is gone
            // or the session reports it lost. CloseSession runs first so a stale stream is
            // disposed. If opening or the SSL handshake throws, _stream stays null and the count
            // is not raised.
            if (_connectCount == 0 || _stream == null || !_session.IsConnected())
            {
                CloseSession();
                Stream stream = _session.Connect();
                if (_options.UseSsl)
                {
                    // Passing false means disposing the SslStream also closes the inner stream. No
                    // validation callback is given, so the default certificate check applies and
                    // ServerName must match the server's certificate.
                    var ssl = new SslStream(stream, false);
                    ssl.AuthenticateAsClient(_options.ServerName);
                    stream = ssl;
                }
                _stream = stream;
            }
            // The count rises even when a reconnect happened, so every successful Connect still
            // needs its own Disconnect.
            _connectCount++;
        }

        public void Disconnect()
        {
            // Extra Disconnect calls at zero do nothing; only the call that takes the count from 1
            // to 0 closes the session.
            if (_connectCount > 0 && --_connectCount == 0)
                CloseSession();
        }

        public void ForceDisconnect()
        {
            // Resetting the count means the next Connect reopens the session, whatever earlier
            // callers expected.
            _connectCount = 0;
            CloseSession();
        }

        public PropertyBag Post(PostOptions parameters)
        {
            return CheckReply(Exchange(CreatePost(_options, parameters)));
        }

        public PropertyBag Query(string txid)
        {
            return Exchange(CreateRequest(_options, "QUERY", txid));
        }

        public void Acknowledge(string txid)
        {
            CheckReply(Exchange(CreateRequest(_options, "ACK", txid)));
        }

        private PropertyBag Exchange(PropertyBagImpl request)
        {
            // Reached when Connect was never called, or after the last Disconnect or
            // ForceDisconnect cleared the stream.
            if (_stream == null)
                throw new NotStartedException("Not connected to the loyalty server");
            byte[] data = Encode(request);
            try
            {
                _stream.WriteInt(data.Length);
                _stream.Write(data, 0, data.Length);
                _stream.Flush();

                // The reply buffer is sized from the length prefix the server sends first.
                var reply = new byte[_stream.ReadInt()];
                _stream.receive(reply);
                return Decode(reply);
            }
            catch (IOException ex)
            {
                // Only a timeout, which surfaces as a SocketException inside the IOException,
                // becomes CommunicationTimeoutException. Any other I/O error is rethrown with
                // throw; so its stack trace is kept.
                var socketError = ex.InnerException as SocketException;
                if (socketError != null && socketError.SocketErrorCode == SocketError.TimedOut)
                    throw new CommunicationTimeoutException("The loyalty server did not answer in time");
                throw;
            }
        }

        internal static PropertyBag CheckReply(PropertyBag reply)
        {
            var bag = (PropertyBagImpl)reply;
            // A reply with no result entry, or with result 0, is a success and is returned
            // unchanged. Convert.ToInt64 accepts whichever numeric type the bag holds.
            if (!bag.ContainsEntry("result") || Convert.ToInt64(bag.getProperty("result")) == 0)
                return reply;

            // A missing errorCode becomes 0, and a missing message becomes an empty string. Only
            // the switch masks the code; the exception keeps it whole.
            int code = bag.ContainsEntry("errorCode") ? Convert.ToInt32(bag.getProperty("errorCode")) : 0;
            string message = bag.ContainsEntry("errorMessage") ? (string)bag.getProperty("errorMessage") : "";
            switch (code & ApiConstants.FQ_MASK_ERROR)
            {
                case ApiConstants.FQ_ERROR_AUTHORIZATION:
                    throw new EFreqApiNotAuthorizedException(code, message);
                case ApiConstants.FQ_ERROR_CANCEL:
                    throw new EFreqApiAbortException(code, message);
                default:
                    throw new EFreqApiResponseException(code, message);
            }
        }

        private void CloseSession()
        {
            if (_stream != null)
            {
                _stream.Dispose();
                _stream = null;
            }
            _session.Disconnect();
        }

        internal static PropertyBagImpl CreateRequest(EFreqCommOptions options, string command, string txid)
        {
            var bag = new PropertyBagImpl();
            bag.addProperty("command", PropertyBag.DT_STRING, command);
            bag.addProperty("username", PropertyBag.DT_STRING, options.Username);
            bag.addProperty("password", PropertyBag.DT_STRING, options.Password);
            // These sign-in fields go into every request, whether POST, QUERY or ACK.
            bag.addProperty("machineId", PropertyBag.DT_UINT, options.MachineId);
            bag.addProperty("transactionId", PropertyBag.DT_STRING, txid);
            return bag;
        }

        internal static PropertyBagImpl CreatePost(EFreqCommOptions options, PostOptions post)
        {
            var bag = CreateRequest(options, "POST", post.TransactionId);
            bag.addProperty("companyId", PropertyBag.DT_STRING, post.CompanyId);
            bag.addProperty("storeId", PropertyBag.DT_UINT, post.StoreId);
            bag.addProperty("terminalId", PropertyBag.DT_STRING, post.TerminalId);
            bag.addProperty("moduleName", PropertyBag.DT_STRING, post.ModuleName);
            bag.addProperty("source", PropertyBag.DT_STRING, post.Source);
            bag.addProperty("txFunction", PropertyBag.DT_STRING, post.TxFunction);
            // A post without transaction parameters is sent with no parameters entry at all.
            if (post.TransactionParameters != null)
                bag.addProperty("parameters", PropertyBag.DT_PROPERTY_BAG, post.TransactionParameters.ToBag());
            return bag;
        }

        internal static byte[] Encode(PropertyBag bag)
        {
            var output = new MemoryStream();
            // Encode and Decode use the same BAG_VERSION, so changing it changes both directions
            // at once.
            PropertyBagCodex.toStream(bag, output, BAG_VERSION);
            return output.ToArray();
        }

        internal static PropertyBag Decode(byte[] data)
        {
            return PropertyBagCodex.fromStream(new MemoryStream(data), BAG_VERSION);
        }
    }
}
