/*
 * A modal Windows Forms dialog that asks the user to pick how a loyalty member will be identified:
 * mobile app, phone number or loyalty card. The main constructor builds the controls, applies the
 * theme from the dialog options and hooks the Load, FormClosing and VisibleChanged handlers. Each
 * time the form becomes visible, the labels are reset to a fixed prompt. A click on one of the
 * three method buttons records a MemberNumberKind and closes the dialog with DialogOK, while
 * Cancel calls DialogCancel. The caller then reads GetSelectedKind.
 */
namespace Loyalty.MemberPicker
{
    using Zallenix.Loyalty.JALLAREL;
    using TelteBex;
    using RalreTia;
    using FancyButton;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    internal class AssignmentMethodPickerForm : AtgFormBase
    {
        private IContainer components;
        private RoundedGroupBox groupBox1;
        private AlohaFancyButton buttonCloseCheck;
        private PictureBox pbLogo;
        private Label lblCustomerName;
        private Label lblBalance;
        private Panel panelRewardButtons;
        private AlohaFancyButton buttonPhoneNumber;
        private AlohaFancyButton buttonMobileApp;
        private AlohaFancyButton buttonLoyaltyCard;
        /// <summary>
        /// Keeps its default value until a method button is clicked, so reading it after a cancel
        /// returns that default.
        /// </summary>
        private MemberNumberKind selectedKind;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MemberNumberKind GetSelectedKind() {
            return this.selectedKind;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetSelectedKind(MemberNumberKind kind) {
            this.selectedKind = kind;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AssignmentMethodPickerForm(AtgDialogOptions options, ILogWriter logWriter, string name = "AssignmentMethodPicker") : base(logWriter, name)
        {
            // Must run before ApplyDialogOptions, which writes to pbLogo and groupBox1, and these
            // are created here.
            this.InitializeComponent();
            this.ApplyDialogOptions(options);
            base.LogWriter.Write("AssignmentMethodPicker Enter...");
            // The parameterless constructor hooks none of these handlers, so in that case the
            // labels keep their designer text "Dialog Message".
            base.Load += new EventHandler(this.AssignmentMethodPicker_Load);
            base.FormClosing += new FormClosingEventHandler(this.AssignmentMethodPicker_FormClosing);
            base.VisibleChanged += new EventHandler(this.AssignmentMethodPicker_VisibleChanged);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AssignmentMethodPickerForm() : base(null, "AssignmentMethodPicker")
        {
            this.InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyDialogOptions(AtgDialogOptions options) {
            this.pbLogo.Image = options.GetLogo();
            options.SetTextColorOnControl(base.Controls);
            // An exception from assigning the background, such as Windows Forms rejecting a
            // transparent form colour, is swallowed so the dialog still opens with the designer
            // colour.
            try {
                this.BackColor = options.Background;
            } catch {
            }
            this.groupBox1.GradientFrom = options.GradientStart;
            this.groupBox1.GradientTo = options.GradientEnd;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AssignmentMethodPicker_FormClosing(object sender, FormClosingEventArgs e) {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AssignmentMethodPicker_Load(object sender, EventArgs e) {
            this.InitializeDialog();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeDialog() {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AssignmentMethodPicker_VisibleChanged(object sender, EventArgs e) {
            // Runs on every show, so a reused form clears the balance line and restores the prompt
            // each time.
            if (base.Visible) {
                this.lblBalance.Text = string.Empty;
                this.lblCustomerName.Text = "To reopen this check you need to provide loyalty information.";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void buttonCloseCheck_Click(object sender, EventArgs e) {
            base.DialogCancel();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void buttonAssignmentMethod_Click(object sender, EventArgs e)
        {
            // All three buttons share this handler, so the sender is matched by reference. Any
            // other sender returns without closing the dialog.
            if (sender == this.buttonMobileApp) { this.SetSelectedKind(MemberNumberKind.ShortCode); }  
            else if (sender == this.buttonPhoneNumber) { this.SetSelectedKind(MemberNumberKind.PhoneNumber); } 
            else if (sender == this.buttonLoyaltyCard) { this.SetSelectedKind(MemberNumberKind.LoyaltyCard); } 
            else { return; }

            // Reached only after a kind has been recorded, so an OK result always carries the
            // clicked selection.
            base.DialogOK();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing) {
            // InitializeComponent never assigns components, so it stays null and the check skips
            // it.
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while controls are created and nested, then resumed without forcing
        /// a layout pass.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent() {
            this.groupBox1 = new RoundedGroupBox();
            this.panelRewardButtons = new Panel();
            this.buttonPhoneNumber = new AlohaFancyButton();
            this.buttonMobileApp = new AlohaFancyButton();
            this.buttonLoyaltyCard = new AlohaFancyButton();
            this.lblBalance = new Label();
            this.lblCustomerName = new Label();
            this.pbLogo = new PictureBox();
            this.buttonCloseCheck = new AlohaFancyButton();
            this.groupBox1.SuspendLayout();
            this.panelRewardButtons.SuspendLayout();
            ((ISupportInitialize) this.pbLogo).BeginInit();
            base.SuspendLayout();
            this.groupBox1.BackColor = Color.Transparent;
            this.groupBox1.Controls.Add(this.panelRewardButtons);
            this.groupBox1.Controls.Add(this.lblBalance);
            this.groupBox1.Controls.Add(this.lblCustomerName);
            this.groupBox1.Controls.Add(this.pbLogo);
            this.groupBox1.Controls.Add(this.buttonCloseCheck);
            this.groupBox1.CornerRadius = 10f;
            this.groupBox1.DashPattern = new float[] { 5f, 5f };
            this.groupBox1.GradientAngle = 90f;
            this.groupBox1.GradientFrom = Color.Transparent;
            this.groupBox1.GradientTo = Color.Transparent;
            this.groupBox1.GroupBackColor = Color.Transparent;
            this.groupBox1.GroupBorderColor = Color.Transparent;
            this.groupBox1.GroupBorderWidth = 1;
            this.groupBox1.GroupFillType = RoundedGroupBox.FillType.Gradient_Diagonal;
            this.groupBox1.GroupLineStyle = DashStyle.Solid;
            this.groupBox1.Location = new Point(12, 4);
            this.groupBox1.MinimumSize = new Size(0x37, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.SettingsName = "";
            this.groupBox1.Size = new Size(0x306, 0x246);
            this.groupBox1.TabbedGroupBoxText = false;
            this.groupBox1.TabIndex = 0x31;
            this.groupBox1.TabStop = false;
            this.panelRewardButtons.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top);
            this.panelRewardButtons.BackColor = Color.Transparent;
            this.panelRewardButtons.Controls.Add(this.buttonPhoneNumber);
            this.panelRewardButtons.Controls.Add(this.buttonMobileApp);
            this.panelRewardButtons.Controls.Add(this.buttonLoyaltyCard);
            this.panelRewardButtons.Location = new Point(10, 0x93);
            this.panelRewardButtons.Name = "panelRewardButtons";
            this.panelRewardButtons.Size = new Size(0x2f6, 0x135);
            this.panelRewardButtons.TabIndex = 60;
            this.buttonPhoneNumber.ActualBackColor = Color.Empty;
            this.buttonPhoneNumber.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
            this.buttonPhoneNumber.BackColor = SystemColors.ControlLight;
            this.buttonPhoneNumber.BorderColor = Color.Empty;
            this.buttonPhoneNumber.ButtonImage = null;
            this.buttonPhoneNumber.CornerRadius = 6;
            this.buttonPhoneNumber.DarkColorFactor = 0.25;
            this.buttonPhoneNumber.DialogResult = DialogResult.OK;
            this.buttonPhoneNumber.DrawForegroundMode = AlohaFancyButton.DrawForegroundModeEnum.Static;
            this.buttonPhoneNumber.DrawWhenDisabled = true;
            this.buttonPhoneNumber.EndColor = Color.Empty;
            this.buttonPhoneNumber.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Bold);
            this.buttonPhoneNumber.ForeColor = SystemColors.ControlText;
            this.buttonPhoneNumber.IndicateSelectedButton = false;
            this.buttonPhoneNumber.LightColorFactor = 0.75;
            this.buttonPhoneNumber.Location = new Point(0x216, 0x86);
            this.buttonPhoneNumber.Name = "buttonPhoneNumber";
            this.buttonPhoneNumber.NumberOfSteps = 1;
            this.buttonPhoneNumber.RoundedEdgePercent = 20.0;
            this.buttonPhoneNumber.Size = new Size(0xdd, 0x34);
            this.buttonPhoneNumber.StartColor = Color.Empty;
            this.buttonPhoneNumber.Style = AlohaFancyButton.FancyButtonStyle.TwoColorSplitVertical;
            this.buttonPhoneNumber.TabIndex = 0x3f;
            this.buttonPhoneNumber.Text = "Phone Number";
            this.buttonPhoneNumber.TextColorDisabled = Color.Gray;
            this.buttonPhoneNumber.TextTop = null;
            this.buttonPhoneNumber.UseVisualStyleBackColor = false;
            this.buttonPhoneNumber.Click += new EventHandler(this.buttonAssignmentMethod_Click);
            this.buttonMobileApp.ActualBackColor = Color.Empty;
            this.buttonMobileApp.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
            this.buttonMobileApp.BackColor = SystemColors.ControlLight;
            this.buttonMobileApp.BorderColor = Color.Empty;
            this.buttonMobileApp.ButtonImage = null;
            this.buttonMobileApp.CornerRadius = 6;
            this.buttonMobileApp.DarkColorFactor = 0.25;
            this.buttonMobileApp.DialogResult = DialogResult.OK;
            this.buttonMobileApp.DrawForegroundMode = AlohaFancyButton.DrawForegroundModeEnum.Static;
            this.buttonMobileApp.DrawWhenDisabled = true;
            this.buttonMobileApp.EndColor = Color.Empty;
            this.buttonMobileApp.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Bold);
            this.buttonMobileApp.ForeColor = SystemColors.ControlText;
            this.buttonMobileApp.IndicateSelectedButton = false;
            this.buttonMobileApp.LightColorFactor = 0.75;
            this.buttonMobileApp.Location = new Point(3, 0x86);
            this.buttonMobileApp.Name = "buttonMobileApp";
            this.buttonMobileApp.NumberOfSteps = 1;
            this.buttonMobileApp.RoundedEdgePercent = 20.0;
            this.buttonMobileApp.Size = new Size(0xdd, 0x34);
            this.buttonMobileApp.StartColor = Color.Empty;
            this.buttonMobileApp.Style = AlohaFancyButton.FancyButtonStyle.TwoColorSplitVertical;
            this.buttonMobileApp.TabIndex = 0x3e;
            this.buttonMobileApp.Text = "Mobile App";
            this.buttonMobileApp.TextColorDisabled = Color.Gray;
            this.buttonMobileApp.TextTop = null;
            this.buttonMobileApp.UseVisualStyleBackColor = false;
            this.buttonMobileApp.Click += new EventHandler(this.buttonAssignmentMethod_Click);
            this.buttonLoyaltyCard.ActualBackColor = Color.Empty;
            this.buttonLoyaltyCard.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
            this.buttonLoyaltyCard.BackColor = SystemColors.ControlLight;
            this.buttonLoyaltyCard.BorderColor = Color.Empty;
            this.buttonLoyaltyCard.ButtonImage = null;
            this.buttonLoyaltyCard.CornerRadius = 6;
            this.buttonLoyaltyCard.DarkColorFactor = 0.25;
            this.buttonLoyaltyCard.DialogResult = DialogResult.OK;
            this.buttonLoyaltyCard.DrawForegroundMode = AlohaFancyButton.DrawForegroundModeEnum.Static;
            this.buttonLoyaltyCard.DrawWhenDisabled = true;
            this.buttonLoyaltyCard.EndColor = Color.Empty;
            this.buttonLoyaltyCard.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Bold);
            this.buttonLoyaltyCard.ForeColor = SystemColors.ControlText;
            this.buttonLoyaltyCard.IndicateSelectedButton = false;
            this.buttonLoyaltyCard.LightColorFactor = 0.75;
            this.buttonLoyaltyCard.Location = new Point(0x10b, 0x86);
            this.buttonLoyaltyCard.Name = "buttonLoyaltyCard";
            this.buttonLoyaltyCard.NumberOfSteps = 1;
            this.buttonLoyaltyCard.RoundedEdgePercent = 20.0;
            this.buttonLoyaltyCard.Size = new Size(0xdd, 0x34);
            this.buttonLoyaltyCard.StartColor = Color.Empty;
            this.buttonLoyaltyCard.Style = AlohaFancyButton.FancyButtonStyle.TwoColorSplitVertical;
            this.buttonLoyaltyCard.TabIndex = 0x3d;
            this.buttonLoyaltyCard.Text = "Loyalty Card";
            this.buttonLoyaltyCard.TextColorDisabled = Color.Gray;
            this.buttonLoyaltyCard.TextTop = null;
            this.buttonLoyaltyCard.UseVisualStyleBackColor = false;
            this.buttonLoyaltyCard.Click += new EventHandler(this.buttonAssignmentMethod_Click);
            this.lblBalance.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblBalance.Location = new Point(6, 120);
            this.lblBalance.Name = "lblBalance";
            this.lblBalance.Size = new Size(0x2fa, 0x18);
            this.lblBalance.TabIndex = 0x3a;
            this.lblBalance.Text = "Dialog Message";
            this.lblBalance.TextAlign = ContentAlignment.MiddleCenter;
            this.lblCustomerName.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblCustomerName.Location = new Point(6, 0x58);
            this.lblCustomerName.Name = "lblCustomerName";
            this.lblCustomerName.Size = new Size(0x2fa, 0x18);
            this.lblCustomerName.TabIndex = 0x39;
            this.lblCustomerName.Text = "Dialog Message";
            this.lblCustomerName.TextAlign = ContentAlignment.MiddleCenter;
            this.pbLogo.Location = new Point(10, 10);
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.Size = new Size(0x2f6, 0x4b);
            this.pbLogo.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pbLogo.TabIndex = 0x38;
            this.pbLogo.TabStop = false;
            this.buttonCloseCheck.ActualBackColor = Color.Empty;
            this.buttonCloseCheck.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
            this.buttonCloseCheck.BackColor = SystemColors.ControlLight;
            this.buttonCloseCheck.BorderColor = Color.Empty;
            this.buttonCloseCheck.ButtonImage = null;
            this.buttonCloseCheck.CornerRadius = 6;
            this.buttonCloseCheck.DarkColorFactor = 0.25;
            this.buttonCloseCheck.DialogResult = DialogResult.OK;
            this.buttonCloseCheck.DrawForegroundMode = AlohaFancyButton.DrawForegroundModeEnum.Static;
            this.buttonCloseCheck.DrawWhenDisabled = true;
            this.buttonCloseCheck.EndColor = Color.Empty;
            this.buttonCloseCheck.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Bold);
            this.buttonCloseCheck.ForeColor = SystemColors.ControlText;
            this.buttonCloseCheck.IndicateSelectedButton = false;
            this.buttonCloseCheck.LightColorFactor = 0.75;
            this.buttonCloseCheck.Location = new Point(0x115, 0x1ce);
            this.buttonCloseCheck.Name = "buttonCloseCheck";
            this.buttonCloseCheck.NumberOfSteps = 1;
            this.buttonCloseCheck.RoundedEdgePercent = 20.0;
            this.buttonCloseCheck.Size = new Size(0xdd, 0x34);
            this.buttonCloseCheck.StartColor = Color.Empty;
            this.buttonCloseCheck.Style = AlohaFancyButton.FancyButtonStyle.TwoColorSplitVertical;
            this.buttonCloseCheck.TabIndex = 0x37;
            this.buttonCloseCheck.Text = "Cancel";
            this.buttonCloseCheck.TextColorDisabled = Color.Gray;
            this.buttonCloseCheck.TextTop = null;
            this.buttonCloseCheck.UseVisualStyleBackColor = false;
            this.buttonCloseCheck.Click += new EventHandler(this.buttonCloseCheck_Click);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            base.ClientSize = new Size(0x31e, 0x256);
            base.Controls.Add(this.groupBox1);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.Name = "AssignmentMethodPicker";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.groupBox1.ResumeLayout(false);
            this.panelRewardButtons.ResumeLayout(false);
            ((ISupportInitialize) this.pbLogo).EndInit();
            base.ResumeLayout(false);
        }
    }
}
