namespace TaldeTra.Views
{
    partial class RedemptionForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelRedeemPointsValue = new System.Windows.Forms.Label();
            this.labelRedeemPoints = new System.Windows.Forms.Label();
            this.buttonValidateSelected = new FancyButton.AlohaFancyButton();
            this.labelTeamCardNumberValue = new System.Windows.Forms.Label();
            this.labelBalanceValue = new System.Windows.Forms.Label();
            this.labelBalance = new System.Windows.Forms.Label();
            this.labelCustomerName = new System.Windows.Forms.Label();
            this.labelCustomer = new System.Windows.Forms.Label();
            this.buttonCancel = new FancyButton.AlohaFancyButton();
            this.buttonOk = new FancyButton.AlohaFancyButton();
            this.labelInformation = new System.Windows.Forms.Label();
            this.labelTeamCardNumber = new System.Windows.Forms.Label();
            this.labelTeamCardRedemption = new System.Windows.Forms.Label();
            this.panelInfo = new System.Windows.Forms.Panel();
            this.buttonValidateAll = new FancyButton.AlohaFancyButton();
            this.panelMain = new System.Windows.Forms.Panel();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.panelInfo.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelRedeemPointsValue
            // 
            this.labelRedeemPointsValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelRedeemPointsValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelRedeemPointsValue.Location = new System.Drawing.Point(287, 99);
            this.labelRedeemPointsValue.Name = "labelRedeemPointsValue";
            this.labelRedeemPointsValue.Size = new System.Drawing.Size(487, 24);
            this.labelRedeemPointsValue.TabIndex = 68;
            this.labelRedeemPointsValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelRedeemPoints
            // 
            this.labelRedeemPoints.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelRedeemPoints.Location = new System.Drawing.Point(0, 99);
            this.labelRedeemPoints.Name = "labelRedeemPoints";
            this.labelRedeemPoints.Size = new System.Drawing.Size(281, 24);
            this.labelRedeemPoints.TabIndex = 67;
            this.labelRedeemPoints.Text = "Number of points to redeem:";
            this.labelRedeemPoints.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonValidateSelected
            // 
            this.buttonValidateSelected.ActualBackColor = System.Drawing.Color.Empty;
            this.buttonValidateSelected.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.buttonValidateSelected.BackColor = System.Drawing.Color.LightGray;
            this.buttonValidateSelected.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonValidateSelected.BorderColor = System.Drawing.Color.Empty;
            this.buttonValidateSelected.ButtonImage = null;
            this.buttonValidateSelected.CornerRadius = 10;
            this.buttonValidateSelected.DarkColorFactor = 0.25D;
            this.buttonValidateSelected.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Centered;
            this.buttonValidateSelected.DrawWhenDisabled = true;
            this.buttonValidateSelected.EndColor = System.Drawing.Color.Transparent;
            this.buttonValidateSelected.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold);
            this.buttonValidateSelected.IndicateSelectedButton = false;
            this.buttonValidateSelected.LightColorFactor = 0.75D;
            this.buttonValidateSelected.Location = new System.Drawing.Point(161, 126);
            this.buttonValidateSelected.Name = "buttonValidateSelected";
            this.buttonValidateSelected.NumberOfSteps = 1;
            this.buttonValidateSelected.RoundedEdgePercent = 20D;
            this.buttonValidateSelected.Size = new System.Drawing.Size(223, 40);
            this.buttonValidateSelected.StartColor = System.Drawing.Color.Empty;
            this.buttonValidateSelected.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rectangle;
            this.buttonValidateSelected.TabIndex = 66;
            this.buttonValidateSelected.Text = "Validate selected";
            this.buttonValidateSelected.TextColorDisabled = System.Drawing.Color.Gray;
            this.buttonValidateSelected.TextTop = null;
            this.buttonValidateSelected.UseVisualStyleBackColor = false;
            this.buttonValidateSelected.Click += new System.EventHandler(this.buttonValidateSelected_Click);
            // 
            // labelTeamCardNumberValue
            // 
            this.labelTeamCardNumberValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTeamCardNumberValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTeamCardNumberValue.Location = new System.Drawing.Point(287, 3);
            this.labelTeamCardNumberValue.Name = "labelTeamCardNumberValue";
            this.labelTeamCardNumberValue.Size = new System.Drawing.Size(487, 24);
            this.labelTeamCardNumberValue.TabIndex = 65;
            this.labelTeamCardNumberValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelBalanceValue
            // 
            this.labelBalanceValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelBalanceValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBalanceValue.Location = new System.Drawing.Point(287, 67);
            this.labelBalanceValue.Name = "labelBalanceValue";
            this.labelBalanceValue.Size = new System.Drawing.Size(487, 24);
            this.labelBalanceValue.TabIndex = 64;
            this.labelBalanceValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelBalance
            // 
            this.labelBalance.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBalance.Location = new System.Drawing.Point(0, 67);
            this.labelBalance.Name = "labelBalance";
            this.labelBalance.Size = new System.Drawing.Size(281, 24);
            this.labelBalance.TabIndex = 57;
            this.labelBalance.Text = "Current point balance:";
            this.labelBalance.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelCustomerName
            // 
            this.labelCustomerName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelCustomerName.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCustomerName.Location = new System.Drawing.Point(287, 35);
            this.labelCustomerName.Name = "labelCustomerName";
            this.labelCustomerName.Size = new System.Drawing.Size(487, 24);
            this.labelCustomerName.TabIndex = 63;
            this.labelCustomerName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelCustomer
            // 
            this.labelCustomer.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCustomer.Location = new System.Drawing.Point(0, 35);
            this.labelCustomer.Name = "labelCustomer";
            this.labelCustomer.Size = new System.Drawing.Size(281, 24);
            this.labelCustomer.TabIndex = 56;
            this.labelCustomer.Text = "Customer:";
            this.labelCustomer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonCancel
            // 
            this.buttonCancel.ActualBackColor = System.Drawing.Color.Empty;
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.buttonCancel.BackColor = System.Drawing.Color.LightGray;
            this.buttonCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonCancel.BorderColor = System.Drawing.Color.Empty;
            this.buttonCancel.ButtonImage = null;
            this.buttonCancel.CornerRadius = 10;
            this.buttonCancel.DarkColorFactor = 0.25D;
            this.buttonCancel.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Centered;
            this.buttonCancel.DrawWhenDisabled = true;
            this.buttonCancel.EndColor = System.Drawing.Color.Transparent;
            this.buttonCancel.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonCancel.IndicateSelectedButton = false;
            this.buttonCancel.LightColorFactor = 0.75D;
            this.buttonCancel.Location = new System.Drawing.Point(390, 6);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.NumberOfSteps = 1;
            this.buttonCancel.RoundedEdgePercent = 20D;
            this.buttonCancel.Size = new System.Drawing.Size(128, 40);
            this.buttonCancel.StartColor = System.Drawing.Color.Empty;
            this.buttonCancel.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rectangle;
            this.buttonCancel.TabIndex = 61;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.TextColorDisabled = System.Drawing.Color.Gray;
            this.buttonCancel.TextTop = null;
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.ActualBackColor = System.Drawing.Color.Empty;
            this.buttonOk.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.buttonOk.BackColor = System.Drawing.Color.LightGray;
            this.buttonOk.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonOk.BorderColor = System.Drawing.Color.Empty;
            this.buttonOk.ButtonImage = null;
            this.buttonOk.CornerRadius = 10;
            this.buttonOk.DarkColorFactor = 0.25D;
            this.buttonOk.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Centered;
            this.buttonOk.DrawWhenDisabled = true;
            this.buttonOk.Enabled = false;
            this.buttonOk.EndColor = System.Drawing.Color.Transparent;
            this.buttonOk.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold);
            this.buttonOk.IndicateSelectedButton = false;
            this.buttonOk.LightColorFactor = 0.75D;
            this.buttonOk.Location = new System.Drawing.Point(256, 6);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.NumberOfSteps = 1;
            this.buttonOk.RoundedEdgePercent = 20D;
            this.buttonOk.Size = new System.Drawing.Size(128, 40);
            this.buttonOk.StartColor = System.Drawing.Color.Empty;
            this.buttonOk.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rectangle;
            this.buttonOk.TabIndex = 59;
            this.buttonOk.Text = "OK";
            this.buttonOk.TextColorDisabled = System.Drawing.Color.Gray;
            this.buttonOk.TextTop = null;
            this.buttonOk.UseVisualStyleBackColor = false;
            this.buttonOk.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // labelInformation
            // 
            this.labelInformation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelInformation.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelInformation.Location = new System.Drawing.Point(0, 0);
            this.labelInformation.Name = "labelInformation";
            this.labelInformation.Size = new System.Drawing.Size(774, 244);
            this.labelInformation.TabIndex = 58;
            this.labelInformation.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelTeamCardNumber
            // 
            this.labelTeamCardNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTeamCardNumber.Location = new System.Drawing.Point(0, 3);
            this.labelTeamCardNumber.Name = "labelTeamCardNumber";
            this.labelTeamCardNumber.Size = new System.Drawing.Size(281, 24);
            this.labelTeamCardNumber.TabIndex = 55;
            this.labelTeamCardNumber.Text = "TeamCard number:";
            this.labelTeamCardNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelTeamCardRedemption
            // 
            this.labelTeamCardRedemption.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelTeamCardRedemption.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTeamCardRedemption.Location = new System.Drawing.Point(5, 5);
            this.labelTeamCardRedemption.Name = "labelTeamCardRedemption";
            this.labelTeamCardRedemption.Size = new System.Drawing.Size(774, 70);
            this.labelTeamCardRedemption.TabIndex = 41;
            this.labelTeamCardRedemption.Text = "TeamCard redemption";
            this.labelTeamCardRedemption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panelInfo
            // 
            this.panelInfo.Controls.Add(this.buttonValidateAll);
            this.panelInfo.Controls.Add(this.buttonValidateSelected);
            this.panelInfo.Controls.Add(this.labelRedeemPointsValue);
            this.panelInfo.Controls.Add(this.labelRedeemPoints);
            this.panelInfo.Controls.Add(this.labelTeamCardNumberValue);
            this.panelInfo.Controls.Add(this.labelBalanceValue);
            this.panelInfo.Controls.Add(this.labelBalance);
            this.panelInfo.Controls.Add(this.labelCustomerName);
            this.panelInfo.Controls.Add(this.labelCustomer);
            this.panelInfo.Controls.Add(this.labelTeamCardNumber);
            this.panelInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelInfo.Location = new System.Drawing.Point(5, 75);
            this.panelInfo.Name = "panelInfo";
            this.panelInfo.Size = new System.Drawing.Size(774, 180);
            this.panelInfo.TabIndex = 69;
            // 
            // buttonValidateAll
            // 
            this.buttonValidateAll.ActualBackColor = System.Drawing.Color.Empty;
            this.buttonValidateAll.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.buttonValidateAll.BackColor = System.Drawing.Color.LightGray;
            this.buttonValidateAll.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonValidateAll.BorderColor = System.Drawing.Color.Empty;
            this.buttonValidateAll.ButtonImage = null;
            this.buttonValidateAll.CornerRadius = 10;
            this.buttonValidateAll.DarkColorFactor = 0.25D;
            this.buttonValidateAll.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Centered;
            this.buttonValidateAll.DrawWhenDisabled = true;
            this.buttonValidateAll.EndColor = System.Drawing.Color.Transparent;
            this.buttonValidateAll.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold);
            this.buttonValidateAll.IndicateSelectedButton = false;
            this.buttonValidateAll.LightColorFactor = 0.75D;
            this.buttonValidateAll.Location = new System.Drawing.Point(390, 126);
            this.buttonValidateAll.Name = "buttonValidateAll";
            this.buttonValidateAll.NumberOfSteps = 1;
            this.buttonValidateAll.RoundedEdgePercent = 20D;
            this.buttonValidateAll.Size = new System.Drawing.Size(223, 40);
            this.buttonValidateAll.StartColor = System.Drawing.Color.Empty;
            this.buttonValidateAll.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rectangle;
            this.buttonValidateAll.TabIndex = 69;
            this.buttonValidateAll.Text = "Validate all";
            this.buttonValidateAll.TextColorDisabled = System.Drawing.Color.Gray;
            this.buttonValidateAll.TextTop = null;
            this.buttonValidateAll.UseVisualStyleBackColor = false;
            this.buttonValidateAll.Click += new System.EventHandler(this.buttonValidateAll_Click);
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.labelInformation);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(5, 255);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(774, 244);
            this.panelMain.TabIndex = 69;
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonOk);
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Location = new System.Drawing.Point(5, 499);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(774, 58);
            this.panelButtons.TabIndex = 69;
            // 
            // RedemptionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.panelInfo);
            this.Controls.Add(this.labelTeamCardRedemption);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RedemptionForm";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.Shown += new System.EventHandler(this.RedemptionForm_Shown);
            this.panelInfo.ResumeLayout(false);
            this.panelMain.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private FancyButton.AlohaFancyButton buttonCancel;
        private FancyButton.AlohaFancyButton buttonOk;
        private System.Windows.Forms.Label labelTeamCardNumberValue;
        private System.Windows.Forms.Label labelBalanceValue;
        private System.Windows.Forms.Label labelCustomerName;
        private System.Windows.Forms.Label labelCustomer;
        private System.Windows.Forms.Label labelBalance;
        private System.Windows.Forms.Label labelInformation;
        private System.Windows.Forms.Label labelTeamCardNumber;
        private System.Windows.Forms.Label labelTeamCardRedemption;
        private System.Windows.Forms.Label labelRedeemPointsValue;
        private System.Windows.Forms.Label labelRedeemPoints;
        private FancyButton.AlohaFancyButton buttonValidateSelected;
        private System.Windows.Forms.Panel panelInfo;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Panel panelButtons;
        private FancyButton.AlohaFancyButton buttonValidateAll;
    }
}
