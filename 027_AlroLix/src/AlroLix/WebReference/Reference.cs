// Client proxy of the PosServices loyalty web service (from its WSDL, as "Add Web Reference"
// generates it), with only the operations and message members this code uses.
namespace AlroLix.WebReference
{
    using System;
    using System.ComponentModel;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    [WebServiceBinding(Name = "PosServicesSoap", Namespace = "http://tempuri.org/")]
    [DesignerCategory("code")]
    public partial class PosServices : SoapHttpClientProtocol
    {
        /// <summary>
        /// The constructor sets nothing, so where Invoke posts each request depends on properties
        /// inherited from SoapHttpClientProtocol, such as Url. Callers or another part of this
        /// partial class must set them before the first call.
        /// </summary>
        public PosServices()
        {
        }

        /// <summary>
        /// Document/literal with wrapped parameters: the request body is an element named
        /// RequestService01 in the tempuri namespace that holds reqMsg as its child, and the first
        /// string in the attribute is sent as the SOAPAction header.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/RequestService01", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public ResMsg01 RequestService01(ReqMsg01 reqMsg)
        {
            // Invoke serializes the argument array with XmlSerializer and posts it synchronously.
            // A SOAP fault from the service surfaces as a SoapException, not as a null result.
            object[] results = this.Invoke("RequestService01", new object[] { reqMsg });
            // The operation's return value is element zero of the result array. Because ResMsg01
            // is a reference type, the cast yields null instead of throwing if that element is
            // null.
            return ((ResMsg01)(results[0]));
        }

        /// <summary>
        /// This binding has the same shape as RequestService01 and differs only in its action name
        /// and message types.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/RequestService02", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public ResMsg02 RequestService02(ReqMsg02 reqMsg)
        {
            // Invoke's operation name must match the SOAPAction entry above, or the call is routed
            // to a different operation.
            object[] results = this.Invoke("RequestService02", new object[] { reqMsg });
            return ((ResMsg02)(results[0]));
        }

        /// <summary>
        /// The 03 operations send and receive plain strings. The caller builds and parses the
        /// payload text itself, and XmlSerializer only escapes it inside the SOAP element.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/JRequestService03", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string JRequestService03(string reqModel)
        {
            object[] results = this.Invoke("JRequestService03", new object[] { reqModel });
            // The reply text comes back exactly as the service sent it, with no parsing here.
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/JRemoveItemsService03", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string JRemoveItemsService03(string remModel)
        {
            // The remModel string is passed through unchanged as the single wrapped parameter.
            object[] results = this.Invoke("JRemoveItemsService03", new object[] { remModel });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/JPosResponseService03", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string JPosResponseService03(string posModel)
        {
            // The posModel string is passed through unchanged in the same way as the other two 03
            // operations.
            object[] results = this.Invoke("JPosResponseService03", new object[] { posModel });
            return ((string)(results[0]));
        }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class RequestHeader
    {
        /// <summary>
        /// XmlSerializer writes each public property as a child element named after it in the
        /// tempuri namespace and, by default, leaves out any property that is null.
        /// </summary>
        public string ActCd { get; set; }
        public string ReqID { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class ResponseHeader
    {
        /// <summary>
        /// Only elements present in the reply fill these properties. Any element the service omits
        /// leaves its property null, so check it before reading.
        /// </summary>
        public string ActCd { get; set; }
        public string ResID { get; set; }
        public string ResCd { get; set; }
        public string ResMsg { get; set; }
        public string ApvlCd { get; set; }
        /// <summary>
        /// The error code and both message texts are separate strings, so a caller can branch on
        /// ErrCd without parsing either message.
        /// </summary>
        public string ErrCd { get; set; }
        public string ErrMsgEng { get; set; }
        public string ErrMsgThai { get; set; }
    }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class ReqMsg01 { public RequestHeader ReqHdr { get; set; } }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class ReqMsg02 { public RequestHeader ReqHdr { get; set; } }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class ReqMsg03 { public RequestHeader ReqHdr { get; set; } }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class RemMsg03 { public RequestHeader ReqHdr { get; set; } }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class PosMsg03 { public RequestHeader ReqHdr { get; set; } }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class ResMsg01 { public ResponseHeader ResHdr { get; set; } }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class ResMsg02 { public ResponseHeader ResHdr { get; set; } }

    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    // The 03 reply carries the same header as ResMsg01 and is read through it.
    public partial class ResMsg03 : ResMsg01 { }
}
