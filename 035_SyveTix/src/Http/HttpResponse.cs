/*
 * Holds an outgoing or received HTTP status, headers and body on top of the HttpBody base. It is
 * either built from a status code and optional value, or copied from an HttpWebResponse with its
 * status text, headers, body and encoding.
 */
namespace SyveTix.Http
{
	using System.Net;
	using System.Web;
	using TelteBex;

	public class HttpResponse : HttpBody
	{
		private HttpStatusCode _statusCode = HttpStatusCode.OK;
		private string _statusDescription;

		public HttpStatusCode StatusCode
		{
			get
			{
				return _statusCode;
			}
			// Clearing the cached description here makes the next read look up the text for the
			// new code.
			set
			{
				_statusCode = value;
				_statusDescription = null;
			}
		}

		public string StatusDescription
		{
			get
			{
				// The standard reason phrase is looked up lazily and cached; for example, 404
				// gives "Not Found".
				if (_statusDescription == null)
				{
					_statusDescription = HttpWorkerRequest.GetStatusDescription((int)StatusCode);
				}
				return _statusDescription;
			}
			private set
			{
				_statusDescription = value;
			}
		}

		public HttpResponse()
		{
		}

		public HttpResponse(HttpStatusCode statusCode)
			: this()
		{
			StatusCode = statusCode;
		}

		public HttpResponse(HttpStatusCode statusCode, object data)
			: this(statusCode)
		{
			SetValue(data);
		}

		public HttpResponse(HttpWebResponse webResponse)
			: this()
		{
			StatusCode = webResponse.StatusCode;
			// This runs after StatusCode is set, because that setter clears the description and
			// would discard the server's own text.
			StatusDescription = webResponse.StatusDescription;

			//copy headers
			foreach (var key in webResponse.Headers.AllKeys)
			{
				AddHeader(key, webResponse.Headers[key]);
			}

			//copy content
			if (webResponse.ContentLength != 0)
			{
				ContentBody = Utils.ReadByteStreamFully(webResponse.GetResponseStream());
			}
			else
			{
				ContentBody = null;
			}

			if (string.IsNullOrEmpty(webResponse.ContentEncoding))
			{
				ContentEncoding = null;
			}
			else
			{
				ContentEncoding = System.Text.Encoding.GetEncoding(webResponse.ContentEncoding);
			}
		}

		public override string ToString()
		{
			return string.Format("HttpResponse: {0} - {1}", StatusCode, StatusDescription);
		}
	}
}
