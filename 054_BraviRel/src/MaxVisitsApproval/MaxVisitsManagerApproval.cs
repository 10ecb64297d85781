/*
 * Requires manager approval when assigning a member failed because the member reached the maximum
 * visit threshold, under the MemberReachedMaxVisitThreshold function. The caption is the resource
 * message unless an app setting overrides it. Approval is asked for only when the failure flag is
 * set and the inherited rule also requires it. An approval stores the manager found by ID, and a
 * skipped approval with the flag set stores the current employee instead.
 */
namespace MaxVisitsApproval
{
    using TelteBex;
    using BraviRel;
    using RalreTia.POS;
    using RalreTia.POS.UI;
    using LoyaltyResults;
    using LoyaltyAccessVerification;

    [System.Runtime.InteropServices.ComVisible(false)]
    internal class MaxVisitsManagerApproval : LoyaltyAccessLevelVerifier
    {
        public MaxVisitsManagerApproval(Connection connection, ILogWriter logWriter, AtgSetting appSettings) : base(ManagerFunctionTypes.MemberReachedMaxVisitThreshold, connection, logWriter)
        {
            base.SetCaption(BraviRel.Properties.Resources.MemberMaxVisitThresholdMessage);
            if (appSettings != null)
            {
                base.SetCaption(appSettings.GetStringValue("MemberReachedMaxVisitThreasholdMessage", base.GetCaption()));
            }
        }

        protected override bool NeedsManagerApproval(LoyaltyVerificationState state)
        {
            // When the flag is clear, no dialog is needed, even if the base rule would otherwise
            // ask for one.
            return (state.AssignFailedBecauseMaxVisits && base.NeedsManagerApproval(state));
        }

        protected override LoyaltyVerificationState UpdateStateWithDialogResult(VerificationResult result, ManagerConfirmationDialogClosedEventArgs e, LoyaltyVerificationState state)
        {
            if (result == VerificationResult.Approved)
            {
                state.ManagerForMaxVisits = base.FindEmployeeOps(e.ManagerId);
            }
            return state;
        }

        protected override LoyaltyVerificationState UpdateStateWhenNotNeedingApproval(LoyaltyVerificationState state)
        {
            if (state.AssignFailedBecauseMaxVisits)
            {
                state.ManagerForMaxVisits = state.CurrentEmployee;
            }
            return state;
        }
    }
}
