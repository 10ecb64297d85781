using System;

namespace AlroLix
{
    /// <summary>
    /// webService 回應訊息: the typed reply of a PosServices call and whether its result code is
    /// one of the call definition's success codes.
    /// </summary>
    [Serializable()]
    public class WebServiceResponse : BraviNor.ResponseBase
    {
        public WebServiceResponse() { }

        public WebServiceResponse(object resMsg, ServiceCallResult serviceResult)
        {
            ResMsg = resMsg;
            ServiceResult = serviceResult;
        }

        public object ResMsg { get; set; }

        public ServiceCallResult ServiceResult { get; set; }

        /// <summary>
        /// The reference values (Ref1..Ref10) of the request this reply answers, for the message
        /// templates; the reply itself does not carry them, so the sender sets them.
        /// </summary>
        public string[] Refs { get; set; } = new string[0];

        public WebReference.ResMsg01 ResMsg01 { get { return ResMsg as WebReference.ResMsg01; } }

        public WebReference.ResMsg02 ResMsg02 { get { return ResMsg as WebReference.ResMsg02; } }

        public WebReference.ResMsg03 ResMsg03 { get { return ResMsg as WebReference.ResMsg03; } }

        private WebReference.ResponseHeader Header
        {
            get
            {
                if (ResMsg01 != null) return ResMsg01.ResHdr;
                if (ResMsg02 != null) return ResMsg02.ResHdr;
                if (ResMsg03 != null) return ResMsg03.ResHdr;
                return null;
            }
        }

        public string ResponseCode { get { return Header == null ? null : Header.ResCd; } }

        public string ResponseMessage { get { return Header == null ? null : Header.ResMsg; } }

        public string ApprovalCode { get { return Header == null ? null : Header.ApvlCd; } }

        public string ErrorCode { get { return Header == null ? null : Header.ErrCd; } }

        public string ErrorMessageEng { get { return Header == null ? null : Header.ErrMsgEng; } }

        public string ErrorMessageThai { get { return Header == null ? null : Header.ErrMsgThai; } }
    }
}
