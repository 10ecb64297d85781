/*
 * Checks use of a card flagged CardUseNeedsApproval against the loyalty approved-action manager
 * function. The caption starts as the resource message and is replaced from the setting when one
 * is given. When the current employee already has access, that employee is recorded as
 * ManagerForSeriesCardUse; after a successful dialog, the approving manager is recorded instead.
 */
using System.Runtime.InteropServices;
using TelteBex;
using AtgConnect;
using BraviRel;
using BraviRel.Properties;
using RalreTia.POS.UI;
using LoyaltyResults;
using LoyaltyAccessVerification;

namespace LoyaltyCardUse
{
	[ComVisible(false)]
    internal class LoyaltyCardUseVerifier : LoyaltyAccessLevelVerifier
    {
		public LoyaltyCardUseVerifier( Connection loyaltyConnection, ILogWriter debout, AtgSetting setting ) : base(ManagerFunctionTypes.PerformManagerLoyaltyApprovedAction, loyaltyConnection, debout )
		{
			SetCaption( Resources.ManagerApprovalRequiredMessage );
			if( null != setting )
			{
				SetCaption( setting.GetStringValue( "ManagerApprovalIsRequiredForThisCardMessage", GetCaption() ) );
			}
		}

		/// <summary>
		/// Only cards flagged CardUseNeedsApproval are checked. Any other card gets Success
		/// with no dialog.
		/// </summary>
		protected override bool NeedsManagerApproval(LoyaltyVerificationState state)
		{
            return state.CardUseNeedsApproval && base.NeedsManagerApproval( state );
		}

		protected override LoyaltyVerificationState UpdateStateWithDialogResult(VerificationResult result, ManagerConfirmationDialogClosedEventArgs args, LoyaltyVerificationState state )
		{
			if (result == VerificationResult.Success)
			{
				// The manager id from the dialog is resolved again here. On Failure or Aborted the
				// field keeps its previous value.
				state.ManagerForSeriesCardUse = FindEmployeeOps(args.ManagerId);
			}
			return state;
		}

		protected override LoyaltyVerificationState UpdateStateWhenNotNeedingApproval(LoyaltyVerificationState state)
		{
		    // This path also runs for cards without the flag, and then the field is left
		    // untouched.
		    if (state.CardUseNeedsApproval)
		    {
		        state.ManagerForSeriesCardUse = state.CurrentEmployee;
            }
		    return state;
		}

	}
}
