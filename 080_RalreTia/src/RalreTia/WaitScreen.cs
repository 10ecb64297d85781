using TelteBex;
using RectangleScaling;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Timers;
using System.Runtime.InteropServices;

namespace RalreTia
{
	/// <summary>
	/// Wait Screen
	/// </summary>
	[ComVisible(false)]
	public partial class WaitScreen : AtgMessageBase
    {

        #region ********* Private Members *********

        /// <summary>
        /// True if the dialog is visible
        /// </summary>
        private bool isVisible;

        /// <summary>
        /// The provider configuration node name
        /// </summary>
        private string providerConfigNodeName;

        /// <summary>
        /// Timeout Timer
        /// </summary>
        private System.Timers.Timer waitScreenTimer;

        /// <summary>
        /// The timeout value
        /// </summary>
        private int waitScreenTimeoutMs = 35 * 1000; // 35 sec

        /// <summary>
		/// The wait screen text
		/// </summary>
		public string WaitScreenText
        {
            get { return textLabel.Text; }
            set { textLabel.Text = value; }
        }

        /// <summary>
        /// Area in which the logo is drawn
        /// </summary>
        private readonly Rectangle logoLocation = new Rectangle(50, 96, 64, 64);

        /// <summary>
        /// Area in which the text is drawn
        /// </summary>
        private readonly Rectangle textLocation = new Rectangle(175, 46, 351, 179);

        #endregion

        #region ********* Constructor *********

        /// <summary>
        /// Initializes a new instance of the <see cref="WaitScreen"/> class.
        /// </summary>
        /// <param name="providerName">Provider name</param>
        /// <param name="logWriter">Log Writer</param>
        /// <param name="backColorKey">Back color Key name</param>
        /// <param name="waitScreenTimeoutMs">Wait Screen TImeout MS</param>
        public WaitScreen(string providerName, ILogWriter logWriter, string backColorKey, int waitScreenTimeoutMs = 35 * 1000)
            : base(logWriter, "WaitScreen") 
        {
			// The timeout parameter goes to InitializeWaitScreen, which stores it in the field
			// waitScreenTimeoutMs; Show and Show(owner) reload the timer from that
			// field.
			InitializeWaitScreen(providerName, logWriter, backColorKey, waitScreenTimeoutMs);
		}

        #endregion

        #region ********* Private/Internal Methods *********
        /// <summary>
        /// Initializes the wait screen.
        /// </summary>
        /// <param name="providerName">Provider name</param>
        /// <param name="logWriter">Log Writer</param>
        /// <param name="backColorKey">Back color Key name</param>
        /// <param name="waitScreenTimeoutMs">Wait Screen TImeout MS</param>
        private void InitializeWaitScreen(string providerName, ILogWriter logWriter, string backColorKey, int waitScreenTimeoutMs) 
        {
			// Controls must exist before SetUserInterfaceItems writes textLabel.Text.
			InitializeComponent();

			this.providerConfigNodeName = providerName;
			this.waitScreenTimeoutMs = waitScreenTimeoutMs;
			SetUserInterfaceItems(providerName);

			waitScreenTimer = new System.Timers.Timer();
			waitScreenTimer.Interval = waitScreenTimeoutMs;
			// Marshals Elapsed onto this form's UI thread, so the handler can call Hide or Close
			// without its own Invoke.
			waitScreenTimer.SynchronizingObject = this;
			// The timer is not started here; it runs only from a Show call.
			waitScreenTimer.Elapsed += new System.Timers.ElapsedEventHandler(waitScreenTimer_Elapsed);

			this.Paint += new PaintEventHandler(DoPaint);
        }

        /// <summary>
        /// Returns the specified setting.
        /// </summary>
        /// <param name="providerName">Setting name</param>
        /// <returns>An <see cref="AtgSetting"/> object containing the specified setting.</returns>
        private AtgSetting GetSetting(string providerName) 
        {
			try
			{
				// On failure the caller gets an empty setting set instead of an exception, so
				// every lookup falls back to its default.
				return AtgSettings.Instance.GetClientServiceProviderSetting(providerName);
			}
			catch (Exception e)
			{
				LogWriter.WriteException("WaitScreen.GetSetting", e);
				return new AtgSetting(new Dictionary<string, string>());
			}
        }


