/*
 * Sends one HTTP call to the PayPal API and turns the reply into a PayPalResponse that holds the
 * status code and the body bytes. A caller sets Uri, optional Data and a list of builder
 * delegates. Each send creates a fresh HttpWebRequest from Uri and runs the builders over it in
 * order. GetResponse then adds a bearer token from AccessManager, writes the body and logs both
 * request and response through the log writer. On a 401 or 403 reply it refreshes the token once
 * and resends the same bytes; response bodies are read fully into memory and unzipped when
 * gzip-encoded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using TelteBex;
using ICSharpCode.SharpZipLib.GZip;
using SybeDorPayPalServer;

namespace PridaZo
{
    public class PayPalRequest : IPayPalRequest
    {
        private readonly AccessManager _access;
        private readonly ILogWriter debout;
        /// <summary>
        /// Applied in insertion order by BuiltRequest, each delegate receiving the previous one's
        /// result; entries are never removed, so every build of this instance repeats them all.
        /// </summary>
        private readonly List<Func<HttpWebRequest, HttpWebRequest>> RequestBuilders = new List<Func<HttpWebRequest, HttpWebRequest>>();
        public PayPalRequest(AccessManager acc, ILogWriter l)
        {
            _access = acc;
            debout = l;
        }

        public string Uri { get; set; }

        /// <summary>
        /// Builds a new HttpWebRequest on every read, without the Authorization header that
        /// GetResponse adds.
        /// </summary>
        public HttpWebRequest Request => BuiltRequest(Uri);

        public void BuildRequest(Func<HttpWebRequest, HttpWebRequest> req)
        {
            RequestBuilders.Add(req);
        }

        /// <summary>
        /// Creates the request from the URI and threads it through each builder, so a later builder
        /// overrides a property set by an earlier one, e.g. a Method set twice ends with the second
        /// value.
        /// </summary>
        private HttpWebRequest BuiltRequest(string uri)
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(uri);
            foreach (Func<HttpWebRequest, HttpWebRequest> Builder in RequestBuilders)
            {
                req = Builder(req);
            }
            return req;
        }

        public Stream Data { get; set; }

        /// <summary>
        /// Buffers the whole input via DownloadStream, then writes it in one call at the output's
        /// current position, so it appends when the output sits at its end.
        /// </summary>
        public static void CopyStream(Stream input, Stream output)
        {
            byte[] buffer = DownloadStream(input);
            output.Write(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Reads 4096-byte chunks until Read returns zero or less and returns everything collected;
        /// an empty input gives an empty array.
        /// </summary>
        public static byte[] DownloadStream(Stream input)
        {
            byte[] buffer = new byte[4096];
            MemoryStream ms = new MemoryStream();
            while (true)
            {
                int read = input.Read(buffer, 0, buffer.Length);
                if (read <= 0)
                    break;
                ms.Write(buffer, 0, read);
            }
            return ms.ToArray();
        }

        /// <summary>
        /// Writes URI, method, headers and body to the LogApi channel, masking the Authorization
        /// value; it rewinds data before and after reading so the caller can still send it.
        /// </summary>
        private void LogRequest(HttpWebRequest request, Stream data)
        {
            debout.WriteCustom("LogApi", "Request information:");
            debout.WriteCustom("LogApi", "URI: {0}", request.RequestUri);
            debout.WriteCustom("LogApi", "Method: {0}", request.Method);
            debout.WriteCustom("LogApi", "Headers: ({0})", request.Headers.Count);
            for (int i = 0; i < request.Headers.Count; i++)
            {
                string key = request.Headers.GetKey(i);
                string value = string.Equals(key, "Authorization", StringComparison.OrdinalIgnoreCase)
                    ? "<hidden>"
                    : string.Join(",", request.Headers.GetValues(i));
                debout.WriteCustom("LogApi", "    {0}: {1}", key, value);
            }

            if (data != null && data.Length > 0)
            {
                data.Seek(0, SeekOrigin.Begin);
                StreamReader rd = new StreamReader(data);
                // Multipart bodies are logged by their headers only; the boundary is the text
                // between the first and last double quote of the content type, e.g.
                // boundary="----=_Part_2_abc" gives ----=_Part_2_abc.
                if (request.ContentType.Contains("multipart"))
                {
                    int firstQuote = request.ContentType.IndexOf('"');
                    int lastQuote = request.ContentType.LastIndexOf('"');
                    string boundary = request.ContentType.Substring(firstQuote + 1, lastQuote - (firstQuote + 1));
                    debout.WriteCustom("LogApi", "Data: ");
                    // The first ReadLine consumes the blank line that opens the body built by
                    // UploadImage; the second reads the opening boundary, and the loop logs it and
                    // the part headers up to the blank line ending them.
                    string line = rd.ReadLine();
                    line = rd.ReadLine();
                    while (!string.IsNullOrEmpty(line))
                    {
                        debout.WriteCustom("LogApi", line);
                        line = rd.ReadLine();
                    }
                    // The file bytes are skipped line by line, replaced in the log by a
                    // placeholder, until the closing boundary line.
                    line = rd.ReadLine();
                    debout.WriteCustom("LogApi", "<binary data>");
                    while (!line.StartsWith($"--{boundary}--"))
                    {
                        line = rd.ReadLine();
                    }
                    debout.WriteCustom("LogApi", line);
                }
                else
                {
                    string text = rd.ReadToEnd();
                    debout.WriteCustom("LogApi", "Data: {0}", text);
                }
                data.Seek(0, SeekOrigin.Begin);
            }
            else
            {
                debout.WriteCustom("LogApi", "No data");
            }
        }
        
        /// <summary>
        /// Logs status and headers, then reads the body fully so it stays available after the
        /// response is closed.
        /// </summary>
        private IPayPalResponse CreateResponse(HttpWebResponse resp)
        {
            debout.WriteCustom("LogApi", "Response information:");
            debout.WriteCustom("LogApi", "Status Code: {0}", resp.StatusCode);
            debout.WriteCustom("LogApi", "Headers: {0}", resp.Headers.Count);
            for (int i = 0; i < resp.Headers.Count; i++)
            {
                debout.WriteCustom("LogApi", "    {0}: {1}", resp.Headers.GetKey(i), string.Join(",", resp.Headers.GetValues(i)));
            }
            byte[] data = null;
            using (Stream input = resp.GetResponseStream())
            using (MemoryStream mem = new MemoryStream())
            {
                CopyStream(input, mem);
                data = mem.ToArray();
            }
            // Only an exact "gzip" Content-Encoding triggers decompression with SharpZipLib's
            // GZipInputStream.
            if (resp.ContentEncoding == "gzip")
            {
                using (var comp = new GZipInputStream(new MemoryStream(data)))
                using (MemoryStream mem = new MemoryStream())
                {
                    CopyStream(comp, mem);
                    data = mem.ToArray();
                }
            }

            if (data != null)
            {
                // Bodies whose content type mentions UTF-8, text or json are logged as UTF-8 text;
                // anything else, such as an image, is logged by size only.
                if (resp.ContentType.Contains("UTF-8") || resp.ContentType.Contains("text") || resp.ContentType.Contains("json"))
                {
                    debout.WriteCustom("LogApi", "Data: {0}", System.Text.Encoding.UTF8.GetString(data));
                }
                else
                {
                    debout.WriteCustom("LogApi", "Received {0} bytes of binary data", data.Length);
                }
            }
            else
            {
                debout.WriteCustom("LogApi", "No response data");
            }
            return new PayPalResponse((int)resp.StatusCode, data);

        }

        /// <summary>
        /// Sends the request and returns the final response as a PayPalResponse; whichever response
        /// is last held is closed in the finally block.
        /// </summary>
        public IPayPalResponse GetResponse()
        {

            HttpWebResponse response = null;
            try
            {
                HttpWebRequest request = BuiltRequest(Uri);
                request.Headers.Add("Authorization", $"Bearer {_access.Access}");
                
                byte[] dataToSend = null;
                if (Data != null)
                {
                    // Rewinds Data so the whole body is sent even though the connection's factory
                    // methods leave the position at the end.
                    Data.Seek(0, SeekOrigin.Begin);
                    dataToSend = new byte[Data.Length];
                    Data.Read(dataToSend, 0, (int)Data.Length);
                    // ContentLength must be set before GetRequestStream is called; JSON becomes
                    // the content type unless a builder already set one, as UploadImage does with
                    // multipart.
                    request.ContentLength = dataToSend.Length;
                    if (string.IsNullOrEmpty(request.ContentType))
                    {
                        request.ContentType = "application/json;charset=UTF-8";
                    }
                    using (var stream = request.GetRequestStream())
                    {
                        stream.Write(dataToSend, 0, dataToSend.Length);
                    }
                }

                LogRequest(request, Data);
                try
                {
                    response = (HttpWebResponse)request.GetResponse();
                }
                catch(WebException e)
                {
                    // Error statuses arrive as a WebException; its attached response is used, so
                    // the caller gets the status code and body instead of an exception.
                    response = e.Response as HttpWebResponse;
                }

                // An authorization failure gets exactly one retry: the first reply is logged and
                // closed, the token is refreshed, and a new request is built from the same
                // builders and the same byte array.
                if(response.StatusCode == HttpStatusCode.Unauthorized || response.StatusCode == HttpStatusCode.Forbidden)
                {
                    CreateResponse(response);
                    debout.WriteCustom("LogApi", "Got StatusCode {0}, attempting to reauthorize", response.StatusCode);
                    response.Close();

                    _access.Refresh();
                    HttpWebRequest retryRequest = BuiltRequest(Uri);
                    retryRequest.Headers.Add("Authorization", $"Bearer {_access.Access}");
                    if(dataToSend != null)
                    {
                        retryRequest.ContentLength = dataToSend.Length;
                        if (string.IsNullOrEmpty(retryRequest.ContentType))
                        {
                            retryRequest.ContentType = "application/json;charset=UTF-8";
                        }
                        using (var stream = retryRequest.GetRequestStream())
                        {
                            stream.Write(dataToSend, 0, dataToSend.Length);
                        }
                    }
                    LogRequest(retryRequest, Data);
                    try
                    {
                        response = (HttpWebResponse)retryRequest.GetResponse();
                    }
                    catch(WebException e)
                    {
                        response = e.Response as HttpWebResponse;
                    }
                }

                // CreateResponse copies the body, so the finally block can close the response
                // afterwards.
                return CreateResponse(response);
            }
            finally
            {
                if(response != null)
                {
                    response.Close();
                }
            }
        }
    }

    /// <summary>
    /// Holds a status code and the raw body bytes, which may be null.
    /// </summary>
    class PayPalResponse : IPayPalResponse
    {
        readonly byte[] data;

        public int ResponseCode { get; private set; }

        /// <summary>
        /// Reads the body only when the response reports a positive ContentLength; otherwise data
        /// stays null.
        /// </summary>
        public PayPalResponse(HttpWebResponse resp)
        {
            ResponseCode = (int)resp.StatusCode;
            if (resp.ContentLength > 0)
            {
                using (Stream s = resp.GetResponseStream())
                {
                    data = new byte[s.Length];
                    s.Read(data, 0, data.Length);
                }
            }
        }

        /// <summary>
        /// Used by CreateResponse with a body that is already buffered.
        /// </summary>
        public PayPalResponse(int code, byte[] data = null)
        {
            this.data = data;
            ResponseCode = code;
        }

        public byte[] GetResponseData()
        {
            return this.data;
        }


    }


}
