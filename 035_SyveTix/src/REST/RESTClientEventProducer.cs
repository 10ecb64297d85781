/*
 * Pairs an HTTP producer with a client's URL prefix and GUID, and keeps a failed-ping count that
 * starts at zero and callers can change.
 */
using SyveTix.Http;

namespace SyveTix.REST
{
	public class RESTClientEventProducer
	{
		public RESTClientEventProducer(IHttpProducer producer, string clientUrlPrefix, string clientGUID)
		{
			Producer = producer;
			ClientUrlPrefix = clientUrlPrefix;
			ClientGUID = clientGUID;
			NumberOfFailedPings = 0;
		}

		public IHttpProducer Producer { get; private set; }
		public string ClientGUID { get; private set; }
		public string ClientUrlPrefix { get; private set; }
		public int NumberOfFailedPings { get; set; }
	}
}
