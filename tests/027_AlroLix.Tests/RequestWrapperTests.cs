/*
 * Sends a type 03 request through the web-service wrapper to a one-shot SOAP responder on loopback
 * and checks how the reply's result code is judged. Serve runs on its own thread, answers exactly
 * one call and returns the operation name and request body for the asserts. FreePort picks a port
 * for the listener prefix. The second test checks that a message with no service operation is
 * refused when it is wrapped.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;
using AlroLix;
using AlroLix.WebReference;
using Xunit;

namespace AlroLix.Tests
{
    public class RequestWrapperTests
    {
        // A tiny PosServices responder on loopback: answers one SOAP call with the given JSON reply.
        private static string Serve(HttpListener listener, string replyJson)
        {
            HttpListenerContext ctx = listener.GetContext();
            string request = new StreamReader(ctx.Request.InputStream).ReadToEnd();
            // The operation name is the quoted SOAPAction with its namespace prefix removed; it
            // names both the Response and the Result elements of the reply.
            string action = ctx.Request.Headers["SOAPAction"].Trim('"').Substring("http://tempuri.org/".Length);
            // The JSON reply is XML-escaped so that it sits as the text of the Result element.
            string body = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                + "<" + action + "Response xmlns=\"http://tempuri.org/\"><" + action + "Result>" + SecurityElement.Escape(replyJson) + "</" + action + "Result></" + action + "Response></soap:Body></soap:Envelope>";
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
            // The operation and the body are joined by a space, which is why the test checks for
            // "JRequestService03 " with a trailing space.
            return action + " " + request;
        }

        private static int FreePort()
        {
            // Port 0 lets the OS pick a free port; it is read and released at once, so another
            // process could take it before the listener binds.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        [Theory]
        [InlineData("00", ServiceCallResult.Success)]
        [InlineData("99", ServiceCallResult.Fail)]
        public void Request03IsSentAsJsonAndItsResultCodeIsJudged(string resCd, ServiceCallResult expected)
        {
            string url = "http://127.0.0.1:" + FreePort() + "/PosServices.asmx";
            var listener = new HttpListener();
            // HttpListener takes the server root with a trailing slash, not the page path.
            listener.Prefixes.Add(url.Replace("PosServices.asmx", ""));
            listener.Start();
            string seen = null;
            // Serve blocks in GetContext until the wrapper's call arrives, so it must run on a
            // thread started before the call.
            var server = new Thread(() => seen = Serve(listener,
                "{\"ResHdr\":{\"ResCd\":\"" + resCd + "\",\"ApvlCd\":\"A1\",\"ErrMsgEng\":\"none\"}}"));
            server.Start();

            var definition = new WebServiceCallDefinition { Url = url };
            // Only "00" is a success code, so the "00" case gives Success and "99" gives Fail.
            definition.SuccessCodes.Add("00");
            WebServiceRequestWrapper wrapper = WebServiceRequestWrapper.Wrap(new ReqMsg03 { ReqHdr = new RequestHeader { ActCd = "R3" } }, definition);
            WebServiceResponse response = wrapper.GetResponse(new PosServices { Url = url, Timeout = 5000 });
            // Join waits until Serve has set seen, so the asserts read a finished value.
            server.Join();
            listener.Stop();

            Assert.IsType<Request3WebServiceRequestWrapper>(wrapper);
            Assert.StartsWith("JRequestService03 ", seen);
            // Quotes in the body are turned into the escaped form first, so the check passes
            // whether the JSON arrives escaped or raw.
            Assert.Contains("&quot;ActCd&quot;:&quot;R3&quot;", seen.Replace("\"", "&quot;"));
            Assert.Equal(expected, response.ServiceResult);
            Assert.Equal(resCd, response.ResponseCode);
            Assert.Equal("A1", response.ApprovalCode);
        }

        [Fact]
        public void AMessageWithNoServiceOperationIsRefused()
        {
            Assert.Throws<ArgumentException>(() => WebServiceRequestWrapper.Wrap(new ResMsg03(), new WebServiceCallDefinition()));
        }
    }
}
