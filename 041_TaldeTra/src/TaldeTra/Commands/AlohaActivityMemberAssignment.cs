/*
 * Lets a cashier attach a TeamCard loyalty card to the current POS check. Execute turns away
 * refund checks, checks already sent to the TeamCard server and checks that already carry the
 * card's open item; otherwise it shows the assignment form. Form events start background threads.
 * A number change validates the card through the loyalty controller and fills the form, while OK
 * adds a zero-price open item and stores the card data as check attributes. The m_Processing flag,
 * claimed under m_ProcessingLock, keeps a validation and a save from overlapping, and a second
 * request made while one runs is dropped, not queued.
 */
using System;
using System.Linq;
using System.Threading;
using TelteBex;
using AtgConnect;
using RalreTia;
using SyvaTix;
using TaldeTra.Pos;
using TaldeTra.Views;

namespace TaldeTra.Commands
{
    public class AlohaActivityMemberAssignment : AlohaActivityCommand
    {
        /// <summary>
        /// Captured once at construction, so every later step targets the check that was current
        /// when the command was created.
        /// </summary>
        private int m_CheckId;

        private MemberAssignmentForm m_Form;

        /// <summary>
        /// Results of the last validation; UpdateForm shows them and ProcessTeamCardData writes
        /// them to the check.
        /// </summary>
        private string m_TeamCardNumber;
        private bool m_TeamCardCheckSuccess;
        private string m_TeamCardCustomerName;
        private int m_TeamCardBalance;
        private string m_TeamCardErrorDescription;
        
        /// <summary>
        /// True while a validation or a save is running; a worker claims it under m_ProcessingLock
        /// and clears it in its finally block.
        /// </summary>
        private bool m_Processing;
        private readonly object m_ProcessingLock = new object();
        
        public AlohaActivityMemberAssignment(AlohaPosClient alohaPosClient, TeamCardLoyaltyController loyaltyController, AlohaViewsController viewsController, AlohaPrintingController printingController)
            : base(alohaPosClient, loyaltyController, viewsController, printingController)
        {
            m_CheckId = alohaPosClient.GetCurrentCheckId();
        }

        public override void Execute()
        {
            Debout.Log.Write("AlohaActivityMemberAssignment: Execute");
            
            // Does nothing while the assignment form is already open, so repeated activation does
            // not stack forms.
            if (m_ViewsController.ActiveForm is MemberAssignmentForm) {
                return;
            }

            if (m_AlohaPosClient.IsRefund(m_CheckId))
            {
                AtgMessageBox messageBox = m_ViewsController.CreateMessageBox(
                    "TeamCard cannot be assigned on a refund check.", null, null, null, null
                );
                messageBox.Show();
                return;
            }

            bool transmitted;
            // Any stored TCTran value blocks reassignment, because only the success of the lookup
            // is tested, not the value read.
            if (m_AlohaPosClient.TryGetCheckAttribute(m_CheckId, "TCTran", out transmitted))
            {
                AtgMessageBox messageBox = m_ViewsController.CreateMessageBox("TeamCard cannot be reassigned.", 
                    "It is not possible to assign the card again if the transaction has already been sent to TeamCard server.", 
                    null, null, null
                );
                messageBox.Show();
                return;
            }
            
            // A stored TCNumber alone does not block. The card counts as assigned only while the
            // configured open item is still on the check, so deleting that item allows a new
            // assignment. The lookup also loads the stored number into m_TeamCardNumber.
            if (m_AlohaPosClient.TryGetCheckAttribute(m_CheckId, "TCNumber", out m_TeamCardNumber))
            {
                int openItemId = AtgSettings.Instance.GetClientServiceProviderSetting("TeamCard").GetIntValue("OpenItemId");
                
                if (m_AlohaPosClient.GetCheckEntries(m_CheckId).Any(e => e.Itemdata != null && e.Itemdata.Id == openItemId))
                {
                    AtgMessageBox messageBox = m_ViewsController.CreateMessageBox("TeamCard already assigned.", 
                        "If you want to unassign the card, delete the open item first.", 
                        null, null, null
                    );
                    messageBox.Show();
                    return;
                }
            }
            
            ShowForm();
        }

