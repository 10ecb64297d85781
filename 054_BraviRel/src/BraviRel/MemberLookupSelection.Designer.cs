#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;
using FancyButton;
using RalreTia;

#endregion

#region File Heading

// Solution: BraviRel
// Project:  BraviRel
// Filename: MemberLookupSelection.Designer.cs

#endregion

namespace BraviRel
{
    partial class MemberLookupSelection
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Label labelPromptMessage;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MemberLookupSelection));
            this.groupBox1 = new RalreTia.RoundedGroupBox();
            this.btnScrollRight = new RalreTia.GradientButton();
            this.btnScrollPageDown = new RalreTia.GradientButton();
            this.btnScrollLineDown = new RalreTia.GradientButton();
            this.btnScrollLineUp = new RalreTia.GradientButton();
            this.btnScrollPageUp = new RalreTia.GradientButton();
            this.btnScrollLeft = new RalreTia.GradientButton();
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.buttonCancel = new FancyButton.AlohaFancyButton();
            this.buttonOK = new FancyButton.AlohaFancyButton();
            this.labelPromptMessage = new System.Windows.Forms.Label();
            this.listViewWithoutScrollBar1 = new RalreTia.ListViewWithoutScrollBar();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.btnScrollRight);
            this.groupBox1.Controls.Add(this.btnScrollPageDown);
            this.groupBox1.Controls.Add(this.btnScrollLineDown);
            this.groupBox1.Controls.Add(this.btnScrollLineUp);
            this.groupBox1.Controls.Add(this.btnScrollPageUp);
            this.groupBox1.Controls.Add(this.btnScrollLeft);
            this.groupBox1.Controls.Add(this.pbLogo);
            this.groupBox1.Controls.Add(this.buttonCancel);
            this.groupBox1.Controls.Add(this.buttonOK);
            this.groupBox1.Controls.Add(this.labelPromptMessage);
            this.groupBox1.Controls.Add(this.listViewWithoutScrollBar1);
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
            this.groupBox1.GroupFillType = RalreTia.RoundedGroupBox.FillType.Solid;
            this.groupBox1.GroupLineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.MinimumSize = new System.Drawing.Size(55, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.SettingsName = "";
            this.groupBox1.Size = new System.Drawing.Size(774, 587);
            this.groupBox1.TabbedGroupBoxText = false;
            this.groupBox1.TabIndex = 49;
            this.groupBox1.TabStop = false;
            // 
            // btnScrollRight
            // 
            this.btnScrollRight.ActualBackColor = System.Drawing.Color.Transparent;
            this.btnScrollRight.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnScrollRight.BackgroundImage = global::BraviRel.Properties.Resources.ScrollRightIcon;
            this.btnScrollRight.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnScrollRight.BorderColor = System.Drawing.Color.Transparent;
            this.btnScrollRight.BorderStyle = System.Windows.Forms.Border3DStyle.Flat;
            this.btnScrollRight.EndColor = System.Drawing.Color.Transparent;
            this.btnScrollRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnScrollRight.Image = null;
            this.btnScrollRight.Location = new System.Drawing.Point(662, 132);
            this.btnScrollRight.Name = "btnScrollRight";
            this.btnScrollRight.Size = new System.Drawing.Size(100, 55);
            this.btnScrollRight.StartColor = System.Drawing.Color.Transparent;
            this.btnScrollRight.TabIndex = 60;
            this.btnScrollRight.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnScrollRight.Click += new System.EventHandler(this.btnScrollRight_Click);
            this.btnScrollRight.Click += new System.EventHandler(this.OnResetLogoutTimerBtnClick);
            // 
            // btnScrollPageDown
            // 
            this.btnScrollPageDown.ActualBackColor = System.Drawing.Color.Transparent;
            this.btnScrollPageDown.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnScrollPageDown.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnScrollPageDown.BackgroundImage")));
            this.btnScrollPageDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnScrollPageDown.BorderColor = System.Drawing.Color.Transparent;
            this.btnScrollPageDown.BorderStyle = System.Windows.Forms.Border3DStyle.Flat;
            this.btnScrollPageDown.EndColor = System.Drawing.Color.Transparent;
            this.btnScrollPageDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnScrollPageDown.Image = null;
            this.btnScrollPageDown.Location = new System.Drawing.Point(532, 132);
            this.btnScrollPageDown.Name = "btnScrollPageDown";
            this.btnScrollPageDown.Size = new System.Drawing.Size(100, 55);
            this.btnScrollPageDown.StartColor = System.Drawing.Color.Transparent;
            this.btnScrollPageDown.TabIndex = 59;
            this.btnScrollPageDown.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnScrollPageDown.Click += new System.EventHandler(this.btnScrollPageDown_Click);
            this.btnScrollPageDown.Click += new System.EventHandler(this.OnResetLogoutTimerBtnClick);
            // 
            // btnScrollLineDown
            // 
            this.btnScrollLineDown.ActualBackColor = System.Drawing.Color.Transparent;
            this.btnScrollLineDown.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnScrollLineDown.BackgroundImage = global::BraviRel.Properties.Resources.ScrollDownIcon;
            this.btnScrollLineDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnScrollLineDown.BorderColor = System.Drawing.Color.Transparent;
            this.btnScrollLineDown.BorderStyle = System.Windows.Forms.Border3DStyle.Flat;
            this.btnScrollLineDown.EndColor = System.Drawing.Color.Transparent;
            this.btnScrollLineDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnScrollLineDown.Image = null;
            this.btnScrollLineDown.Location = new System.Drawing.Point(402, 132);
            this.btnScrollLineDown.Name = "btnScrollLineDown";
            this.btnScrollLineDown.Size = new System.Drawing.Size(100, 55);
            this.btnScrollLineDown.StartColor = System.Drawing.Color.Transparent;
            this.btnScrollLineDown.TabIndex = 58;
            this.btnScrollLineDown.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnScrollLineDown.Click += new System.EventHandler(this.btnScrollLineDown_Click);
            this.btnScrollLineDown.Click += new System.EventHandler(this.OnResetLogoutTimerBtnClick);
            // 
            // btnScrollLineUp
            // 
            this.btnScrollLineUp.ActualBackColor = System.Drawing.Color.Transparent;
            this.btnScrollLineUp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnScrollLineUp.BackgroundImage = global::BraviRel.Properties.Resources.ScrollUpIcon;
            this.btnScrollLineUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnScrollLineUp.BorderColor = System.Drawing.Color.Transparent;
            this.btnScrollLineUp.BorderStyle = System.Windows.Forms.Border3DStyle.Flat;
            this.btnScrollLineUp.EndColor = System.Drawing.Color.Transparent;
            this.btnScrollLineUp.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnScrollLineUp.Image = null;
            this.btnScrollLineUp.Location = new System.Drawing.Point(272, 132);
            this.btnScrollLineUp.Name = "btnScrollLineUp";
            this.btnScrollLineUp.Size = new System.Drawing.Size(100, 55);
            this.btnScrollLineUp.StartColor = System.Drawing.Color.Transparent;
            this.btnScrollLineUp.TabIndex = 57;
            this.btnScrollLineUp.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnScrollLineUp.Click += new System.EventHandler(this.btnScrollLineUp_Click);
            this.btnScrollLineUp.Click += new System.EventHandler(this.OnResetLogoutTimerBtnClick);
            // 
            // btnScrollPageUp
            // 
            this.btnScrollPageUp.ActualBackColor = System.Drawing.Color.Transparent;
            this.btnScrollPageUp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnScrollPageUp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnScrollPageUp.BackgroundImage")));
            this.btnScrollPageUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnScrollPageUp.BorderColor = System.Drawing.Color.Transparent;
            this.btnScrollPageUp.BorderStyle = System.Windows.Forms.Border3DStyle.Flat;
            this.btnScrollPageUp.EndColor = System.Drawing.Color.Transparent;
            this.btnScrollPageUp.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnScrollPageUp.Image = null;
            this.btnScrollPageUp.Location = new System.Drawing.Point(142, 132);
            this.btnScrollPageUp.Name = "btnScrollPageUp";
            this.btnScrollPageUp.Size = new System.Drawing.Size(100, 55);
            this.btnScrollPageUp.StartColor = System.Drawing.Color.Transparent;
            this.btnScrollPageUp.TabIndex = 56;
            this.btnScrollPageUp.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnScrollPageUp.Click += new System.EventHandler(this.btnScrollPageUp_Click);
            this.btnScrollPageUp.Click += new System.EventHandler(this.OnResetLogoutTimerBtnClick);
            // 
            // btnScrollLeft
            // 
            this.btnScrollLeft.ActualBackColor = System.Drawing.Color.Transparent;
            this.btnScrollLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnScrollLeft.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnScrollLeft.BackgroundImage")));
            this.btnScrollLeft.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnScrollLeft.BorderColor = System.Drawing.Color.Transparent;
            this.btnScrollLeft.BorderStyle = System.Windows.Forms.Border3DStyle.Flat;
            this.btnScrollLeft.EndColor = System.Drawing.Color.Transparent;
            this.btnScrollLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnScrollLeft.Image = null;
            this.btnScrollLeft.Location = new System.Drawing.Point(12, 132);
            this.btnScrollLeft.Name = "btnScrollLeft";
            this.btnScrollLeft.Size = new System.Drawing.Size(100, 55);
            this.btnScrollLeft.StartColor = System.Drawing.Color.Transparent;
            this.btnScrollLeft.TabIndex = 55;
            this.btnScrollLeft.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnScrollLeft.Click += new System.EventHandler(this.btnScrollLeft_Click);
            this.btnScrollLeft.Click += new System.EventHandler(this.OnResetLogoutTimerBtnClick);
            // 
            // pbLogo
            // 
            this.pbLogo.Location = new System.Drawing.Point(6, 19);
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.Size = new System.Drawing.Size(762, 75);
            this.pbLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbLogo.TabIndex = 53;
            this.pbLogo.TabStop = false;
            // 
            // buttonCancel
            // 
            this.buttonCancel.ActualBackColor = System.Drawing.Color.Transparent;
            this.buttonCancel.BackColor = System.Drawing.SystemColors.ControlLight;
            this.buttonCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonCancel.BackgroundImage")));
            this.buttonCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonCancel.BorderColor = System.Drawing.Color.Transparent;
            this.buttonCancel.ButtonImage = null;
            this.buttonCancel.CornerRadius = 6;
            this.buttonCancel.DarkColorFactor = 0.25D;
            this.buttonCancel.DrawWhenDisabled = true;
            this.buttonCancel.EndColor = System.Drawing.Color.DarkGray;
            this.buttonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonCancel.LightColorFactor = 0.75D;
            this.buttonCancel.Location = new System.Drawing.Point(414, 529);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.NumberOfSteps = 1;
            this.buttonCancel.RoundedEdgePercent = 20;
            this.buttonCancel.Size = new System.Drawing.Size(105, 45);
            this.buttonCancel.StartColor = System.Drawing.Color.WhiteSmoke;
            this.buttonCancel.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.buttonCancel.TabIndex = 47;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.TextColorDisabled = System.Drawing.Color.Gray;
            this.buttonCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.buttonCancel.TextTop = null;
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.buttonCancel.Click += new System.EventHandler(this.OnResetLogoutTimerBtnClick);
            // 
            // buttonOK
            // 
            this.buttonOK.ActualBackColor = System.Drawing.Color.Transparent;
            this.buttonOK.BackColor = System.Drawing.SystemColors.ControlLight;
            this.buttonOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonOK.BackgroundImage")));
            this.buttonOK.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonOK.BorderColor = System.Drawing.Color.Transparent;
            this.buttonOK.ButtonImage = null;
            this.buttonOK.CornerRadius = 6;
            this.buttonOK.DarkColorFactor = 0.25D;
            this.buttonOK.DrawWhenDisabled = true;
            this.buttonOK.EndColor = System.Drawing.Color.DarkGray;
            this.buttonOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonOK.LightColorFactor = 0.75D;
            this.buttonOK.Location = new System.Drawing.Point(255, 529);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.NumberOfSteps = 1;
            this.buttonOK.RoundedEdgePercent = 20;
            this.buttonOK.Size = new System.Drawing.Size(105, 45);
            this.buttonOK.StartColor = System.Drawing.Color.WhiteSmoke;
            this.buttonOK.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.buttonOK.TabIndex = 46;
            this.buttonOK.Text = "OK";
            this.buttonOK.TextColorDisabled = System.Drawing.Color.Gray;
            this.buttonOK.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.buttonOK.TextTop = null;
            this.buttonOK.UseVisualStyleBackColor = false;
            this.buttonOK.Click += new System.EventHandler(this.btnOK_Click);
            this.buttonOK.Click += new System.EventHandler(this.OnResetLogoutTimerBtnClick);
            // 
            // labelPromptMessage
            // 
            this.labelPromptMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPromptMessage.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelPromptMessage.Location = new System.Drawing.Point(6, 97);
            this.labelPromptMessage.Name = "labelPromptMessage";
            this.labelPromptMessage.Size = new System.Drawing.Size(762, 32);
            this.labelPromptMessage.TabIndex = 40;
            this.labelPromptMessage.Text = "Dialogue Message";
            this.labelPromptMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // listViewWithoutScrollBar1
            // 
            this.listViewWithoutScrollBar1.FullRowSelect = true;
            this.listViewWithoutScrollBar1.Location = new System.Drawing.Point(0, 195);
            this.listViewWithoutScrollBar1.MultiSelect = false;
            this.listViewWithoutScrollBar1.Name = "listViewWithoutScrollBar1";
            this.listViewWithoutScrollBar1.Size = new System.Drawing.Size(774, 328);
            this.listViewWithoutScrollBar1.TabIndex = 61;
            this.listViewWithoutScrollBar1.UseCompatibleStateImageBehavior = false;
            this.listViewWithoutScrollBar1.View = System.Windows.Forms.View.Details;
            this.listViewWithoutScrollBar1.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewWithoutScrollBar1_ColumnClick);
            // 
            // MemberLookupSelection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(798, 598);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "MemberLookupSelection";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MemberLookupSelection_FormClosing);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.ResumeLayout(false);

        }
        private AlohaFancyButton buttonCancel;
        private AlohaFancyButton buttonOK;
        private RoundedGroupBox groupBox1;
        private PictureBox pbLogo;
        private GradientButton btnScrollRight;
        private GradientButton btnScrollPageDown;
        private GradientButton btnScrollLineDown;
        private GradientButton btnScrollLineUp;
        private GradientButton btnScrollPageUp;
        private GradientButton btnScrollLeft;
        private ListViewWithoutScrollBar listViewWithoutScrollBar1;

        #endregion
    }
}
