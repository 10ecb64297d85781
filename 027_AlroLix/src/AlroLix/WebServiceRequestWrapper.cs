using System;

namespace AlroLix
{
    /// <summary>
    /// 請求 WebService 前的資料封裝: a message for the PosServices web service with its call
    /// definition. It travels to the back office over remoting and may be stored and forwarded.
    /// </summary>
    [Serializable()]
    public abstract class WebServiceRequestWrapper : BraviNor.RequestBase
    {
        protected WebServiceRequestWrapper() { }

        protected WebServiceRequestWrapper(object msg, WebServiceCallDefinition webServiceCallDefinition)
        {
            Message = msg;
            WebServiceCallDefinition = webServiceCallDefinition;
        }

        public object Message { get; set; }

        public WebServiceCallDefinition WebServiceCallDefinition { get; set; }

        /// <summary>Timeout of one web-service call, in milliseconds.</summary>
        public int WebServiceCallTimeoutMs { get; set; }

        /// <summary>True once the request has been handed to the store-and-forward store.</summary>
        public bool Stored { get; set; }

        public abstract WebServiceResponse GetResponse(WebReference.PosServices posServices);

        /// <summary>Picks the wrapper that sends this message type to its service operation.</summary>
        public static WebServiceRequestWrapper Wrap(object msg, WebServiceCallDefinition webServiceCallDefinition)
        {
            if (msg is WebReference.ReqMsg01)
                return new Request1WebServiceRequestWrapper((WebReference.ReqMsg01)msg, webServiceCallDefinition);
            if (msg is WebReference.ReqMsg02)
                return new Request2WebServiceRequestWrapper((WebReference.ReqMsg02)msg, webServiceCallDefinition);
            if (msg is WebReference.ReqMsg03)
                return new Request3WebServiceRequestWrapper((WebReference.ReqMsg03)msg, webServiceCallDefinition);
            if (msg is WebReference.RemMsg03)
                return new RemoveMessageWebServiceRequestWrapper((WebReference.RemMsg03)msg, webServiceCallDefinition);
            if (msg is WebReference.PosMsg03)
                return new ConfirmationMessageWebServiceRequestWrapper((WebReference.PosMsg03)msg, webServiceCallDefinition);
            throw new ArgumentException("No web service request for message " + (msg == null ? "null" : msg.GetType().Name));
        }
    }
}
