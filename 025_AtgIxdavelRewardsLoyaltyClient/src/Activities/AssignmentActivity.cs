/*
 * Attaches a loyalty card to the check that was current when the activity was built. Execute does
 * nothing if an assignment form is already showing, and it refuses with a message if the check
 * already holds a live loyalty open item. Otherwise ShowForm opens a number-pad form with a
 * timeout. On OK, ProcessCardData takes the card number from a swipe, a barcode or keyed entry,
 * validates it, and writes the open item, the HRLNumber attribute and check info. The form is then
 * closed either way, and Cancel only closes it.
 */
using System;
using System.Linq;
using TelteBex;
using AtgIxdavelRewardsLoyaltyClient.Controllers;
using AtgIxdavelRewardsLoyaltyClient.Views;
using RalreTia;

namespace AtgIxdavelRewardsLoyaltyClient.Activities
{
    public class AssignmentActivity : ActivityBase
    {
        #region Fields

        /// <summary>
        /// Captured once in the constructor, so switching checks later does not change which check
        /// the card is written to.
        /// </summary>
        private readonly int m_CheckId;
        private AssignmentForm m_Form;
        private string m_CardNumber;
        /// <summary>
        /// Re-entry guard for ProcessCardData. It is reset in the finally block, so a failed
        /// attempt does not block the next one.
        /// </summary>
        private bool m_Processing;

        #endregion

        #region Constructors

        public AssignmentActivity(PosController posController, LoyaltyController loyaltyController, ViewController viewController, IMagCardInterceptor cardInterceptor, IMagCardHelper cardValidator)
            : base(DeboutWriter.ProvideLogWriter("AssignmentActivity", "WELVITRA.AtgIxdavelRewardsLoyaltyClient"), posController, loyaltyController, viewController, cardInterceptor, cardValidator)
        {
            m_CheckId = posController.GetCurrentCheckId();
        }

        #endregion

        #region Methods

        public override void Execute()
        {
            m_LogWriter.Write(nameof(Execute));

            // Only one assignment form at a time: while the view controller's active form is an
            // AssignmentForm, pressing the activity again does nothing.
            if (m_ViewController.ActiveForm is AssignmentForm)
            {
                return;
            }

            int openItemId = AtgSettings.Instance.GetClientServiceProviderSetting("IxdavelRewards").GetIntValue("OpenItemId");

            // A non-voided entry with the configured open item id means a card is already on this
            // check. Voided entries are skipped, so voiding the card item allows a new assignment.
            if (m_PosController.GetCheckEntries(m_CheckId).Any(e => e.Itemdata != null && e.Itemdata.Id == openItemId && !m_PosController.IsCheckEntryVoided(e)))
            {
                var error = m_ViewController.CreateMessageBox("Ixdavel Rewards card already assigned.", "If you want to unassign the card, delete the open item.");
                error.Show();

                return;
            }

            ShowForm();
        }

        private void ShowForm()
        {
            m_LogWriter.Write(nameof(ShowForm));

            var numberPadOptions = new NumberPadOptions(
                "Hint: Swipe or scan customer's card to the field or key-in the number!", 
                new AtgDialogOptions())
                {
                    Label1 = "Card number:",
                    ShowKeypad = true
                };

            m_Form = new AssignmentForm(numberPadOptions, m_LogWriter, m_CardInterceptor, m_CardValidator, "AssignmentForm");

            var formsSetting = AtgSettings.Instance.GetClientServiceProviderSetting("IxdavelRewards").GetSettingByKey("Forms");
            // The timeout is configured in seconds and is 90 when the Forms group is missing. For
            // example, 90 becomes 90000 ms for StartTimeOut.
            int timeout = formsSetting != null ? formsSetting.GetIntValue("Timeout", 90) : 90;
            m_Form.StartTimeOut(timeout * 1000);

            // The form closes after processing whether the card was accepted or rejected, or an
            // error was thrown, because ProcessCardData catches and reports its own errors.
            m_Form.ButtonOkClick += (sender, args) =>
            {
                ProcessCardData();
                CloseForm();
            };
            m_Form.ButtonCancelClick += (sender, args) => CloseForm();

            m_ViewController.ShowForm(m_Form);
        }

