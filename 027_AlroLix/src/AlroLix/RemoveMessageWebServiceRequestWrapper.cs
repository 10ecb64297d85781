/*
 * Sends a RemMsg03 request to PosServices as JSON through JRemoveItemsService03 and wraps the
 * reply in a WebServiceResponse. The base wrapper holds the message and call definition given to
 * the constructor. GetResponse reads the message back, serializes it, sends it, parses the reply
 * as ResMsg03 and asks the call definition whether ResCd counts as success.
 */
using System;

namespace AlroLix
{
    /// <summary>
    /// 請求 WebService 前的資料封裝
    /// </summary>
    [Serializable()]
    public class RemoveMessageWebServiceRequestWrapper : WebServiceRequestWrapper
    {
        /// <summary>
        /// 初始化 RemoveMessageWebServiceRequestWrapper 類別的新執行個體。
        /// </summary>
        public RemoveMessageWebServiceRequestWrapper() { }
        /// <summary>
        /// 初始化 RemoveMessageWebServiceRequestWrapper 類別的新執行個體。
        /// </summary>
        /// <param name="msg">WebService 請求 Request 端資料</param>
        /// <param name="webServiceCallDefinition">功能定義檔定義內容</param>
        public RemoveMessageWebServiceRequestWrapper(WebReference.RemMsg03 msg, WebServiceCallDefinition webServiceCallDefinition)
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
            // The cast fails with InvalidCastException unless Message was built as a RemMsg03.
            string strReqModel03 = Newtonsoft.Json.JsonConvert.SerializeObject((WebReference.RemMsg03)this.Message);
            string strResModel03 = posServices.JRemoveItemsService03(strReqModel03);
            // The reply is parsed as ResMsg03, not a removal-specific type. A reply with no ResHdr
            // makes the ResCd check below throw.
            WebReference.ResMsg03 DestResMessage = Newtonsoft.Json.JsonConvert.DeserializeObject<WebReference.ResMsg03>(strResModel03);
            //判斷成功條件
            ServiceCallResult CallResult = this.WebServiceCallDefinition.IsSuccessCode(DestResMessage.ResHdr.ResCd);
            // Pairs the parsed reply with the ServiceCallResult, so callers need not repeat the
            // code check.
            WebServiceResponse retWebServiceResponse = new WebServiceResponse(DestResMessage, CallResult);
            return retWebServiceResponse;
        }
    }
}
