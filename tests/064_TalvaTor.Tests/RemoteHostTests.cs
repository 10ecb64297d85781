/*
 * Checks that RemoteHost fetches check-ins over HTTP from a local listener and maps the JSON array
 * it gets back into Customer objects. The check uses the request path, the API key and the shop id
 * from the call.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using TalvaTor;
using Xunit;

public class RemoteHostTests
{
    // The loyalty host's URL without a port and its port set apart (HostURL, HostPort): the
    // check-ins are fetched from that port.
    [Fact]
    public void CheckInsAreFetchedFromTheConfiguredPort()
    {
        // Binding to port 0 makes the system pick a free port. The port is then released so
        // HttpListener can claim it.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();

        using (var http = new HttpListener())
        {
            http.Prefixes.Add("http://127.0.0.1:" + port + "/");
            http.Start();
            // Serves exactly one request in the background and returns its path and query, so the
            // test can see what RemoteHost asked for.
            Task<string> served = Task.Run(() =>
            {
                HttpListenerContext ctx = http.GetContext();
                byte[] body = Encoding.UTF8.GetBytes("[{\"customer_id\":\"c1\",\"name_first\":\"Ann\"}]");
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
                return ctx.Request.Url.PathAndQuery;
            });

            // The host, port, shop id 12 and key "k" are passed apart. The call must join them
            // into the URL checked below.
            IList<Customer> customers = new RemoteHost("http://127.0.0.1", port, 12, "k").GetCustomers();

            Assert.Equal("c1", Assert.Single(customers).Id);
            // Result blocks until the single request has been served.
            Assert.Equal("/Account/GetCheckins?APIKey=k&shop_id=12", served.Result);
        }
    }
}
