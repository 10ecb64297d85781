/*
 * Acts as a REST client that forwards loyalty operations to a server and takes the server's
 * asynchronous results back through one incoming route. Each outgoing call is a POST to a URI
 * built by BuildUri from ServerUriPrefix and the handler id, with a JSON body built from the
 * arguments. Commands that return nothing accept only 204 NoContent as success. Queries accept
 * only 200 OK and read their result from the response body. Otherwise a RESTException is thrown.
 * The incoming LoyaltyOperationResultEvent route parses a reqId and a LoyaltyResult and raises
 * LoyaltyOperationResultEvent with them, so subscribers match results to the reqId they sent.
 */
using SyveTix.REST;
using Newtonsoft.Json.Linq;
using DaltaDex;
using System;
using SyveTix.Http;
using Newtonsoft.Json;
using System.Collections.Generic;
using SyveTix;
using System.Net;
using TelteBex;

namespace CyreRo
{
    public partial class CyreRoHandler : RESTRouterHandlerClient, ILoyaltyClientIntegration
    {
        /// <summary>
        /// These events start with a no-op delegate, so raising them with no subscribers does not
        /// throw NullReferenceException; handlers added with += are combined with the no-op.
        /// </summary>
        public event LoyaltyOperationResult LoyaltyOperationResultEvent = new LoyaltyOperationResult((_msnid, result) => { });
        public event OpenUrlDelegate OpenUrlEvent = new OpenUrlDelegate((_msnid, openUrlInfo) => { });
        public event RefreshCheckDelegate RefreshCheckEvent = new RefreshCheckDelegate((_msnid, checkId) => { });

        public CyreRoHandler(HttpProducerFactoryBase producerFactory, string serverHandlerId) : base(producerFactory, serverHandlerId) { }

        /// <summary>
        /// This prefix differs from ServerUriPrefix, which is the one BuildUri puts into outgoing
        /// request paths.
        /// </summary>
        public override string UriPrefix
        {
            get
            {
                return "TalleNoFreqIntegrationClient";
            }
        }

        public override string ServerUriPrefix
        {
            get
            {
                return "TalleNoFreqIntegration";
            }
        }

        private string BuildUri(string endPoint)
        {
            // Builds "/TalleNoFreqIntegration/{handler id}/{endPoint}", e.g.
            // "/TalleNoFreqIntegration/7/AssignCard" when ServerHandlerId is "7".
            return String.Format("/{0}/{1}/{2}", ServerUriPrefix, ServerHandlerId, endPoint);
        }

        /// <summary>
        /// Handles operation result callbacks from the server
        /// </summary>
        [RESTHandler(@"^/LoyaltyOperationResultEvent$", RESTHandlerAttribute.MethodType.POST, false)]
        public HttpStatusCode LoyaltyOperationResult(JObject p)
        {
            // The status starts as 500, so any failure before the end of the try leaves the server
            // with InternalServerError; only a full pass sets 204. Failures include a missing
            // field, bad JSON or an exception thrown by a subscriber.
            var returnCode = HttpStatusCode.InternalServerError;
            try
            {
                Debout.WriteFunctionStart("LoyaltyOperationResult", p.ToString(Formatting.Indented));
                // JObject.GetValue returns null for a missing key, so a body without "reqId" fails
                // here with NullReferenceException and ends as 500.
                String reqId = p.GetValue("reqId").ToString();
                // The "result" token is turned back into text and then deserialized into the
                // LoyaltyResult type.
                LoyaltyResult result = JsonConvert.DeserializeObject<LoyaltyResult>(p.GetValue("result").ToString());
                // The event runs synchronously on the request's thread, so the reply waits for
                // every subscriber and a subscriber's exception becomes a 500.
                LoyaltyOperationResultEvent(reqId, result);
                returnCode = HttpStatusCode.NoContent;
            }
            catch (Exception e)
            {
                Debout.WriteException("LoyaltyOperationResult", e, "LoyaltyOperationResult", 61);
            }
            return Debout.WriteFunctionReturning("LoyaltyOperationResult", returnCode);
        }

        public void AssignCard(string reqId, int checkId, string cardId, int empId, LoyaltyManagerOverride mgrApproval, IList<int> entries)
        {
            // This overload has no track data and sends an empty string as magCard.
            AssignCard(reqId, checkId, cardId, string.Empty, empId, mgrApproval, entries);
        }

