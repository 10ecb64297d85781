/*
 * Sends a PosMsg03 request to the device-side PosServices endpoint as JSON text and turns the
 * reply into a WebServiceResponse. The constructor hands the message and call definition to the
 * base wrapper. GetResponse later casts the message back, serializes it, calls the string-based
 * service, deserializes the reply as ResMsg03 and lets the call definition judge its result code.
 */
using System;

namespace AlroLix
{
    /// <summary>
    /// 請求 WebService 前的資料封裝
    /// </summary>
    [Serializable()]
    public class ConfirmationMessageWebServiceRequestWrapper : WebServiceRequestWrapper
    {
        /// <summary>
        /// 初始化 ConfirmationMessageWebServiceRequestWrapper 類別的新執行個體。
        /// </summary>
        public ConfirmationMessageWebServiceRequestWrapper() { }
        /// <summary>
        /// 初始化 ConfirmationMessageWebServiceRequestWrapper 類別的新執行個體。
        /// </summary>
        /// <param name="msg">WebService 請求 Request 端資料</param>
        /// <param name="webServiceCallDefinition">功能定義檔定義內容</param>
        public ConfirmationMessageWebServiceRequestWrapper(WebReference.PosMsg03 msg, WebServiceCallDefinition webServiceCallDefinition)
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
            // The cast throws InvalidCastException if Message holds any other type.
            // JPosResponseService03 takes JSON text, not the typed object.
            string strReqModel03 = Newtonsoft.Json.JsonConvert.SerializeObject((WebReference.PosMsg03)this.Message);
            string strResModel03 = posServices.JPosResponseService03(strReqModel03);
            // If the reply has no ResHdr, reading ResCd on the next step throws
            // NullReferenceException.
            WebReference.ResMsg03 DestResMessage = Newtonsoft.Json.JsonConvert.DeserializeObject<WebReference.ResMsg03>(strResModel03);
            //判斷成功條件
            ServiceCallResult CallResult = this.WebServiceCallDefinition.IsSuccessCode(DestResMessage.ResHdr.ResCd);
            // The response carries both the deserialized reply and the success verdict, so callers
            // get both.
            WebServiceResponse retWebServiceResponse = new WebServiceResponse(DestResMessage, CallResult);
            return retWebServiceResponse;
        }
    }
}
