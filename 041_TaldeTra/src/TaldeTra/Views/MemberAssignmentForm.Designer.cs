namespace TaldeTra.Views {
    partial class MemberAssignmentForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region component designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.panelTeamCardInfo = new System.Windows.Forms.Panel();
            this.labelCustomerName = new System.Windows.Forms.Label();
            this.labelBalanceValue = new System.Windows.Forms.Label();
            this.labelBalance = new System.Windows.Forms.Label();
            this.labelCustomer = new System.Windows.Forms.Label();
            this.textBoxTeamCardNumber = new System.Windows.Forms.TextBox();
            this.buttonCancel = new FancyButton.AlohaFancyButton();
            this.buttonClear = new FancyButton.AlohaFancyButton();
            this.buttonOk = new FancyButton.AlohaFancyButton();
            this.labelBarcodeInformation = new System.Windows.Forms.Label();
            this.labelTeamCardNumber = new System.Windows.Forms.Label();
            this.labelTeamCardAssignment = new System.Windows.Forms.Label();
            this.labelErrorDescription = new System.Windows.Forms.Label();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.panelTeamCardNumber = new System.Windows.Forms.Panel();
            this.panelInfo = new System.Windows.Forms.Panel();
            this.panelMain = new System.Windows.Forms.Panel();
            this.panelTeamCardInfo.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.panelTeamCardNumber.SuspendLayout();
            this.panelInfo.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTeamCardInfo
            // 
            this.panelTeamCardInfo.Controls.Add(this.labelCustomerName);
            this.panelTeamCardInfo.Controls.Add(this.labelBalanceValue);
            this.panelTeamCardInfo.Controls.Add(this.labelBalance);
            this.panelTeamCardInfo.Controls.Add(this.labelCustomer);
            this.panelTeamCardInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTeamCardInfo.Location = new System.Drawing.Point(0, 0);
            this.panelTeamCardInfo.Margin = new System.Windows.Forms.Padding(0);
            this.panelTeamCardInfo.Name = "panelTeamCardInfo";
            this.panelTeamCardInfo.Size = new System.Drawing.Size(774, 143);
            this.panelTeamCardInfo.TabIndex = 65;
            this.panelTeamCardInfo.Visible = false;
            // 
            // labelCustomerName
            // 
            this.labelCustomerName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelCustomerName.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCustomerName.Location = new System.Drawing.Point(230, 0);
            this.labelCustomerName.Name = "labelCustomerName";
            this.labelCustomerName.Size = new System.Drawing.Size(544, 24);
            this.labelCustomerName.TabIndex = 63;
            this.labelCustomerName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelBalanceValue
            // 
            this.labelBalanceValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelBalanceValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBalanceValue.Location = new System.Drawing.Point(230, 32);
            this.labelBalanceValue.Name = "labelBalanceValue";
            this.labelBalanceValue.Size = new System.Drawing.Size(544, 24);
            this.labelBalanceValue.TabIndex = 64;
            this.labelBalanceValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelBalance
            // 
            this.labelBalance.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBalance.Location = new System.Drawing.Point(0, 32);
            this.labelBalance.Name = "labelBalance";
            this.labelBalance.Size = new System.Drawing.Size(224, 24);
            this.labelBalance.TabIndex = 57;
            this.labelBalance.Text = "Current point balance:";
            this.labelBalance.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelCustomer
            // 
            this.labelCustomer.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCustomer.Location = new System.Drawing.Point(0, 0);
            this.labelCustomer.Name = "labelCustomer";
            this.labelCustomer.Size = new System.Drawing.Size(224, 24);
            this.labelCustomer.TabIndex = 56;
            this.labelCustomer.Text = "Customer:";
            this.labelCustomer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxTeamCardNumber
            // 
            this.textBoxTeamCardNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxTeamCardNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxTeamCardNumber.Location = new System.Drawing.Point(230, 0);
            this.textBoxTeamCardNumber.Name = "textBoxTeamCardNumber";
            this.textBoxTeamCardNumber.Size = new System.Drawing.Size(544, 29);
            this.textBoxTeamCardNumber.TabIndex = 62;
            this.textBoxTeamCardNumber.TextChanged += new System.EventHandler(this.textBoxTeamCardNumber_TextChanged);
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
            this.buttonCancel.DarkColorFactor = 0.25;
            this.buttonCancel.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Always;
            this.buttonCancel.DrawWhenDisabled = true;
            this.buttonCancel.EndColor = System.Drawing.Color.Transparent;
            this.buttonCancel.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonCancel.IndicateSelectedButton = false;
            this.buttonCancel.LightColorFactor = 0.75;
            this.buttonCancel.Location = new System.Drawing.Point(457, 7);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.NumberOfSteps = 1;
            this.buttonCancel.RoundedEdgePercent = 20;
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
            // buttonClear
            // 
            this.buttonClear.ActualBackColor = System.Drawing.Color.Empty;
            this.buttonClear.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.buttonClear.BackColor = System.Drawing.Color.LightGray;
            this.buttonClear.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.buttonClear.BorderColor = System.Drawing.Color.Empty;
            this.buttonClear.ButtonImage = null;
            this.buttonClear.CornerRadius = 10;
            this.buttonClear.DarkColorFactor = 0.25;
            this.buttonClear.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Always;
            this.buttonClear.DrawWhenDisabled = true;
            this.buttonClear.Enabled = false;
            this.buttonClear.EndColor = System.Drawing.Color.Transparent;
            this.buttonClear.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonClear.IndicateSelectedButton = false;
            this.buttonClear.LightColorFactor = 0.75;
            this.buttonClear.Location = new System.Drawing.Point(323, 6);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.NumberOfSteps = 1;
            this.buttonClear.RoundedEdgePercent = 20;
            this.buttonClear.Size = new System.Drawing.Size(128, 41);
            this.buttonClear.StartColor = System.Drawing.Color.Empty;
            this.buttonClear.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rectangle;
            this.buttonClear.TabIndex = 60;
            this.buttonClear.Text = "Clear";
            this.buttonClear.TextColorDisabled = System.Drawing.Color.Gray;
            this.buttonClear.TextTop = null;
            this.buttonClear.UseVisualStyleBackColor = false;
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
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
            this.buttonOk.DarkColorFactor = 0.25;
            this.buttonOk.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Always;
            this.buttonOk.DrawWhenDisabled = true;
            this.buttonOk.Enabled = false;
            this.buttonOk.EndColor = System.Drawing.Color.Transparent;
            this.buttonOk.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold);
            this.buttonOk.IndicateSelectedButton = false;
            this.buttonOk.LightColorFactor = 0.75;
            this.buttonOk.Location = new System.Drawing.Point(189, 7);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.NumberOfSteps = 1;
            this.buttonOk.RoundedEdgePercent = 20;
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
            // labelBarcodeInformation
            // 
            this.labelBarcodeInformation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelBarcodeInformation.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBarcodeInformation.Location = new System.Drawing.Point(0, 0);
            this.labelBarcodeInformation.Name = "labelBarcodeInformation";
            this.labelBarcodeInformation.Size = new System.Drawing.Size(774, 246);
            this.labelBarcodeInformation.TabIndex = 58;
            this.labelBarcodeInformation.Text = "Use barcode reader to get customer\'s TeamCard number.";
            this.labelBarcodeInformation.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelTeamCardNumber
            // 
            this.labelTeamCardNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTeamCardNumber.Location = new System.Drawing.Point(0, 3);
            this.labelTeamCardNumber.Name = "labelTeamCardNumber";
            this.labelTeamCardNumber.Size = new System.Drawing.Size(224, 24);
            this.labelTeamCardNumber.TabIndex = 55;
            this.labelTeamCardNumber.Text = "TeamCard number:";
            this.labelTeamCardNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelTeamCardAssignment
            // 
            this.labelTeamCardAssignment.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelTeamCardAssignment.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTeamCardAssignment.Location = new System.Drawing.Point(5, 5);
            this.labelTeamCardAssignment.Name = "labelTeamCardAssignment";
            this.labelTeamCardAssignment.Size = new System.Drawing.Size(774, 70);
            this.labelTeamCardAssignment.TabIndex = 41;
            this.labelTeamCardAssignment.Text = "TeamCard assignment";
            this.labelTeamCardAssignment.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelErrorDescription
            // 
            this.labelErrorDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelErrorDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelErrorDescription.Location = new System.Drawing.Point(0, 0);
            this.labelErrorDescription.Name = "labelErrorDescription";
            this.labelErrorDescription.Size = new System.Drawing.Size(774, 143);
            this.labelErrorDescription.TabIndex = 66;
            this.labelErrorDescription.Visible = false;
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.panelButtons.Controls.Add(this.buttonOk);
            this.panelButtons.Controls.Add(this.buttonClear);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Location = new System.Drawing.Point(5, 499);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(774, 58);
            this.panelButtons.TabIndex = 67;
            // 
            // panelTeamCardNumber
            // 
            this.panelTeamCardNumber.Controls.Add(this.labelTeamCardNumber);
            this.panelTeamCardNumber.Controls.Add(this.textBoxTeamCardNumber);
            this.panelTeamCardNumber.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTeamCardNumber.Location = new System.Drawing.Point(5, 75);
            this.panelTeamCardNumber.Name = "panelTeamCardNumber";
            this.panelTeamCardNumber.Size = new System.Drawing.Size(774, 35);
            this.panelTeamCardNumber.TabIndex = 67;
            // 
            // panelInfo
            // 
            this.panelInfo.Controls.Add(this.panelTeamCardInfo);
            this.panelInfo.Controls.Add(this.labelErrorDescription);
            this.panelInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelInfo.Location = new System.Drawing.Point(5, 110);
            this.panelInfo.Name = "panelInfo";
            this.panelInfo.Size = new System.Drawing.Size(774, 143);
            this.panelInfo.TabIndex = 67;
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.labelBarcodeInformation);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(5, 253);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(774, 246);
            this.panelMain.TabIndex = 67;
            // 
            // MemberAssignmentForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.panelInfo);
            this.Controls.Add(this.panelTeamCardNumber);
            this.Controls.Add(this.labelTeamCardAssignment);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MemberAssignmentForm";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.Shown += new System.EventHandler(this.MemberAssignmentForm_Shown);
            this.panelTeamCardInfo.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.panelTeamCardNumber.ResumeLayout(false);
            this.panelTeamCardNumber.PerformLayout();
            this.panelInfo.ResumeLayout(false);
            this.panelMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Label labelTeamCardAssignment;
        private System.Windows.Forms.Label labelBalance;
        private System.Windows.Forms.Label labelCustomer;
        private System.Windows.Forms.Label labelTeamCardNumber;
        private System.Windows.Forms.Label labelBarcodeInformation;
        private System.Windows.Forms.Label labelBalanceValue;
        private System.Windows.Forms.Label labelCustomerName;
        private System.Windows.Forms.TextBox textBoxTeamCardNumber;
        private FancyButton.AlohaFancyButton buttonCancel;
        private FancyButton.AlohaFancyButton buttonClear;
        private FancyButton.AlohaFancyButton buttonOk;
        private System.Windows.Forms.Panel panelTeamCardInfo;
        private System.Windows.Forms.Label labelErrorDescription;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Panel panelTeamCardNumber;
        private System.Windows.Forms.Panel panelInfo;
        private System.Windows.Forms.Panel panelMain;
    }
}
