using System;

namespace AlroLix
{
    /// <summary>
    /// 請求 WebService 前的資料封裝
    /// </summary>
    [Serializable()]
    public class Request2WebServiceRequestWrapper : WebServiceRequestWrapper
    {
        /// <summary>
        /// 初始化 Request2WebServiceRequestWrapper 類別的新執行個體。
        /// </summary>
        public Request2WebServiceRequestWrapper() { }
        /// <summary>
        /// 初始化 Request2WebServiceRequestWrapper 類別的新執行個體。
        /// </summary>
        /// <param name="msg">WebService 請求 Request 端資料</param>
        /// <param name="webServiceCallDefinition">功能定義檔定義內容</param>
        public Request2WebServiceRequestWrapper(WebReference.ReqMsg02 msg, WebServiceCallDefinition webServiceCallDefinition)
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
            // The cast throws if Message holds any type other than ReqMsg02. The call then waits
            // for the typed reply from the service.
            WebReference.ResMsg02 DestResMessage = posServices.RequestService02((WebReference.ReqMsg02)this.Message);
            //判斷成功條件
            ServiceCallResult CallResult = this.WebServiceCallDefinition.IsSuccessCode(DestResMessage.ResHdr.ResCd);
            // A reply whose code fails the check is still returned, paired with the failing
            // CallResult, so the caller decides what to do with it.
            WebServiceResponse retWebServiceResponse = new WebServiceResponse(DestResMessage, CallResult);
            return retWebServiceResponse;
        }
    }
}
