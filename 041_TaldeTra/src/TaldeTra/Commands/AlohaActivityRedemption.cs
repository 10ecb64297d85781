/*
 * Runs a point redemption against the check that is current when the command is built. Execute
 * checks a fixed series of guards and stops with a message at the first one that fails: a
 * redemption form already up, a refund check, a TCTran attribute, no TCNumber, no configured open
 * item, or TCCheck not true. It then loads the card name and balance. If a comp of the configured
 * CompId is already on the check, it asks before deleting it and opening the form. The validate
 * buttons fill the award and redeem totals, and OK applies the comp over the validated entries and
 * stores those totals on the check.
 */
namespace TaldeTra.Commands {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using TelteBex;
    using AtgConnect;
    using RalreTia;
    using Pos;
    using Views;

    public class AlohaActivityRedemption : AlohaActivityCommand {
        /// <summary>
        /// Taken from the current check in the constructor, so every later step, including button
        /// handlers, acts on that same check.
        /// </summary>
        private int m_CheckId;
        private RedemptionForm m_Form;
        private string m_TeamCardNumber;
        private string m_TeamCardCustomerName;
        /// <summary>
        /// Read from the TCBalance attribute; CheckRedeemPointsBalance compares it with the
        /// truncated redeem points to decide whether OK can be enabled.
        /// </summary>
        private int m_TeamCardBalance;
        /// <summary>
        /// This and the next three totals are set by Validate, reset to 0 when validation throws,
        /// and written to check attributes by AddCompToCheck.
        /// </summary>
        private double m_AwardPoints;
        private double m_AwardAmount;
        private double m_RedeemPoints;
        private double m_RedeemAmount;
        /// <summary>
        /// Entries that passed the redeem filter in the last Validate; handed to ApplyCheckComp on
        /// OK, and null after a failed validation.
        /// </summary>
        private IEnumerable<Entry> m_SelectedEntries;


        public AlohaActivityRedemption(AlohaPosClient alohaPosClient, TeamCardLoyaltyController loyaltyController, AlohaViewsController viewsController, AlohaPrintingController printingController)
            : base(alohaPosClient, loyaltyController, viewsController, printingController) {

            m_CheckId = alohaPosClient.GetCurrentCheckId();
        }


        //
        // Public Methods
        //

