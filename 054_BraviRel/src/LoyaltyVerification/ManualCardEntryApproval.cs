/*
 * Puts manual loyalty card entry behind manager approval for the EnterEFreqAccountNumber function.
 * The constructor sets the dialog caption, using the resource text unless an app setting overrides
 * it, and reads the USEMAGCARDONLYONPRIMARY system-profile flag. A single predicate decides
 * whether the manual-entry case applies, and approval is asked for only when that predicate holds
 * and the inherited rule agrees. After an approval, the manager found by ID is stored in the
 * state; when no approval is needed but the case still applies, the current employee is stored as
 * that manager.
 */
namespace LoyaltyVerification
{
    using TelteBex;
    using BraviRel;
    using RalreTia.POS;
    using RalreTia.POS.UI;
    using LoyaltyResults;
    using LoyaltyAccessVerification;

    [System.Runtime.InteropServices.ComVisible(false)]
    internal class ManualCardEntryApproval : LoyaltyAccessLevelVerifier
    {
        /// <summary>
        /// Starts false, so without a system-profile value a manual entry with a card number does
        /// not trigger approval.
        /// </summary>
        private bool useMagCardOnlyOnPrimary;

        public ManualCardEntryApproval(Connection connection, ILogWriter logWriter, AtgSetting appSettings, AtgSetting systemProfileSettings) : base(ManagerFunctionTypes.EnterEFreqAccountNumber, connection, logWriter)
        {
            this.useMagCardOnlyOnPrimary = false;
            base.SetCaption(BraviRel.Properties.Resources.ManualCardEntryApprovalMessage);
            if (appSettings != null)
            {
                base.SetCaption(appSettings.GetStringValue("ManualCardEntryRequiresManagerApprovalMessage", base.GetCaption()));
            }
            if (systemProfileSettings != null)
            {
                // The current value is passed as the fallback, so a missing setting leaves the
                // flag false.
                this.useMagCardOnlyOnPrimary = systemProfileSettings.GetBoolValue("USEMAGCARDONLYONPRIMARY", this.useMagCardOnlyOnPrimary);
            }
        }

        /// <summary>
        /// True when the flag is on, the card was keyed in and a number is present, or when an
        /// assignment failed because of manual entry, whatever the flag says. For example, a flag
        /// that is off, a keyed number and no failed assignment give false.
        /// </summary>
        private bool ManuallyEnteredNewCardNumberOrFailedWhenTrying(LoyaltyVerificationState state)
        {
            return ((this.useMagCardOnlyOnPrimary && state.IsManualCardEntry) && !string.IsNullOrEmpty(state.LoyaltyCardNumber)) || state.AssignFailedBecauseManualCardEntry;
        }

        protected override bool NeedsManagerApproval(LoyaltyVerificationState state)
        {
            return (this.ManuallyEnteredNewCardNumberOrFailedWhenTrying(state) && base.NeedsManagerApproval(state));
        }

        protected override LoyaltyVerificationState UpdateStateWithDialogResult(VerificationResult result, ManagerConfirmationDialogClosedEventArgs e, LoyaltyVerificationState state)
        {
            if (result == VerificationResult.Approved)
            {
                state.ManagerForManualCardEntry = base.FindEmployeeOps(e.ManagerId);
            }
            return state;
        }

        protected override LoyaltyVerificationState UpdateStateWhenNotNeedingApproval(LoyaltyVerificationState state)
        {
            if (this.ManuallyEnteredNewCardNumberOrFailedWhenTrying(state))
            {
                state.ManagerForManualCardEntry = state.CurrentEmployee;
            }
            return state;
        }
    }
}
