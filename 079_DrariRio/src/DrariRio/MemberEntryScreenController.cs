using System;
using System.Data;
using TelteBex;
using SybeDorCommon;

namespace DrariRio
{
    /// <summary>
    /// This class binds the UI and the client objects together for a single instance of the
    /// lookup configuration.
    /// </summary>
    public class MemberEntryScreenController : Controller
    {
        #region Member fields

        private MemberSelectionController _memberSelectionController;
        private string _labelMainPrompt;

        private string _labelFirstNameText;
        private string _labelLastNameText;
        private string _labelPhoneText;
        private string _labelEmailText;

        #endregion

        public event LookupCanceledDelegate Canceled;

        public event LookupFinishedDelegate Finished;

        public MemberEntryScreenController(ILogWriter logWriter, IPresenter presenter, Settings settings)
            : base(logWriter, presenter, settings)
        {
            // A member picked in the selection list finishes this lookup; cancelling the list
            // goes back like this screen's own cancel.
            _memberSelectionController = new MemberSelectionController(logWriter, presenter, settings);
            _memberSelectionController.Finished += RaiseFinished;
            _memberSelectionController.Canceled += RaiseCanceled;
        }

        /// <summary>
        /// This is the type of lookup (settings) that will be used.
        /// </summary>
        public SybeDorEnterpriseLoyaltyClient.MemberLookupType LookupType { get; set; }

        /// <summary>
        /// This will get the input dialog label texts
        /// </summary>
        public string[] GetInputLabelTexts()
        {
            // Returns two labels; a null second entry means only one input field is used.
            switch (LookupType)
            {
                case SybeDorEnterpriseLoyaltyClient.MemberLookupType.Generic:
                    return new string[] { _labelMainPrompt, null };
                case SybeDorEnterpriseLoyaltyClient.MemberLookupType.FirstThenLastName:
                case SybeDorEnterpriseLoyaltyClient.MemberLookupType.FirstName:
                case SybeDorEnterpriseLoyaltyClient.MemberLookupType.LastName:
                    // The name lookups show the first and last name labels.
                    return new string[] { _labelFirstNameText, _labelLastNameText };
                case SybeDorEnterpriseLoyaltyClient.MemberLookupType.Phone:
                    return new string[] { _labelPhoneText, null };
                case SybeDorEnterpriseLoyaltyClient.MemberLookupType.Email:
                    return new string[] { _labelEmailText, null };
                default:
                    // Unknown lookup types get two null labels rather than an exception.
                    return new string[2];
            }
        }

        /// <summary>
        /// Call when the dialog is cancelled.
        /// </summary>
        public void OnReturnToPreviousDialog()
        {
            View.Cancel();
            RaiseCanceled(CancelType.ReturnToPreviousScreen);
        }

        public void OnCancel()
        {
            View.Cancel();
            RaiseCanceled(CancelType.Close);
        }

        /// <summary>
        /// Call when OK button is clicked
        /// </summary>
        public void OnOK(string[] values)
        {
            // The entry dialog is closed before the lookup starts, so the wait screen is the only
            // UI while the lookup runs.
            View.CloseOK();

            Presenter.WaitScreenStart();

            Loyalty.LookupAsync(values, LookupType, PromptSelectMemberDialog);
        }

        /// <summary>
        /// Runs when LookupAsync completes; the finally block always ends the wait screen started
        /// in OnOK, even when GetResult throws.
        /// </summary>
        void PromptSelectMemberDialog(OperationResult<DataTable> result)
        {
            try
            {
                DataTable resultsDataTable = result.GetResult();
                // A null table and an empty table are both treated as no match.
                if ((resultsDataTable != null)
                    && (resultsDataTable.Rows.Count > 0))
                {
                    _memberSelectionController.DataTable = resultsDataTable;

                    Presenter.ShowMemberSelectionDialog(_memberSelectionController);
                }
                else
                {
                    // Raised before the message is shown, so listeners return to the previous
                    // screen first.
                    RaiseCanceled(CancelType.ReturnToPreviousScreen);

                    Presenter.ShowMessage(Settings.TextNoMembersWereFound);
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteException("LookupDialog.OnOK", ex, "OnOK", 86);
                // On failure the exception text is shown to staff and no Canceled event is raised.
                Presenter.ShowMessage(ex.Message);
            }
            finally
            {
                Presenter.WaitScreenEnd();
            }
        }
        #region Configuration

        /// <summary>
        /// Applies the store settings to the prompt labels and to the member selection controller.
        /// </summary>
        /// <param name="storeSettings">the group of settings that apply to this object</param>
        public override void UpdateConfiguration(TelteBex.AtgSetting storeSettings)
        {
            _labelMainPrompt = storeSettings.GetStringValueWithoutQuotes("alternateEntryPromptText", String.Empty);
            _labelFirstNameText = storeSettings.GetStringValueWithoutQuotes("alternateEntryFirstNamePromptText", String.Empty);
            _labelLastNameText = storeSettings.GetStringValueWithoutQuotes("alternateEntryLastNamePromptText", String.Empty);
            _labelPhoneText = storeSettings.GetStringValueWithoutQuotes("alternateEntryPhonePromptText", String.Empty);
            _labelEmailText = storeSettings.GetStringValueWithoutQuotes("alternateEntryEmailPromptText", String.Empty);

            // The selection controller must already be assigned; this class never creates it.
            _memberSelectionController.UpdateConfiguration(storeSettings);
        }

        /// <summary>
        /// This function is called when a employee signout event happens.  
        /// The event is passed on to the member selection controller.
        /// </summary>
        /// <param name="employeeId">The ID of the employee that has logged out</param>
        public override void EmployeeLoggedOut(int employeeId)
        {
            base.EmployeeLoggedOut(employeeId);

            _memberSelectionController.EmployeeLoggedOut(employeeId);
        }

        #endregion

        #region Events

        private void RaiseCanceled(CancelType prm_cancelType)
        {
            // Invokes the event directly, so it throws NullReferenceException when no handler is
            // attached; DefaultCanceled is never subscribed here.
            Canceled(prm_cancelType);
        }
        private static void DefaultCanceled(CancelType canceltype) { }

        private void RaiseFinished(SelectedMember member)
        {
             // Same as RaiseCanceled: throws when Finished has no handler.
             Finished(member);
        }
        private static void DefaultFinished(SelectedMember member) { }
        #endregion
    }
}
