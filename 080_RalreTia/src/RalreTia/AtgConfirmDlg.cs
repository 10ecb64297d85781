/*
 * Shows a confirmation dialog with a logo, up to six message lines and confirm and cancel buttons,
 * all styled from an options object. The constructor builds the designer controls first and then
 * applies the options, hiding any message line whose text is empty. The confirm button calls the
 * base class's DialogOK and the cancel button calls its DialogCancel. Magnetic card input is
 * accepted and ignored.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TelteBex;
using System.Runtime.InteropServices;

namespace RalreTia
{
    /// <summary>
    /// Dialog for OK/Cancel choice
    /// </summary>
    [ComVisible(false)]
    public class AtgConfirmDlg : AtgFormBase
    {
        /// <summary>
        /// Create from options
        /// </summary>
        /// <param name="opts"></param>
        /// <param name="logWriter"></param>
        public AtgConfirmDlg(AtgMessageBoxOptions opts, TelteBex.ILogWriter logWriter)
            : base(logWriter, "AtgConfirmDlg")
        {
            // This must run before the options are applied, because it creates the labels, buttons
            // and picture box that the next call writes to.
            InitializeComponent();
            InitializeCustomComponent(opts);
        }

        /// <summary>
        /// Initialize the form 
        /// </summary>
        /// <param name="b"></param>
        private void InitializeCustomComponent(AtgMessageBoxOptions b)
        {
            // A failure while applying options is logged and passed on to the caller, so no dialog
            // opens with the designer's placeholder message texts.
            try
            {
                 // Set the logo
                pbLogo.Image = b.GetLogo();

                // Set the colors for foreground, background
                b.SetTextColorOnControl(Controls);
                base.BackColor = b.Background;
                // The background image is optional; without one, only the background color set
                // above is shown. When one is given, it is stretched to fill the form.
                if (b.BackgroundImage != null)
                {
                    base.BackgroundImage = b.BackgroundImage;
                    base.BackgroundImageLayout = ImageLayout.Stretch;
                }

                // Set the button text
                if (!string.IsNullOrEmpty(b.CancelButtonText))
                {
                    // A null or empty option keeps the designer's default button caption, so an
                    // empty value gives "Cancel" here and "OK" for the confirm button.
                    buttonCancel.Text = b.CancelButtonText;
                }
                if (!string.IsNullOrEmpty(b.ConfirmButtonText))
                {
                    buttonConfirm.Text = b.ConfirmButtonText;
                }

                // Set the messages
                SetAndHideLabel(b.MessageLine1, lblMessage1);
                SetAndHideLabel(b.MessageLine2, lblMessage2);
                SetAndHideLabel(b.MessageLine3, lblMessage3);
                SetAndHideLabel(b.MessageLine4, lblMessage4);
                SetAndHideLabel(b.MessageLine5, lblMessage5);
                SetAndHideLabel(b.MessageLine6, lblMessage6);

                // Set the button styles
                b.SetButtonStyleOnControl(Controls);
            }
            catch (Exception ex)
            {
                LogWriter.WriteException("AtgConfirmDlg.InitializeCustomComponent", ex);
                // A bare throw passes the original exception on with its stack trace after it has
                // been logged.
                throw;
            }


        }

        /// <summary>
        /// Utility to set a label and it's visibility
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="lbl"></param>
        private void SetAndHideLabel(string msg, Label lbl)
        {
            // The designer leaves every label visible, so this method only ever needs to hide one.
            // It never makes a label visible again.
            if (string.IsNullOrEmpty(msg))
            {
                lbl.Visible = false;
            }
            else
            {
                lbl.Text = msg;
            }
        }

        /// <summary>
        /// The button has been clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            // The cancel button is wired to this handler in InitializeComponent.
            base.DialogCancel();
        }

        /// <summary>
        /// Mag card handler
        /// </summary>
        public override void MagCardHandler()
        {
            // Ignore the data, no need to parse
        }

        /// <summary>
        ///  The button has been clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button1_Click(object sender, EventArgs e)
        {
            // The handler's name is generic, but InitializeComponent wires it to buttonConfirm's
            // Click event, so it handles the confirm choice.
            DialogOK();
        }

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
            // The base class disposal still runs when components is null.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.roundedGroupBox1 = new RalreTia.RoundedGroupBox();
            this.buttonConfirm = new FancyButton.AlohaFancyButton();
            this.lblMessage6 = new System.Windows.Forms.Label();
            this.lblMessage5 = new System.Windows.Forms.Label();
            this.lblMessage4 = new System.Windows.Forms.Label();
            this.lblMessage3 = new System.Windows.Forms.Label();
            this.lblMessage2 = new System.Windows.Forms.Label();
            this.lblMessage1 = new System.Windows.Forms.Label();
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.buttonCancel = new FancyButton.AlohaFancyButton();
            this.roundedGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // roundedGroupBox1
            // 
            this.roundedGroupBox1.BackColor = System.Drawing.Color.Transparent;
            this.roundedGroupBox1.Controls.Add(this.lblMessage6);
            this.roundedGroupBox1.Controls.Add(this.buttonConfirm);
            this.roundedGroupBox1.Controls.Add(this.lblMessage5);
            this.roundedGroupBox1.Controls.Add(this.lblMessage4);
            this.roundedGroupBox1.Controls.Add(this.lblMessage3);
            this.roundedGroupBox1.Controls.Add(this.lblMessage2);
            this.roundedGroupBox1.Controls.Add(this.lblMessage1);
            this.roundedGroupBox1.Controls.Add(this.pbLogo);
            this.roundedGroupBox1.Controls.Add(this.buttonCancel);
            this.roundedGroupBox1.CornerRadius = 10F;
            this.roundedGroupBox1.DashPattern = new float[] {
        5F,
        5F};
            this.roundedGroupBox1.GradientAngle = 90F;
            this.roundedGroupBox1.GradientFrom = System.Drawing.Color.Transparent;
            this.roundedGroupBox1.GradientTo = System.Drawing.Color.Transparent;
            this.roundedGroupBox1.GroupBackColor = System.Drawing.Color.Transparent;
            this.roundedGroupBox1.GroupBorderColor = System.Drawing.Color.Transparent;
            this.roundedGroupBox1.GroupBorderWidth = 1;
            this.roundedGroupBox1.GroupFillType = RalreTia.RoundedGroupBox.FillType.Fill;
            this.roundedGroupBox1.GroupLineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.roundedGroupBox1.Location = new System.Drawing.Point(12, 12);
            this.roundedGroupBox1.MinimumSize = new System.Drawing.Size(55, 0);
            this.roundedGroupBox1.Name = "roundedGroupBox1";
            this.roundedGroupBox1.SettingsName = "";
            this.roundedGroupBox1.Size = new System.Drawing.Size(774, 574);
            this.roundedGroupBox1.TabbedGroupBoxText = false;
            this.roundedGroupBox1.TabIndex = 0;
            this.roundedGroupBox1.TabStop = false;
            // 
            // buttonConfirm
            // 
            this.buttonConfirm.ActualBackColor = System.Drawing.Color.Empty;
            this.buttonConfirm.BackColor = System.Drawing.SystemColors.ControlLight;
            this.buttonConfirm.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonConfirm.BorderColor = System.Drawing.Color.Empty;
            this.buttonConfirm.ButtonImage = null;
            this.buttonConfirm.CornerRadius = 6;
            this.buttonConfirm.DarkColorFactor = 0.25D;
            this.buttonConfirm.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.buttonConfirm.DrawWhenDisabled = true;
            this.buttonConfirm.EndColor = System.Drawing.Color.Empty;
            this.buttonConfirm.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold);
            this.buttonConfirm.IndicateSelectedButton = false;
            this.buttonConfirm.LightColorFactor = 0.75D;
            this.buttonConfirm.Location = new System.Drawing.Point(205, 525);
            this.buttonConfirm.Name = "buttonConfirm";
            this.buttonConfirm.NumberOfSteps = 1;
            this.buttonConfirm.RoundedEdgePercent = 20D;
            this.buttonConfirm.Size = new System.Drawing.Size(105, 45);
            this.buttonConfirm.StartColor = System.Drawing.Color.Empty;
            this.buttonConfirm.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.buttonConfirm.TabIndex = 70;
            this.buttonConfirm.Text = "OK";
            this.buttonConfirm.TextColorDisabled = System.Drawing.Color.Gray;
            this.buttonConfirm.TextTop = null;
            this.buttonConfirm.UseVisualStyleBackColor = false;
            this.buttonConfirm.Click += new System.EventHandler(this.Button1_Click);
            // 
            // lblMessage6
            // 
            this.lblMessage6.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage6.Location = new System.Drawing.Point(6, 388);
            this.lblMessage6.Name = "lblMessage6";
            this.lblMessage6.Size = new System.Drawing.Size(762, 24);
            this.lblMessage6.TabIndex = 71;
            this.lblMessage6.Text = "Dialog Message 5";
            this.lblMessage6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblMessage5
            // 
            this.lblMessage5.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage5.Location = new System.Drawing.Point(6, 260);
            this.lblMessage5.Name = "lblMessage5";
            this.lblMessage5.Size = new System.Drawing.Size(762, 24);
            this.lblMessage5.TabIndex = 69;
            this.lblMessage5.Text = "Dialog Message 5";
            this.lblMessage5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblMessage4
            // 
            this.lblMessage4.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage4.Location = new System.Drawing.Point(6, 236);
            this.lblMessage4.Name = "lblMessage4";
            this.lblMessage4.Size = new System.Drawing.Size(762, 24);
            this.lblMessage4.TabIndex = 68;
            this.lblMessage4.Text = "Dialog Message 4";
            this.lblMessage4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblMessage3
            // 
            this.lblMessage3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage3.Location = new System.Drawing.Point(6, 212);
            this.lblMessage3.Name = "lblMessage3";
            this.lblMessage3.Size = new System.Drawing.Size(762, 24);
            this.lblMessage3.TabIndex = 67;
            this.lblMessage3.Text = "Dialog Message 3";
            this.lblMessage3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblMessage2
            // 
            this.lblMessage2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage2.Location = new System.Drawing.Point(6, 188);
            this.lblMessage2.Name = "lblMessage2";
            this.lblMessage2.Size = new System.Drawing.Size(762, 24);
            this.lblMessage2.TabIndex = 66;
            this.lblMessage2.Text = "Dialog Message 2";
            this.lblMessage2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblMessage1
            // 
            this.lblMessage1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage1.Location = new System.Drawing.Point(6, 164);
            this.lblMessage1.Name = "lblMessage1";
            this.lblMessage1.Size = new System.Drawing.Size(762, 24);
            this.lblMessage1.TabIndex = 65;
            this.lblMessage1.Text = "Dialog Message 1";
            this.lblMessage1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbLogo
            // 
            this.pbLogo.Location = new System.Drawing.Point(0, 0);
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.Size = new System.Drawing.Size(768, 75);
            this.pbLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbLogo.TabIndex = 64;
            this.pbLogo.TabStop = false;
            // 
            // buttonCancel
            // 
            this.buttonCancel.ActualBackColor = System.Drawing.Color.Empty;
            this.buttonCancel.BackColor = System.Drawing.SystemColors.ControlLight;
            this.buttonCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonCancel.BorderColor = System.Drawing.Color.Empty;
            this.buttonCancel.ButtonImage = null;
            this.buttonCancel.CornerRadius = 6;
            this.buttonCancel.DarkColorFactor = 0.25D;
            this.buttonCancel.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.buttonCancel.DrawWhenDisabled = true;
            this.buttonCancel.EndColor = System.Drawing.Color.Empty;
            this.buttonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonCancel.IndicateSelectedButton = false;
            this.buttonCancel.LightColorFactor = 0.75D;
            this.buttonCancel.Location = new System.Drawing.Point(459, 525);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.NumberOfSteps = 1;
            this.buttonCancel.RoundedEdgePercent = 20D;
            this.buttonCancel.Size = new System.Drawing.Size(105, 45);
            this.buttonCancel.StartColor = System.Drawing.Color.Empty;
            this.buttonCancel.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.buttonCancel.TabIndex = 51;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.TextColorDisabled = System.Drawing.Color.Gray;
            this.buttonCancel.TextTop = null;
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.ButtonCancel_Click);
            // 
            // AtgConfirmDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(798, 598);
            this.Controls.Add(this.roundedGroupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "AtgConfirmDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.roundedGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private IContainer components;
        /// <summary>
        /// Every child control is placed inside this group box, so control locations are relative
        /// to its offset of (12, 12) in the form.
        /// </summary>
        private RoundedGroupBox roundedGroupBox1;
        private FancyButton.AlohaFancyButton buttonCancel;
        private System.Windows.Forms.PictureBox pbLogo;
        private System.Windows.Forms.Label lblMessage5;
        private System.Windows.Forms.Label lblMessage3;
        private System.Windows.Forms.Label lblMessage2;
        private System.Windows.Forms.Label lblMessage1;
        private System.Windows.Forms.Label lblMessage4;
        private FancyButton.AlohaFancyButton buttonConfirm;
        private System.Windows.Forms.Label lblMessage6;

    }
}
