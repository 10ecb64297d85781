/*
 * A modal confirmation dialog that shows up to six message lines with a confirm button and a
 * cancel button. The constructor keeps the Givex options and builds the designer controls. It then
 * applies the message-box options: colours, background, button captions and label text. Confirm
 * calls DialogOK and cancel calls DialogCancel. On Load, the layout routine runs once and resizes
 * and moves the group box and buttons, but only when the Givex options declare a non-empty size.
 * Card swipes are handled by an empty override, so a swipe does nothing while the dialog is open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TelteBex;
using RalreTia;
using LayoutHelpers;

namespace Zallenix.Loyalty.Givex.UI.Forms
{
    /// <summary>
    /// Express confirm dialog
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ConfirmDialog : AtgFormBase
	{
        #region Data Members

        /// <summary>
        /// Read by the layout routine when the form loads, so it must be non-null by then.
        /// </summary>
        private GivexFormsOptions _extendedOptions;
        /// <summary>
        /// Disposed in Dispose only when it has been set.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private RoundedGroupBox GroupBoxMain;
        private FancyButton.AlohaFancyButton buttonCancel;
        private System.Windows.Forms.Label lblMessage5;
        private System.Windows.Forms.Label lblMessage4;
        private System.Windows.Forms.Label lblMessage3;
        private System.Windows.Forms.Label lblMessage2;
        private System.Windows.Forms.Label lblMessage1;
        private FancyButton.AlohaFancyButton buttonConfirm;
        private System.Windows.Forms.Label lblMessage6;

        #endregion        
        
        #region Constructors

        /// <summary>
		/// Constructor
		/// </summary>
		/// <param name="opts"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public ConfirmDialog( AtgMessageBoxOptions opts, GivexFormsOptions extendedOptions, ILogWriter logWriter ) : base( logWriter, "ConfirmDialog" )
		{
			// Kept for the Load handler, which runs later when the form is shown.
			_extendedOptions = extendedOptions;
			// Must come before InitializeCustomComponent, which writes to the controls created
			// here.
			InitializeComponent();
			
			// Initialize our dialog with options
			InitializeCustomComponent( opts );
		}

        #endregion

        #region Methods

        /// <summary>
		/// Initializes the controls to the properties provided in the option list
		/// </summary>
		/// <param name="c"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void InitializeCustomComponent( AtgMessageBoxOptions c )
		{
			// Any exception is logged and swallowed. Settings not yet applied keep their designer
			// defaults, and the dialog still opens.
			try
			{
                // Set the colors
                c.SetTextColorOnControl(Controls);
                BackColor = c.Background;

                // Setup background color or image.
                if (c.BackgroundImage != null)
                {
                    // A background image takes precedence, and the group box gradient is then left
                    // at its designer value, Transparent.
                    BackgroundImage = c.BackgroundImage;
                    BackgroundImageLayout = ImageLayout.Stretch;
                }
                else
                {
                    GroupBoxMain.GradientFrom = c.GradientStart;
                    GroupBoxMain.GradientTo = c.GradientEnd;
                }

                // A null or empty caption keeps the designer text, "Cancel" here and "OK" for the
                // confirm button.
                if (!string.IsNullOrEmpty(c.CancelButtonText))
                {
                    this.buttonCancel.Text = c.CancelButtonText;
                }

                if (!string.IsNullOrEmpty(c.ConfirmButtonText))
                {
                    this.buttonConfirm.Text = c.ConfirmButtonText;
                }

                // Configure labels.
                AssignLabelMessage(c.MessageLine1, lblMessage1);
                // Labels have fixed positions, so a hidden line leaves a blank gap rather than
                // moving the lines below it up.
                AssignLabelMessage(c.MessageLine2, lblMessage2);
                AssignLabelMessage(c.MessageLine3, lblMessage3);
                AssignLabelMessage(c.MessageLine4, lblMessage4);
                AssignLabelMessage(c.MessageLine5, lblMessage5);
                AssignLabelMessage(c.MessageLine6, lblMessage6);
                // Runs after the captions are set, so the button style is applied to the final
                // text.
                c.SetButtonStyleOnControl(Controls);
			}
			catch( Exception ex )
			{
				LogWriter.WriteException( "ZallenixConfirmDlg.InitializeCustomComponent", ex, "InitializeCustomComponent", 70 );
			}
		}

        /// <summary>
        /// Assigns the text of the message to the label control or hides the control if the
        /// message is empty.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="label"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AssignLabelMessage(string message, System.Windows.Forms.Label label)
        {
            if (string.IsNullOrEmpty(message))
            {
                // The label keeps its designer text but is not shown.
                label.Visible = false;
            }
            else
            {
                label.Text = message;
            }
        }        

        /// <summary>
        /// Cancel button click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            // The close result comes from the base form.
            this.DialogCancel();
        }

        /// <summary>
        /// Magnetic card swipe event handler overridden from AtgFormBase class
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void MagCardHandler()
        {
        }

        /// <summary>
        /// Confirm button click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void buttonConfirm_Click(object sender, System.EventArgs e)
        {
            this.DialogOK();
        }

        /// <summary>
        /// this gets callend when the form is loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RFIDEntryDlgExpress_Load(object sender, System.EventArgs e)
        {
            // Load reuses the layout routine, so the declared size is applied once when the form
            // is first shown.
            RFIDEntryDlgExpress_SizeChanged(sender, e);
        }

        /// <summary>
        /// This gets called when the form is loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RFIDEntryDlgExpress_SizeChanged(object sender, System.EventArgs e)
        {
            // Size.Empty, 0 by 0, means no size was declared, and the designer layout is kept: 774
            // by 574 at (12, 12).
            if (_extendedOptions.Size != Size.Empty)
            {
                System.Drawing.Size size = _extendedOptions.Size;
                // Adjust the group box, buttons and message text based on the declared size
                ControlLayout.CenterContentVertically
                (
                    GroupBoxMain,
                    size
                );
                // The width after vertical centring but before the group box takes the declared
                // size.
                int newWidth = GroupBoxMain.Width;

                // Both offsets are measured against the old width and the current button edges, so
                // they must be computed before the resize.
                int enterDeltaWidth = ControlLayout.CenterOffset(newWidth, size.Width, buttonConfirm.Right);
                int clearDeltaWidth = ControlLayout.CenterOffset(newWidth, size.Width, buttonCancel.Left);

                // The declared size and location replace the designer values, and the Location is
                // applied even if it was left at the default point.
                GroupBoxMain.Size = _extendedOptions.Size;
                GroupBoxMain.Location = _extendedOptions.Location;

                // The offsets computed above are applied after the resize, to keep both buttons
                // placed relative to the new width.
                ControlLayout.AlignRight(buttonConfirm, enterDeltaWidth);
                ControlLayout.AlignLeft(buttonCancel, clearDeltaWidth);
            }
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
            this.GroupBoxMain = new RalreTia.RoundedGroupBox();
            this.lblMessage6 = new System.Windows.Forms.Label();
            this.buttonConfirm = new FancyButton.AlohaFancyButton();
            this.lblMessage5 = new System.Windows.Forms.Label();
            this.lblMessage4 = new System.Windows.Forms.Label();
            this.lblMessage3 = new System.Windows.Forms.Label();
            this.lblMessage2 = new System.Windows.Forms.Label();
            this.lblMessage1 = new System.Windows.Forms.Label();
            this.buttonCancel = new FancyButton.AlohaFancyButton();
            this.GroupBoxMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // GroupBoxMain
            // 
            this.GroupBoxMain.BackColor = System.Drawing.Color.Transparent;
            this.GroupBoxMain.Controls.Add(this.lblMessage6);
            this.GroupBoxMain.Controls.Add(this.buttonConfirm);
            this.GroupBoxMain.Controls.Add(this.lblMessage5);
            this.GroupBoxMain.Controls.Add(this.lblMessage4);
            this.GroupBoxMain.Controls.Add(this.lblMessage3);
            this.GroupBoxMain.Controls.Add(this.lblMessage2);
            this.GroupBoxMain.Controls.Add(this.lblMessage1);
            this.GroupBoxMain.Controls.Add(this.buttonCancel);
            this.GroupBoxMain.CornerRadius = 10F;
            this.GroupBoxMain.DashPattern = new float[] {
        5F,
        5F};
            this.GroupBoxMain.GradientAngle = 90F;
            this.GroupBoxMain.GradientFrom = System.Drawing.Color.Transparent;
            this.GroupBoxMain.GradientTo = System.Drawing.Color.Transparent;
            this.GroupBoxMain.GroupBackColor = System.Drawing.Color.Transparent;
            this.GroupBoxMain.GroupBorderColor = System.Drawing.Color.Transparent;
            this.GroupBoxMain.GroupBorderWidth = 1;
            this.GroupBoxMain.GroupFillType = RalreTia.RoundedGroupBox.FillType.LinearGradient;
            this.GroupBoxMain.GroupLineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.GroupBoxMain.Location = new System.Drawing.Point(12, 12);
            this.GroupBoxMain.MinimumSize = new System.Drawing.Size(55, 0);
            this.GroupBoxMain.Name = "roundedGroupBox1";
            this.GroupBoxMain.SettingsName = "";
            this.GroupBoxMain.Size = new System.Drawing.Size(774, 574);
            this.GroupBoxMain.TabbedGroupBoxText = false;
            this.GroupBoxMain.TabIndex = 0;
            this.GroupBoxMain.TabStop = false;
            // 
            // lblMessage6
            // 
            this.lblMessage6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMessage6.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage6.Location = new System.Drawing.Point(6, 388);
            this.lblMessage6.Name = "lblMessage6";
            this.lblMessage6.Size = new System.Drawing.Size(762, 24);
            this.lblMessage6.TabIndex = 71;
            this.lblMessage6.Text = "Dialog Message 5";
            this.lblMessage6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buttonConfirm
            // 
            this.buttonConfirm.ActualBackColor = System.Drawing.Color.Empty;
            this.buttonConfirm.BackColor = System.Drawing.Color.Silver;
            this.buttonConfirm.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonConfirm.BorderColor = System.Drawing.Color.Empty;
            this.buttonConfirm.ButtonImage = null;
            this.buttonConfirm.CornerRadius = 6;
            this.buttonConfirm.DarkColorFactor = 0.25D;
            this.buttonConfirm.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Always;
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
            this.buttonConfirm.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.AlohaRounded;
            this.buttonConfirm.TabIndex = 70;
            this.buttonConfirm.Text = "OK";
            this.buttonConfirm.TextColorDisabled = System.Drawing.Color.Gray;
            this.buttonConfirm.TextTop = null;
            this.buttonConfirm.UseVisualStyleBackColor = false;
            this.buttonConfirm.Click += new System.EventHandler(this.buttonConfirm_Click);
            // 
            // lblMessage5
            // 
            this.lblMessage5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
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
            this.lblMessage4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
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
            this.lblMessage3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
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
            this.lblMessage2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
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
            this.lblMessage1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMessage1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage1.Location = new System.Drawing.Point(6, 164);
            this.lblMessage1.Name = "lblMessage1";
            this.lblMessage1.Size = new System.Drawing.Size(762, 24);
            this.lblMessage1.TabIndex = 65;
            this.lblMessage1.Text = "Dialog Message 1";
            this.lblMessage1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buttonCancel
            // 
            this.buttonCancel.ActualBackColor = System.Drawing.Color.Empty;
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.BackColor = System.Drawing.Color.Silver;
            this.buttonCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonCancel.BorderColor = System.Drawing.Color.Empty;
            this.buttonCancel.ButtonImage = null;
            this.buttonCancel.CornerRadius = 6;
            this.buttonCancel.DarkColorFactor = 0.25D;
            this.buttonCancel.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Always;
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
            this.buttonCancel.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.AlohaRounded;
            this.buttonCancel.TabIndex = 51;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.TextColorDisabled = System.Drawing.Color.Gray;
            this.buttonCancel.TextTop = null;
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // ConfirmDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(798, 598);
            this.Controls.Add(this.GroupBoxMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "ConfirmDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.RFIDEntryDlgExpress_Load);
            this.GroupBoxMain.ResumeLayout(false);
            this.ResumeLayout(false);

		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // Releases the container's components. The base call that follows still runs when
                // disposing is false.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
