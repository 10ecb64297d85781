using RalreTia;
using FancyButton;
namespace BraviRel
{
    partial class MemberRewardInfo
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblMemberInfo;
        private System.Windows.Forms.DataGridView dgBPDetails;
        private GradientRadioButton rbRedeem;
        private GradientRadioButton rbDoNotRedeem;
        private AlohaFancyButton btnNavigate;
        private AlohaFancyButton btnClose;
        private AlohaFancyButton btnPrint;
        private System.Windows.Forms.GroupBox groupBoxRedeem;
        private System.Windows.Forms.Label lblTitle;
        private RoundedGroupBox groupBoxMain;
        private System.Windows.Forms.DataGridViewTextBoxColumn BonusPlan;
        private System.Windows.Forms.DataGridViewTextBoxColumn CurrentBalance;
        private System.Windows.Forms.DataGridViewTextBoxColumn NextReward;
        private System.Windows.Forms.DataGridViewTextBoxColumn QueuedRewards;
        private System.Windows.Forms.Label labelCanRedeem;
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.dgBPDetails = new System.Windows.Forms.DataGridView();
            this.BonusPlan = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CurrentBalance = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.NextReward = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.QueuedRewards = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBoxRedeem = new System.Windows.Forms.GroupBox();
            this.rbRedeem = new GradientRadioButton();
            this.rbDoNotRedeem = new GradientRadioButton();
            this.lblTitle = new System.Windows.Forms.Label();
            this.btnNavigate = new AlohaFancyButton();
            this.btnPrint = new AlohaFancyButton();
            this.btnClose = new AlohaFancyButton();
            this.lblMemberInfo = new System.Windows.Forms.Label();
            this.labelCanRedeem = new System.Windows.Forms.Label();
            this.groupBoxMain = new RoundedGroupBox();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgBPDetails)).BeginInit();
            this.groupBoxRedeem.SuspendLayout();
            this.groupBoxMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.tableLayoutPanel1.ColumnCount = 5;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10.99471F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 12.04603F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 28.45502F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 24.25212F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 24.25212F));
            this.tableLayoutPanel1.Controls.Add(this.dgBPDetails, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.groupBoxRedeem, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblTitle, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnNavigate, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.btnPrint, 4, 3);
            this.tableLayoutPanel1.Controls.Add(this.btnClose, 3, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblMemberInfo, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelCanRedeem, 2, 1);
            this.tableLayoutPanel1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(13, 19);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.270581F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 6.270581F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 66.59269F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15.73513F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5.13102F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 5.13102F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(780, 580);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // dgBPDetails
            // 
            this.dgBPDetails.AllowUserToDeleteRows = false;
            this.dgBPDetails.AllowUserToResizeColumns = false;
            this.dgBPDetails.AllowUserToResizeRows = false;
            this.dgBPDetails.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.dgBPDetails.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders;
            this.dgBPDetails.BackgroundColor = System.Drawing.Color.White;
            this.dgBPDetails.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgBPDetails.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dgBPDetails.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgBPDetails.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgBPDetails.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgBPDetails.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.BonusPlan,
            this.CurrentBalance,
            this.NextReward,
            this.QueuedRewards});
            this.tableLayoutPanel1.SetColumnSpan(this.dgBPDetails, 5);
            this.dgBPDetails.Cursor = System.Windows.Forms.Cursors.Cross;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgBPDetails.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgBPDetails.GridColor = System.Drawing.SystemColors.Window;
            this.dgBPDetails.Location = new System.Drawing.Point(11, 75);
            this.dgBPDetails.Name = "dgBPDetails";
            this.dgBPDetails.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgBPDetails.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgBPDetails.RowHeadersVisible = false;
            this.dgBPDetails.RowHeadersWidth = 4;
            this.dgBPDetails.RowTemplate.Height = 55;
            this.dgBPDetails.RowTemplate.ReadOnly = true;
            this.dgBPDetails.Size = new System.Drawing.Size(757, 374);
            this.dgBPDetails.TabIndex = 2;
            this.dgBPDetails.VirtualMode = true;
            // 
            // BonusPlan
            // 
            this.BonusPlan.DataPropertyName = "BonusPlan";
            this.BonusPlan.HeaderText = "Bonus Plan";
            this.BonusPlan.Name = "BonusPlan";
            this.BonusPlan.ReadOnly = true;
            this.BonusPlan.Width = 150;
            // 
            // CurrentBalance
            // 
            this.CurrentBalance.DataPropertyName = "CurrentBalance";
            this.CurrentBalance.HeaderText = "Current Balance";
            this.CurrentBalance.Name = "CurrentBalance";
            this.CurrentBalance.ReadOnly = true;
            this.CurrentBalance.Width = 125;
            // 
            // NextReward
            // 
            this.NextReward.DataPropertyName = "NextReward";
            this.NextReward.HeaderText = "Next Reward";
            this.NextReward.Name = "NextReward";
            this.NextReward.ReadOnly = true;
            this.NextReward.Width = 125;
            // 
            // QueuedRewards
            // 
            this.QueuedRewards.DataPropertyName = "QueuedRewards";
            this.QueuedRewards.HeaderText = "Queued Rewards";
            this.QueuedRewards.Name = "QueuedRewards";
            this.QueuedRewards.ReadOnly = true;
            this.QueuedRewards.Width = 350;
            // 
            // groupBoxRedeem
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.groupBoxRedeem, 2);
            this.groupBoxRedeem.Controls.Add(this.rbRedeem);
            this.groupBoxRedeem.Controls.Add(this.rbDoNotRedeem);
            this.groupBoxRedeem.Location = new System.Drawing.Point(3, 461);
            this.groupBoxRedeem.Name = "groupBoxRedeem";
            this.tableLayoutPanel1.SetRowSpan(this.groupBoxRedeem, 2);
            this.groupBoxRedeem.Size = new System.Drawing.Size(200, 116);
            this.groupBoxRedeem.TabIndex = 8;
            this.groupBoxRedeem.TabStop = false;
            // 
            // rbRedeem
            // 
            this.rbRedeem.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.rbRedeem.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbRedeem.BorderColor = System.Drawing.Color.Transparent;
            this.rbRedeem.CheckedImage = global::BraviRel.Properties.Resources.ActionSuccessIcon;
            this.rbRedeem.EndColor = System.Drawing.Color.DarkGray;
            this.rbRedeem.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbRedeem.ForeColor = System.Drawing.Color.Black;
            this.rbRedeem.Location = new System.Drawing.Point(9, 69);
            this.rbRedeem.Name = "rbRedeem";
            this.rbRedeem.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.rbRedeem.Size = new System.Drawing.Size(156, 37);
            this.rbRedeem.StartColor = System.Drawing.Color.White;
            this.rbRedeem.TabIndex = 3;
            this.rbRedeem.Text = "Redeem            ";
            this.rbRedeem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbRedeem.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.rbRedeem.UncheckedImage = global::BraviRel.Properties.Resources.PlaceholderIcon;
            this.rbRedeem.UseVisualStyleBackColor = true;
            this.rbRedeem.CheckedChanged += new System.EventHandler(this.OnRbRedeemCheckedChanged);
            // 
            // rbDoNotRedeem
            // 
            this.rbDoNotRedeem.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.rbDoNotRedeem.Appearance = System.Windows.Forms.Appearance.Button;
            this.rbDoNotRedeem.BorderColor = System.Drawing.Color.Transparent;
            this.rbDoNotRedeem.Checked = true;
            this.rbDoNotRedeem.CheckedImage = global::BraviRel.Properties.Resources.ActionSuccessIcon;
            this.rbDoNotRedeem.EndColor = System.Drawing.Color.DarkGray;
            this.rbDoNotRedeem.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbDoNotRedeem.ForeColor = System.Drawing.Color.Black;
            this.rbDoNotRedeem.Location = new System.Drawing.Point(9, 18);
            this.rbDoNotRedeem.Name = "rbDoNotRedeem";
            this.rbDoNotRedeem.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.rbDoNotRedeem.Size = new System.Drawing.Size(156, 37);
            this.rbDoNotRedeem.StartColor = System.Drawing.Color.White;
            this.rbDoNotRedeem.TabIndex = 4;
            this.rbDoNotRedeem.TabStop = true;
            this.rbDoNotRedeem.Text = "Do Not Redeem";
            this.rbDoNotRedeem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rbDoNotRedeem.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.rbDoNotRedeem.UncheckedImage = global::BraviRel.Properties.Resources.PlaceholderIcon;
            this.rbDoNotRedeem.UseVisualStyleBackColor = true;
            this.rbDoNotRedeem.CheckedChanged += new System.EventHandler(this.OnRbDoNotRedeemCheckedChanged);
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblTitle.AutoSize = true;
            this.lblTitle.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.SetColumnSpan(this.lblTitle, 3);
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(251, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(277, 25);
            this.lblTitle.TabIndex = 9;
            this.lblTitle.Text = "Loyalty Member Information";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnNavigate
            // 
            this.btnNavigate.ActualBackColor = System.Drawing.Color.Transparent;
            this.btnNavigate.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnNavigate.BorderColor = System.Drawing.Color.Transparent;
            this.btnNavigate.ButtonImage = null;
            this.btnNavigate.CornerRadius = 6;
            this.btnNavigate.DarkColorFactor = 0.25D;
            this.btnNavigate.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Aloha;
            this.btnNavigate.DrawWhenDisabled = true;
            this.btnNavigate.EndColor = System.Drawing.Color.DarkGray;
            this.btnNavigate.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F);
            this.btnNavigate.Image = global::BraviRel.Properties.Resources.DiagramIcon;
            this.btnNavigate.LightColorFactor = 0.75D;
            this.btnNavigate.Location = new System.Drawing.Point(181, 461);
            this.btnNavigate.Name = "btnNavigate";
            this.btnNavigate.NumberOfSteps = 1;
            this.btnNavigate.RoundedEdgePercent = 20D;
            this.btnNavigate.Size = new System.Drawing.Size(189, 85);
            this.btnNavigate.StartColor = System.Drawing.Color.White;
            this.btnNavigate.Style = AlohaFancyButton.FancyButtonStyle.AlohaRectangle;
            this.btnNavigate.TabIndex = 5;
            this.btnNavigate.Text = "Loyalty Menu";
            this.btnNavigate.TextColorDisabled = System.Drawing.Color.Gray;
            this.btnNavigate.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnNavigate.TextTop = null;
            this.btnNavigate.UseVisualStyleBackColor = false;
            this.btnNavigate.Click += new System.EventHandler(this.btnNavigate_Click);
            this.btnNavigate.Click += new System.EventHandler(this.OnResetLogoutTimerBtnClick);
            // 
            // btnPrint
            // 
            this.btnPrint.ActualBackColor = System.Drawing.Color.Transparent;
            this.btnPrint.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnPrint.BorderColor = System.Drawing.Color.Transparent;
            this.btnPrint.ButtonImage = null;
            this.btnPrint.CornerRadius = 6;
            this.btnPrint.DarkColorFactor = 0.25D;
            this.btnPrint.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Aloha;
            this.btnPrint.DrawWhenDisabled = true;
            this.btnPrint.EndColor = System.Drawing.Color.DarkGray;
            this.btnPrint.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnPrint.Image = global::BraviRel.Properties.Resources.PrinterIcon;
            this.btnPrint.LightColorFactor = 0.75D;
            this.btnPrint.Location = new System.Drawing.Point(591, 461);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.NumberOfSteps = 1;
            this.btnPrint.RoundedEdgePercent = 20D;
            this.btnPrint.Size = new System.Drawing.Size(146, 85);
            this.btnPrint.StartColor = System.Drawing.Color.White;
            this.btnPrint.Style = AlohaFancyButton.FancyButtonStyle.AlohaRectangle;
            this.btnPrint.TabIndex = 7;
            this.btnPrint.Text = "Print";
            this.btnPrint.TextColorDisabled = System.Drawing.Color.Gray;
            this.btnPrint.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnPrint.TextTop = null;
            this.btnPrint.UseVisualStyleBackColor = false;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            this.btnPrint.Click += new System.EventHandler(this.OnResetLogoutTimerBtnClick);
            // 
            // btnClose
            // 
            this.btnClose.ActualBackColor = System.Drawing.Color.Transparent;
            this.btnClose.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnClose.BorderColor = System.Drawing.Color.Transparent;
            this.btnClose.ButtonImage = null;
            this.btnClose.CornerRadius = 6;
            this.btnClose.DarkColorFactor = 0.25D;
            this.btnClose.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Aloha;
            this.btnClose.DrawWhenDisabled = true;
            this.btnClose.EndColor = System.Drawing.Color.DarkGray;
            this.btnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClose.Image = global::BraviRel.Properties.Resources.ExitIcon32;
            this.btnClose.LightColorFactor = 0.75D;
            this.btnClose.Location = new System.Drawing.Point(402, 461);
            this.btnClose.Name = "btnClose";
            this.btnClose.NumberOfSteps = 1;
            this.btnClose.RoundedEdgePercent = 20D;
            this.btnClose.Size = new System.Drawing.Size(146, 85);
            this.btnClose.StartColor = System.Drawing.Color.White;
            this.btnClose.Style = AlohaFancyButton.FancyButtonStyle.AlohaRectangle;
            this.btnClose.TabIndex = 6;
            this.btnClose.Text = "Close";
            this.btnClose.TextColorDisabled = System.Drawing.Color.Gray;
            this.btnClose.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnClose.TextTop = null;
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            this.btnClose.Click += new System.EventHandler(this.OnResetLogoutTimerBtnClick);
            // 
            // lblMemberInfo
            // 
            this.lblMemberInfo.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblMemberInfo.AutoSize = true;
            this.lblMemberInfo.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.SetColumnSpan(this.lblMemberInfo, 3);
            this.lblMemberInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMemberInfo.ForeColor = System.Drawing.Color.White;
            this.lblMemberInfo.Location = new System.Drawing.Point(3, 40);
            this.lblMemberInfo.Name = "lblMemberInfo";
            this.lblMemberInfo.Size = new System.Drawing.Size(70, 25);
            this.lblMemberInfo.TabIndex = 1;
            this.lblMemberInfo.Text = "label1";
            // 
            // labelCanRedeem
            // 
            this.labelCanRedeem.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelCanRedeem.AutoSize = true;
            this.labelCanRedeem.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.SetColumnSpan(this.labelCanRedeem, 2);
            this.labelCanRedeem.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCanRedeem.ForeColor = System.Drawing.Color.Black;
            this.labelCanRedeem.Location = new System.Drawing.Point(402, 40);
            this.labelCanRedeem.Name = "labelCanRedeem";
            this.labelCanRedeem.Size = new System.Drawing.Size(322, 25);
            this.labelCanRedeem.TabIndex = 10;
            this.labelCanRedeem.Text = "Not Registered: Cannot Redeem";
            // 
            // groupBoxMain
            // 
            this.groupBoxMain.BackColor = System.Drawing.Color.White;
            this.groupBoxMain.Controls.Add(this.tableLayoutPanel1);
            this.groupBoxMain.CornerRadius = 10F;
            this.groupBoxMain.DashPattern = new float[] {
        5f,
        5f};
            this.groupBoxMain.GradientAngle = 90F;
            this.groupBoxMain.GradientFrom = System.Drawing.Color.Transparent;
            this.groupBoxMain.GradientTo = System.Drawing.Color.Transparent;
            this.groupBoxMain.GroupBackColor = System.Drawing.Color.White;
            this.groupBoxMain.GroupBorderColor = System.Drawing.Color.Transparent;
            this.groupBoxMain.GroupBorderWidth = 1;
            this.groupBoxMain.GroupFillType = RalreTia.RoundedGroupBox.FillType.SolidColor;
            this.groupBoxMain.GroupLineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.groupBoxMain.Location = new System.Drawing.Point(10, 10);
            this.groupBoxMain.Margin = new System.Windows.Forms.Padding(0);
            this.groupBoxMain.MinimumSize = new System.Drawing.Size(55, 0);
            this.groupBoxMain.Name = "groupBoxMain";
            this.groupBoxMain.Padding = new System.Windows.Forms.Padding(0);
            this.groupBoxMain.SettingsName = "";
            this.groupBoxMain.Size = new System.Drawing.Size(800, 600);
            this.groupBoxMain.TabbedGroupBoxText = false;
            this.groupBoxMain.TabIndex = 8;
            this.groupBoxMain.TabStop = false;
            // 
            // MemberRewardInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(820, 620);
            this.Controls.Add(this.groupBoxMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MemberRewardInfo";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MemberRewardInfo";
            this.Load += new System.EventHandler(this.MemberRewardInfo_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgBPDetails)).EndInit();
            this.groupBoxRedeem.ResumeLayout(false);
            this.groupBoxMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
