using System;

namespace AlroLix
{
    /// <summary>
    /// 請求 WebService 前的資料封裝
    /// </summary>
    [Serializable()]
    public class Request1WebServiceRequestWrapper : WebServiceRequestWrapper
    {
        /// <summary>
        /// 初始化 Request1WebServiceRequestWrapper 類別的新執行個體。
        /// </summary>
        public Request1WebServiceRequestWrapper() { }
        /// <summary>
        /// 初始化 Request1WebServiceRequestWrapper 類別的新執行個體。
        /// </summary>
        /// <param name="msg">WebService 請求 Request 端資料</param>
        /// <param name="webServiceCallDefinition">功能定義檔定義內容</param>
        public Request1WebServiceRequestWrapper(WebReference.ReqMsg01 msg, WebServiceCallDefinition webServiceCallDefinition)
            : base(msg, webServiceCallDefinition)
        {
        }


        /// <summary>
        /// 從設備端（PosService）取得回應訊息
        /// </summary>
        /// <param name="posServices">設備端（PosService）</param>
        /// <returns>webService 回應訊息</returns>
        public override WebServiceResponse GetResponse(WebReference.PosServices posServices)
        {
            // The cast throws if Message holds any type other than ReqMsg01. The call waits for the
            // service's typed reply, and any failure in it propagates to the caller.
            WebReference.ResMsg01 DestResMessage = posServices.RequestService01((WebReference.ReqMsg01)this.Message);
            //判斷成功條件
            ServiceCallResult CallResult = this.WebServiceCallDefinition.IsSuccessCode(DestResMessage.ResHdr.ResCd);
            // The reply is kept even when its result code is not a success code, so callers must
            // read CallResult rather than assume success.
            WebServiceResponse retWebServiceResponse = new WebServiceResponse(DestResMessage, CallResult);
            return retWebServiceResponse;
        }
    }
}
