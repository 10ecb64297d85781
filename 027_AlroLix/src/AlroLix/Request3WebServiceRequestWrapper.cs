/*
 * Wraps a ReqMsg03 request for the PosServices endpoint, exchanging it as JSON text through
 * JRequestService03 instead of as a typed object. The message and call definition passed to the
 * constructor live in the base wrapper. GetResponse serializes the stored message, sends it,
 * deserializes the reply as ResMsg03 and uses the call definition to decide from ResCd whether the
 * call succeeded.
 */
using System;

namespace AlroLix
{
    /// <summary>
    /// 請求 WebService 前的資料封裝
    /// </summary>
    [Serializable()]
    public class Request3WebServiceRequestWrapper : WebServiceRequestWrapper
    {
        /// <summary>
        /// 初始化 Request3WebServiceRequestWrapper 類別的新執行個體。
        /// </summary>
        public Request3WebServiceRequestWrapper() { }
        /// <summary>
        /// 初始化 Request3WebServiceRequestWrapper 類別的新執行個體。
        /// </summary>
        /// <param name="msg">WebService 請求 Request 端資料</param>
        /// <param name="webServiceCallDefinition">功能定義檔定義內容</param>
        public Request3WebServiceRequestWrapper(WebReference.ReqMsg03 msg, WebServiceCallDefinition webServiceCallDefinition)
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
            // Throws InvalidCastException if Message is not a ReqMsg03.
            string strReqModel03 = Newtonsoft.Json.JsonConvert.SerializeObject((WebReference.ReqMsg03)this.Message);
            string strResModel03 = posServices.JRequestService03(strReqModel03);
            // The JSON reply must map onto ResMsg03 and include ResHdr. Otherwise reading ResCd
            // below throws.
            WebReference.ResMsg03 DestResMessage = Newtonsoft.Json.JsonConvert.DeserializeObject<WebReference.ResMsg03>(strResModel03);
            //判斷成功條件
            ServiceCallResult CallResult = this.WebServiceCallDefinition.IsSuccessCode(DestResMessage.ResHdr.ResCd);
            // The caller receives the parsed reply together with the success verdict.
            WebServiceResponse retWebServiceResponse = new WebServiceResponse(DestResMessage, CallResult);
            return retWebServiceResponse;
        }
    }
}
