// Stands in for the GuestPad client SDK (RemoteDataAccess, RemoteUpdate, Utility, Requests, Results),
// which no registry serves. Compiled into 043_TalteMex, whose GPRequest/GPResponse it carries:
// a request is POSTed as its serialized bytes to http(s)://url:port/, the reply body is a GPResponse;
// remote updates arrive on a TCP link as frames [Int32 length][Int16 kind 1=table 2=waitlist][item].
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace TalteMex
{

    public enum Requests : short { Unknown = 0, Auth = 1, SecondAuth = 2, WaitList = 100, GetTextingUsage = 400, SendText = 402, GetFloorUsage = 500, TableLayout = 501 }

    public enum Results { OK = 0, BadSysId = 1, BadTimezone = 2, PosNotAuth = 3 }

    public static class Utility
    {
        public static DateTime BusinessDate(DateTime now) { return now.Date; }
    }

    public class HttpRequestSettings { public bool UseHTTPS; }

    internal class RemoteDataAccess
    {
        public const int undeliveredResults = -1;
        public GPRequest request = new GPRequest();
        public GPResponse response = new GPResponse();
        public HttpRequestSettings httpRequest = new HttpRequestSettings();
        public int Result, ErrorNo, HttpResult;
        string url; int port; byte[] body; httpRequestCallback completion;

        public void SetGuid(Guid g) { request.ClientGuid = g; }
        public void configure(string u, int p) { url = u; port = p; }
        public void SetCompletionCallback(httpRequestCallback c) { completion = c; }
        public void setRequest(short r) { request.Request = r; }

        public void sendRequest()
        {
            request.Serialize();
            byte[] data = new byte[request.Serializer.OutputLength];
            Array.Copy(request.Serializer.OutputBuffer, data, data.Length);
            ThreadPool.QueueUserWorkItem(_ =>
            {
                body = null; HttpResult = 0;
                try
                {
                    var web = (HttpWebRequest)WebRequest.Create((httpRequest.UseHTTPS ? "https://" : "http://") + url + ":" + port + "/");
                    web.Method = "POST";
                    web.ContentType = "application/octet-stream";
                    using (var s = web.GetRequestStream()) s.Write(data, 0, data.Length);
                    using (var r = (HttpWebResponse)web.GetResponse())
                    using (var m = new MemoryStream())
                    {
                        r.GetResponseStream().CopyTo(m);
                        HttpResult = (int)r.StatusCode; body = m.ToArray();
                    }
                }
                catch (WebException e) { if (e.Response != null) HttpResult = (int)((HttpWebResponse)e.Response).StatusCode; }
                if (completion != null) completion();
            });
        }

        public void processResponse()
        {
            response.Request = request.Request;
            response.DataVersion = request.DataVersion;
            if (body == null) { Result = undeliveredResults; ErrorNo = HttpResult; return; }
            response.Deserialize(body);
            Result = response.Result; ErrorNo = response.ErrorNo;
        }

        public bool goodResponse() { return body != null && Result == 0 && response.ParseError == 0; }
    }

    public class RemoteUpdate
    {
        public static bool Connected;
        public bool Encrypted;
        Guid guid; string systemId, url; int port; TcpClient client;
        disconnectCallback onDisconnect; tableCallback onTable; waitlistCallback onWaitlist;

        public void SetGuid(Guid g) { guid = g; }
        public void SetSystemId(string s) { systemId = s; }
        public void configure(string u, int p) { url = u; port = p; }
        public void setDisconnectCallback(disconnectCallback c) { onDisconnect = c; }
        public void setTableUpdateCallback(tableCallback c) { onTable = c; }
        public void setWaitListUpdateCallback(waitlistCallback c) { onWaitlist = c; }

        public void connect()
        {
            stop();
            client = new TcpClient(url, port);
            Connected = true;
            authenticate();
            new Thread(Receive) { IsBackground = true }.Start(client);
        }

        // the update link is told who listens: the application guid and the system id
        public void authenticate()
        {
            var s = new baseSerializer();
            s.writeGuid(guid); s.writeString(systemId ?? string.Empty);
            client.GetStream().Write(s.OutputBuffer, 0, s.OutputLength);
        }

        public void stop()
        {
            if (client != null) client.Close();
            client = null; Connected = false;
        }

        void Receive(object o)
        {
            var c = (TcpClient)o;
            try
            {
                var r = new BinaryReader(c.GetStream());
                while (true)
                {
                    byte[] frame = r.ReadBytes(r.ReadInt32());
                    var s = new baseSerializer();
                    short kind = s.readSerializer.readInt16(frame);
                    if (kind == 1) { var t = new GPTable(); t.Deserialize(s, frame, 2); onTable?.Invoke(t); }
                    else if (kind == 2) { var w = new GPWaitlist(); w.Deserialize(s, frame, 2); onWaitlist?.Invoke(w); }
                }
            }
            catch (Exception) { }
            if (client == c) { Connected = false; onDisconnect?.Invoke(); }
        }
    }
}
