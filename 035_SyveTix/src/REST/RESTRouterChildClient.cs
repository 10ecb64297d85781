using System;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using TelteBex;
using SyveTix.Http;
using System.Web;

namespace SyveTix.REST
{
	// this class represents an external client which registers itself with another REST server
	// the client lives ON the server and provides a client api interface for interacting remotely (as the server)

	public abstract class RESTRouterChildClient
	{
		/// <summary>
		/// Null is stored as an empty string, so URL building only ever has to test for empty.
		/// </summary>
		public string ServerHandlerId
		{
			get { return _serverHandlerId; }    // null check
			set
			{
				_serverHandlerId = value;
				if (_serverHandlerId == null)
				{
					_serverHandlerId = String.Empty;
				}
			}
		}
		public string UUID { get; private set; }

		protected IHttpProducer Producer;
		protected ILogWriter Debout;

		/// <summary>
		/// A weak reference, so this child does not keep its parent client alive.
		/// </summary>
		public WeakReference Parent;

		public abstract string ServerUriPrefix { get; }

		// keep this protected
		private string _serverHandlerId = String.Empty;
		protected RESTRouterChildClient(RESTRouterHandlerClient parent, IHttpProducer producer, string serverHandlerId, ILogWriter debout)
			: this(parent, null, producer, serverHandlerId, debout)
		{ }

		// even those clients which have the same prefix have different ServerHandlerId's..
		protected RESTRouterChildClient(RESTRouterHandlerClient parent, string uuid, IHttpProducer producer, string serverHandlerId, ILogWriter debout)
		{
			Parent = new WeakReference(parent);
			Producer = producer;
			ServerHandlerId = serverHandlerId;
			Debout = debout;
			UUID = uuid;
		}

		// create a server URL with a collection of key-values
		public string GetServerUrl(string methodUrl, NameValueCollection parameters)
		{
			var sb = new StringBuilder();

			sb.Append(GetServerUrl(methodUrl));
			sb.Append("?");
			// An empty collection still leaves a trailing '?'. Keys and values are URL-encoded;
			// for example {a:"x y"} gives "?a=x+y".
			var count = parameters.Count;
			for (int i = 0; i < count; i++)
			{
				sb.Append(HttpUtility.UrlEncode(parameters.Keys[i]));
				sb.Append("=");
				sb.Append(HttpUtility.UrlEncode(parameters[i]));

				if (i + 1 < count)
				{
					sb.Append("&");
				}
			}

			return sb.ToString();
		}

		// we may also prepend a ServerHandlerId - which is a reference to a specific client on the server
		// ..sometimes a server can be a client and a client can be a server, so we must identify which server : client relationship we want to communicate with...
		public string GetServerUrl(string methodUrl)
		{
			// Path segments in order: prefix, then handler id, then UUID, then the method URL;
			// empty parts are left out. For example, prefix "p", id "h", no UUID, and "/m" give
			// "/p/h/m".
			if (String.IsNullOrEmpty(ServerHandlerId))
			{
				if (String.IsNullOrEmpty(UUID))
				{
					return String.Format("/{0}{1}", ServerUriPrefix, methodUrl);
				}
				return String.Format("/{0}/{1}{2}", ServerUriPrefix, UUID, methodUrl);
			}

			// I need to prepend a server handler id..
			if (String.IsNullOrEmpty(UUID))
			{
				return String.Format("/{0}/{1}{2}", ServerUriPrefix, ServerHandlerId, methodUrl);
			}
			return String.Format("/{0}/{1}/{2}{3}", ServerUriPrefix, ServerHandlerId, UUID, methodUrl);
		}

		// you want to perform a GET request to the service,
		// but you want to return a default value
		// if the server doesn't respond
		protected T GetFromServer<T>(string getURI, T defaultValue)
		{
			// uses producer to request the value from server...
			var uri = "<unknown>";
			try
			{
				uri = GetServerUrl(getURI);

				var request = new SyveTix.Http.HttpRequest(uri);
				var response = Producer.SendHttpRequest(request);
				// A non-200 status falls through to the default, the same as an exception does.
				if (response.StatusCode == HttpStatusCode.OK)
				{
					return response.GetValue<T>();
				}
			}

			catch (Exception e)
			{
				Debout.Write(LogSeverityLevel.Error, "Error processing uri {0}", uri);
				Debout.WriteException("GetFromServer", e);
			}

			return defaultValue;
		}

		// you want to perform a GET request to the service,
		// but you want to return a default value
		// if the server doesn't respond
		protected T GetFromServer<T>(string getURI, NameValueCollection parameters, T defaultValue)
		{
			// uses producer to request the value from server...
			var uri = "<unknown>";
			try
			{
				uri = GetServerUrl(getURI, parameters);

				var request = new SyveTix.Http.HttpRequest(uri);
				var response = Producer.SendHttpRequest(request);
				if (response.StatusCode == HttpStatusCode.OK)
				{
					return response.GetValue<T>();
				}
			}

			catch (Exception e)
			{
				Debout.Write(LogSeverityLevel.Error, "Error processing uri {0}", uri);
				Debout.WriteException("GetFromServer", e);
			}

			return defaultValue;
		}
	}
}
