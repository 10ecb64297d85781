using System;
using System.Collections.Generic;
using System.Linq;
using TelteBex;
using DaltaDex;
using SyveTix.Http;
using SyveTix.REST;
using SybeDorCommon;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SolvaVo
{
    /// <summary>
    /// EvreRioIntegration client handling functions.
    /// </summary>
    public class SolvaVoHandler : RESTRouterHandlerClient, ILoyaltyClientIntegration, SybeDorServiceBase
    {
        #region Construction...

        /// <summary>
        /// Creates the client handler.
        /// </summary>
        /// <param name="producerFactory">The producer factory.</param>
        /// <param name="serverHandlerId">The server handler identifier.</param>
        public SolvaVoHandler(HttpProducerFactoryBase producerFactory, string serverHandlerId)
            : base(producerFactory, serverHandlerId)
        {
        }

        #endregion

        #region Public members...

        /// <summary>
        /// Gets the URI prefix of the client object.
        /// </summary>
        public override string UriPrefix
        {
            get { return @"EvreRioIntegrationClient"; }
        }

        /// <summary>
        /// Gets server URI prefix for the client object.
        /// </summary>
        public override string ServerUriPrefix
        {
            get { return @"EvreRioIntegration"; }
        }

        #endregion

        #region Delegates and Related members...

        #region LoyaltyOperationResultEvent

        /// <summary>
        /// Initialized to an empty delegate so the callback handler can invoke it with no
        /// subscribers and without a null check.
        /// </summary>
        LoyaltyOperationResult _loyaltyOperationResult = delegate { };

        /// <summary>
        /// Event for returning the result of a loyalty operation.
        /// </summary>
        public event LoyaltyOperationResult LoyaltyOperationResultEvent
        {
            add { _loyaltyOperationResult += value; }
            remove { _loyaltyOperationResult -= value; }
        }

        #endregion LoyaltyOperationResultEvent

        #region OpenUrl

        /// <summary>
        /// Starts as an empty delegate so OpenUrl can raise it when nobody has subscribed.
        /// </summary>
        OpenUrlDelegate _openUrl = delegate { };

        /// <summary>
        /// Event for open web site loyalty event.
        /// </summary>
        public event OpenUrlDelegate OpenUrlEvent
        {
            add { _openUrl += value; }
            remove { _openUrl -= value; }
        }

        #endregion

        #region RefreshCheck

        /// <summary>
        /// Starts as an empty delegate so RefreshCheck can raise it when nobody has subscribed.
        /// </summary>
        RefreshCheckDelegate _refreshCheck = delegate { };

        /// <summary>
        /// Event for refresh check loyalty event.
        /// </summary>
        public event RefreshCheckDelegate RefreshCheckEvent
        {
            add { _refreshCheck += value; }
            remove { _refreshCheck -= value; }
        }

        #endregion

        #endregion

        #region ILoyaltyIntgration interface functions...

        #region AssignCard

        /// <summary>
        /// Assign a card to the check for rewards.
        /// </summary>
        /// <param name="reqId">Unique request Id (can be null)</param>
        /// <param name="checkId">Check id to associate the card to.</param>
        /// <param name="cardId">Card # or Member details as read from the Card.</param>
        /// <param name="empId">The operator ID account performing the operation. Used for auditing</param>
        /// <param name="mgrApproval">If specified, this overrides employee properties and uses the entered employee credentials. Used when the operator does not have prmission to perform the operation.</param>
        /// <param name="entries">List of entries IDs to associate the operation with. (Optional)</param>
        public void AssignCard(string reqId, int checkId, string cardId, int empId,
                               LoyaltyManagerOverride mgrApproval, IList<int> entries)
        {
            // Sends an empty magnetic track string rather than null, so the magCard field is
            // present in the request body.
            AssignCard(reqId, checkId, cardId, string.Empty, empId, mgrApproval, entries);
        }

        /// <summary>
        /// Assign a magnetic card to the check for rewards.
        /// </summary>
        /// <param name="reqId">Unique request Id (can be null)</param>
        /// <param name="checkId">Check id to associate the card to.</param>
        /// <param name="cardId">Card # or Member details as read from the Card.</param>
        /// <param name="magCard">Data read from the magntic strip of the card.</param>
        /// <param name="empId">The operator ID account performing the operation. Used for auditing</param>
        /// <param name="mgrApproval">If specified, this overrides employee properties and uses the entered employee credentials. Used when the operator does not have prmission to perform the operation.</param>
        /// <param name="entries">List of entries IDs to associate the operation with. (Optional)</param>
        public void AssignCard(string reqId, int checkId, string cardId, string magCard, int empId,
                               LoyaltyManagerOverride mgrApproval, IList<int> entries)
        {
            // The track is masked only when it has content; an empty or null track is logged
            // unchanged.
            Debout.WriteFunctionStart("AssignCard", reqId, checkId,
                                      string.IsNullOrEmpty(magCard) ? magCard : Utils.MaskCardTrack(magCard),
                                      cardId, empId, mgrApproval, entries);

            try
            {
                var uri = BuildUri("AssignCard");

                // mgrApproval and entries are optional; a null value is sent as an empty override
                // or an empty list.
                var json = new JObject
                {
                    {"reqId", reqId},
                    {"checkId", checkId},
                    {"magCard", magCard},
                    {"cardId", cardId},
                    {"empId", empId},
                    {"mgrApproval", JToken.FromObject(mgrApproval ?? new LoyaltyManagerOverride())},
                    {"entries", JToken.FromObject(entries ?? new List<int>())}
                };

                var request = new HttpRequest("POST", uri, json);
                HttpResponse response = Producer.SendHttpRequest(request);

                // The server acknowledges this call with 204 and no body; any other status,
                // including 200, is raised as an error.
                if (response.StatusCode != System.Net.HttpStatusCode.NoContent)
                    throw new RESTException(response.StatusCode);
            }
            catch (Exception ex)
            {
                Debout.WriteException("AssignCard", ex);
                throw;
            }
            finally
            {
                Debout.WriteFunctionEnd("AssignCard");
            }
        }

        #endregion AssignCard

        #region AssignMagCard

        /// <summary>
        /// Assign a card to the check for rewards.
        /// </summary>
        /// <param name="reqId">Unique request Id (can be null)</param>
        /// <param name="checkId">Check id to associate the card to.</param>
        /// <param name="magCard">Magnetic card's string data.</param>
        /// <param name="empId">The operator ID account performing the operation. Used for auditing</param>
        /// <param name="mgrApproval">If specified, this overrides employee properties and uses the entered employee credentials. Used when the operator does not have prmission to perform the operation.</param>
        /// <param name="entries">List of entries IDs to associate the operation with. (Optional)</param>
        public void AssignMagCard(string reqId, int checkId, string magCard, int empId,
                                  LoyaltyManagerOverride mgrApproval, IList<int> entries)
        {
            // Unlike AssignCard, the track is masked without checking for empty input first.
            Debout.WriteFunctionStart("AssignMagCard", reqId, checkId, Utils.MaskCardTrack(magCard), empId,
                                      mgrApproval, entries);

            try
            {
                var uri = BuildUri("AssignMagCard");

                var json = new JObject
                {
                    {"reqId", reqId},
                    {"checkId", checkId},
                    {"magCard", magCard},
                    {"empId", empId},
                    {"mgrApproval", JToken.FromObject(mgrApproval ?? new LoyaltyManagerOverride())},
                    {"entries", JToken.FromObject(entries ?? new List<int>())}
                };

                var request = new HttpRequest("POST", uri, json);
                HttpResponse response = Producer.SendHttpRequest(request);

                if (response.StatusCode != System.Net.HttpStatusCode.NoContent)
                    throw new RESTException(response.StatusCode);
            }
            catch (Exception ex)
            {
                Debout.WriteException("AssignMagCard", ex);
                throw;
            }
            finally
            {
                Debout.WriteFunctionEnd("AssignMagCard");
            }
        }

        #endregion AssignMagCard

        #region PerformLookUp

        /// <summary>
        /// Perform Look Up based on the type and the text.
        /// </summary>
        /// <param name="reqId">Unique request Id (can be null)</param>
        /// <param name="searchText">Input text based on the lookupType.</param>
        /// <param name="lookupType">Lookup type</param>
        public void PerformLookUp(string reqId, string[] searchText, memberLookupType lookupType)
        {
            // string.Join throws on a null array, and this runs before the try block, so such a
            // failure is not written to the log.
            Debout.WriteFunctionStart("PerformLookUp", string.Join(",", searchText), lookupType);

            var uri = BuildUri("PerformLookUp");

            try
            {
                var json = new JObject
                {
                    {"reqId", reqId},
                    {"searchText", JToken.FromObject(searchText)},
                    {"lookupType", JToken.FromObject(lookupType)}
                };

                var request = new HttpRequest("POST", uri, json);
                HttpResponse response = Producer.SendHttpRequest(request);

                // The results are not returned here; only a 204 acknowledgement is expected from
                // this call.
                if (response.StatusCode != System.Net.HttpStatusCode.NoContent)
                {
                    throw new RESTException(response.StatusCode);
                }
            }
            catch (Exception ex)
            {
                Debout.WriteException("PerformLookUp", ex);
                throw;
            }

            // This end marker is skipped when an exception is rethrown, because there is no
            // finally block.
            Debout.WriteFunctionEnd("PerformLookUp");
        }

        #endregion PerformLookUp

        #region SupportedLookupTypes

        /// <summary>
        /// Returns the supported lookup types in an array.
        /// </summary>
        /// <returns>Array of supported lookup types.</returns>
        public memberLookupType[] SupportedLookupTypes()
        {
            var uri = BuildUri("SupportedLookupTypes");
            var request = new HttpRequest("POST", uri);

            HttpResponse response = Producer.SendHttpRequest(request);

            // This call is expected to answer 200 with a body, unlike the commands that expect
            // 204.
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                throw new RESTException(response);

            // The list is copied into a new array so the caller receives an array type.
            var value = response.GetValue<IList<memberLookupType>>();

            var lookupTypes = new memberLookupType[value.Count];
            for (var i = 0; i < value.Count; i++)
            {
                lookupTypes[i] = value[i];
            }

            return Debout.WriteFunctionReturning("SupportedLookupTypes", lookupTypes);
        }

        #endregion SupportedLookupTypes

        #region Ping

        /// <summary>
        /// Ping of the integration.
        /// </summary>
        /// <returns>
        /// An empty GUID.
        /// </returns>
        public Guid Ping()
        {
            // Returns Guid.Empty without contacting the server, so it does not check whether the
            // server is reachable.
            return Guid.Empty;
        }

        #endregion Ping

        #region DeleteCard

        /// <summary>
        /// Delete a card from a check
        /// </summary>
        /// <param name="reqId">Unique request Id (can be null)</param>
        /// <param name="checkId">Check id to associate the card to.</param>
        /// <param name="cardId">Card # or Member details as read from the Card.</param>
        /// <param name="empId">The operator ID account performing the operation. Used for auditing.</param>
        /// <param name="mgrApproval">If specified, this overrides employee properties and uses the entered employee credentials. Used when the operator does not have permission to perform the operation.</param>
        public void DeleteCard(string reqId, int checkId, string cardId, int empId, LoyaltyManagerOverride mgrApproval)
        {
            Debout.WriteFunctionStart("DeleteCard", reqId, checkId, cardId, empId, mgrApproval);

            try
            {
                var uri = BuildUri("DeleteCard");

                var json = new JObject
                {
                    {"reqId", reqId},
                    {"checkId", checkId},
                    {"cardId", cardId},
                    {"empId", empId},
                    {"mgrApproval", JToken.FromObject(mgrApproval ?? new LoyaltyManagerOverride())}
                };

                var request = new HttpRequest("POST", uri, json);
                HttpResponse response = Producer.SendHttpRequest(request);

                if (response.StatusCode != System.Net.HttpStatusCode.NoContent)
                    throw new RESTException(response.StatusCode);
            }
            catch (Exception ex)
            {
                Debout.WriteException("DeleteCard", ex);
                throw;
            }
            finally
            {
                Debout.WriteFunctionEnd("DeleteCard");
            }
        }

        #endregion DeleteCard

        #region RequestLoyaltyStatus

        /// <summary>
        /// Request the check loyalty status.
        /// </summary>
        /// <param name="checkId">Check id to query.</param>
        /// <param name="cardId">Card # or Member details as read from the Card.</param>
        /// <returns>Check loyalty status value.</returns>
        public int RequestLoyaltyStatus(int checkId, string cardId)
        {
            Debout.WriteFunctionStart("RequestLoyaltyStatus", checkId);

            try
            {
                var uri = BuildUri("RequestLoyaltyStatus");

                var json = new JObject
                {
                    {"checkId", checkId},
                    {"cardId", cardId}
                };

                var request = new HttpRequest("POST", uri, json);
                HttpResponse response = Producer.SendHttpRequest(request);

                // Only 200 counts as success here, because the status value comes back in the
                // response body.
                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                    throw new RESTException(response);

                var stats = response.GetValue<int>();

                return Debout.WriteFunctionReturning("RequestLoyaltyStatus", stats);
            }
            catch (Exception ex)
            {
                Debout.WriteException("RequestLoyaltyStatus", ex);
                throw;
            }
        }

        #endregion RequestLoyaltyStatus

        #region GetLoyaltyCheckInfo

        /// <summary>
        /// Queries the loyalty check information.
        /// </summary>
        /// <param name="checkId">Check id to query.</param>
        /// <param name="empId">The operator ID account performing the operation. Used for auditing.</param>
        /// <returns>An array of LoyaltyMemberCheckInfo if the check has members attached within the current session.</returns>
        public LoyaltyMemberCheckInfo[] GetLoyaltyCheckInfo(int checkId, int empId)
        {
            Debout.WriteFunctionStart("GetLoyaltyCheckInfo", checkId);

            try
            {
                var uri = BuildUri("GetLoyaltyCheckInfo");

                var json = new JObject
                {
                    {"checkId", checkId},
                    {"empId", empId}
                };

                var request = new HttpRequest("POST", uri, json);
                HttpResponse response = Producer.SendHttpRequest(request);

                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                    throw new RESTException(response);

                var value = response.GetValue<IList<LoyaltyMemberCheckInfo>>();

                // An empty list from the server gives an empty array, not null.
                var checkInfos = new LoyaltyMemberCheckInfo[value.Count];
                for (var i = 0; i < value.Count; i++)
                {
                    checkInfos[i] = value[i];
                }

                return Debout.WriteFunctionReturning("GetLoyaltyCheckInfo", checkInfos);
            }
            catch (Exception ex)
            {
                Debout.WriteException("GetLoyaltyCheckInfo", ex);
                throw;
            }
        }

        #endregion GetLoyaltyCheckInfo

        #region LoyaltyCallback

        #region LoyaltyCallbackEvent

        /// <summary>
        /// Left null on purpose: LoyaltyCallback tests for null to decide whether to refuse the
        /// approval itself, so this must not be given a default empty delegate like the other
        /// events.
        /// </summary>
        LoyaltyCallbackDelegate _loyaltyCallback;

        /// <summary>
        /// Event for loyalty callback requests.
        /// </summary>
        public event LoyaltyCallbackDelegate LoyaltyCallbackEvent
        {
            add { _loyaltyCallback += value; }
            remove { _loyaltyCallback -= value; }
        }

        #endregion LoyaltyCallbackEvent

        #endregion LoyaltyCallback

        #region LoyaltyCallbackComplete

        /// <summary>
        /// Respond to the loyalty calback request.
        /// </summary>
        /// <param name="response">Response with the approval status.</param>
        public void LoyaltyCallbackComplete(LoyaltyCallbackResponse response)
        {
            Debout.WriteFunctionStart("LoyaltyCallbackComplete", response);

            try
            {
                var uri = BuildUri("LoyaltyCallbackComplete");

                var json = new JObject
                {
                    {"response", JToken.FromObject(response)}
                };

                var request = new HttpRequest("POST", uri, json);
                HttpResponse httpResponse = Producer.SendHttpRequest(request);

                // The acknowledgement must be 204; anything else is raised to the caller.
                if (httpResponse.StatusCode != System.Net.HttpStatusCode.NoContent)
                    throw new RESTException(httpResponse.StatusCode);
            }
            catch (Exception ex)
            {
                Debout.WriteException("LoyaltyCallbackComplete", ex);
                throw;
            }
            finally
            {
                Debout.WriteFunctionEnd("LoyaltyCallbackComplete");
            }
        }

        #endregion LoyaltyCallbackComplete

        #endregion

        #region Private members...

        private string BuildUri(string endPoint)
        {
            // Builds "/EvreRioIntegration/{ServerHandlerId}/{endPoint}", for example
            // "/EvreRioIntegration/h1/DeleteCard" when the handler id is "h1".
            return string.Format(@"/{0}/{1}/{2}", ServerUriPrefix, ServerHandlerId, endPoint);
        }

        #region LoyaltyOperationResult Callback Handler

        /// <summary>
        /// Callback endpoint.
        /// </summary>
        /// <param name="p">The parameter.</param>
        /// <returns>Http status code.</returns>
        [RESTHandlerAttribute(@"^/LoyaltyOperationResultEvent$", RESTHandlerAttribute.MethodType.POST)]
        public System.Net.HttpStatusCode LoyaltyOperationResult(JObject p)
        {
            // The status stays 500 unless every step, including the subscribers, finishes without
            // throwing.
            var status = System.Net.HttpStatusCode.InternalServerError;

            try
            {
                Debout.WriteFunctionStart("LoyaltyOperationResult", p.ToString(Formatting.Indented));

                // GetValue returns null for a missing key, so a missing reqId or result field
                // throws here and the request is answered with 500.
                var reqId = p.GetValue("reqId").ToString();
                var result = JsonConvert.DeserializeObject<LoyaltyResult>(p.GetValue("result").ToString());

                // An exception thrown by a subscriber is caught below and also produces a 500
                // reply.
                _loyaltyOperationResult(reqId, result);

                status = System.Net.HttpStatusCode.NoContent;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so the caller always gets an HTTP status
                // back.
                Debout.WriteException("LoyaltyOperationResult", ex);
            }

            return Debout.WriteFunctionReturning("LoyaltyOperationResult", status);
        }

        #endregion LoyaltyOperationResult Callback Handler

        #region OpenUrl Callback Handler

        /// <summary>
        /// Callback endpoint.
        /// </summary>
        /// <param name="p">The parameter.</param>
        /// <returns>Http status code.</returns>
        [RESTHandlerAttribute(@"^/OpenUrlEvent", RESTHandlerAttribute.MethodType.POST)]
        public System.Net.HttpStatusCode OpenUrl(JObject p)
        {
            var status = System.Net.HttpStatusCode.InternalServerError;

            try
            {
                Debout.WriteFunctionStart("OpenUrl", p.ToString(Formatting.Indented));

                // termId must parse as an int; a missing or non-numeric value causes a 500 reply.
                var termId = int.Parse(p.GetValue("termId").ToString());
                var details = JsonConvert.DeserializeObject<OpenUrlEventInfo>(p.GetValue("details").ToString());

                _openUrl(termId, details);

                status = System.Net.HttpStatusCode.NoContent;
            }
            catch (Exception ex)
            {
                Debout.WriteException("OpenUrl", ex);
            }

            return Debout.WriteFunctionReturning("OpenUrl", status);
        }

        #endregion

        #region RefreshCheck Handler

        /// <summary>
        /// Callback endpoint.
        /// </summary>
        /// <param name="p">The parameter.</param>
        /// <returns>Http status code.</returns>
        [RESTHandlerAttribute(@"^/RefreshCheckEvent", RESTHandlerAttribute.MethodType.POST)]
        public System.Net.HttpStatusCode RefreshCheck(JObject p)
        {
            var status = System.Net.HttpStatusCode.InternalServerError;

            try
            {
                Debout.WriteFunctionStart("OpenUrl", p.ToString(Formatting.Indented));

                // Both termId and checkId must be present and numeric, or the reply is 500.
                var termId = int.Parse(p.GetValue("termId").ToString());
                var checkId = int.Parse(p.GetValue("checkId").ToString());

                _refreshCheck(termId, checkId);

                status = System.Net.HttpStatusCode.NoContent;
            }
            catch (Exception ex)
            {
                Debout.WriteException("RefreshCheck", ex);
            }

            return Debout.WriteFunctionReturning("RefreshCheck", status);
        }

        #endregion

        #region Loyalty Callback Handler

        /// <summary>
        /// Loyalty callback endpoint.
        /// </summary>
        /// <param name="p">The parameter.</param>
        /// <returns>Http status code.</returns>
        [RESTHandlerAttribute(@"^/LoyaltyCallbackEvent", RESTHandlerAttribute.MethodType.POST)]
        public System.Net.HttpStatusCode LoyaltyCallback(JObject p)
        {
            var status = System.Net.HttpStatusCode.InternalServerError;

            try
            {
                Debout.WriteFunctionStart("LoyaltyCallback", p.ToString(Formatting.Indented));

                var request = JsonConvert.DeserializeObject<LoyaltyCallbackRequest>(p.GetValue("request").ToString());

                // With no subscriber, the callback is refused at once by sending ApprovalStatus
                // false back to the server, so the request never stays unanswered.
                if (_loyaltyCallback == null)
                {
                    // This makes an outgoing request to the server while the incoming callback is
                    // still being handled; if it fails, the callback is answered with 500.
                    LoyaltyCallbackComplete(new LoyaltyCallbackResponse {ApprovalStatus = false});
                }
                else
                {
                    // A subscriber is expected to respond later through LoyaltyCallbackComplete;
                    // this handler sends 204 without waiting for that answer.
                    _loyaltyCallback(request);
                }

                status = System.Net.HttpStatusCode.NoContent;
            }
            catch (Exception ex)
            {
                Debout.WriteException("LoyaltyOperationResult", ex);
            }

            return Debout.WriteFunctionReturning("LoyaltyOperationResult", status);
        }

        #endregion Loyalty Callback Handler
        
        #endregion
    }
}