        /// <summary>
        /// Waits the screen timeout event.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Elapsed event arguments</param>
        private void waitScreenTimer_Elapsed(object sender, EventArgs e)
        {
            // The static wrapper sets HideDontClose to true so the shared instance survives a
            // timeout and can be shown again; otherwise the form is closed.
            if (this.HideDontClose)
            {
                this.Hide();
            }
            else
            {
                this.Close();
            }
        }

        /// <summary>
        /// Sets the user interface items.
        /// </summary>
        /// <param name="providerName">Provider name</param>
        private void SetUserInterfaceItems(string providerName)
        {
            try
            {
                // An empty or missing WaitScreenText keeps the designer text, so a blank config
                // entry never shows a blank screen.
                string waitScreenText = AtgSettings.Instance.GetClientServiceProviderSetting(providerName).GetStringValue("WaitScreenText", string.Empty);
                if (!string.IsNullOrEmpty(waitScreenText))
                {
                    textLabel.Text = waitScreenText;
                }
            }
            catch (Exception e)
            {
                // Errors from settings are logged and swallowed; the form still builds with the
                // default text.
                LogWriter.WriteException("WaitScreen.SetUserInterfaceItems", e);
            }
        }

        /// <summary>
        /// Called when scale and style.
        /// </summary>
        /// <param name="style">True if changing the wait screen style</param>
        /// <param name="scale">True if scaling the wait screen</param>
        protected override void OnScaleAndStyle(bool style, bool scale)
        {
            base.OnScaleAndStyle(style, scale);
            // Both layout rectangles are in unscaled units and go through the same scaler, so icon
            // and text keep their relative placement at any screen size.
            iconExclamation.Bounds = RectangleScaler.ScaleToAlohaBounds(logoLocation);
            // The designer gives the icon a Fuchsia background; copying the form colour keeps it
            // from showing around the image.
            iconExclamation.BackColor = this.BackColor;
            textLabel.Bounds = RectangleScaler.ScaleToAlohaBounds(textLocation); //*** Scale Location of text on wait screen
        }

        /// <summary>
        /// Show the wait screen
        /// </summary>
        public new void Show()
        {
            LogWriter.Write("WaitScreen.Show()");
            // Calling Show on a visible form only raises it, so repeated Show calls do not stack
            // windows.
            if (this.Visible)
            {
                this.BringToFront();
            }
            else
            {
                base.Show();
            }
			// Stop then Start restarts the countdown, so each Show gives a full timeout from that
			// moment rather than from the first Show.
			if (waitScreenTimer != null)
			{
				waitScreenTimer.Stop();
				waitScreenTimer.Interval = waitScreenTimeoutMs;
				waitScreenTimer.Start();
			}
            this.isVisible = true;
        }

        /// <summary>
        /// Show the wait screen
        /// </summary>
        /// <param name="owner">The owner window handle</param>
        public new void Show(IWin32Window owner)
        {
            LogWriter.Write("WaitScreen.Show(IWin32Window owner)");
            if (this.Visible)
            {
                this.BringToFront();
            }
            else
            {
                base.Show(owner);
            }

			if (waitScreenTimer != null)
			{
				waitScreenTimer.Stop();
				waitScreenTimer.Interval = waitScreenTimeoutMs;
				waitScreenTimer.Start();
			}

            this.isVisible = true;

            // Pumps pending messages so the screen paints before the caller goes on with blocking
            // work on this thread.
            Application.DoEvents();
        }


        /// <summary>
        /// Hide the wait screen
        /// </summary>
        public void Hide()
        {
            try
            {
                LogWriter.Write("WaitScreen.Hide()");
                // The flag and timer are cleared first so a late Elapsed cannot close the form
                // again while it is being closed.
                this.isVisible = false;
                if (this.waitScreenTimer != null)
                {
                    this.waitScreenTimer.Stop();
                }
                // Lets queued paint and input messages run before the form is force-closed.
                Application.DoEvents();
                this.DialogClose(DialogResult.OK, true); // force close
            }
            catch (Exception e)
            {
                LogWriter.WriteException("WaitScreen.Hide()", e);
            }

        }

