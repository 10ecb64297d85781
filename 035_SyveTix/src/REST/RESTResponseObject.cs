/*
 * Carries a handler's status code and data together with the serializer the router uses to write
 * that data.
 */
namespace SyveTix.REST
{
	using System.Net;
	using SyveTix.Http;

	public class RESTResponseObject
	{
		public HttpStatusCode HttpCode;
		public object Data;
		public ContentSerializer Serializer;

		public RESTResponseObject(HttpStatusCode httpCode, object data, ContentSerializer serializer)
		{
			HttpCode = httpCode;
			Data = data;
			Serializer = serializer;
		}
	}
}
