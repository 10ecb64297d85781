/*
 * Bridges a loyalty integration to a remote REST server in both directions. Outbound, each loyalty
 * call builds a JSON body, POSTs it synchronously through the base class Producer to
 * "/ZallenixGenericIntegration/{ServerHandlerId}/{endpoint}", and throws RESTException when the
 * reply status is not the one expected: 204 for commands, 200 for queries that return data.
 * Inbound, the server POSTs to LoyaltyOperationResultEvent and LoyaltyCallbackEvent, and those
 * handlers raise the matching events to subscribers, carrying the reqId that ties a result to the
 * earlier command. Callback replies go back through LoyaltyCallbackComplete; when nobody has
 * subscribed to LoyaltyCallbackEvent, the handler sends a refusal itself.
 */
using System;
using System.Collections.Generic;
using System.Net;
using TelteBex;
using SyveTix;
using DaltaDex;
using SyveTix.Http;
using SyveTix.REST;
using SybeDorCommon;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading;

namespace BriraLix
{
    class BriraLixHandler : RESTRouterHandlerClient, ILoyaltyClientIntegration, SybeDorServiceBase
    {
        #region fields and properties

        /// <summary>
        /// Starts null and, unlike the three fields below, has no empty delegate, so
        /// LoyaltyCallback can test for null to see whether anyone subscribed; removing the last
        /// subscriber makes it null again.
        /// </summary>
        private LoyaltyCallbackDelegate m_loyaltyCallback;
        /// <summary>
        /// Fixed for the life of the instance, so Ping returns the same Guid on every call and a
        /// different value means a different handler instance.
        /// </summary>
        private readonly Guid m_ping = Guid.NewGuid();
        /// <summary>
        /// UriPrefix names this client's own inbound routes, while ServerUriPrefix is the one
        /// BuildUri puts in outbound paths and must equal the factory's prefix.
        /// </summary>
        public override string UriPrefix { get { return "ZallenixGenericIntegrationClient"; } }
        public override string ServerUriPrefix { get { return "ZallenixGenericIntegration"; } }
        /// <summary>
        /// Each of these starts as an empty delegate, so it can be invoked without a null check,
        /// and removing every real subscriber still leaves that empty delegate in place.
        /// </summary>
        private LoyaltyOperationResult m_loyaltyOperationResult = delegate { };
        private OpenUrlDelegate m_OpenUrl = delegate { };
        private RefreshCheckDelegate m_RefreshCheck = delegate { };
        #endregion

        public BriraLixHandler(HttpProducerFactoryBase producerFactory, string serverHandlerId)
            : base(producerFactory, serverHandlerId) { }

        /// <summary>
        /// With prefix "ZallenixGenericIntegration", handler id "h1" and endpoint "AssignCard", this
        /// gives "/ZallenixGenericIntegration/h1/AssignCard".
        /// </summary>
        private string BuildUri(string endPoint)
        {
            return String.Format("/{0}/{1}/{2}", ServerUriPrefix, ServerHandlerId, endPoint);
        }

        #region SybeDorServiceBase

        public Guid Ping()
        {
            return m_ping;
        }

        #endregion SybeDorServiceBase

        #region ILoyaltyClientIntegration

        public event LoyaltyOperationResult LoyaltyOperationResultEvent
        {
            // Lock-free subscribe: it reads the current delegate, builds a combined copy, and
            // stores it only if the field still holds what was read, retrying otherwise; this
            // keeps two concurrent subscribers from overwriting each other. The other event
            // accessors below use the same loop.
            add { LoyaltyOperationResult original; do { original = m_loyaltyOperationResult; } while (Interlocked.CompareExchange(ref m_loyaltyOperationResult, (LoyaltyOperationResult)Delegate.Combine(original, value), original) != original); }
            remove { LoyaltyOperationResult original; do { original = m_loyaltyOperationResult; } while (Interlocked.CompareExchange(ref m_loyaltyOperationResult, (LoyaltyOperationResult)Delegate.Remove(original, value), original) != original); }
        }

        public event OpenUrlDelegate OpenUrlEvent
        {
            add { OpenUrlDelegate original; do { original = m_OpenUrl; } while (Interlocked.CompareExchange(ref m_OpenUrl, (OpenUrlDelegate)Delegate.Combine(original, value), original) != original); }
            remove { OpenUrlDelegate original; do { original = m_OpenUrl; } while (Interlocked.CompareExchange(ref m_OpenUrl, (OpenUrlDelegate)Delegate.Remove(original, value), original) != original); }
        }

