/*
 * Shows a loyalty member's name, registration status and one grid row per bonus plan, and lets the
 * operator choose whether to redeem before leaving through the navigate, print or close button. A
 * caller passes the transaction, card data, member and initial redeem choice to Show, which stores
 * them, clears the Navigate and PrintDetails flags, fills the labels and grid through
 * ShowMemberRewardsInfo and then displays the form. The two radio-button handlers keep
 * RedeemRewards in step with the operator's choice, and each button handler sets at most one flag
 * before calling DialogOK, so the public properties carry the outcome. Two boolean options read
 * once in the constructor from the "eFreq" client setting decide whether the registration label is
 * shown and whether unregistered members may redeem.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TelteBex;
using RalreTia;
using DaltaDex;

namespace BraviRel
{
    public partial class MemberRewardInfo : AtgFormBase
    {
        #region Data Members
        private IeFreqTransaction eFreqTransaction;
        private MemberInfo memberInfo;
        private FontUtils fontUtils;
        private AtgSetting zallenixSetting;
        /// <summary>
        /// When true, labelCanRedeem is made visible for a known member; otherwise it is hidden.
        /// </summary>
        private bool showRegistrationStatus;
        /// <summary>
        /// When true, an unregistered member gets no redeem choice and any requested redemption is
        /// turned off in ShowMemberRewardsInfo.
        /// </summary>
        private bool hideRedeemIfUnregistered;
        private string cardNumber;
        private string magCard;
        /// <summary>
        /// Starts as the value passed to Show, may be forced false for unregistered members, then
        /// follows whichever radio button is checked.
        /// </summary>
        private Boolean redeemRewards;
        /// <summary>
        /// Set only by btnNavigate_Click and cleared on every Show call.
        /// </summary>
        private Boolean navigate;
        /// <summary>
        /// Set only by btnPrint_Click and cleared on every Show call.
        /// </summary>
        private Boolean printDetails;
        #endregion

        public string CardNumber { get { return cardNumber; } set { cardNumber = value; } }
        public string MagCard { get { return magCard; } set { magCard = value; } }
        public bool RedeemRewards { get { return redeemRewards; } set { redeemRewards = value; } }
        public bool Navigate { get { return navigate; } set { navigate = value; } }
        public bool PrintDetails { get { return printDetails; } set { printDetails = value; } }
        public MemberInfo MemberInfo { get { return memberInfo; } }

        /// <summary>The colours and the registration options come from the eFreq client settings.</summary>
        public MemberRewardInfo(ILogWriter log)
            : base(log, "MemberRewardInfo")
        {
            fontUtils = new FontUtils(log);
            // The options are read before InitializeComponent and are not read again, so a change
            // to the setting takes effect only for a newly constructed form; both default to false
            // when absent.
            zallenixSetting = AtgSettings.Instance.GetClientServiceProviderSetting("eFreq");
            showRegistrationStatus = zallenixSetting.GetBoolValue("ShowRegistrationStatus", false);
            hideRedeemIfUnregistered = zallenixSetting.GetBoolValue("HideRedeemIfUnregistered", false);
            InitializeComponent();
        }

        /// <summary>
        /// Counts how many times each reward name appears, e.g. names [Coffee, Muffin, Coffee] give
        /// {Coffee: 2, Muffin: 1}. A null array yields an empty dictionary; if an entry throws (a
        /// null RewardName cannot be a Dictionary key), the error is logged and the counts gathered
        /// so far are returned.
        /// </summary>
        private Dictionary<string, int> ConsolidateRewards(QueuedRewardInfo[] rewardArray)
        {
            Dictionary<string,int> mRewards = new Dictionary<string,int>();

            try
            {
                if (rewardArray != null)
                {
                    foreach (QueuedRewardInfo rewardEntry in rewardArray)
                    {
						if (mRewards.ContainsKey(rewardEntry.RewardName))
						{
                            mRewards[rewardEntry.RewardName] = mRewards[rewardEntry.RewardName] + 1;
						}
						else
						{
							mRewards.Add(rewardEntry.RewardName,1);
						}
                    }
                }
            }
            catch(Exception e)
            {
                LogWriter.WriteException("ConsolidateRewards",e);
            }

            return mRewards;
        }

        #region Public Methods

        /// <summary>
        /// The fields must be assigned before ShowMemberRewardsInfo runs because it reads every one
        /// of them.
        /// </summary>
        public void Show(IeFreqTransaction eFreqTransactionObj, string cardNumber, string magCard, MemberInfo memberInfo, Boolean redeemRewards)
        {
            this.eFreqTransaction = eFreqTransactionObj;
            this.memberInfo = memberInfo;
            this.CardNumber = cardNumber;
            this.MagCard = magCard;
            this.RedeemRewards = redeemRewards;
            LogWriter.Write(String.Format("MemberRewardsInfo Show cardNumber={0} redeemRewards={1}", cardNumber, redeemRewards));

            // Cleared here so a form shown again does not report the previous session's navigate
            // or print choice.
            Navigate = false;
            PrintDetails = false;
            this.dgBPDetails.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            ShowMemberRewardsInfo();
            // The parameterless Show overload displays the form only after its contents are
            // filled.
            Show();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Reapplies name, header, data property, read-only state and width to the first four grid
        /// columns by index, matching the designer values. With fewer than four columns the indexer
        /// throws, the empty catch swallows it and SetGridUIProperties is not reached.
        /// </summary>
        private void SetGridColumnProperties()
        {
            try
            {
                string[] columnNames = { "BonusPlan", "CurrentBalance", "NextReward", "QueuedRewards" };
                string[] headerTexts = { "Bonus Plan", "Current Balance", "Next Reward", "Queued Rewards" };
                int[] columnWidths = { 150, 125, 125, 350 };

                this.dgBPDetails.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
                for (int index = 0; index < columnNames.Length; index++)
                {
                    DataGridViewColumn column = this.dgBPDetails.Columns[index];
                    column.DataPropertyName = columnNames[index];
                    column.HeaderText = headerTexts[index];
                    column.Name = columnNames[index];
                    column.ReadOnly = true;
                    column.Width = columnWidths[index];
                }
                SetGridUIProperties();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Does nothing at all when no transaction was supplied, not even syncing the radio
        /// buttons. With a transaction but no member it shows a not-found message and still syncs
        /// the radio buttons.
        /// </summary>
        private void ShowMemberRewardsInfo()
        {
            LogWriter.WriteFunctionStart("ShowMemberRewardsInfo");
            try
            {
                if (this.eFreqTransaction != null)
                {
                    if (this.memberInfo != null)
                    {
                        LogWriter.Write("\t\tFirst Name: " + memberInfo.FirstName + " LastName: " + memberInfo.LastName);
                        LogWriter.Write("\t\tAccount Number: " + memberInfo.AccountNumber);
                        this.lblMemberInfo.Text = "Member Name: " + memberInfo.FirstName + " " + memberInfo.LastName;
                        this.lblMemberInfo.TextAlign = ContentAlignment.MiddleCenter;
                        // Visibility depends only on the setting, while the text below depends on
                        // the member's registration.
                        this.labelCanRedeem.Visible = showRegistrationStatus;

                        if (memberInfo.ProfileExists)
                        {
                            this.labelCanRedeem.Text = "Registered: Can Redeem";
                            this.rbRedeem.Visible = this.rbDoNotRedeem.Visible = true;
                        }
                        else
                        {
                            this.labelCanRedeem.Text = "Not Registered: Cannot Redeem";
                            // Unregistered members see the redeem choice unless
                            // hideRedeemIfUnregistered is set.
                            this.rbDoNotRedeem.Visible = this.rbRedeem.Visible = !hideRedeemIfUnregistered;
                            // Forcing the value off here makes the radio-button sync below check
                            // "Do Not Redeem" even when the caller asked to redeem.
                            if (hideRedeemIfUnregistered && this.RedeemRewards)
                            {
                                this.RedeemRewards = false;
                                LogWriter.Write("ShowMemberRewardsInfo changes RedeemRewards to false");
                            }
                        }
                        LogWriter.Write(this.labelCanRedeem.Text + " hideRedeemIfUnregistered=" + hideRedeemIfUnregistered + " showRegistrationStatus=" + showRegistrationStatus);

                        // Detaching the old source before building a new table lets the grid
                        // rebind cleanly when the form is shown again.
                        this.dgBPDetails.DataSource = null;
                        DataTable bonusPlanTable = new DataTable();
                        bonusPlanTable.Columns.Add("BonusPlan");
                        bonusPlanTable.Columns.Add("CurrentBalance");
                        bonusPlanTable.Columns.Add("NextReward");
                        bonusPlanTable.Columns.Add("QueuedRewards");

                        if (memberInfo.BonusPlan != null)
                        {
                            foreach (BonusPlanInfo bonusPlan in memberInfo.BonusPlan)
                            {
                                LogWriter.Write("\t\t\t\tName: " + bonusPlan.Name);
                                LogWriter.Write("\t\t\t\tNext Reward: " + bonusPlan.NextReward);
                                LogWriter.Write("\t\t\t\tCurrentBalance: " + bonusPlan.CurrentBalance);
                                LogWriter.Write("\t\t\t\tNext Rewards Threshold: " + bonusPlan.NextRewardThreshold);

                                // Starting with a line break pushes the first reward onto the
                                // cell's second line. For rewards {Coffee: 2, Muffin: 1} the cell
                                // becomes "\r\nCoffee (2)\r\nMuffin\r\n"; a count of 1 shows the
                                // bare name.
                                string queuedRewards = "\r\n";
                                if (bonusPlan.QueuedRewards != null)
                                {
                                    Dictionary<string, int> rewards = ConsolidateRewards(bonusPlan.QueuedRewards);
                                    foreach (KeyValuePair<string, int> reward in rewards)
                                    {
                                        string rewardName = reward.Key;
                                        if (reward.Value > 1)
                                        {
                                            rewardName = string.Format("{0} ({1})", reward.Key, reward.Value);
                                        }
                                        LogWriter.Write("\t\t\t\t\t\tReward Name: " + rewardName);
                                        queuedRewards = queuedRewards + rewardName + "\r\n";
                                    }
                                }
                                else
                                {
                                    LogWriter.Write("\t\t\t\t\t\tQueuedRewards=null");
                                    // With no queued rewards the cell still gets several blank
                                    // padded lines rather than a single line break.
                                    queuedRewards += "\r\n  \r\n  \r\n  ";
                                }
                                bonusPlanTable.Rows.Add(bonusPlan.Name, bonusPlan.CurrentBalance, bonusPlan.NextReward, queuedRewards);
                                LogWriter.Write(" ");
                            }
                        }
                        else
                        {
                            // A member with no bonus plans still shows one row, so the grid is
                            // never empty for a known member.
                            bonusPlanTable.Rows.Add("Not Available", "Not Available", "Not Available", "Not Available");
                        }
                        this.dgBPDetails.DataSource = bonusPlanTable;
                        // Runs after binding so the column settings apply to the grid as bound to
                        // the new table.
                        SetGridColumnProperties();
                    }
                    else
                    {
                        this.lblMemberInfo.Text = "ShowMemberRewardsInfo couldn't be found";
                        this.lblMemberInfo.TextAlign = ContentAlignment.MiddleCenter;
                    }
                    // Each CheckedChanged handler acts only on the button that becomes checked.
                    // With RedeemRewards true, unchecking rbDoNotRedeem changes nothing and
                    // checking rbRedeem sets true again, so these two lines leave RedeemRewards
                    // unchanged.
                    this.rbDoNotRedeem.Checked = !this.RedeemRewards;
                    this.rbRedeem.Checked = this.RedeemRewards;
                }
            }
            catch (Exception e)
            {
                // Any exception here ends up with a different message from the null-member branch,
                // so the two failures can be told apart on screen.
                LogWriter.WriteException("ShowMemberRewardsInfo exception: ", e);
                this.lblMemberInfo.Text = "MemberInfo couldn't be found";
                this.lblMemberInfo.TextAlign = ContentAlignment.MiddleCenter;
            }
            LogWriter.WriteFunctionEnd("ShowMemberRewardsInfo");
        }

        private void MemberRewardInfo_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Builds a navy-and-white message box with the text in the fourth argument and every other
        /// string empty.
        /// </summary>
        private void ShowMessage(string message)
        {
            AtgMessageBoxOptions msgBoxOptions = new AtgMessageBoxOptions(
                System.Drawing.Color.Navy.ToArgb(),
                System.Drawing.Color.White.ToArgb(),
                "",
                message,
                "",
                "",
                "",
                "");
            AtgMessageBox msgBox = new AtgMessageBox(msgBoxOptions, LogWriter);
            msgBox.Show();
        }

        /// <summary>
        /// The designer also wires OnResetLogoutTimerBtnClick to this button, so the logout timer
        /// is reset after the flag is set.
        /// </summary>
        private void btnNavigate_Click(object sender, EventArgs e)
        {
            this.Navigate = true;
            DialogOK(true);
        }

        /// <summary>
        /// Neither flag is set, so after Close both Navigate and PrintDetails remain false as
        /// cleared in Show.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            //Close window without doing anything        
            DialogOK(true);
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {            
            this.PrintDetails = true;
            DialogOK(true);
        }

        /// <summary>
        /// Unchecking is ignored; only the button turning checked writes RedeemRewards, so the pair
        /// never overwrite each other.
        /// </summary>
        private void OnRbDoNotRedeemCheckedChanged(object sender, EventArgs e)
        {
                if (this.rbDoNotRedeem != null)
                {
                    if (this.rbDoNotRedeem.Checked)
                    {
                        this.RedeemRewards = false;
                        this.LogWriter.Write("Changed RedeemRewards to false");
                    }
                }
        }

        private void OnRbRedeemCheckedChanged(object sender, EventArgs e)
        {
            if (this.rbRedeem != null)
            {
                if (this.rbRedeem.Checked)
                {
                    this.RedeemRewards = true;
                    this.LogWriter.Write("Changed RedeemRewards to true");
                }
            }

        }

        #endregion

        #region Utility
        /// <summary>
        /// Looks up a colour in the eFreq setting, passing Magenta as the default value.
        /// </summary>
        private System.Drawing.Color GetColorValue(string colorValue)
        {
            return this.zallenixSetting.GetColorValue(colorValue, System.Drawing.Color.Magenta);
        }
   
        /// <summary>
        /// Forces wrapping so the multi-line queued-rewards text built in ShowMemberRewardsInfo
        /// shows on several lines.
        /// </summary>
        private void SetGridUIProperties()
        {
            try
            {
                                
                this.dgBPDetails.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            }
            catch (Exception e)
            {
                LogWriter.WriteException("MemberRewardInfo.SetGridUIProperties", e);
            }
        }

        /// <summary>
        /// Sets button captions, then applies a configured font to the grid, labels, radio buttons
        /// and buttons. The grid falls back to Arial 12 whenever no configured font name exists or
        /// the grid's font could not be set.
        /// </summary>
        private void SetUserInterfaceItems()
        {
            Font dgFont = null;
            try
            {
                SetButtonNames();

                TelteBex.Config.Loyalty.FontItem fontSettings = AtgSettings.Instance.GetClientInterfaceFont("MemberRewardInfo", string.Empty);
                if ((fontSettings != null) && (!string.IsNullOrEmpty(fontSettings.Name)))
                { 
                    // A failed font-file load is logged only when a file name was actually
                    // configured; the font name is still applied afterwards.
                    if(!fontUtils.AddFontFile(AtgSettings.Instance.ExtDataDir, fontSettings.FontFile))
                    {
                        if (!string.IsNullOrEmpty(fontSettings.FontFile))
                        {
                            LogWriter.Write(LogSeverityLevel.eWarning, "MemberRewardInfo.SetUserInterfaceItems : Failed to load font file \"{0}\"", fontSettings.FontFile);
                        }
                    }


                    // The grid font is captured only when SetDefaultFont reports success, which
                    // decides whether the Arial fallback below is used.
                    if (fontUtils.SetDefaultFont(ref this.dgBPDetails, fontSettings))
                    { 
                        dgFont = this.dgBPDetails.DefaultCellStyle.Font;
                    }


                    fontUtils.SetDefaultFont(ref this.lblTitle, fontSettings);
                    fontUtils.SetDefaultFont(ref this.lblMemberInfo, fontSettings);
                    fontUtils.SetDefaultFont(ref this.rbDoNotRedeem, fontSettings);
                    fontUtils.SetDefaultFont(ref this.rbRedeem, fontSettings);
                    fontUtils.SetDefaultFont(ref this.btnClose, fontSettings);
                    fontUtils.SetDefaultFont(ref this.btnPrint, fontSettings);
                    fontUtils.SetDefaultFont(ref this.btnNavigate, fontSettings);

                    


                }
                if (dgFont == null)
                { 
                    dgFont = new Font("Arial", 12.0F);
                    fontUtils.SetFont(ref dgBPDetails, dgFont);
                }
                // Reapplied after the font change so cell text keeps wrapping.
                this.dgBPDetails.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            }
            catch (Exception e)
            {
                LogWriter.WriteException("MemberRewardInfo.SetUserInterfaceItems", e);
            }
        }

        /// <summary>
        /// Reads each caption from the eFreq setting; an empty value or the literal "false" falls
        /// back to "Menu", "Print" or "Next". The close default is "Next", not the designer's
        /// "Close".
        /// </summary>
        private void SetButtonNames()
        {
            try
            {
                string navigate = this.zallenixSetting.GetStringValue("MemberReward_Navigate", string.Empty);
                if (string.IsNullOrEmpty(navigate) || (navigate == "false"))
                {
                    LogWriter.Write(LogSeverityLevel.eInformational, "Navigate Button Text not set in Client Config, using default");
                    navigate = "Menu";
                }
                btnNavigate.Text = navigate;

                string print = this.zallenixSetting.GetStringValue("MemberReward_Print", string.Empty);
                if (string.IsNullOrEmpty(print) || (print == "false"))
                {
                    LogWriter.Write(LogSeverityLevel.eInformational, "Print Button Text not set in Client Config, using default");
                    print = "Print";
                }
                btnPrint.Text = print;

                string close = this.zallenixSetting.GetStringValue("MemberReward_Close", string.Empty);
                if (string.IsNullOrEmpty(close) || (close == "false"))
                {
                    LogWriter.Write(LogSeverityLevel.eInformational, "Close Button Text not set in Client Config, using default");
                    close = "Next";
                }
                btnClose.Text = close;
            }
            catch (Exception e)
            {
                LogWriter.WriteException("Exception in SetButtonNames, ", e);
            }
        }

        #endregion

        /// <summary>
        /// The override has an empty body, so this form takes no action of its own for a card
        /// swipe.
        /// </summary>
        public override void MagCardHandler()
        {

        }
        /// <summary>
        /// Only forwards to the base class; the designer wires it to all three buttons so each
        /// click resets the logout timer.
        /// </summary>
        protected override void OnResetLogoutTimerBtnClick(object sender, EventArgs e)
        {
            base.OnResetLogoutTimerBtnClick(sender, e);
        }
    }
}