        /// <summary>
        /// Thread safe method for hiding the wait screen
        /// </summary>
        public void SafeHide()
        {
            try
            {

                if (this.InvokeRequired)
                {
                    // Reading Handle makes sure the window handle exists, which BeginInvoke needs.
                    IntPtr handle = this.Handle;
                    // BeginInvoke queues the call and returns at once; the caller does not wait
                    // for the screen to disappear.
                    this.BeginInvoke(new UiAction(this.Hide), null);
                }
                else
                {
                    this.Hide();
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteException("WaitScreen.SafeHide", e);
            }

        }

        /// <summary>
        /// Outlines the screen in its text colour, so it stands apart from the POS screen behind.
        /// </summary>
        private void DoPaint(object sender, PaintEventArgs e)
        {
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, textLabel.ForeColor, ButtonBorderStyle.Solid);
        }

        /// <summary>
        /// Thread safe method for showing the wait screen
        /// </summary>
        public void SafeShow()
        {
            try
            {

                if (this.InvokeRequired)
                {
                    IntPtr handle = this.Handle;
                    // The parameterless Show is queued, so no owner window is set for a
                    // cross-thread show.
                    this.BeginInvoke(new UiAction(this.Show), null);
                }
                else
                {
                    this.Show();
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteException("WaitScreen.SafeShow", e);
            }
        }

        /// <summary>
        /// Wait screen closed event
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Optional form closed event arguments</param>
        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs on any close, including one from the timeout, so the timer never fires against
            // a closed form.
            this.isVisible = false;
            if (this.waitScreenTimer != null)
            {
                this.waitScreenTimer.Stop();
            }
        }

        /// <summary>
        /// Magnetic card input handler
        /// </summary>
        public override void MagCardHandler()
        {
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if called from <see cref="Dispose()"/>, false otherwise</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Parameterless delegate that BeginInvoke can take for Show and Hide.
        /// </summary>
        private delegate void UiAction();

        #endregion

        #region ********* Windows Form Designer generated code *********

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WaitScreen));
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.textLabel = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.iconExclamation = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.iconExclamation)).BeginInit();
			this.SuspendLayout();
			this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
			this.progressBar1.Location = new System.Drawing.Point(260, 320);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(271, 29);
			this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			this.progressBar1.TabIndex = 2;
			this.progressBar1.Visible = false;
			this.textLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
			this.textLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F,System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Point, ((byte)(0))); 
			this.textLabel.Location = new System.Drawing.Point(32, 201);
			this.textLabel.Name = "label1";
			this.textLabel.Size = new System.Drawing.Size(723, 86);
			this.textLabel.TabIndex = 1;
			this.textLabel.Text = "Please wait while the Loyalty information is being processed.";
			this.textLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.textLabel.UseMnemonic = false;
			this.pictureBox1.BackColor = System.Drawing.Color.White;
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image"))); 
			this.pictureBox1.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.InitialImage"))); 
			this.pictureBox1.Location = new System.Drawing.Point(46, 98);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(100, 100);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.Visible = false;
			this.iconExclamation.BackColor = System.Drawing.Color.Fuchsia;
			this.iconExclamation.Image = Properties.Resources.WarningIcon;
			this.iconExclamation.InitialImage = null;
			this.iconExclamation.Location = new System.Drawing.Point(152, 98);
			this.iconExclamation.Name = "iconExclamation";
			this.iconExclamation.Size = new System.Drawing.Size(100, 100);
			this.iconExclamation.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.iconExclamation.TabIndex = 3;
			this.iconExclamation.TabStop = false;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F,13F); 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(784, 562);
			this.Controls.Add(this.iconExclamation);
			this.Controls.Add(this.progressBar1);
			this.Controls.Add(this.textLabel);
			this.Controls.Add(this.pictureBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WaitScreen";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.iconExclamation)).EndInit();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label textLabel;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.PictureBox iconExclamation;
		#endregion
	}
}