        public void AssignCard(string reqId, int checkId, string cardId, string magCard, int empId, LoyaltyManagerOverride mgrApproval, IList<int> entries)
        {
            // Only the log sees masked card data; the request body below carries cardId and
            // magCard unmasked.
            Debout.WriteFunctionStart("AssignCard", reqId, checkId, Utils.MaskCardTrack(magCard), Utils.MaskCreditCardNumber(cardId), empId, mgrApproval, entries);
            try {
                string uri = BuildUri("AssignCard");
                JObject obj = new JObject();
                obj["reqId"] = reqId;
                obj["checkId"] = checkId;
                obj["magCard"] = magCard;
                obj["cardId"] = cardId;
                obj["empId"] = empId;
                // mgrApproval and entries are optional; a null value is sent as an empty override
                // or an empty list, as DeleteCard does.
                obj["mgrApproval"] = JToken.FromObject(mgrApproval ?? new LoyaltyManagerOverride());
                obj["entries"] = JToken.FromObject(entries ?? new List<int>());
                HttpRequest hRequest = new HttpRequest("POST", uri, obj);
                HttpResponse hResponse = Producer.SendHttpRequest(hRequest);
                // No response body is read; the call only learns whether the server accepted the
                // request.
                if (hResponse.StatusCode != HttpStatusCode.NoContent) {
                    throw new RESTException(hResponse.StatusCode);
                }
            }
            catch (Exception e) {
                Debout.WriteException("AssignCard", e, "AssignCard", 94);
                // The bare throw rethrows the same exception to the caller after logging. The
                // finally block still logs the function end on both paths.
                throw;
            }
            finally {
                Debout.WriteFunctionEnd("AssignCard");
            }
        }

        /// <summary>
        /// Unlike AssignCard, the body has no "cardId" key at all, not even an empty one.
        /// </summary>
        public void AssignMagCard(string reqId, int checkId, string magCard, int empId, LoyaltyManagerOverride mgrApproval, IList<int> entries)
        {
            Debout.WriteFunctionStart("AssignMagCard", reqId, checkId, Utils.MaskCardTrack(magCard), empId, mgrApproval, entries);
            try {
                string uri = BuildUri("AssignMagCard");
                JObject obj = new JObject();
                obj["reqId"] = reqId;
                obj["checkId"] = checkId;
                obj["magCard"] = magCard;
                obj["empId"] = empId;
                obj["mgrApproval"] = JToken.FromObject(mgrApproval ?? new LoyaltyManagerOverride());
                obj["entries"] = JToken.FromObject(entries ?? new List<int>());
                HttpRequest hRequest = new HttpRequest("POST", uri, obj);
                HttpResponse hResponse = Producer.SendHttpRequest(hRequest);
                if (hResponse.StatusCode != HttpStatusCode.NoContent) {
                    throw new RESTException(hResponse.StatusCode);
                }
            }
            catch (Exception e) {
                Debout.WriteException("AssignMagCard", e, "AssignMagCard", 124);
                throw;
            }
            finally {
                Debout.WriteFunctionEnd("AssignMagCard");
            }
        }

        public void PerformLookUp(string reqId, string[] searchText, memberLookupType lookupType)
        {
            // This line is outside the try, so a null searchText throws ArgumentNullException here
            // and skips WriteException.
            Debout.WriteFunctionStart("PerformLookUp", String.Join(",", searchText), lookupType);
            string uri = BuildUri("PerformLookUp");
            try {
                JObject obj = new JObject();
                obj["reqId"] = reqId;
                obj["searchText"] = JToken.FromObject(searchText);
                obj["lookupType"] = JToken.FromObject(lookupType);
                HttpRequest hRequest = new HttpRequest("POST", uri, obj);
                HttpResponse hResponse = Producer.SendHttpRequest(hRequest);
                if (hResponse.StatusCode != HttpStatusCode.NoContent) {
                    throw new RESTException(hResponse.StatusCode);
                }
            }
            catch (Exception e) {
                Debout.WriteException("PerformLookUp", e, "PerformLookUp", 154);
                throw;
            }
            // With no finally block, the end is logged only when no exception was thrown, unlike
            // AssignCard and DeleteCard.
            Debout.WriteFunctionEnd("PerformLookUp");
        }

        /// <summary>
        /// There is no try or start log here, so transport or status failures reach the caller
        /// unlogged. The request is sent with no body.
        /// </summary>
        public memberLookupType[] SupportedLookupTypes()
        {
            string uri = BuildUri("SupportedLookupTypes");
            HttpRequest hRequest = new HttpRequest("POST", uri);
            HttpResponse hResponse = Producer.SendHttpRequest(hRequest);
            if (hResponse.StatusCode != HttpStatusCode.OK) {
                // The exception is built from the whole response, as in the other query methods,
                // not from the status code alone.
                throw new RESTException(hResponse);
            }
            // The list from the body is copied into an array in the same order because the method
            // returns an array. Three listed types give a three-element array, and an empty list
            // gives an empty array.
            IList<memberLookupType> lookupTypes = hResponse.GetValue<IList<memberLookupType>>();
            memberLookupType[] result = new memberLookupType[lookupTypes.Count];
            for (int i = 0; i < lookupTypes.Count; i++) {
                result[i] = lookupTypes[i];
            }
            return Debout.WriteFunctionReturning<memberLookupType[]>("SupportedLookupTypes", result);
        }

