/*
 * Builds an ILoyaltyApi whose transport sends each loyalty request as an HTTP exchange instead of
 * over a socket. LoyaltyApi drives the IVboServer calls, and RestServer reuses EFreqSocketServer
 * to build, encode, decode and check the bags, so only the carrier changes. Post and Acknowledge
 * pass the reply through CheckReply, while Query returns the decoded reply unchecked.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Fenvivia.Ixtafen.Loyalty.Common.PropBag;
using Fenvivia.Ixtafen.Loyalty.Server.Api;
using Fenvivia.Ixtafen.Loyalty.Server.Net;

namespace Fenvivia.Ixtafen.Loyalty.Server.Rest
{
    /// <summary>
    /// The loyalty API over HTTP(S): the same requests and replies as the socket server, each
    /// request bag POSTed to /vbo/{command} with the REST user's basic authorization, the reply
    /// bag in the response body.
    /// </summary>
    internal static class RestApi
    {
        public static ILoyaltyApi Create(LoyaltyApiOptions clientOptions, EFreqCommOptions commOptions)
        {
            return new LoyaltyApi(clientOptions, new RestServer(commOptions));
        }

        private sealed class RestServer : IVboServer
        {
            private readonly EFreqCommOptions _options;

            public RestServer(EFreqCommOptions options)
            {
                _options = options;
            }

            // Every request is its own HTTP exchange, so there is no session to open or close.
            public void Connect() { }
            public void Disconnect() { }
            public void ForceDisconnect() { }

            public PropertyBag Post(PostOptions parameters)
            {
                return EFreqSocketServer.CheckReply(Send("POST", EFreqSocketServer.CreatePost(_options, parameters)));
            }

            public PropertyBag Query(string txid)
            {
                return Send("QUERY", EFreqSocketServer.CreateRequest(_options, "QUERY", txid));
            }

            public void Acknowledge(string txid)
            {
                EFreqSocketServer.CheckReply(Send("ACK", EFreqSocketServer.CreateRequest(_options, "ACK", txid)));
            }

            private PropertyBag Send(string command, PropertyBag request)
            {
                var uri = new UriBuilder(_options.UseSsl ? "https" : "http", _options.ServerName, _options.Port, "vbo/" + command).Uri;
                var http = (HttpWebRequest)WebRequest.Create(uri);
                // Every command, QUERY and ACK included, uses the HTTP POST method, and the
                // command travels only in the path.
                http.Method = "POST";
                http.ContentType = "application/octet-stream";
                // Timeout bounds getting the request and response streams, and ReadWriteTimeout
                // bounds each read or write on them. Both are taken from the comm options in
                // milliseconds.
                http.Timeout = _options.ConnectionTimeout;
                http.ReadWriteTimeout = _options.ReceiveTimeout;
                // The authorization header is added only when a REST user name is set. Its value
                // is the Base64 of the UTF-8 text "user:password".
                if (!string.IsNullOrEmpty(_options.RestUsername))
                {
                    var credentials = Encoding.UTF8.GetBytes(_options.RestUsername + ":" + _options.RestPassword);
                    http.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(credentials);
                }

                byte[] data = EFreqSocketServer.Encode(request);
                // ContentLength has to be set before the request stream is opened for
                // HttpWebRequest to accept it.
                http.ContentLength = data.Length;
                using (var body = http.GetRequestStream())
                    body.Write(data, 0, data.Length);

                using (var response = http.GetResponse())
                using (var reply = new MemoryStream())
                {
                    // The whole body is buffered first, because Decode takes the complete byte
                    // array.
                    response.GetResponseStream().CopyTo(reply);
                    return EFreqSocketServer.Decode(reply.ToArray());
                }
            }
        }
    }
}
