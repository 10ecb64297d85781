/*
 * Turns the event-based loyalty interface into blocking calls. Most methods hand a request to
 * RequestThenWait, which tags it with a fresh id, subscribes to the interface's result event,
 * starts the request through the given callback and blocks until a result with that id arrives or
 * 90 seconds pass. RequestStoreConfiguration does the same with the configuration event, while
 * SupportedLookupTypes, RequestLoyaltyStatus and GetLoyaltyCheckInfo call the interface directly.
 */
using TelteBex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;

namespace SybeDorEnterpriseLoyaltyClient
{
    public class LoyaltyClient
    {
        public LoyaltyClient(ExternalLoyaltyInterface client)
        {
            this.client = client;
        }

        private ExternalLoyaltyInterface client;
        /// <summary>
        /// Shared wait limit for every blocking call, in seconds; 90 becomes 90000 ms for WaitOne.
        /// </summary>
        private int defaultTimeoutSeconds = 90;
        /// <summary>
        /// Blocks the calling thread until the result matching this request arrives, then returns
        /// its data as T or throws. A failure reason becomes a LoyaltyException carrying the
        /// reported error code and exception; an error raised while reading the result is rethrown
        /// as is; no matching result within the limit gives a TimeoutException.
        /// </summary>
        public T RequestThenWait<T>(Action<string> begin)
        {
            T result = default(T);
            Exception innerEx = null;
            string failure = null;
            ErrorCodes errorCode = ErrorCodes.OK;
            // A new GUID per call lets the handler ignore results of other requests in flight on
            // the same interface.
            string reqId = Guid.NewGuid().ToString();
            AutoResetEvent evt = new AutoResetEvent(false);
            LoyaltyOperationResult handler = (id, data) =>
            {
                // Results for other request ids are dropped without signalling, so this call keeps
                // waiting.
                if (id != reqId) return;

                try
                {
                    if (!string.IsNullOrEmpty(data.failureReason))
                    {
                        failure = data.failureReason;

                        innerEx = data.exception;
                         errorCode = data.errorCode;
                    }
                    else
                    {
                        try
                        {
                            // A null payload yields default(T), e.g. false for bool or null for a
                            // list; a payload of another type fails the cast and goes to the
                            // fallback below.
                            result = (T)(data.data ?? default(T));
                        }
                        catch (InvalidCastException)
                        {
                            // Round-trips the payload through JSON to rebuild it as T when it
                            // arrives as a different type with a matching shape.
                            result = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(Newtonsoft.Json.JsonConvert.SerializeObject(data.data));
                        }
                    }
                }
                catch(Exception exc)
                {
                    // Any error while converting is kept and rethrown on the waiting thread rather
                    // than lost inside the event.
                    innerEx = exc;
                }
                finally
                {
                    // Signals in finally so the waiting thread wakes even when conversion fails.
                    evt.Set();
                }
            };
            // Subscription comes before begin so a result raised during begin itself is not
            // missed.
            client.LoyaltyOperationResultEvent += handler;
            begin(reqId);
            if (!evt.WaitOne(defaultTimeoutSeconds * 1000))
                throw new TimeoutException();
            client.LoyaltyOperationResultEvent -= handler;
            // Failure is checked before innerEx, so an exception sent with a failure reason is
            // wrapped as inner, not thrown bare.
            if (!string.IsNullOrEmpty(failure))
                throw new LoyaltyException(failure, errorCode, innerEx);
            if (innerEx != null)
                throw innerEx;
            return result;
        }

        public DataTable PerformLookUp(string[] searchText, MemberLookupType lookupType)
        {
            return RequestThenWait<DataTable>((id) => client.PerformLookUp(id, searchText, lookupType));
        }

        public MemberLookupType[] SupportedLookupTypes()
        {
            return client.SupportedLookupTypes();
        }