        public event RefreshCheckDelegate RefreshCheckEvent
        {
            add { RefreshCheckDelegate original; do { original = m_RefreshCheck; } while (Interlocked.CompareExchange(ref m_RefreshCheck, (RefreshCheckDelegate)Delegate.Combine(original, value), original) != original); }
            remove { RefreshCheckDelegate original; do { original = m_RefreshCheck; } while (Interlocked.CompareExchange(ref m_RefreshCheck, (RefreshCheckDelegate)Delegate.Remove(original, value), original) != original); }
        }

        /// <summary>
        /// This route pattern is anchored at both ends, so only the exact path matches.
        /// </summary>
        [RESTHandler(@"^/LoyaltyOperationResultEvent$", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode LoyaltyOperationResult(JObject p)
        {
            // Stays 500 unless every step succeeds; a missing "reqId" or "result" key makes
            // GetValue return null and the ToString call throw, which ends here with a 500.
            var status = HttpStatusCode.InternalServerError;
            try
            {
                Debout.WriteFunctionStart("LoyaltyOperationResult", p.ToString(Formatting.Indented));
                var reqId = p.GetValue("reqId").ToString();
                var result = JsonConvert.DeserializeObject<LoyaltyResult>(p.GetValue("result").ToString());
                // Subscribers run synchronously on the request thread, so the 204 is only sent
                // after all of them return, and an exception from any of them turns the reply into
                // a 500.
                m_loyaltyOperationResult(reqId, result);
                status = HttpStatusCode.NoContent;
            }
            catch (Exception ex)
            {
                Debout.WriteException(nameof(LoyaltyOperationResult), ex);
            }
            return Debout.WriteFunctionReturning(nameof(LoyaltyOperationResult), status);
        }

        public void AssignCard(string reqId, int checkId, string cardId, int empId, LoyaltyManagerOverride mgrApproval, IList<int> entries)
        {
            // Passes string.Empty as magCard so the full overload's masking and JSON body never
            // see a null track.
            AssignCard(reqId, checkId, cardId, string.Empty, empId, mgrApproval, entries);
        }

        public void AssignCard(string reqId, int checkId, string cardId, string magCard, int empId, LoyaltyManagerOverride mgrApproval, IList<int> entries)
        {
            // The track and card number are masked before logging; reqId and the other arguments
            // are logged as given.
            Debout.WriteFunctionStart(nameof(AssignCard), reqId, checkId, magCard.MaskCardTrack(), cardId.MaskCreditCardNumber(), empId, mgrApproval, entries);
            try
            {
                var endPoint = BuildUri("AssignCard");
                var jsonObj = new JObject();
                jsonObj["reqId"] = reqId;
                jsonObj["checkId"] = checkId;
                jsonObj["magCard"] = magCard;
                jsonObj["cardId"] = cardId;
                jsonObj["empId"] = empId;
                // A null mgrApproval or entries is replaced by a new default object or an empty
                // list, so the body always carries an object and an array; for example, entries
                // null is sent as [].
                jsonObj["mgrApproval"] = JToken.FromObject(mgrApproval ?? new LoyaltyManagerOverride());
                jsonObj["entries"] = JToken.FromObject(entries ?? new List<int>());
                var request = new HttpRequest("POST", endPoint, jsonObj);
                var response = Producer.SendHttpRequest(request);
                // Only 204 counts as success here, so even a 200 reply is turned into a
                // RESTException.
                if (response.StatusCode != HttpStatusCode.NoContent)
                {
                    throw new RESTException(response.StatusCode);
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException(nameof(AssignCard), ex);
                // Rethrows after logging, so the caller sees the original exception with its stack
                // intact.
                throw;
            }
            finally
            {
                // Runs on success and on failure, so every start entry in the log gets a matching
                // end.
                Debout.WriteFunctionEnd(nameof(AssignCard));
            }
        }
        /// <summary>
        /// Same flow as AssignCard, but it posts to the AssignMagCard endpoint and the body has no
        /// cardId field.
        /// </summary>
        public void AssignMagCard(string reqId, int checkId, string magCard, int empId, LoyaltyManagerOverride mgrApproval, IList<int> entries)
        {
            Debout.WriteFunctionStart(nameof(AssignMagCard), reqId, checkId, magCard.MaskCardTrack(), empId, mgrApproval, entries);
            try
            {
                var endPoint = BuildUri("AssignMagCard");
                var jsonObj = new JObject();
                jsonObj["reqId"] = reqId;
                jsonObj["checkId"] = checkId;
                jsonObj["magCard"] = magCard;
                jsonObj["empId"] = empId;
                jsonObj["mgrApproval"] = JToken.FromObject(mgrApproval ?? new LoyaltyManagerOverride());
                jsonObj["entries"] = JToken.FromObject(entries ?? new List<int>());
                var request = new HttpRequest("POST", endPoint, jsonObj);
                var response = Producer.SendHttpRequest(request);
                if (response.StatusCode != HttpStatusCode.NoContent)
                {
                    throw new RESTException(response.StatusCode);
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException(nameof(AssignMagCard), ex);
                throw;
            }
            finally
            {
                Debout.WriteFunctionEnd(nameof(AssignMagCard));
            }
        }

        public void PerformLookUp(string reqId, string[] searchText, memberLookupType lookupType)
        {
            // String.Join runs before the try block, so a null searchText throws here without
            // being logged by WriteException; reqId is not logged.
            Debout.WriteFunctionStart(nameof(PerformLookUp), string.Join(",", searchText), lookupType);
            var endPoint = BuildUri("PerformLookUp");
            try
            {
                var jsonObj = new JObject();
                jsonObj["reqId"] = reqId;
                jsonObj["searchText"] = JToken.FromObject(searchText);
                jsonObj["lookupType"] = JToken.FromObject(lookupType);
                var request = new HttpRequest("POST", endPoint, jsonObj);
                var response = Producer.SendHttpRequest(request);
                if (response.StatusCode != HttpStatusCode.NoContent)
                {
                    throw new RESTException(response.StatusCode);
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException(nameof(PerformLookUp), ex);
                throw;
            }
            // Outside any finally block, so the end entry is written only when the request
            // succeeds.
            Debout.WriteFunctionEnd(nameof(PerformLookUp));
        }

        /// <summary>
        /// Unlike the other outbound calls, this one has no start entry and no try/catch, so
        /// failures reach the caller unlogged; it expects 200 and passes the whole response to
        /// RESTException.
        /// </summary>
        public memberLookupType[] SupportedLookupTypes()
        {
            var endPoint = BuildUri("SupportedLookupTypes");
            var request = new HttpRequest("POST", endPoint);
            var response = Producer.SendHttpRequest(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new RESTException(response);
            }
            // The reply is read as a list and then copied element by element into a new array of
            // the same length; an empty list gives an empty array.
            var lookupTypes = response.GetValue<IList<memberLookupType>>();
            var results = new memberLookupType[lookupTypes.Count];
            for (var i = 0; i < lookupTypes.Count; i++)
            {
                results[i] = lookupTypes[i];
            }
            return Debout.WriteFunctionReturning(nameof(SupportedLookupTypes), results);
        }

        public void DeleteCard(string reqId, int checkId, string cardId, int empId, LoyaltyManagerOverride mgrApproval)
        {
            Debout.WriteFunctionStart(nameof(DeleteCard), reqId, checkId, cardId.MaskCreditCardNumber(), empId, mgrApproval);
            try
            {
                var endPoint = BuildUri("DeleteCard");
                var jsonObj = new JObject();
                jsonObj["reqId"] = reqId;
                jsonObj["checkId"] = checkId;
                jsonObj["cardId"] = cardId;
                jsonObj["empId"] = empId;
                jsonObj["mgrApproval"] = JToken.FromObject(mgrApproval ?? new LoyaltyManagerOverride());
                var request = new HttpRequest("POST", endPoint, jsonObj);
                var response = Producer.SendHttpRequest(request);
                if (response.StatusCode != HttpStatusCode.NoContent)
                {
                    throw new RESTException(response.StatusCode);
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException(nameof(DeleteCard), ex);
                throw;
            }
            finally
            {
                Debout.WriteFunctionEnd(nameof(DeleteCard));
            }
        }

        /// <summary>
        /// Expects 200 with an integer body; only checkId is logged, not cardId.
        /// </summary>
        public int RequestLoyaltyStatus(int checkId, string cardId)
        {
            Debout.WriteFunctionStart(nameof(RequestLoyaltyStatus), checkId);
            try
            {
                var endPoint = BuildUri("RequestLoyaltyStatus");
                var jsonObj = new JObject();
                jsonObj["checkId"] = checkId;
                jsonObj["cardId"] = cardId;
                var request = new HttpRequest("POST", endPoint, jsonObj);
                var response = Producer.SendHttpRequest(request);
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    throw new RESTException(response);
                }
                // GetValue reads the reply body as an int, and that value is what the method
                // returns.
                var result = response.GetValue<int>();
                return Debout.WriteFunctionReturning(nameof(RequestLoyaltyStatus), result);
            }
            catch (Exception ex)
            {
                Debout.WriteException(nameof(RequestLoyaltyStatus), ex);
                throw;
            }
        }

        /// <summary>
        /// Sends checkId and empId and expects 200 with a JSON array, which is copied into an array
        /// the same way as in SupportedLookupTypes.
        /// </summary>
        public LoyaltyMemberCheckInfo[] GetLoyaltyCheckInfo(int checkId, int empId)
        {
            Debout.WriteFunctionStart(nameof(GetLoyaltyCheckInfo), checkId);
            try
            {
                var endPoint = BuildUri("GetLoyaltyCheckInfo");
                var jsonObj = new JObject();
                jsonObj["checkId"] = checkId;
                jsonObj["empId"] = empId;
                var request = new HttpRequest("POST", endPoint, jsonObj);
                var response = Producer.SendHttpRequest(request);
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    throw new RESTException(response);
                }
                var checkInfos = response.GetValue<IList<LoyaltyMemberCheckInfo>>();
                var results = new LoyaltyMemberCheckInfo[checkInfos.Count];
                for (var i = 0; i < checkInfos.Count; i++)
                {
                    results[i] = checkInfos[i];
                }
                return Debout.WriteFunctionReturning(nameof(GetLoyaltyCheckInfo), results);
            }
            catch (Exception ex)
            {
                Debout.WriteException(nameof(GetLoyaltyCheckInfo), ex);
                throw;
            }
        }

        /// <summary>
        /// This event's field starts null, unlike the other three, so LoyaltyCallback can tell when
        /// it has no subscribers.
        /// </summary>
        public event LoyaltyCallbackDelegate LoyaltyCallbackEvent
        {
            add { LoyaltyCallbackDelegate original; do { original = m_loyaltyCallback; } while (Interlocked.CompareExchange(ref m_loyaltyCallback, (LoyaltyCallbackDelegate)Delegate.Combine(original, value), original) != original); }
            remove { LoyaltyCallbackDelegate original; do { original = m_loyaltyCallback; } while (Interlocked.CompareExchange(ref m_loyaltyCallback, (LoyaltyCallbackDelegate)Delegate.Remove(original, value), original) != original); }
        }


        /// <summary>
        /// This pattern is anchored only at the start, so any path that begins with
        /// "/LoyaltyCallbackEvent" also matches.
        /// </summary>
        [RESTHandler("^/LoyaltyCallbackEvent", RESTHandlerAttribute.MethodType.POST)]
        public HttpStatusCode LoyaltyCallback(JObject p)
        {
            var status = HttpStatusCode.InternalServerError;
            try
            {
                Debout.WriteFunctionStart(nameof(LoyaltyCallback), p.ToString(Formatting.Indented));
                // The payload must carry a "request" key whose content deserializes to
                // LoyaltyCallbackRequest; otherwise the catch leaves the status at 500.
                var request = JsonConvert.DeserializeObject<LoyaltyCallbackRequest>(p.GetValue("request").ToString());
                if (m_loyaltyCallback == null) // No one signed up to this event!
                {
                    // With no subscriber, it refuses by posting ApprovalStatus false back to the
                    // server before answering; if that outbound call fails, the exception is
                    // caught below and the inbound reply becomes 500.
                    LoyaltyCallbackComplete(new LoyaltyCallbackResponse() {ApprovalStatus = false});
                }
                else
                {
                    // Subscribers run on the request thread; this handler does not send a reply to
                    // the server in this branch.
                    m_loyaltyCallback(request);
                }
                status = HttpStatusCode.NoContent;
            }
            catch (Exception ex)
            {
                Debout.WriteException("LoyaltyOperationResult", ex);
            }
            return Debout.WriteFunctionReturning(nameof(LoyaltyOperationResult), status);
        }
       
        /// <summary>
        /// Wraps the reply under a single "response" key and expects 204; a null response makes
        /// JToken.FromObject throw, which is logged and rethrown.
        /// </summary>
        public void LoyaltyCallbackComplete(LoyaltyCallbackResponse response)
        {
            Debout.WriteFunctionStart(nameof(LoyaltyCallbackComplete), response);
            try
            {
                var endPoint = BuildUri("LoyaltyCallbackComplete");
                var jsonObj = new JObject();
                jsonObj["response"] = JToken.FromObject(response);
                var request = new HttpRequest("POST", endPoint, jsonObj);
                var httpResponse = Producer.SendHttpRequest(request);
                if (httpResponse.StatusCode != HttpStatusCode.NoContent)
                {
                    throw new RESTException(httpResponse.StatusCode);
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException(nameof(LoyaltyCallbackComplete), ex);
                throw;
            }
            finally
            {
                Debout.WriteFunctionEnd(nameof(LoyaltyCallbackComplete));
            }
        }

        #endregion ILoyaltyClientIntegration
    }
}