        public override void Execute() {
            Debout.Log.Write("AlohaActivityRedemption: Execute");

            // If already showing, ignore this event. This can happen if
            // operator is already busy with a redemption.
            if (m_ViewsController.ActiveForm is RedemptionForm) {
                return;
            }
                
            // Cannot do redemptions if a refund check.
            if (m_AlohaPosClient.IsRefund(m_CheckId)) {
                AtgMessageBox msgBox1 = m_ViewsController.CreateMessageBox("TeamCard cannot be assigned on a refund check.", "No redemptions are possible at this point.",
                    null, null, null);
                msgBox1.Show();
                return;
            }

            // Cannot do redemptions if transaction has been sent to server.
            bool sent;
            // Only the presence of TCTran blocks redemption; the value read into sent does not
            // affect the branch.
            if (m_AlohaPosClient.TryGetCheckAttribute(m_CheckId, "TCTran", out sent)) {
                AtgMessageBox msgBox2 = m_ViewsController.CreateMessageBox("Transaction has already been sent to TeamCard server.", "No redemptions are possible at this point.",
                    null, null, null);
                msgBox2.Show();
                return;
            }

            // Check for team card first since team card assignment is the critical first step.
            if (!m_AlohaPosClient.TryGetCheckAttribute(m_CheckId, "TCNumber", out m_TeamCardNumber)) {
                AtgMessageBox msgBox = m_ViewsController.CreateMessageBox("TeamCard is not assigned.", "If you want to do redemptions, assign the card first.",
                    null, null, null);
                msgBox.Show();
                return;
            }

            // Check for open item next.
            int openItemId = AtgSettings.Instance.GetClientServiceProviderSetting("TeamCard").GetIntValue("OpenItemId");
            // Entries without Itemdata are skipped; the check needs at least one entry whose item
            // id equals the configured OpenItemId. A missing open item gets the same message as a
            // missing card number.
            bool openItemFound = m_AlohaPosClient.GetCheckEntries(m_CheckId, false).Any(e => e.Itemdata != null && e.Itemdata.Id == openItemId);
            if (!openItemFound) {
                AtgMessageBox msgBox = m_ViewsController.CreateMessageBox("TeamCard is not assigned.", "If you want to do redemptions, assign the card first.",
                    null, null, null);
                msgBox.Show();
                return;
            }

            // Check for server up during member assignment.
            bool availableMember;     
            // A missing TCCheck attribute counts as false, so the attribute must exist and be true
            // for redemption to go on.
            if (!m_AlohaPosClient.TryGetCheckAttribute(m_CheckId, "TCCheck", out availableMember)) {
                availableMember = false;
            }
            if (!availableMember) {
                AtgMessageBox msgBox = m_ViewsController.CreateMessageBox("TeamCard server was offline during member assignment.", "No redemptions are possible at this point.", 
                    null, null, null);
                msgBox.Show();
                return;                        
            }
            
            // Assume all necessary check attributes exist, since team card number and open item exist.
            m_AlohaPosClient.TryGetCheckAttribute(m_CheckId, "TCName", out m_TeamCardCustomerName);
            m_AlohaPosClient.TryGetCheckAttribute(m_CheckId, "TCBalance", out m_TeamCardBalance);

            // Check for an existing comp that was from previous redemption. Delete if found.
            int compId = AtgSettings.Instance.GetClientServiceProviderSetting("TeamCard").GetIntValue("CompId");
            // As in the unassignment command, more than one matching comp makes SingleOrDefault
            // throw, and Execute has no catch around it.
            CheckComp comp = m_AlohaPosClient.GetCheckComps(m_CheckId).SingleOrDefault(c => c.CompType.Id == compId);
            if (comp != null) {
                // asks for confirmation to delete existing comp
                AtgConfirmDlg confirmMsgBox = m_ViewsController.CreateConfirmationMessageBox("Delete existing comp?",
                    null, null, null, null);
                // ShowForm runs only when the dialog ends with OK; any other result leaves the
                // comp on the check and opens no form. The handler uses the comp captured from
                // this call.
                confirmMsgBox.DialogDone += (AtgDialogDoneArgs args) => {

                    if (args.DialogResult == DialogResult.OK) {

                        // delete the existing comp and show redemption options
                        m_AlohaPosClient.DeleteCheckComp(m_CheckId, comp, 0);

                        ShowForm();
                    }
                };
                // shows the delete existing comp confirmation
                confirmMsgBox.Show();
            } else {
                ShowForm();
            }   
        }


        /// <summary>
        /// Builds a new form on each call and wires its four buttons to this command. The redeem
        /// points field starts at the truncated m_RedeemPoints, which is 0 on a new command until
        /// Validate has run.
        /// </summary>
        private void ShowForm() {
            Debout.Log.Write("AlohaActivityRedemption: ShowForm");

            m_Form = new RedemptionForm(Debout.Log, "AlohaActivityRedemption");
            m_Form.TeamCardNumber = m_TeamCardNumber;
            m_Form.CustomerName = m_TeamCardCustomerName;
            m_Form.Balance = m_TeamCardBalance.ToString();
            m_Form.RedeemPoints = ((int)m_RedeemPoints).ToString();
            m_Form.ButtonValidateSelectedClick += new EventHandler((object sender, EventArgs args) => { ValidateSelected(); });
            m_Form.ButtonValidateAllClick += new EventHandler((object sender, EventArgs args) => { ValidateAll(); });
            m_Form.ButtonOkClick += new EventHandler((object sender, EventArgs args) => { AddCompToCheck(); });
            m_Form.ButtonCancelClick += new EventHandler((object sender, EventArgs args) => { CloseForm(); });
            m_ViewsController.ShowForm(m_Form);
        }


        private void CloseForm() {
            Debout.Log.Write("AlohaActivityRedemption: CloseForm");

            m_ViewsController.CloseForm();
        }


        /// <summary>
        /// Both sides are whole numbers here; for example, 120 points against a balance of 100
        /// gives false, while 100 against 100 gives true.
        /// </summary>
        private bool CheckRedeemPointsBalance() {
            return ((int)m_RedeemPoints <= m_TeamCardBalance);
        }


        private void ValidateSelected() {
            Debout.Log.Write("AlohaActivityRedemption: ValidateSelected");

            try {
                // Uses the same entry list as ValidateAll, narrowed to the entries the operator
                // marked as selected.
                IEnumerable<Entry> selEntries = m_AlohaPosClient.GetCheckEntries(m_CheckId, true).Where<Entry>(e => e.Selected);
                Validate(selEntries);
            } catch (Exception ex) {
                Debout.Log.WriteException("AlohaActivityRedemption: ValidateSelected", ex, "ValidateSelected", 159);
            }
        }


