/*
 * Answers loyalty web service requests locally while offline. SendRequestPayload picks a handler
 * by the payload's runtime type and casts the handler's result to the caller's TResult.
 * Submit-order requests go to the offline order manager, which stores them for later replay.
 * Sign-in returns a fixed offline member. Both apply-offers requests strip loyalty discounts from
 * a copy of the order through LoyaltyDiscountProcessor, and the number of discounts found picks
 * the status code. Message texts come from IOfflineTexts.
 */
using System;
using System.Collections.Generic;

using Zallenix.Loyalty.JALLAREL.WebService;
using Zallenix.Loyalty.JALLAREL.WebService.OfflineTransactions;

using App.OfflineOrders;
using App.Texts;
using LoyaltyDiscounts;

using TelteBex;

namespace OfflineRequestProcessing
{
    class OfflineLoyaltyProcessor : ILoyaltyOfflineProcessor
    {
        private ILogWriter _logWriter;
        private IOfflineTexts _offlineMessages;
        private IOfflineOrderManager _offlineManager;

        /// <summary>
        /// Built once in the constructor with the same log writer, and used by RemoveDiscounts for
        /// every apply-offers request.
        /// </summary>
        private LoyaltyDiscountProcessor DiscountProcessor { get; set; }

        public OfflineLoyaltyProcessor(IOfflineTexts offlineMessages, IOfflineOrderManager offlineManager, ILogWriter logWriter)
        {
            // All three dependencies are required, and a null argument throws before any field is
            // assigned.
            if (logWriter == null)
                throw new ArgumentNullException("logWriter");

            if (offlineMessages == null)
                throw new ArgumentNullException("offlineMessages");

            if (offlineManager == null)
                throw new ArgumentNullException("offlineManager");

            this._offlineMessages = offlineMessages;
            this._logWriter = logWriter;
            this._offlineManager = offlineManager;
            this.DiscountProcessor = new LoyaltyDiscountProcessor(logWriter);
        }

        #region ILoyaltyOfflineProcessor methods

        /// <summary>
        /// The type tests run in order, so a payload that passes more than one test takes the
        /// earlier branch. A null payload throws instead of getting the default result. The `as
        /// TResult` casts give null when the caller asks for a different result type, so the
        /// request gets the default result even though the handler already ran; for a submit, the
        /// order has still been handed to the manager.
        /// </summary>
        TResult ILoyaltyOfflineProcessor.SendRequestPayload<TResult>(EMN8Request payload, int employeeId, IMemberSession session)
        {
            TResult result = default(TResult);
            
            if (payload == null)
            {
                throw new ArgumentNullException("payload");
            }
            else if (payload is PosLoyaltySubmitOrderRequest)
            {
                result = ProcessSubmitOrderRequest(payload as PosLoyaltySubmitOrderRequest, employeeId, session) as TResult;
            }
            else if (payload is SignInLoyaltyMemberRequest)
            {
                result = ProcessSignInLoyaltyMemberRequest(payload as SignInLoyaltyMemberRequest) as TResult;
            }
            else if (payload is PosLoyaltyApplyOffersFromPOSRequest)
            {
                result = ProcessApplyOffersFromPOSRequest(payload as PosLoyaltyApplyOffersFromPOSRequest) as TResult;
            }
            else if (payload is PosLoyaltyApplyOffersRequest)
            {
                result = ProcessApplyOffersRequest(payload as PosLoyaltyApplyOffersRequest) as TResult;
            }

            // Default result
            if (result == null)
            {
                // Unrecognised or mismatched requests get status 8392448 with the close-check message.
                result = new TResult();
            
                result.StatusCode = 8392448;
                result.ResultDescription = _offlineMessages.GetCloseCheckMessage();
            }

            return result;
        }

        #endregion

        #region  Loyalty Request Processing Methods

        private PosLoyaltySubmitOrderResult ProcessSubmitOrderRequest(PosLoyaltySubmitOrderRequest request, int employeeId, IMemberSession session)
        {
            _logWriter.WriteFunctionStart("Offline.SubmitOrder");

            // The manager logs its own save failures, so this result is the same whether or not
            // the order was written to disk.
            _offlineManager.SubmitOrderRequest(request.Order, session, employeeId);

            return new PosLoyaltySubmitOrderResult
            {
                StatusCode = 8392449,
                ResultDescription = _offlineMessages.GetCloseCheckMessage(),
            };
        }

        private SignInLoyaltyMemberResult ProcessSignInLoyaltyMemberRequest(SignInLoyaltyMemberRequest request)
        {
            // The request is never read: every sign-in gets the same member marked OFFLINE, with
            // zero points and an empty discount list.
            _logWriter.WriteFunctionStart("Offline.SignIn");

            return new SignInLoyaltyMemberResult
            {
                AccountStatus = "OFFLINE",
                DiscountItems = new List<DiscountItem>(),
                FirstName = "Loyalty",
                LastName = "Offline",
                LoyaltyPointsBalance = 0,
                ShortCode = "OFFLINE"
            };
        }

        /// <summary>
        /// originalCount is what RemoveLoyaltyDiscounts returns for the order. It selects the status
        /// code of the apply-offers results.
        /// </summary>
        private Order RemoveDiscounts(Order order, out int originalCount)
        {
            // Removal runs on the object CopyOrder returns rather than on the order passed in, and
            // that object is the one put into the result.
            Order orderWithoutDiscounts = LoyaltyDiscountProcessor.CopyOrder(order);            
            originalCount = DiscountProcessor.RemoveLoyaltyDiscounts(orderWithoutDiscounts);

            return orderWithoutDiscounts;
        }

        private PosLoyaltyApplyOffersFromPOSResult ProcessApplyOffersFromPOSRequest(PosLoyaltyApplyOffersFromPOSRequest payload)
        {
            _logWriter.WriteFunctionStart("Offline.ApplyOffersFromPOS");

            int originalDiscountCount;
            // Example: an order carrying two loyalty discounts gives a count of 2 and status
            // 8392448, while an order with none gives 0 and 8392449.
            return new PosLoyaltyApplyOffersFromPOSResult
            {
                Order = RemoveDiscounts(payload.Order, out originalDiscountCount),
                StatusCode = originalDiscountCount > 0 ? 8392448 : 8392449,
                ResultDescription = _offlineMessages.GetGenericMessage()
            };
        }

        private PosLoyaltyApplyOffersResult ProcessApplyOffersRequest(PosLoyaltyApplyOffersRequest payload)
        {
            _logWriter.WriteFunctionStart("Offline.ApplyOffers");

            int originalDiscountCount;
            // Uses the same status mapping and message as the from-POS handler; only the request
            // and result types differ.
            return new PosLoyaltyApplyOffersResult
            {
                Order = RemoveDiscounts(payload.Order, out originalDiscountCount),
                StatusCode = originalDiscountCount > 0 ? 8392448 : 8392449,
                ResultDescription = _offlineMessages.GetGenericMessage()
            };
        }

        #endregion
    }
}
