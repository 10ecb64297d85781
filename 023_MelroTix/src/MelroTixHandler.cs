/*
 * Bridges ExternalLoyaltyInterface calls to a remote loyalty service over HTTP. Each outgoing
 * method packs its arguments into a JObject and POSTs it to
 * "/AtgEnterpriseLoyalty/{ServerHandlerId}/{method}" through the base class Producer, then checks
 * for one expected status code. Methods that carry a reqId want 204 and read no body; the three
 * synchronous queries want 200 and return values from the body. The service posts data back to the
 * two RESTHandler routes, which deserialize the body and invoke subscriber delegates held in
 * instance fields. Custom event accessors add and remove those subscribers with compare-exchange
 * loops, so concurrent subscriptions are not lost.
 */
using System;
using System.Net;
using System.Collections.Generic;
using SybeDorEnterpriseLoyaltyClient;
using SyveTix.REST;
using SyveTix.Http;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace MelroTix
{
	/// <summary>
	/// Instances come from MelroTixFactory.GetClient, one per router handler id. The base class
	/// supplies Producer and ServerHandlerId, which every outgoing call uses.
	/// </summary>
	internal class MelroTixHandler : RESTRouterHandlerClient, ExternalLoyaltyInterface
	{
		/// <summary>
		/// Backing list for LoyaltyCallbackEvent. Unlike the two subscriber fields below, it has no
		/// no-op initial value.
		/// </summary>
		LoyaltyCallbackDelegate calloutCallback = null;
		static LoyaltyOperationResult loyaltyOperationResultEvent = null;
		static ConfigurationUpdated configurationUpdatedEvent = null;

		/// <summary>
		/// Starts as an empty anonymous method, so the routes can invoke it without a null check
		/// while nobody has subscribed. Removing subscribers through the event accessor leaves this
		/// no-op in place, because Delegate.Remove only strips the handlers it is given.
		/// </summary>
		LoyaltyOperationResult loyaltyOperationResultEventSubscribers = delegate(string param0, LoyaltyResult param1) { };
		ConfigurationUpdated configurationUpdatedEventSubscribers = delegate(IDictionary<string, string> param0, bool param1) { };
		
		#region IPC constructor

		/// <summary>
		/// Adds nothing beyond the base constructor, which receives the producer factory and
		/// handler id that the router passed to the factory.
		/// </summary>
		public MelroTixHandler(HttpProducerFactoryBase producerFactory, string handlerId)
			: base(producerFactory, handlerId)
		{
		}

		#endregion

		#region REST Properties

		/// <summary>
		/// Distinct from ServerUriPrefix below. Outgoing request paths are built from
		/// ServerUriPrefix, not from this value.
		/// </summary>
		public override string UriPrefix
		{
			get { return "AtgEnterpriseLoyaltyClient"; }
		}

		public override string ServerUriPrefix
		{
			// Matches MelroTixFactory.ServerUriPrefix, and BuildUri puts it first in every
			// outgoing path.
			get { return "AtgEnterpriseLoyalty"; }
		}

		/// <summary>
		/// For example, with a handler id of "h1", BuildUri("GetReport") gives
		/// "/AtgEnterpriseLoyalty/h1/GetReport".
		/// </summary>
		private string BuildUri(string endPoint)
		{
			// endPoint is inserted without escaping, so it must be a plain path segment; every
			// caller here passes its own method name as a literal.
			return String.Format("/{0}/{1}/{2}", ServerUriPrefix, ServerHandlerId, endPoint);
		} 

		#endregion

		#region ExternalLoyaltyInterface Routes

		/// <summary>
		/// The anchored pattern matches only this exact path. The body must carry reqId and a
		/// nested result object.
		/// </summary>
		[RESTHandler("^/LoyaltyOperationResultEvent$", RESTHandlerAttribute.MethodType.POST)]
		public HttpStatusCode LoyaltyOperationResult(JObject p)
		{
			// Starts at 500, so any exception before the subscribers return leaves 500 as the
			// reply to the sender.
			HttpStatusCode rv = HttpStatusCode.InternalServerError;

			try
			{
				// The whole body is logged before parsing, so a malformed payload still reaches
				// the log.
				Debout.WriteFunctionStart("LoyaltyOperationResult", p.ToString(Formatting.Indented));

				// GetValue returns null when reqId is absent; ToString on that null throws, and
				// the catch below answers with 500.
				string reqId = p.GetValue("reqId").ToString();
				// The nested result token is turned back into JSON text and deserialized into
				// LoyaltyResult. For example, {"reqId":"r1","result":{...}} passes "r1" and the
				// parsed result to subscribers.
				LoyaltyResult result = JsonConvert.DeserializeObject<LoyaltyResult>(p.GetValue("result").ToString());
				// Subscribers run synchronously on the request thread in subscription order. An
				// exception from one skips the rest and turns the reply into 500.
				loyaltyOperationResultEventSubscribers(reqId, result);

				// 204 is set only after every subscriber has returned.
				rv = HttpStatusCode.NoContent;
			}
			catch (Exception e)
			{
				Debout.WriteException("LoyaltyOperationResult", e, "LoyaltyOperationResult");
			}

			return Debout.WriteFunctionReturning("LoyaltyOperationResult", rv);
		}

		/// <summary>
		/// Same shape as the result route: the reply is 500 unless parsing and every subscriber
		/// succeed, then 204.
		/// </summary>
		[RESTHandler("^/ConfigurationUpdated$", RESTHandlerAttribute.MethodType.POST)]
		public HttpStatusCode ConfigurationUpdatedResult(JObject p)
		{
			HttpStatusCode rv = HttpStatusCode.InternalServerError;

			try
			{
				Debout.WriteFunctionStart("ConfigurationUpdated", p.ToString(Formatting.Indented));

				// loyaltyConfigData must be a flat JSON object such as {"storeId":"12"}; a nested
				// object or array as a value makes deserialization throw, giving 500.
				var loyaltyConfigData = JsonConvert.DeserializeObject<IDictionary<string, string>>(p.GetValue("loyaltyConfigData").ToString());
				var cached = p.Value<bool>("cached");

				// Subscribers run in order on this thread, and any exception among them yields
				// 500.
				configurationUpdatedEventSubscribers(loyaltyConfigData, cached);

				rv = HttpStatusCode.NoContent;
			}
			catch (Exception e)
			{
				Debout.WriteException("LoyaltyOperationResult", e, "ConfigurationUpdatedResult");
			}

			return Debout.WriteFunctionReturning("LoyaltyOperationResult", rv);
		} 

		#endregion

		#region ExternalLoyaltyInterface Events

		/// <summary>
		/// These accessors do what the compiler generates for a field-like event, but on the named
		/// field that the route invokes directly.
		/// </summary>
		public event LoyaltyOperationResult LoyaltyOperationResultEvent
		{
			add
			{
				LoyaltyOperationResult prevHander;
				LoyaltyOperationResult newHandler;
				do
				{
					// Snapshot the current list. If another thread swaps the field before
					// CompareExchange, the returned value differs from this snapshot and the loop
					// retries with the fresh list.
					prevHander = loyaltyOperationResultEventSubscribers;
					// Combine builds a new multicast delegate instead of changing the old one, so
					// a route already invoking the snapshot sees a consistent list.
					newHandler = (LoyaltyOperationResult)Delegate.Combine(prevHander, value);
				}
				while (prevHander != System.Threading.Interlocked.CompareExchange(ref loyaltyOperationResultEventSubscribers, newHandler, prevHander));
			}
			remove
			{
				LoyaltyOperationResult prevHander;
				LoyaltyOperationResult newHandler;
				do
				{
					prevHander = loyaltyOperationResultEventSubscribers;
					// Remove drops the last matching occurrence, so a handler added twice needs
					// two removals. Removing a handler that was never added leaves the list
					// unchanged, and the loop exits on its first pass.
					newHandler = (LoyaltyOperationResult)Delegate.Remove(prevHander, value);
				}
				while (prevHander != System.Threading.Interlocked.CompareExchange(ref loyaltyOperationResultEventSubscribers, newHandler, prevHander));
			}
		}

		/// <summary>
		/// Same lock-free pattern, over the configuration subscriber field.
		/// </summary>
		public event ConfigurationUpdated ConfigurationUpdated
		{
			add
			{
				ConfigurationUpdated prevHander;
				ConfigurationUpdated newHandler;
				do
				{
					prevHander = configurationUpdatedEventSubscribers;
					newHandler = (ConfigurationUpdated)Delegate.Combine(prevHander, value);
				}
				while (prevHander != System.Threading.Interlocked.CompareExchange(ref configurationUpdatedEventSubscribers, newHandler, prevHander));
			}
			remove
			{
				ConfigurationUpdated prevHander;
				ConfigurationUpdated newHandler;
				do
				{
					prevHander = configurationUpdatedEventSubscribers;
					newHandler = (ConfigurationUpdated)Delegate.Remove(prevHander, value);
				}
				while (prevHander != System.Threading.Interlocked.CompareExchange(ref configurationUpdatedEventSubscribers, newHandler, prevHander));
			}
		} 
		#endregion

		#region ExternalLoyaltyInterface methods

		/// <summary>
		/// Only the acknowledgement is checked; nothing is read from the reply body.
		/// </summary>
		public void PerformLookUp(string reqId, string[] searchText, MemberLookupType lookupType)
		{
			// Only searchText is logged, not reqId or lookupType.
			Debout.WriteFunctionStart("PerformLookUp", searchText);
			string uri = this.BuildUri("PerformLookUp");

			try
			{
				JObject arg = new JObject();
				arg["reqId"] = reqId;
				arg["searchText"] = JToken.FromObject(searchText);
				// Sent as the enum's underlying integer, so renumbering MemberLookupType changes
				// what the service receives.
				arg["lookupType"] = (int)lookupType;
				HttpRequest request = new HttpRequest("POST", uri, arg);
				HttpResponse response = Producer.SendHttpRequest(request);
				// Any status other than 204, including 200, counts as failure. It is thrown as
				// RESTException, then logged and rethrown below.
				if (response.StatusCode != HttpStatusCode.NoContent)
				{
					throw new RESTException(response.StatusCode);
				}
			}
			catch (Exception ex)
			{
				Debout.WriteException("PerformLookUp", ex, "PerformLookUp");
				// throw; keeps the original stack trace. There is no finally, so WriteFunctionEnd
				// below runs only on success.
				throw;
			}

			Debout.WriteFunctionEnd("PerformLookUp");
		}

		/// <summary>
		/// Synchronous query: posts no body and expects 200 with a JSON list of lookup types.
		/// </summary>
		public MemberLookupType[] SupportedLookupTypes()
		{
			Debout.WriteFunctionStart("SupportedLookupTypes");
			string uri = this.BuildUri("SupportedLookupTypes");

			try
			{
				HttpRequest request = new HttpRequest("POST", uri);
				HttpResponse response = Producer.SendHttpRequest(request);

                if (response.StatusCode != HttpStatusCode.OK)
				{
					throw new RESTException( response.StatusCode);
				}

				IList<MemberLookupType> retVal = response.GetValue<IList<MemberLookupType>>();

				// Copies the deserialized list into an array of the same length. For example,
				// three types in the body give a three-element array, and an empty list gives an
				// empty array.
				MemberLookupType[] result = new MemberLookupType[retVal.Count];
				for (int i = 0; i < retVal.Count; i++)
					result[i] = retVal[i];

				return result;
			}
			catch (Exception ex)
			{
				Debout.WriteException("SupportedLookupTypes", ex, "SupportedLookupTypes");
				throw;
			}
			finally
			{
				// The finally logs the end on both success and failure, unlike PerformLookUp.
				Debout.WriteFunctionEnd("SupportedLookupTypes");
			}
		}

		/// <summary>
		/// Sends no body and reads nothing from the 204 reply. Configuration data reaches this
		/// client through ConfigurationUpdatedResult.
		/// </summary>
		public void RequestStoreConfiguration()
		{
			Debout.WriteFunctionStart("RequestStoreConfiguration");
			string uri = this.BuildUri("RequestStoreConfiguration");

			try
			{
				HttpRequest request = new HttpRequest("POST", uri);
				HttpResponse response = Producer.SendHttpRequest(request);
				if (response.StatusCode != HttpStatusCode.NoContent)
				{
					throw new RESTException(response.StatusCode);
				}
			}
			catch (Exception ex)
			{
				Debout.WriteException("GetStoreConfiguration", ex, "RequestStoreConfiguration");
				throw;
			}

			Debout.WriteFunctionEnd("GetStoreConfiguration");
		}

		/// <summary>
		/// Both flags go out as JSON booleans. The standings are not in the reply, which must be
		/// 204.
		/// </summary>
		public void GetBonusPlanStandings(string reqId, string memberId, bool availableItemsReturn, bool purchasedItemsReturn)
		{
			Debout.WriteFunctionStart("GetBonusPlanStandings", reqId, memberId, availableItemsReturn, purchasedItemsReturn);
			try
			{
				string uri = this.BuildUri("GetBonusPlanStandings");

				JObject arg = new JObject();

				arg["reqId"] = reqId;
				arg["memberId"] = memberId;
				arg["availableItemsReturn"] = availableItemsReturn;
				arg["purchasedItemsReturn"] = purchasedItemsReturn;

				HttpRequest request = new HttpRequest("POST", uri, arg);
				HttpResponse response = Producer.SendHttpRequest(request);
				if (response.StatusCode != HttpStatusCode.NoContent)
				{
					throw new RESTException(response.StatusCode);
				}
			}
			catch (Exception ex)
			{
				Debout.WriteException("GetBonusPlanStandings", ex, "GetBonusPlanStandings");
				throw;
			}
			finally
			{
				Debout.WriteFunctionEnd("GetBonusPlanStandings");
			}
		}

		public void AddForgottenCard(string reqId, int checkId, int empId, LoyaltyManagerApproval mgrApproval, IList<int> entries)
		{
			Debout.WriteFunctionStart("AddForgottenCard", reqId, checkId, empId, mgrApproval, entries);
			try
			{
				string uri = this.BuildUri("AddForgottenCard");

				JObject arg = new JObject();

				arg["reqId"] = reqId;
				arg["checkId"] = checkId;
				arg["empId"] = empId;
				// A null approval is replaced by a default-constructed LoyaltyManagerApproval, so
				// mgrApproval is always sent as an object, never null.
				arg["mgrApproval"] = JToken.FromObject(mgrApproval ?? new LoyaltyManagerApproval());
				// Null entries become an empty JSON array; for example, entries {3, 7} become
				// [3,7].
				if (entries != null)
					arg["entries"] = new JArray(entries);
				else
					arg["entries"] = new JArray();

				HttpRequest request = new HttpRequest("POST", uri, arg);
				HttpResponse response = Producer.SendHttpRequest(request);
				if (response.StatusCode != HttpStatusCode.NoContent)
				{
					throw new RESTException(response.StatusCode);
				}

			}
			catch (Exception ex)
			{
				Debout.WriteException("AddForgottenCard", ex, "AddForgottenCard");
				throw;
			}
			finally
			{
				Debout.WriteFunctionEnd("AddForgottenCard");
			}
		}

		public void ApplyCouponToCheck(string reqId, int checkId, int compTypeId, double amount, int employeeId, string cardNumber, IList<int> entryIds, bool queued)
		{
			Debout.WriteFunctionStart("ApplyCouponToCheck", reqId, checkId, compTypeId, amount, employeeId, cardNumber, entryIds, queued);
			try
			{
				string uri = this.BuildUri("ApplyCouponToCheck");

				JObject arg = new JObject();

				arg["reqId"] = reqId;
				arg["checkId"] = checkId;
				arg["compTypeId"] = compTypeId;
				// amount is already a double, so the cast changes nothing; it is written as a JSON
				// number such as 2.5.
				arg["amount"] = (double)amount;  
				arg["employeeId"] = employeeId;
				arg["cardNumber"] = cardNumber;
				// Unlike AddForgottenCard and AssignCard, missing ids are sent as an explicit
				// null. So null gives "entryIds":null, while an empty list gives "entryIds":[].
				arg["entryIds"] = entryIds != null ? JToken.FromObject(entryIds) : new JValue((object)null);
				arg["queued"] = queued;
				

				HttpRequest request = new HttpRequest("POST", uri, arg);
				HttpResponse response = Producer.SendHttpRequest(request);
				if (response.StatusCode != HttpStatusCode.NoContent)
				{
					throw new RESTException(response.StatusCode);
				}
			}
			catch (Exception ex)
			{
				Debout.WriteException("ApplyCouponToCheck", ex, "ApplyCouponToCheck");
				throw;
			}
			finally
			{
				Debout.WriteFunctionEnd("ApplyCouponToCheck");
			}
		}

        /// <summary>
        /// Sends the card under the key cardId. AssignMagCard below sends the same fields with
        /// magCard in its place, and the key names must match what the service reads.
        /// </summary>
        public void AssignCard(string reqId, int checkId, string cardId, int empId, LoyaltyManagerApproval mgrApproval, IList<int> entries, bool redeemRewards)
		{
			Debout.WriteFunctionStart("AssignCard", reqId, checkId, cardId, empId, mgrApproval, entries, redeemRewards);
			try
			{
				string uri = this.BuildUri("AssignCard");

				JObject arg = new JObject();

				arg["reqId"] = reqId;
				arg["checkId"] = checkId;
				arg["cardId"] = cardId;
				arg["empId"] = empId;
				arg["mgrApproval"] = JToken.FromObject(mgrApproval ?? new LoyaltyManagerApproval());
				arg["redeemRewards"] = redeemRewards;
				if (entries != null)
					arg["entries"] = new JArray(entries);
				else
					arg["entries"] = new JArray();

				HttpRequest request = new HttpRequest("POST", uri, arg);
				HttpResponse response = Producer.SendHttpRequest(request);
				if (response.StatusCode != HttpStatusCode.NoContent)
				{
					throw new RESTException(response.StatusCode);
				}
			}
			catch (Exception ex)
			{
				Debout.WriteException("AssignCard", ex, "AssignCard");
				throw;
			}
			finally
			{
				Debout.WriteFunctionEnd("AssignCard");
			}
		}

        /// <summary>
        /// Same body as AssignCard except the card goes under magCard. The null fallbacks for
        /// approval and entries are the same.
        /// </summary>
        public void AssignMagCard(string reqId, int checkId, string magCard, int empId, LoyaltyManagerApproval mgrApproval, IList<int> entries, bool redeemRewards)
		{
			Debout.WriteFunctionStart("AssignMagCard", reqId, checkId, magCard, empId, mgrApproval, entries, redeemRewards);
			try
			{
				string uri = this.BuildUri("AssignMagCard");

				JObject arg = new JObject();

				arg["reqId"] = reqId;
				arg["checkId"] = checkId;
				arg["magCard"] = magCard;
				arg["empId"] = empId;
				arg["mgrApproval"] = JToken.FromObject(mgrApproval ?? new LoyaltyManagerApproval());
				arg["redeemRewards"] = redeemRewards;
				if (entries != null)
					arg["entries"] = new JArray(entries);
				else
					arg["entries"] = new JArray();

				HttpRequest request = new HttpRequest("POST", uri, arg);
				HttpResponse response = Producer.SendHttpRequest(request);
				if (response.StatusCode != HttpStatusCode.NoContent)
				{
					throw new RESTException(response.StatusCode);
				}
			}
			catch (Exception ex)
			{
				Debout.WriteException("AssignMagCard", ex, "AssignMagCard");
				throw;
			}
			finally
			{
				Debout.WriteFunctionEnd("AssignMagCard");
			}
		}

		/// <summary>
		/// Uses the same approval fallback as AssignCard but sends no entries or redeemRewards.
		/// </summary>
		public void DeleteCard(string reqId, int checkId, string cardId, int empId, LoyaltyManagerApproval mgrApproval)
		{
			Debout.WriteFunctionStart("DeleteCard", reqId, checkId, cardId, empId, mgrApproval);
			try
			{
				string uri = this.BuildUri("DeleteCard");

				JObject arg = new JObject();

				arg["reqId"] = reqId;
				arg["checkId"] = checkId;
				arg["cardId"] = cardId;
				arg["empId"] = empId;
				arg["mgrApproval"] = JToken.FromObject(mgrApproval ?? new LoyaltyManagerApproval());

				HttpRequest request = new HttpRequest("POST", uri, arg);
				HttpResponse response = Producer.SendHttpRequest(request);
				if (response.StatusCode != HttpStatusCode.NoContent)
				{
					throw new RESTException(response.StatusCode);
				}
			}
			catch (Exception ex)
			{
				Debout.WriteException("DeleteCard", ex, "DeleteCard");
				throw;
			}
			finally
			{
				Debout.WriteFunctionEnd("DeleteCard");
			}
		}

		/// <summary>
		/// Sends only reqId and cardId; the profile is not in the reply, which must be 204.
		/// </summary>
		public void GetMemberProfile(string reqId, string cardId)
		{
			Debout.WriteFunctionStart("GetMemberProfile", reqId, cardId);
			try
			{
				string uri = this.BuildUri("GetMemberProfile");

				JObject arg = new JObject();

				arg["reqId"] = reqId;
				arg["cardId"] = cardId;

				HttpRequest request = new HttpRequest("POST", uri, arg);
				HttpResponse response = Producer.SendHttpRequest(request);
				if (response.StatusCode != HttpStatusCode.NoContent)
				{
					throw new RESTException(response.StatusCode);
				}
			}
			catch (Exception ex)
			{
				Debout.WriteException("GetMemberProfile", ex, "GetMemberProfile");
				throw;
			}
			finally
			{
				Debout.WriteFunctionEnd("GetMemberProfile");
			}
		}

		public void GetReport(string reqId, string cardId)
		{
			// cardId is sent but not logged. As in PerformLookUp, WriteFunctionEnd is skipped when
			// an exception is rethrown.
			Debout.WriteFunctionStart("GetReport", reqId);
			string uri = this.BuildUri("GetReport");

			try
			{
				JObject arg = new JObject();

				arg["reqId"] = reqId;
				arg["cardId"] = cardId;

				HttpRequest request = new HttpRequest("POST", uri, arg);
				HttpResponse response = Producer.SendHttpRequest(request);
				if (response.StatusCode != HttpStatusCode.NoContent)
				{
					throw new RESTException(response.StatusCode);
				}
			}
			catch (Exception ex)
			{
				Debout.WriteException("GetReport", ex, "GetReport");
				throw;
			}

			Debout.WriteFunctionEnd("GetReport");
		}

		public void AssignMemberless(string reqId, int checkId, int employeeId)
		{
			Debout.WriteFunctionStart("AssignMemberless", reqId, checkId, employeeId);
			string uri = this.BuildUri("AssignMemberless");

			try
			{
				JObject arg = new JObject();

				arg["reqId"] = reqId;
				arg["checkId"] = checkId;
				// The key is employeeId, not empId as in AssignCard; each endpoint's keys must
				// match what the service reads for that endpoint.
				arg["employeeId"] = employeeId;

				HttpRequest request = new HttpRequest("POST", uri, arg);
				HttpResponse response = Producer.SendHttpRequest(request);
				if (response.StatusCode != HttpStatusCode.NoContent)
				{
					throw new RESTException(response.StatusCode);
				}
			}
			catch (Exception ex)
			{
				Debout.WriteException("AssignMemberless", ex, "AssignMemberless");
				throw;
			}

			Debout.WriteFunctionEnd("AssignMemberless");
		} 

		public void AcceptRewards(string reqId, int checkId, IList<LoyaltyAcceptedReward> acceptedRewards, IList<LoyaltyRejectedReward> rejectedAwards)
		{
			Debout.WriteFunctionStart("AcceptRewards", reqId, checkId, acceptedRewards, rejectedAwards);
			try
			{
				string uri = this.BuildUri("AcceptRewards");

				JObject arg = new JObject();

				arg["reqId"] = reqId;
				arg["checkId"] = checkId;
				// Null lists are replaced by empty arrays before FromObject, so both keys always
				// hold JSON arrays.
				arg["acceptedRewards"] = JToken.FromObject(acceptedRewards ?? new LoyaltyAcceptedReward[0]);
				arg["rejectedAwards"] = JToken.FromObject(rejectedAwards ?? new LoyaltyRejectedReward[0]);

				HttpRequest request = new HttpRequest("POST", uri, arg);
				HttpResponse response = Producer.SendHttpRequest(request);
				if (response.StatusCode != HttpStatusCode.NoContent)
				{
					throw new RESTException(response.StatusCode);
				}
			}
			catch (Exception ex)
			{
				Debout.WriteException("AcceptRewards", ex, "AcceptRewards");
				throw;
			}
			finally
			{
				Debout.WriteFunctionEnd("AcceptRewards");
			}
		}

		/// <summary>
		/// Synchronous: expects 200 with the status in the body.
		/// </summary>
		public int RequestLoyaltyStatus(int checkId, string cardId)
		{
			// Carries no reqId: this call blocks until the service replies and returns the answer
			// directly.
			Debout.WriteFunctionStart("RequestLoyaltyStatus", checkId);
			try
			{
				string uri = this.BuildUri("RequestLoyaltyStatus");

				JObject arg = new JObject();

				arg["checkId"] = checkId;
				arg["cardId"] = cardId;

				HttpRequest request = new HttpRequest("POST", uri, arg);
				HttpResponse response = Producer.SendHttpRequest(request);
				if (response.StatusCode != HttpStatusCode.OK)
				{
					throw new RESTException(response.StatusCode);
				}
				// GetValue<int> reads the body as an integer. A body that cannot be converted
				// throws, and is logged and rethrown like a status failure.
				return response.GetValue<int>();
			}
			catch (Exception ex)
			{
				Debout.WriteException("RequestLoyaltyStatus", ex, "RequestLoyaltyStatus");
				throw;
			}
			finally
			{
				Debout.WriteFunctionEnd("RequestLoyaltyStatus");
			}
		}

		/// <summary>
		/// Synchronous: expects 200 with a JSON list of the cards on the check.
		/// </summary>
		public TelteBex.LoyaltyMemberCheckInfo[] GetLoyaltyCheckInfo(int checkId, int empId)
		{
			Debout.WriteFunctionStart("GetLoyaltyCheckInfo", checkId, empId);
			try
			{
				string uri = this.BuildUri("GetLoyaltyCheckInfo");

				JObject arg = new JObject();

				arg["checkId"] = checkId;
				arg["empId"] = empId;

				HttpRequest request = new HttpRequest("POST", uri, arg);
				HttpResponse response = Producer.SendHttpRequest(request);
				if (response.StatusCode != HttpStatusCode.OK)
				{
					throw new RESTException(response.StatusCode);
				}

				// Same copy-to-array step as SupportedLookupTypes: the returned array has one
				// element per entry in the body list.
				IList<TelteBex.LoyaltyMemberCheckInfo> retVal = response.GetValue<IList<TelteBex.LoyaltyMemberCheckInfo>>();

				TelteBex.LoyaltyMemberCheckInfo[] result = new TelteBex.LoyaltyMemberCheckInfo[retVal.Count];
				for (int i = 0; i < retVal.Count; i++)
					result[i] = retVal[i];

				return result;
			}
			catch (Exception ex)
			{
				Debout.WriteException("GetLoyaltyCheckInfo", ex, "GetLoyaltyCheckInfo");
				throw;
			}
			finally
			{
				Debout.WriteFunctionEnd("GetLoyaltyCheckInfo");
			}
		}

		/// <summary>
		/// Sends the POS answer to a callout back to the service.
		/// </summary>
		public void LoyaltyCallbackComplete(LoyaltyCallbackResponse response)
		{
			Debout.WriteFunctionStart("LoyaltyCallbackComplete", response);
			try
			{
				string uri = this.BuildUri("LoyaltyCallbackComplete");

				JObject arg = new JObject();

				// The whole callback response is serialized under the single key response.
				arg["response"] = JToken.FromObject(response);

				HttpRequest request = new HttpRequest("POST", uri, arg);
				// Named httpResponse because response is already the parameter.
				HttpResponse httpResponse = Producer.SendHttpRequest(request);
				if (httpResponse.StatusCode != HttpStatusCode.NoContent)
				{
					throw new RESTException(httpResponse.StatusCode);
				}
			}
			catch (Exception ex)
			{
				Debout.WriteException("LoyaltyCallbackComplete", ex, "LoyaltyCallbackComplete");
				throw;
			}
			finally
			{
				Debout.WriteFunctionEnd("LoyaltyCallbackComplete");
			}
		}

		#region CRMCallout

		/// <summary>
		/// Same compare-exchange accessors, over calloutCallback. Because that field starts null,
		/// the first add stores value itself, since Combine(null, d) returns d. Removing the last
		/// handler sets the field back to null.
		/// </summary>
		public event LoyaltyCallbackDelegate LoyaltyCallbackEvent
		{
			add
			{
				LoyaltyCallbackDelegate prevHander;
				LoyaltyCallbackDelegate newHandler;
				do
				{
					prevHander = calloutCallback;
					newHandler = (LoyaltyCallbackDelegate)Delegate.Combine(prevHander, value);
				}
				while (prevHander != System.Threading.Interlocked.CompareExchange(ref calloutCallback, newHandler, prevHander));
			}
			remove
			{
				LoyaltyCallbackDelegate prevHander;
				LoyaltyCallbackDelegate newHandler;
				do
				{
					prevHander = calloutCallback;
					newHandler = (LoyaltyCallbackDelegate)Delegate.Remove(prevHander, value);
				}
				while (prevHander != System.Threading.Interlocked.CompareExchange(ref calloutCallback, newHandler, prevHander));
			}
		}

		#endregion

		#endregion
	}
}