        private void ValidateAll() {
            Debout.Log.Write("AlohaActivityRedemption: ValidateAll");

            try {
                IEnumerable<Entry> allEntries = m_AlohaPosClient.GetCheckEntries(m_CheckId, true);
                Validate(allEntries);
            } catch (Exception ex) {
                Debout.Log.WriteException("AlohaActivityRedemption: ValidateAll", ex, "ValidateAll", 175);
            }
        }


        /// <summary>
        /// The redeem filter runs on the given entries, and the award filter runs on that filtered
        /// result rather than on the raw list. Amounts are plain sums of Amt. Redeem points are cut
        /// toward zero, so 57.8 becomes 57. Award points are kept unrounded.
        /// </summary>
        private void Validate(IEnumerable<Entry> checkEntries) {
            Debout.Log.Write("AlohaActivityRedemption: Validate");

            try {
                IEnumerable<Category> categories = m_AlohaPosClient.GetCategories();
                IEnumerable<Entry> selEntries = m_LoyaltyController.FilterRedeemCheckEntries(checkEntries, categories);
                IEnumerable<Entry> awdEntries = m_LoyaltyController.FilterAwardCheckEntries(selEntries, categories);
                m_AwardPoints = m_LoyaltyController.CalculateAwardPoints(awdEntries, categories);
                m_AwardAmount = awdEntries.Sum(e => e.Amt);
                m_RedeemPoints = Math.Truncate(m_LoyaltyController.CalculateRedeemPoints(selEntries, categories));
                m_RedeemAmount = selEntries.Sum(e => e.Amt);
                m_SelectedEntries = selEntries;
            } catch (Exception ex) {
                Debout.Log.WriteException("AlohaActivityRedemption: Validate", ex, "Validate", 196);
                // On any failure all four totals drop to 0 and the entries to null, so the form
                // shows 0 points and OK ends up disabled.
                m_SelectedEntries = null;
                m_AwardPoints = 0;
                m_AwardAmount = 0;
                m_RedeemPoints = 0;
                m_RedeemAmount = 0;
            }

            // disable OK button if no redeem points or insufficient balance
            bool redeemPointsOK = CheckRedeemPointsBalance();
            m_Form.RedeemPoints = ((int)m_RedeemPoints).ToString();
            m_Form.RedeemPointsValid = redeemPointsOK;
            m_Form.ButtonOkEnabled = (((int)m_RedeemPoints <= 0) ? false : redeemPointsOK);
        }


        /// <summary>
        /// Handler for OK, which Validate enables only when there are more than 0 redeem points
        /// that the balance covers.
        /// </summary>
        private void AddCompToCheck() {
            Debout.Log.Write("AlohaActivityRedemption: AddCompToCheck");

            try {
                int compId = AtgSettings.Instance.GetClientServiceProviderSetting("TeamCard").GetIntValue("CompId");
                string compName = AtgSettings.Instance.GetClientServiceProviderSetting("TeamCard").GetStringValue("CompName"); ;
                try {
                    int amountShy;
                    // The inner catch shows the POS error text to the operator and rethrows. The
                    // outer catch then logs it, so the attribute writes and the form close are
                    // skipped and the form stays open.
                    m_AlohaPosClient.ApplyCheckComp(m_CheckId, compId, 0, 1, string.Empty, compName, m_SelectedEntries, out amountShy);
                } catch (Exception ex) {
                    AtgMessageBox msgBox = m_ViewsController.CreateMessageBox("Unable to add comp to check.", ex.Message, null, null, null); // alert message on error applying comp
                    msgBox.Show();
                    throw;
                }
                // The totals are stored only after the comp was applied, and they come from the
                // most recent Validate.
                m_AlohaPosClient.SetCheckAttribute(m_CheckId, "TCAPoints", m_AwardPoints);
                m_AlohaPosClient.SetCheckAttribute(m_CheckId, "TCAAmount", m_AwardAmount);
                m_AlohaPosClient.SetCheckAttribute(m_CheckId, "TCRPoints", m_RedeemPoints);
                m_AlohaPosClient.SetCheckAttribute(m_CheckId, "TCRAmount", m_RedeemAmount);
                m_AlohaPosClient.RefreshCheckDisplay(m_CheckId);              
                CloseForm();
            } catch (Exception ex) {
                Debout.Log.WriteException("AlohaActivityRedemption: AddCompToCheck", ex, "AddCompToCheck", 244);
            }
        }
    }
}
