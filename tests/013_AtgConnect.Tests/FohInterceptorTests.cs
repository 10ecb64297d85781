/*
 * Calls the terminal's REST handlers over plain HTTP on the fixture's fixed port. The tests belong
 * to the "POS" collection, so they share one PosFixture with the other tests in it. A single
 * activity handler is created for the first test and kept afterwards.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using AlohaFOHLib;
using AtgConnect;
using Newtonsoft.Json.Linq;
using Xunit;

namespace AtgConnect.Tests
{
    /// <summary>
    /// The activity interceptor as the POS front of house creates it: it starts the terminal's REST
    /// server with the API's handlers over the running AlohaEntities.
    /// </summary>
    [Collection("POS")]
    public class FohInterceptorTests
    {
        /// <summary>
        /// Static because xUnit builds a new instance for each test; the handler is created only
        /// once.
        /// </summary>
        private static AlohaActivityHandler s_Handler;
        private readonly PosFixture m_Pos;

        public FohInterceptorTests(PosFixture pos)
        {
            m_Pos = pos;
            if (s_Handler == null)
                s_Handler = new AlohaActivityHandler();
        }

        private static string Send(string method, string path, string body)
        {
            var request = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + PosFixture.RestPort + path);
            request.Method = method;
            if (body != null)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                request.ContentType = "application/json";
                using (Stream stream = request.GetRequestStream())
                    stream.Write(bytes, 0, bytes.Length);
            }
            using (var response = (HttpWebResponse)request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
                return reader.ReadToEnd();
        }

        [Fact]
        public void RestHandlers_AnswerForThisTerminal()
        {
            Assert.Equal("true", Send("GET", "/ATGConnect/AlohaEntities/1/IsReady", null).Trim().ToLowerInvariant());
        }

        [Fact]
        public void AlohaOrder_PlacesAnOrderOnANewTab_AndRejectsAnEmptyOne()
        {
            JObject rejected = JObject.Parse(Send("POST", "/ATGConnect/AlohaOrder/1/Order", "{\"Name\":\"Web 7\",\"Mode\":\"None\",\"Items\":[]}"));
            // An order with no items is refused with Code -1.
            Assert.Equal(-1, rejected["Code"].Value<int>());

            JObject placed = JObject.Parse(Send("POST", "/ATGConnect/AlohaOrder/1/Order", "{\"Name\":\"Web 8\",\"Mode\":\"None\",\"Items\":[{\"MenuItemId\":1002}]}"));
            Assert.Equal(0, placed["Code"].Value<int>());
            // The order is confirmed in the POS state itself: a table named after the order holds
            // a check with item 1002.
            Assert.Contains(FohState.Tables, t => t.Name == "Web 8" && t.Checks.Any(c => c.Entries.Any(e => e.ItemId == 1002)));
        }
    }
}