        public IList<LoyaltyBonusPlanInfo> GetBonusPlanStandings(string memberId, bool availableItemsReturn, bool purchasedItemsReturn)
        {
            return RequestThenWait<List<LoyaltyBonusPlanInfo>>((id) => client.GetBonusPlanStandings(id, memberId, availableItemsReturn, purchasedItemsReturn));
        }

        public IDictionary<string,string> RequestStoreConfiguration()
        {
            IDictionary<string, string> result = null;
            AutoResetEvent evt = new AutoResetEvent(false);
            // Takes the configuration from an update event, cached or not, and wakes the wait.
            ConfigurationUpdated handler = (data, cached) =>
            {
                result = data;
                evt.Set();
            };
            client.ConfigurationUpdated += handler;
            client.RequestStoreConfiguration();
            if(!evt.WaitOne(defaultTimeoutSeconds * 1000))
                throw new TimeoutException();
            client.ConfigurationUpdated -= handler;
            return result;
        }

        public LoyaltyAssignmentInfo AddForgottenCard(int checkId, int empId, LoyaltyManagerApproval approval, IList<int> entries)
        {
            return RequestThenWait<LoyaltyAssignmentInfo>((id) => client.AddForgottenCard(id, checkId, empId, approval, entries));
        }

        public LoyaltyAssignmentInfo AssignCard(int checkId, string memberId, int employeeId, LoyaltyManagerApproval approval, IList<int> entries, bool redeemRewards)
        {
            return RequestThenWait<LoyaltyAssignmentInfo>((id) => client.AssignCard(id, checkId, memberId, employeeId, approval, entries, redeemRewards));
        }

        public LoyaltyAssignmentInfo AssignMagCard(int checkId, string magCardId, int employeeId, LoyaltyManagerApproval approval, IList<int> entries, bool redeemRewards)
        {
            return RequestThenWait<LoyaltyAssignmentInfo>((id) => client.AssignMagCard(id, checkId, magCardId, employeeId, approval, entries, redeemRewards));
        }

        public void DeleteCard(int checkId, string memberId, int employeeId, LoyaltyManagerApproval approval, out bool wasOnline)
        {
            wasOnline = RequestThenWait<bool>((id) => client.DeleteCard(id, checkId, memberId, employeeId, approval));
        }

        public void DeleteMagCard(int checkId, string memberId, int employeeId, LoyaltyManagerApproval approval, out bool wasOnline)
        {
            // Reduces the track data to a card number first, then removes it like a keyed card.
            string cardNumber = Utils.GetCardNumberFromTrack(memberId);
            DeleteCard(checkId, cardNumber, employeeId, approval, out wasOnline);
        }

        public ApplyCouponResultCode ApplyCoupon(int checkId, int compTypeId, double amount, int employeeId, string cardNumber, IList<int> entryIds, bool queued)
        {
            return RequestThenWait<ApplyCouponResultCode>((id) => client.ApplyCouponToCheck(id, checkId, compTypeId, amount, employeeId, cardNumber, entryIds, queued));
        }

        /// <summary>
        /// Whether or not a card is valid for this request
        /// </summary>
        public int RequestLoyaltyStatus(int checkId, string cardId)
        {
            return client.RequestLoyaltyStatus(checkId, cardId);
        }

        public LoyaltyMemberInfo GetMemberProfile(string cardId)
        {
            return RequestThenWait<LoyaltyMemberInfo>((id) => client.GetMemberProfile(id, cardId));
        }

        public LoyaltyReport GetReport(string cardId)
        {
            return RequestThenWait<LoyaltyReport>((id) => client.GetReport(id, cardId));
        }

        public LoyaltyAssignmentInfo AssignMemberless(int checkId, int employeeId)
        {
            return RequestThenWait<LoyaltyAssignmentInfo>((id) => client.AssignMemberless(id, checkId, employeeId));
        }

        public LoyaltyMemberCheckInfo[] GetLoyaltyCheckInfo(int checkId, int empId)
        {
            return client.GetLoyaltyCheckInfo(checkId, empId);
        }
    }
}