        private void ShowForm()
        {
            Debout.Log.Write("AlohaActivityMemberAssignment: ShowForm");

            m_Form = new MemberAssignmentForm(Debout.Log, "AlohaActivityMemberAssignment");

            m_Form.TeamCardNumberChanged += (sender, args) =>
            {
                // Validation runs on a new thread, so the form stays responsive while the loyalty
                // server is contacted.
                Thread thread = new Thread(CheckTeamCardNumber);
                thread.Start();
            };
            
            m_Form.ButtonOkClick += (sender, args) =>
            {
                Thread thread = new Thread(ProcessTeamCardData);
                thread.Start();
            };
            
            m_Form.ButtonClearClick += (sender, args) =>
            {
                ClearForm();
            };

            m_Form.ButtonCancelClick += (sender, args) =>
            {
                CloseForm();
            };
            
            m_ViewsController.ShowForm(m_Form);
        }

        private void CloseForm()
        {
            Debout.Log.Write("AlohaActivityMemberAssignment: CloseForm");
            
            m_ViewsController.CloseForm();
        }

        private void CheckTeamCardNumber()
        {
            // Claims the processing flag atomically; if a validation or a save is already running,
            // this call is dropped.
            lock (m_ProcessingLock)
            {
                if (m_Processing) {
                    return;
                }
                m_Processing = true;
            }

            try
            {
                // An empty number returns before any server call. The finally block still clears
                // the flag and re-enables number entry, and the buttons are left as they were.
                if (String.IsNullOrEmpty(m_Form.TeamCardNumber))
                {
                    return;
                }
                    
                Debout.Log.Write("AlohaActivityMemberAssignment: CheckTeamCardNumber");
                
                m_Processing = true;
                // Locks input while the server is contacted, so the number cannot change during
                // the check.
                m_Form.AllowTeamCardNumberChange = false;
                m_Form.ButtonOkEnabled = false;
                m_Form.ButtonClearEnabled = false;

                m_TeamCardNumber = m_Form.TeamCardNumber;
                // Resets earlier results, so a failure leaves no name or balance from a previous
                // card.
                m_TeamCardCheckSuccess = false;
                m_TeamCardCustomerName = String.Empty;
                m_TeamCardBalance = 0;
                m_TeamCardErrorDescription = String.Empty;
                
                var isError = false;
                try
                {
                    var request = new TeamCardCheckRequest { CardNumber = m_TeamCardNumber };
                    var response = m_LoyaltyController.CheckCard(request);

                    switch (response.Result)
                    {
                        case ETeamCardResult.Success:
                            m_TeamCardCheckSuccess = true;
                            m_TeamCardCustomerName = response.CustomerName;
                            m_TeamCardBalance = response.Balance;
                            break;
                        // Offline is not treated as an error: OK stays enabled, so the card can
                        // still be assigned, and TCCheck is stored as false.
                        case ETeamCardResult.Offline:
                            m_TeamCardErrorDescription = "TeamCard server is offline." +
                                    Environment.NewLine +
                                    "Points awarded for this order will be added to customer's balance later, however no redemptions are possible at this point."
                            ;
                            break;
                        case ETeamCardResult.Fail:
                            isError = true;
                            m_TeamCardErrorDescription = response.ErrorDescription;
                            break;
                        // Any other result leaves the fields blank and OK enabled.
                        default:
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Debout.Log.WriteException("AlohaActivityMemberAssignment: CheckTeamCardNumber", ex, "CheckTeamCardNumber", 151);
                    isError = true;
                    m_TeamCardErrorDescription = "Error connecting to TeamCard server.";
                }

                UpdateForm();
                // OK is disabled only after a Fail result or an exception; Clear is enabled after
                // every completed check.
                m_Form.ButtonOkEnabled = !isError;
                m_Form.ButtonClearEnabled = true;
            }
            finally
            {
                m_Processing = false;
                m_Form.AllowTeamCardNumberChange = true;
            }
        }

        private void ClearForm()
        {
            Debout.Log.Write("AlohaActivityMemberAssignment: ClearForm");
            
            // Blanks the displayed card data and disables OK and Clear, so a new number must be
            // validated before saving.
            m_TeamCardNumber = String.Empty;
            m_TeamCardCustomerName = String.Empty;
            m_TeamCardBalance = 0;
            m_TeamCardErrorDescription = String.Empty;
            
            UpdateForm();
            
            m_Form.ButtonOkEnabled = false;
            m_Form.ButtonClearEnabled = false;
        }
        
        private void UpdateForm()
        {
            Debout.Log.Write("AlohaActivityMemberAssignment: UpdateForm");
            
            m_Form.TeamCardNumber = m_TeamCardNumber;
            m_Form.CustomerName = m_TeamCardCustomerName;
            // The balance is shown as its integer text, so 150 becomes "150".
            m_Form.Balance = m_TeamCardBalance.ToString();
            m_Form.ErrorDescription = m_TeamCardErrorDescription;
        }

        private void ProcessTeamCardData()
        {
            lock (m_ProcessingLock)
            {
                if (m_Processing) {
                    return;
                }
                m_Processing = true;
            }
            
            Debout.Log.Write("AlohaActivityMemberAssignment: ProcessTeamCardData");
            
            try
            {
                m_Processing = true;
                m_Form.AllowTeamCardNumberChange = false;

                // The open item id and prefix are read from the TeamCard provider settings on each
                // save.
                int openItemId = AtgSettings.Instance.GetClientServiceProviderSetting("TeamCard").GetIntValue("OpenItemId");
                string openItemPrefix = AtgSettings.Instance.GetClientServiceProviderSetting("TeamCard").GetStringValue("OpenItemPrefix");

                try
                {
                    int openItemEntryId;
                    // The item is named prefix, colon, card number, at price 0: prefix AB and
                    // number 1234 give AB:1234.
                    m_AlohaPosClient.AddOpenItemToCheck(m_CheckId, openItemId, openItemPrefix + ":" + m_TeamCardNumber, 0, out openItemEntryId);
                }
                catch (Exception ex)
                {
                    AtgMessageBox messageBox = m_ViewsController.CreateMessageBox(
                        "Unable to add open item to check.", ex.Message, null, null, null
                    );
                    messageBox.Show();
                    // After the error is shown, the exception is rethrown, so the outer catch logs
                    // it. The attribute writes and the close are then skipped, and the form stays
                    // open.
                    throw;
                }
                
                m_AlohaPosClient.RefreshCheckDisplay(m_CheckId);
                // The attributes are written only after the item is added; Execute reads TCNumber
                // back on a later run to detect an existing assignment.
                m_AlohaPosClient.SetCheckAttribute(m_CheckId, "TCNumber", m_TeamCardNumber);
                m_AlohaPosClient.SetCheckAttribute(m_CheckId, "TCCheck", m_TeamCardCheckSuccess);
                m_AlohaPosClient.SetCheckAttribute(m_CheckId, "TCName", m_TeamCardCustomerName);
                m_AlohaPosClient.SetCheckAttribute(m_CheckId, "TCBalance", m_TeamCardBalance);

                // The form closes only when the item and all four attributes were stored; any
                // exception above keeps it open for another try.
                CloseForm();
            }
            catch (Exception ex)
            {
                Debout.Log.WriteException("AlohaActivityMemberAssignment: ProcessTeamCardData", ex, "ProcessTeamCardData", 234);
            }
            finally
            {
                // Releases the flag and number entry even after a failure, so the form can be used
                // again.
                m_Processing = false;
                m_Form.AllowTeamCardNumberChange = true;
            }
        }
    }
}
