namespace SyveTix.Http
{
	using System.Collections.Specialized;
	using System;
	using System.Net;
	using System.Web;
	using TelteBex;

	public class HttpRequest : HttpBody
	{
		public string HttpMethod;
		public string RawUrl;
		public string SourceAddress;

		public HttpRequest()
		{
			HttpMethod = "GET";
		}

		public HttpRequest(string rawUrl)
			: this()
		{
			RawUrl = rawUrl;
		}

		public HttpRequest(string httpMethod, string rawUrl)
			: this(rawUrl)
		{
			HttpMethod = httpMethod;
		}

		public HttpRequest(string httpMethod, string rawUrl, object data)
			: this(httpMethod, rawUrl)
		{
			SetValue(data);
		}

		public HttpRequest(string httpMethod, string rawUrl, object data, bool encrypt)
			: this(httpMethod, rawUrl, data)
		{
			EncryptContents = encrypt;
		}

		//copy construct
		public HttpRequest(HttpRequest request)
		{
			HttpMethod = request.HttpMethod;
			RawUrl = request.RawUrl;

			//copy headers
			foreach (string key in request.Headers.Keys)
			{
				AddHeader(key, request.Headers[key]);
			}

			//copy content
			if (request.ContentBody != null)
			{
				ContentBody = new byte[request.ContentBody.Length];
				Buffer.BlockCopy(request.ContentBody, 0, ContentBody, 0, request.ContentBody.Length);
			}
		}

		//copy construct from HttpListenerRequest
		public HttpRequest(HttpListenerRequest request)
		{
			HttpMethod = request.HttpMethod;
			RawUrl = request.RawUrl;

			//copy headers
			foreach (var key in request.Headers.AllKeys)
			{
				AddHeader(key, request.Headers[key]);
			}

			//copy content
			if (request.HasEntityBody)
			{
				// The body is read in full before the stream is closed; closing first would lose
				// the payload without any error.
				ContentBody = Utils.ReadByteStreamFully(request.InputStream);

				//!!!needed for proper functionality
				//see http://stackoverflow.com/questions/600114/what-does-httplistenerresponse-close-do
				//Error reading the payload is silent and doesn't throw a C# exception, but can cause bugs...

				// even though no bugs at this point - do not remove
				request.InputStream.Close();
			}

			ContentEncoding = request.ContentEncoding;
			// RemoteEndPoint is read once here, so SourceAddress stays usable after the listener
			// request is gone.
			SourceAddress = request.RemoteEndPoint.Address.ToString();
		}

		public NameValueCollection GetParameters()
		{
			try
			{
				// RawUrl is relative, so a dummy host is prepended to make a parseable absolute
				// URI. A malformed URL gives an empty collection instead of throwing.
				var uri = new Uri("http://localhost" + RawUrl);
				return HttpUtility.ParseQueryString(uri.Query);
			}
			catch (Exception)
			{
				return new NameValueCollection();
			}
		}

		public override string ToString()
		{
			return string.Format("HttpRequest: {0}, {1}", HttpMethod, RawUrl);
		}
	}
}
