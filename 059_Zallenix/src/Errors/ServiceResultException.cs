using System;
using Zallenix.Loyalty.JALLAREL.WebService;

namespace Errors
{
    /// <summary>
    /// Carries the service result whose status code failed ThrowOnFailure.
    /// </summary>
    internal class ServiceResultException : Exception
    {
        private EMN8Result result;

        public EMN8Result Result()
        {
            return result;
        }

        private void SetResult(EMN8Result value)
        {
            result = value;
        }

        public ServiceResultException(EMN8Result result)
            : base(result == null ? null : result.ResultDescription)
        {
            SetResult(result);
        }

        /// <summary>
        /// Returns true if the error with the specified code was thrown.
        /// </summary>
        /// <param name="code">StatusCode enum member.</param>
        /// <returns>true if the error with the specified code was thrown; otherwise, false.</returns>
        /// <remarks>Enum member is used as param in order to prevent cast errors from other enums.</remarks>
        public bool HasResultCode(StatusCodes.ResultCode code)
        {
            // Returns false when no result is attached.
            return Result() != null && Result().StatusCode == (int)code;
        }

        public bool IsCode10()
        {
            return HasResultCode(StatusCodes.ResultCode.Code10);
        }

        public bool IsCode11()
        {
            return HasResultCode(StatusCodes.ResultCode.Code11);
        }

        /// <summary>
        /// Gets the result object, if any.
        /// </summary>
        /// <typeparam name="T">Result type.</typeparam>
        /// <returns>EMN8Result with typed cast.</returns>
        public T ResultAs<T>() where T : class
        {
            // Returns null when there is no result or it is not of type T.
            return Result() as T;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public OfferApplication.OfferApplyOutcome ToOfferOutcome()
        {
            // Only the two offers-apply result types are mapped. Any other result gives a default
            // outcome with null order, failures and message.
            PosLoyaltyApplyOffersResult applyResult = Result() as PosLoyaltyApplyOffersResult;
            if (applyResult != null)
            {
                OfferApplication.OfferApplyOutcome outcome = default(OfferApplication.OfferApplyOutcome);
                outcome.SetOrder(applyResult.Order);
                outcome.SetFailures(applyResult.Failures);
                outcome.SetMessage(applyResult.ResultDescription);
                return outcome;
            }
            PosLoyaltyApplyOffersFromPOSResult posApplyResult = Result() as PosLoyaltyApplyOffersFromPOSResult;
            if (posApplyResult != null)
            {
                OfferApplication.OfferApplyOutcome outcome = default(OfferApplication.OfferApplyOutcome);
                outcome.SetOrder(posApplyResult.Order);
                outcome.SetFailures(posApplyResult.Failures);
                outcome.SetMessage(posApplyResult.ResultDescription);
                return outcome;
            }
            return default(OfferApplication.OfferApplyOutcome);
        }
    }
}
