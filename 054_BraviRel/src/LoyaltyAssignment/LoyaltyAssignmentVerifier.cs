/*
 * Reports Failure, with no dialog and the state unchanged, when any of the three override flags is
 * set and the matching manager is present. Otherwise it reports Success.
 */
using BraviRel;
using VerificationCallbacks;
using LoyaltyResults;
using StateVerification;

namespace LoyaltyAssignment
{
    internal class LoyaltyAssignmentVerifier : IStateVerifier<LoyaltyVerificationState>
    {
        #region IStateVerifier<LoyaltyVerificationState> Members

		public void Verify(LoyaltyVerificationState state, StateCallback<LoyaltyVerificationState> callback)
        {
			bool isApprovalNeeded = false;

			if (state.AssignFailedBecauseManualCardEntry && null != state.ManagerForManualCardEntry)
			{
				isApprovalNeeded = true;
			}

			if (state.AssignFailedBecauseMaxVisits && null != state.ManagerForMaxVisits)
			{
				isApprovalNeeded = true;
			}

			if (state.CardUseNeedsApproval && null != state.ManagerForSeriesCardUse)
			{
				isApprovalNeeded = true;
			}

			// A flag whose manager is null does not count. For example,
			// AssignFailedBecauseMaxVisits true with a null ManagerForMaxVisits still gives
			// Success.
			VerificationResult result = (isApprovalNeeded ? VerificationResult.Failure : VerificationResult.Success);

			if (null != callback)
			{
				callback(result, state);
			}
        }

        #endregion
    }
}
