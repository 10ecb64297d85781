/*
 * Shows a loyalty member's name and point balance and offers one button per available reward,
 * returning the reward the user picks. The caller fills AvailableRewards, MemberName and
 * LoyaltyBalance before showing the form. Each time the form becomes visible, it clears the
 * previous choice and resizes a pool of buttons to match the reward count. It then lays the
 * buttons out in a grid inside a scrolling panel. Pool buttons copy their look from the designer's
 * "Earn Points Only" button and close the dialog with their Tag reward as SelectedReward.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using TelteBex;
using AtgConnect;
using RalreTia;
using AlohaFancyButton = FancyButton.AlohaFancyButton;

namespace Zallenix.Loyalty.JALLAREL.UI.Forms
{
	public class RedeemRewards : AtgFormBase
	{
		/// <summary>
		/// Buttons shown in panelRewardButtons, index-aligned with AvailableRewards. It is created
		/// only when theme options are passed to the constructor.
		/// </summary>
		private List<AlohaFancyButton> buttonPool = null;

		public IList<Reward> AvailableRewards { get; set; }
		public string MemberName { get; set; }
		public string LoyaltyBalance { get; set; }
		/// <summary>
		/// Reset to null on each show, and set only by a reward button click, so a cancel leaves it
		/// null.
		/// </summary>
		public Reward SelectedReward { get; set; }

		/// <summary>
		/// InitializeComponent must run first, because UseTheme writes to the designer's controls.
		/// </summary>
		public RedeemRewards(AtgDialogOptions options, ILogWriter log, string createdBy="RedeemRewards")
			: base(log, createdBy)
		{
			InitializeComponent();

			UseTheme(options);

			LogWriter.Write("RedeemRewards Enter...");

			this.Load += new EventHandler(OnLoad);
			this.FormClosing += new FormClosingEventHandler(OnFormClosing);
			this.VisibleChanged += new EventHandler(OnVisibilityChanged);
		}

		/// <summary>
		/// Builds the controls without theme, pool or event hooks.
		/// </summary>
		public RedeemRewards() : base(null, "RedeemRewards")
		{
			InitializeComponent();
		}

		/// <summary>
		/// With null options nothing is themed and the pool is not created.
		/// </summary>
		private void UseTheme(AtgDialogOptions options)
		{
			if (options != null)
			{
				buttonPool = new List<AlohaFancyButton>();

				pbLogo.Image = options.GetLogo();

				options.SetTextColorOnControl(Controls);

				if (options.Background != null)
				{
					// Assignment errors, such as a colour the form rejects, are ignored and the
					// designer colour is kept.
					try
					{
						this.BackColor = options.Background;
					}
					catch
					{ }
				}

				if (options.GradientStart != null)
				{
					groupBox1.GradientFrom = options.GradientStart;
				}
				if (options.GradientEnd != null)
				{
					groupBox1.GradientTo = options.GradientEnd;
				}
				if (options.LabelFont != null)
				{
					label1.Font = options.LabelFont;
					lblBalance.Font = options.LabelFont;
					lblCustomerName.Font = options.LabelFont;
				}
				options.SetButtonStyleOnControl(Controls);
			}
		}

		private void OnFormClosing(object sender, FormClosingEventArgs e)
		{
		}

		private void OnLoad(object sender, EventArgs e)
		{
			SetupWindow();
		}

		private void SetupWindow()
		{
		}

		/// <summary>
		/// Runs on every show, so the same form can be reused with new rewards. Hiding does
		/// nothing.
		/// </summary>
		private void OnVisibilityChanged(object sender, EventArgs e)
		{
			if (this.Visible)
			{
				if (this.AvailableRewards == null)
				{
					// An empty list keeps the Count reads below valid and gives a pool of zero
					// buttons.
					this.AvailableRewards = new Reward[0];
				}
				SelectedReward = null;

				this.lblBalance.Text = "Point Balance: " + (LoyaltyBalance?? string.Empty);
				this.lblCustomerName.Text = "Customer: " + (MemberName ?? string.Empty);
				ResizeButtonPool(this.AvailableRewards.Count);
				UpdateRedemptionOptions();
			}
		}

		/// <summary>
		/// The pool must already hold one button per reward, because the loop indexes buttonPool by
		/// reward position.
		/// </summary>
		private void UpdateRedemptionOptions()
		{
			IList<Reward> rewards = this.AvailableRewards;
			int itemCount = rewards.Count;
			if (buttonPool.Count != itemCount)
			{
				ResizeButtonPool(itemCount);
			}

			int iColumnCount = 3;
			// The number of buttons per row: ceil(count / 3), at most 3.
			// Five rewards give 2 per row across three rows.
			int iButtonsPerRow = Math.Min((itemCount + iColumnCount - 1) / iColumnCount, 3);

			// Equal gaps around iButtonsPerRow buttons across the panel. At the designer's 758-wide
			// panel and 221-wide button, two per row gives (758 - 442) / 3 = 105.
			int iHorizontalSpacing = (panelRewardButtons_Width - iButtonsPerRow * buttonEarnPointsOnly_Width) / (iButtonsPerRow + 1);
			// Always leaves room for three rows; further rows lie below them. At designer sizes this
			// is (309 - 3 * 52) / 4 = 38.
			int iVerticalSpacing = (panelRewardButtons_Height - iColumnCount * buttonEarnPointsOnly_Height) / (iColumnCount + 1);

			int iWidth = iHorizontalSpacing + buttonEarnPointsOnly_Width;
			int iHeight = iVerticalSpacing + buttonEarnPointsOnly_Height;

			int iOriginX = iHorizontalSpacing;
			int iOriginY = iVerticalSpacing;
			// Rows past the third are reached by scrolling the panel; the reused form starts at the top,
			// so the locations below are not offset by an earlier scroll.
			panelRewardButtons.AutoScrollPosition = System.Drawing.Point.Empty;

			// Example from the spacing above: with five rewards, i = 4 gives col 0 and row 2, so x
			// = 0 * 326 + 105 = 105 and y = 2 * 90 + 38 = 218. With zero rewards iButtonsPerRow is
			// 0, but the loop never runs, so the modulo is never reached.
			for (int i = 0; i < rewards.Count; ++i)
			{
				int col = i % iButtonsPerRow;
				int row = i / iButtonsPerRow;
				AlohaFancyButton btn = buttonPool[i];
				btn.Location = new System.Drawing.Point(col * iWidth + iOriginX, row * iHeight + iOriginY);
				btn.Text = rewards[i].Name;
				// OnReward reads the reward back from Tag.
				btn.Tag = rewards[i];
				// Ineligible rewards stay visible but can't be clicked.
				btn.Enabled = rewards[i].IsEligible;
			}
			center(buttonEarnPointsOnly);

		}

		/// <summary>
		/// Keeps the control's Y and sets X to half of (parent width - control width). It does
		/// nothing when the control has no parent yet.
		/// </summary>
		private void center(System.Windows.Forms.Control ctrl)
		{
			if (ctrl == null || ctrl.Parent == null)
			{
				return;
			}
			int parentWidth = ctrl.Parent.ClientSize.Width;
			int ctrlWidth = ctrl.Size.Width;
			ctrl.Location = new System.Drawing.Point((parentWidth - ctrlWidth)/2, ctrl.Location.Y);
		}

		private int panelRewardButtons_Height => panelRewardButtons.ClientSize.Height;
		private int panelRewardButtons_Width => panelRewardButtons.ClientSize.Width;
		private int buttonEarnPointsOnly_Height => buttonEarnPointsOnly.Height;
		private int buttonEarnPointsOnly_Width => buttonEarnPointsOnly.Width;

		/// <summary>
		/// Grows the pool by adding new buttons to the panel, or shrinks it by disposing and
		/// dropping buttons from the tail, so buttons keep their index order. Existing buttons are
		/// reused, and their text, tag and place are set later by UpdateRedemptionOptions.
		/// </summary>
		private void ResizeButtonPool(int itemCount)
		{
			if (this.DesignMode)
			{
				return;
			}

			if (itemCount > buttonPool.Count)
			{
				for (int i = buttonPool.Count; i < itemCount; ++i)
				{
					// Names follow the pool index, giving btnEarnReward0, btnEarnReward1, and so
					// on.
					AlohaFancyButton newBtn = CreateNewRedemptionButton("btnEarnReward"+i.ToString());
					buttonPool.Add(newBtn);
					this.panelRewardButtons.Controls.Add(newBtn);
				}
			}
			else if (itemCount < buttonPool.Count)
			{
				for (int i = itemCount; i < buttonPool.Count; ++i)
				{
					DisposeButton(buttonPool[i]);
				}
				buttonPool.RemoveRange(itemCount, (buttonPool.Count - itemCount));
			}
		}

		/// <summary>
		/// buttonEarnPointsOnly serves as the style template, so theme changes made to it in
		/// UseTheme carry over to reward buttons. The copied DialogResult is OK. Text stays empty
		/// until UpdateRedemptionOptions sets it.
		/// </summary>
		private AlohaFancyButton CreateNewRedemptionButton(string name)
		{
			AlohaFancyButton btn = null;
			if (this.DesignMode)
			{
				return btn;
			}
			btn = new AlohaFancyButton();
			btn.ActualBackColor = buttonEarnPointsOnly.ActualBackColor;
			btn.BackColor = buttonEarnPointsOnly.BackColor;
			btn.BorderColor = buttonEarnPointsOnly.BorderColor;
			btn.ButtonImage = buttonEarnPointsOnly.ButtonImage;
			btn.CornerRadius = buttonEarnPointsOnly.CornerRadius;
			btn.DarkColorFactor = buttonEarnPointsOnly.DarkColorFactor;
			btn.DialogResult = buttonEarnPointsOnly.DialogResult;
			btn.DrawForegroundMode = buttonEarnPointsOnly.DrawForegroundMode;
			btn.DrawWhenDisabled = buttonEarnPointsOnly.DrawWhenDisabled;
			btn.EndColor = buttonEarnPointsOnly.EndColor;
			btn.Font = buttonEarnPointsOnly.Font;
			btn.ForeColor = buttonEarnPointsOnly.ForeColor;
			btn.IndicateSelectedButton = buttonEarnPointsOnly.IndicateSelectedButton;
			btn.LightColorFactor = buttonEarnPointsOnly.LightColorFactor;
			btn.Name = name;
			btn.NumberOfSteps = buttonEarnPointsOnly.NumberOfSteps;
			btn.RoundedEdgePercent = buttonEarnPointsOnly.RoundedEdgePercent;
			btn.Size = buttonEarnPointsOnly.Size;
			btn.StartColor = buttonEarnPointsOnly.StartColor;
			btn.Style = buttonEarnPointsOnly.Style;
			btn.TabIndex = buttonEarnPointsOnly.TabIndex;
			btn.Text = string.Empty;
			btn.TextColorDisabled = buttonEarnPointsOnly.TextColorDisabled;
			btn.TextTop = buttonEarnPointsOnly.TextTop;
			btn.UseVisualStyleBackColor = buttonEarnPointsOnly.UseVisualStyleBackColor;

			btn.Click += new EventHandler(OnReward);
			return btn;
		}

		/// <summary>
		/// Ignores clicks on buttons without a Reward tag. Otherwise it stores the reward and
		/// closes the dialog as OK.
		/// </summary>
		private void OnReward(object sender, EventArgs e)
		{
			AlohaFancyButton btn = sender as AlohaFancyButton;
			Reward reward = btn.Tag as Reward;
			if (btn != null && reward != null)
			{
				SelectedReward = reward;
				this.DialogOK();
			}
		}

		private void DisposeButton(AlohaFancyButton btn)
		{
			btn.Dispose();
		}

		private void OnCancel(object sender, EventArgs e)
		{
			this.DialogCancel();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private RalreTia.RoundedGroupBox groupBox1;
        /// <summary>
        /// Template for every pool button's style and size. Like the Cancel button, it is wired to
        /// OnCancel.
        /// </summary>
        private AlohaFancyButton buttonEarnPointsOnly;
        private System.Windows.Forms.PictureBox pbLogo;
        private System.Windows.Forms.Label lblCustomerName;
        private System.Windows.Forms.Label lblBalance;
        /// <summary>
        /// AutoScroll is on in the designer, so rows past the visible height can be scrolled to.
        /// </summary>
        private System.Windows.Forms.Panel panelRewardButtons;
        private FancyButton.AlohaFancyButton alohaFancyButton1;
        private System.Windows.Forms.Label label1;

        #region Designer generated code

		private System.ComponentModel.IContainer components = null;

		private void InitializeComponent()
        {
            this.groupBox1 = new RalreTia.RoundedGroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.alohaFancyButton1 = new FancyButton.AlohaFancyButton();
            this.panelRewardButtons = new System.Windows.Forms.Panel();
            this.lblBalance = new System.Windows.Forms.Label();
            this.lblCustomerName = new System.Windows.Forms.Label();
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.buttonEarnPointsOnly = new FancyButton.AlohaFancyButton();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.alohaFancyButton1);
            this.groupBox1.Controls.Add(this.panelRewardButtons);
            this.groupBox1.Controls.Add(this.lblBalance);
            this.groupBox1.Controls.Add(this.lblCustomerName);
            this.groupBox1.Controls.Add(this.pbLogo);
            this.groupBox1.Controls.Add(this.buttonEarnPointsOnly);
            this.groupBox1.CornerRadius = 10F;
            this.groupBox1.DashPattern = new float[] {
        5F,
        5F};
            this.groupBox1.GradientAngle = 90F;
            this.groupBox1.GradientFrom = System.Drawing.Color.Transparent;
            this.groupBox1.GradientTo = System.Drawing.Color.Transparent;
            this.groupBox1.GroupBackColor = System.Drawing.Color.Transparent;
            this.groupBox1.GroupBorderColor = System.Drawing.Color.Transparent;
            this.groupBox1.GroupBorderWidth = 1;
            this.groupBox1.GroupFillType = RalreTia.RoundedGroupBox.FillType.BackColorOpaque;
            this.groupBox1.GroupLineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.groupBox1.Location = new System.Drawing.Point(12, 4);
            this.groupBox1.MinimumSize = new System.Drawing.Size(55, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.SettingsName = "";
            this.groupBox1.Size = new System.Drawing.Size(774, 582);
            this.groupBox1.TabbedGroupBoxText = false;
            this.groupBox1.TabIndex = 49;
            this.groupBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(6, 35);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(762, 24);
            this.label1.TabIndex = 62;
            this.label1.Text = "Select Redemption Option";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // alohaFancyButton1
            // 
            this.alohaFancyButton1.ActualBackColor = System.Drawing.Color.Empty;
            this.alohaFancyButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.alohaFancyButton1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.alohaFancyButton1.BorderColor = System.Drawing.Color.Empty;
            this.alohaFancyButton1.ButtonImage = null;
            this.alohaFancyButton1.CornerRadius = 6;
            this.alohaFancyButton1.DarkColorFactor = 0.25D;
            this.alohaFancyButton1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.alohaFancyButton1.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.WhenEnabled;
            this.alohaFancyButton1.DrawWhenDisabled = true;
            this.alohaFancyButton1.EndColor = System.Drawing.Color.Empty;
            this.alohaFancyButton1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.alohaFancyButton1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.alohaFancyButton1.IndicateSelectedButton = false;
            this.alohaFancyButton1.LightColorFactor = 0.75D;
            this.alohaFancyButton1.Location = new System.Drawing.Point(312, 530);
            this.alohaFancyButton1.Name = "alohaFancyButton1";
            this.alohaFancyButton1.NumberOfSteps = 1;
            this.alohaFancyButton1.RoundedEdgePercent = 20D;
            this.alohaFancyButton1.Size = new System.Drawing.Size(150, 52);
            this.alohaFancyButton1.StartColor = System.Drawing.Color.Empty;
            this.alohaFancyButton1.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Style14;
            this.alohaFancyButton1.TabIndex = 61;
            this.alohaFancyButton1.Text = "Cancel";
            this.alohaFancyButton1.TextColorDisabled = System.Drawing.Color.Gray;
            this.alohaFancyButton1.TextTop = null;
            this.alohaFancyButton1.UseVisualStyleBackColor = false;
            this.alohaFancyButton1.Click += new System.EventHandler(this.OnCancel);
            // 
            // panelRewardButtons
            // 
            this.panelRewardButtons.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelRewardButtons.AutoScroll = true;
            this.panelRewardButtons.BackColor = System.Drawing.Color.Transparent;
            this.panelRewardButtons.Location = new System.Drawing.Point(10, 147);
            this.panelRewardButtons.Name = "panelRewardButtons";
            this.panelRewardButtons.Size = new System.Drawing.Size(758, 309);
            this.panelRewardButtons.TabIndex = 60;
            // 
            // lblBalance
            // 
            this.lblBalance.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBalance.Location = new System.Drawing.Point(6, 120);
            this.lblBalance.Name = "lblBalance";
            this.lblBalance.Size = new System.Drawing.Size(762, 24);
            this.lblBalance.TabIndex = 58;
            this.lblBalance.Text = "Dialog Message";
            this.lblBalance.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCustomerName
            // 
            this.lblCustomerName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCustomerName.Location = new System.Drawing.Point(6, 88);
            this.lblCustomerName.Name = "lblCustomerName";
            this.lblCustomerName.Size = new System.Drawing.Size(762, 24);
            this.lblCustomerName.TabIndex = 57;
            this.lblCustomerName.Text = "Dialog Message";
            this.lblCustomerName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbLogo
            // 
            this.pbLogo.Location = new System.Drawing.Point(10, 10);
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.Size = new System.Drawing.Size(758, 75);
            this.pbLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbLogo.TabIndex = 56;
            this.pbLogo.TabStop = false;
            // 
            // buttonEarnPointsOnly
            // 
            this.buttonEarnPointsOnly.ActualBackColor = System.Drawing.Color.Empty;
            this.buttonEarnPointsOnly.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonEarnPointsOnly.BackColor = System.Drawing.SystemColors.ControlLight;
            this.buttonEarnPointsOnly.BorderColor = System.Drawing.Color.Empty;
            this.buttonEarnPointsOnly.ButtonImage = null;
            this.buttonEarnPointsOnly.CornerRadius = 6;
            this.buttonEarnPointsOnly.DarkColorFactor = 0.25D;
            this.buttonEarnPointsOnly.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonEarnPointsOnly.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.WhenEnabled;
            this.buttonEarnPointsOnly.DrawWhenDisabled = true;
            this.buttonEarnPointsOnly.EndColor = System.Drawing.Color.Empty;
            this.buttonEarnPointsOnly.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.buttonEarnPointsOnly.ForeColor = System.Drawing.SystemColors.ControlText;
            this.buttonEarnPointsOnly.IndicateSelectedButton = false;
            this.buttonEarnPointsOnly.LightColorFactor = 0.75D;
            this.buttonEarnPointsOnly.Location = new System.Drawing.Point(274, 462);
            this.buttonEarnPointsOnly.Name = "buttonEarnPointsOnly";
            this.buttonEarnPointsOnly.NumberOfSteps = 1;
            this.buttonEarnPointsOnly.RoundedEdgePercent = 20D;
            this.buttonEarnPointsOnly.Size = new System.Drawing.Size(221, 52);
            this.buttonEarnPointsOnly.StartColor = System.Drawing.Color.Empty;
            this.buttonEarnPointsOnly.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Style14;
            this.buttonEarnPointsOnly.TabIndex = 55;
            this.buttonEarnPointsOnly.Text = "Earn Points Only";
            this.buttonEarnPointsOnly.TextColorDisabled = System.Drawing.Color.Gray;
            this.buttonEarnPointsOnly.TextTop = null;
            this.buttonEarnPointsOnly.UseVisualStyleBackColor = false;
            this.buttonEarnPointsOnly.Click += new System.EventHandler(this.OnCancel);
            // 
            // RedeemRewards
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(798, 598);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "RedeemRewards";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }

	/// <summary>
	/// One redemption choice. Name becomes the button text, and IsEligible decides whether the
	/// button can be clicked.
	/// </summary>
	public class Reward 
	{
		public virtual string Name { get; set; }
		public virtual object DiscountItem { get; set; }
		public virtual bool IsEligible { get; set; }
	}

}