        private void CloseForm()
        {
            m_LogWriter.Write(nameof(CloseForm));

            m_ViewController.CloseForm();
        }

        private void ProcessCardData()
        {
            if (m_Processing) { return; }

            try
            {
                m_Processing = true;

                // Track data with an empty Value1 counts as a swipe, so the account number is cut
                // down by the mag-card filter. Track data with Value1 filled is taken as a
                // barcode, and no track data means the number was keyed in.
                if (!string.IsNullOrEmpty(m_Form.MagcardTrackData))
                {
                    if (string.IsNullOrEmpty(m_Form.Value1))
                    {
                        m_LogWriter.WriteFunctionStart($"{nameof(ProcessCardData)} - Magcard");
                        m_CardNumber = m_LoyaltyController.ReformatMagCardNumber(m_Form.MagCardAccountNumber);
                    }
                    else
                    {
                        m_LogWriter.WriteFunctionStart($"{nameof(ProcessCardData)} - Barcode");
                        m_CardNumber = m_Form.Value1;
                    }
                }
                else
                {
                    m_LogWriter.WriteFunctionStart($"{nameof(ProcessCardData)} - Manual entry");
                    m_CardNumber = m_Form.Value1;
                }

                m_LogWriter.Write($"{nameof(ProcessCardData)} (cardNumber={m_CardNumber})");


                // An empty result stops here with a prompt instead of reaching validation. One
                // example is a swipe whose account number did not match the filter.
                if (string.IsNullOrEmpty(m_CardNumber))
                {
                    m_LogWriter.Write("No Ixdavel Rewards card assigned");

                    var message = m_ViewController.CreateMessageBox("Assign Ixdavel Rewards card.");
                    message.Show();
                    return;
                }

                if (!m_LoyaltyController.ValidateCardNumber(m_CardNumber))
                {
                    m_LogWriter.Write("Not a Ixdavel Rewards card");

                    var message = m_ViewController.CreateMessageBox("Not a Ixdavel Rewards card.");
                    message.Show();
                    return;
                }

                try
                {
                    int openItemId = AtgSettings.Instance.GetClientServiceProviderSetting("IxdavelRewards").GetIntValue("OpenItemId");
                    string openItemPrefix = AtgSettings.Instance.GetClientServiceProviderSetting("IxdavelRewards").GetStringValue("OpenItemPrefix");
                    // The item text is the configured prefix, a colon and the card number, at
                    // price 0. The three writes run in order and are not undone, so a failure
                    // after this call leaves the item on the check.
                    m_PosController.AddOpenItemToCheck(m_CheckId, openItemId, $"{openItemPrefix}:{m_CardNumber}", 0, out var cookingPriority);

                    m_PosController.SetCheckAttribute(m_CheckId, "HRLNumber", m_CardNumber);

                    m_PosController.AddCheckInfo(m_CheckId, "HRLNumber", m_CardNumber);
                }
                catch (Exception ex)
                {
                    // The error is shown to the user and rethrown. The outer catch then logs it,
                    // and the success message and the display refresh are skipped.
                    var error = m_ViewController.CreateMessageBox("Unable to add Ixdavel Reward card to the check.", ex.Message);
                    error.Show();
                    throw;
                }

                var messageSuccess = m_ViewController.CreateMessageBox("Loyalty customer assigned successfully!");
                messageSuccess.Show();

                m_PosController.RefreshCheckDisplay(m_CheckId);
            }
            catch (Exception ex)
            {
                m_LogWriter.WriteException(nameof(ProcessCardData), ex);
            }
            finally
            {
                m_Processing = false;
                m_LogWriter.WriteFunctionEnd(nameof(ProcessCardData));
            }
        }
        #endregion
    }
}