        public Guid Ping()
        {
            // Ping makes no request to the server and always returns the all-zero Guid.
            return Guid.Empty;
        }


        /// <summary>
        /// The body carries no "entries" key, and the null mgrApproval default matches
        /// AssignCard's.
        /// </summary>
        public void DeleteCard(string reqId, int checkId, string cardId, int empId, LoyaltyManagerOverride mgrApproval)
        {
            Debout.WriteFunctionStart("DeleteCard", reqId, checkId, Utils.MaskCreditCardNumber(cardId), empId, mgrApproval);
            try {

                string uri = BuildUri("DeleteCard");
                JObject obj = new JObject();
                obj["reqId"] = reqId;
                obj["checkId"] = checkId;
                obj["cardId"] = cardId;
                obj["empId"] = empId;
                obj["mgrApproval"] = JToken.FromObject(mgrApproval ?? new LoyaltyManagerOverride());
                HttpRequest hRequest = new HttpRequest("POST", uri, obj);
                HttpResponse hResponse = Producer.SendHttpRequest(hRequest);
                if (hResponse.StatusCode != HttpStatusCode.NoContent) {
                    throw new RESTException(hResponse.StatusCode);
                }
            }
            catch (Exception e) {
                Debout.WriteException("DeleteCard", e, "DeleteCard", 204);
                throw;
            }
            finally {
                Debout.WriteFunctionEnd("DeleteCard");
            }
        }

        public int RequestLoyaltyStatus(int checkId, string cardId)
        {
            // Only checkId is logged; cardId is sent in the body but never written to the log.
            Debout.WriteFunctionStart("RequestLoyaltyStatus", checkId);
            try {
                string uri = BuildUri("RequestLoyaltyStatus");
                JObject obj = new JObject();
                obj["checkId"] = checkId;
                obj["cardId"] = cardId;
                HttpRequest hRequest = new HttpRequest("POST", uri, obj);
                HttpResponse hResponse = Producer.SendHttpRequest(hRequest);
                if (hResponse.StatusCode != HttpStatusCode.OK) {
                    throw new RESTException(hResponse);
                }
                // The 200 response body is read as a single integer status, which is both logged
                // and returned.
                int result = hResponse.GetValue<int>();
                return Debout.WriteFunctionReturning<int>("RequestLoyaltyStatus", result);
            }
            catch (Exception e) {
                Debout.WriteException("RequestLoyaltyStatus", e, "RequestLoyaltyStatus", 235);
                throw;
            }
        }

        public LoyaltyMemberCheckInfo[] GetLoyaltyCheckInfo(int checkId, int empId)
        {
            // empId goes into the request body but is not part of the logged arguments.
            Debout.WriteFunctionStart("GetLoyaltyCheckInfo", checkId);
            try {
                string uri = BuildUri("GetLoyaltyCheckInfo");
                JObject obj = new JObject();
                obj["checkId"] = checkId;
                obj["empId"] = empId;
                HttpRequest hRequest = new HttpRequest("POST", uri, obj);
                HttpResponse hResponse = Producer.SendHttpRequest(hRequest);
                if (hResponse.StatusCode != HttpStatusCode.OK) {
                    throw new RESTException(hResponse);
                }
                // As in SupportedLookupTypes, the list is copied element by element into an array.
                // An empty list gives an empty array.
                IList<LoyaltyMemberCheckInfo> checkInfos = hResponse.GetValue<IList<LoyaltyMemberCheckInfo>>();
                LoyaltyMemberCheckInfo[] result = new LoyaltyMemberCheckInfo[checkInfos.Count];
                for (int i = 0; i < checkInfos.Count; i++) {
                    result[i] = checkInfos[i];
                }
                return Debout.WriteFunctionReturning<LoyaltyMemberCheckInfo[]>("GetLoyaltyCheckInfo", result);
            }
            catch (Exception e) {
                Debout.WriteException("GetLoyaltyCheckInfo", e, "GetLoyaltyCheckInfo", 265);
                throw;
            }
        }

        /// <summary>
        /// Unlike the three events above, this one has no default handler, so it stays null until
        /// something subscribes.
        /// </summary>
        public event LoyaltyCallbackDelegate LoyaltyCallbackEvent;
    }
}
