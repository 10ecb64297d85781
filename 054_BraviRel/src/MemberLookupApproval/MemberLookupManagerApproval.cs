/*
 * Sets up manager approval for the PromptToEnterMemberID function, with a caption taken from
 * resources unless an app setting overrides it. It keeps the inherited rule for deciding when
 * approval is needed, and it records nothing in the state.
 */
namespace MemberLookupApproval
{
    using TelteBex;
    using BraviRel;
    using RalreTia.POS;
    using RalreTia.POS.UI;
    using LoyaltyResults;
    using LoyaltyAccessVerification;

    [System.Runtime.InteropServices.ComVisible(false)]
    internal class MemberLookupManagerApproval : LoyaltyAccessLevelVerifier
    {
        public MemberLookupManagerApproval(Connection connection, ILogWriter logWriter, AtgSetting appSettings) : base(ManagerFunctionTypes.PromptToEnterMemberID, connection, logWriter)
        {
            base.SetCaption(BraviRel.Properties.Resources.MemberLookupApprovalMessage);
            if (appSettings != null)
            {
                base.SetCaption(appSettings.GetStringValue("MemberLookupRequiresManagerApprovalMessage", base.GetCaption()));
            }
        }

        protected override LoyaltyVerificationState UpdateStateWithDialogResult(VerificationResult result, ManagerConfirmationDialogClosedEventArgs e, LoyaltyVerificationState state)
        {
            // The state is returned unchanged whatever the result, so the approving manager's ID
            // from the event args is not kept anywhere.
            return state;
        }

        protected override LoyaltyVerificationState UpdateStateWhenNotNeedingApproval(LoyaltyVerificationState state)
        {
            return state;
        }
    }
}
