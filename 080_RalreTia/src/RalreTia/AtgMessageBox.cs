/*
 * Shows up to five message lines, an optional logo and optional Print and Cancel buttons, all
 * configured from an AtgMessageBoxOptions object. The constructor builds the designer controls,
 * then applies colours, logo and button state once. Message text is applied each time the form
 * becomes visible and cleared each time it is hidden, so one instance can be shown again with the
 * same options. In full-screen group box mode, labels are autosized at construction, and on each
 * show long lines are split at punctuation and every label is recentred. Print clicks are
 * forwarded to MessageBoxPrint subscribers, and Cancel or a click on the box calls DialogCancel.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using TelteBex;
using FancyButton;
using System.Drawing;
using RalreTia;

namespace RalreTia
{
    /// <summary>
    /// Simple message form that replaces system message boxes.
    /// Wrapped in an outer AtgFormBase for resizing.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class AtgMessageBox : AtgFormBase
    {
        /// <summary>
        /// Delegate to invoke when the print button is clicked
        /// </summary>
        private MessageBoxPrintDel printButtonClicked;

        /// <summary>
        /// Designer components.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Its visibility and enabled state follow EnableCancel; its text is reset on every show
        /// from CancelButtonText, or "Cancel" when that is empty.
        /// </summary>
        private FancyButton.AlohaFancyButton buttonCancel;
        private System.Windows.Forms.PictureBox pbLogo;
        private System.Windows.Forms.Label lblMessage5;
        private System.Windows.Forms.Label lblMessage4;
        private System.Windows.Forms.Label lblMessage3;
        private System.Windows.Forms.Label lblMessage2;
        private System.Windows.Forms.Label lblMessage1;
        private FancyButton.AlohaFancyButton btnPrint;
        /// <summary>
        /// Holds every label, the logo and both buttons; the constructor adds a Click handler to
        /// it.
        /// </summary>
        public RoundedGroupBox roundedGroupBox1;

        /// <summary>
        /// Print button clicked event
        /// </summary>
        public event MessageBoxPrintDel MessageBoxPrint
        {
            // The handlers are kept in a private delegate so that printButton_Click can invoke
            // them.
            add { printButtonClicked += value; }
            remove { printButtonClicked -= value; }
        }

        /// <summary>
        /// Gets or sets the config. The config includes what text should goes where, what buttons are enabled and the click functions.
        /// </summary>
        public AtgMessageBoxOptions Opts { get; private set; }

        /// <summary>
        /// The box covers the POS window (AlohaWindowBounds).
        /// </summary>
        public AtgMessageBox(AtgMessageBoxOptions opts, ILogWriter logWriter)
            : this(opts, logWriter, RalreTia.POS.UI.AlohaWindowBounds.AlohaRect)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="opts">Message box settings</param>
        /// <param name="logWriter">Debug/error log writer</param>
        /// <param name="screenBounds">whole monitor screen area</param>
        public AtgMessageBox(AtgMessageBoxOptions opts, ILogWriter logWriter, Rectangle screenBounds)
            : base(logWriter, "AtgMessageBox", screenBounds)
        {
            // Opts must be set before InitializeCustomComponent, because MoveOptions reads the
            // property rather than the parameter.
            Opts = opts;
            // Must run first, since the custom setup dereferences the designer-created controls.
            InitializeComponent();
            InitializeCustomComponent(Opts);
            // Text is applied only through this handler, so labels keep their designer text until
            // the form is first shown.
            this.VisibleChanged += new EventHandler(AtgMessageBox_VisibleChanged);
            // The designer wires Click on the form, the labels and the logo but not on the group
            // box, so that is added here.
            roundedGroupBox1.Click += new EventHandler(AtgMessageBox_Click);
        }

        /// <summary>
        /// InitializeCustomComponent
        /// </summary>
        /// <param name="b">Option parameter for messageboxoption</param>
        private void InitializeCustomComponent(AtgMessageBoxOptions b)
        {
            // An exception is logged and not rethrown, so the constructor finishes and later
            // styling steps are skipped.
            try
            {
                System.Drawing.Image logo = b.GetLogo();
                if (logo != null)
                {
                    // The width is kept and the height is set to the logo's height, so a
                    // 40-pixel-tall logo shrinks the box from 75 to 40 pixels.
                    pbLogo.Size = new Size(pbLogo.Size.Width, logo.Size.Height);
                    pbLogo.Image = logo;
                }

                // Tests the picture box instead of the local, so the box is hidden whenever it
                // ends up with no image.
                if (pbLogo.Image == null)
                {
                    pbLogo.Hide();
                }

                b.SetTextColorOnControl<System.Windows.Forms.Label>(this.Controls);

                this.BackColor = b.Background;
                // A background image is stretched over the form; without one, the group box is
                // filled with a gradient from GradientStart to GradientEnd at the designer's
                // 90-degree angle.
                if (b.BackgroundImage != null)
                {
                    this.BackgroundImage = b.BackgroundImage;
                    this.BackgroundImageLayout = ImageLayout.Stretch;
                }
                else
                {
                    roundedGroupBox1.FlatStyle = FlatStyle.Flat;
                    roundedGroupBox1.GroupFillType = RoundedGroupBox.FillType.LinearGradient;
                    var g = b.GradientStart;
                    roundedGroupBox1.GradientFrom = b.GradientStart;
                    var e = b.GradientEnd;
                    roundedGroupBox1.GradientTo = b.GradientEnd;
                }
                // Transparent labels let the gradient or background image show behind the text.
                this.lblMessage1.BackColor = Color.Transparent;
                this.lblMessage2.BackColor = Color.Transparent;
                this.lblMessage3.BackColor = Color.Transparent;
                this.lblMessage4.BackColor = Color.Transparent;
                this.lblMessage5.BackColor = Color.Transparent;

                // Each button is shown and clickable only when its option is set.
                this.btnPrint.Visible = b.EnablePrint;
                this.btnPrint.Enabled = b.EnablePrint;
                this.buttonCancel.Visible = b.EnableCancel;
                this.buttonCancel.Enabled = b.EnableCancel;
                MoveOptions(Opts);
            }
            catch (Exception ex)
            {
                LogWriter.WriteException("AtgMessageBox.InitializeCustomComponent", ex);
            }
        }
        /// <summary>
        /// Wrap long lines.
        /// </summary>
        /// <param name="labels">messages on the dialog box.</param>
        protected void WrapLongLines(Label[] labels)
        {
            int i;
            // With five labels, last is 3, so only the first three labels (i = 0..2) are examined
            // for splitting.
            int last = labels.Count() - 2;
            for (i = 0; i < last; i++)
            {
                Label current = labels[i];
                // A label counts as too long when it is wider than the form minus a 32-pixel
                // margin; this relies on AutoSize, set in MoveOptions.
                if (current.Width > this.Width - 32)
                {
                    int sentence_end = current.Text.IndexOfAny(new char[] {'.', '!', '?', ';', '-'});
                    // A split needs the mark after position 0 and at least two characters after
                    // it; for "Card declined. Try again" the '.' is at 13 and 15 < 24, giving
                    // "Card declined." and " Try again", leading space kept.
                    if (sentence_end > 0 && sentence_end + 2 < current.Text.Length)
                    {
                        string left = current.Text.Substring(0, sentence_end + 1);
                        string right = current.Text.Substring(sentence_end + 1);
                        LogWriter.Write("WrapLongLines is splitting line " + i + " into left'" + left + "' and right '" + right + "'");
                        // Shifting from the bottom up copies each text down before it is
                        // overwritten, so the fifth label takes the fourth's text, and each
                        // label's visibility follows its new text.
                        for (int j = last; j >= i;j-- )
                        {
                            labels[j + 1].Text = labels[j].Text;
                            labels[j + 1].Visible = !string.IsNullOrEmpty(labels[j + 1].Text);
                        }
                        // The right part goes into the next label, which the loop visits next, so
                        // it may be split again.
                        current.Text = left;
                        labels[i + 1].Text = right;
                        labels[i + 1].Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Set controls' position at runtime.
        /// </summary>
        /// <param name="b">Message box options.</param>
        private void SetOptions(AtgMessageBoxOptions b)
        {
            // Null options leave the labels and the button text as they are.
            if (b != null)
            {
                if (!string.IsNullOrEmpty(b.CancelButtonText))
                {
                    this.buttonCancel.Text = b.CancelButtonText;
                }
                else
                {
                    this.buttonCancel.Text = "Cancel";
                }

                // An empty line is hidden and a non-empty one shown; positions stay as the
                // designer set them unless full-screen mode repositions them.
                if (string.IsNullOrEmpty(b.MessageLine1))
                {
                    this.lblMessage1.Text = string.Empty;
                    this.lblMessage1.Visible = false;
                }
                else
                {
                    this.lblMessage1.Text = b.MessageLine1;
                    this.lblMessage1.Visible = true;
                }

                if (string.IsNullOrEmpty(b.MessageLine2))
                {
                    this.lblMessage2.Text = string.Empty;
                    this.lblMessage2.Visible = false;
                }
                else
                {
                    this.lblMessage2.Text = b.MessageLine2;
                    this.lblMessage2.Visible = true;
                }

                if (string.IsNullOrEmpty(b.MessageLine3))
                {
                    this.lblMessage3.Text = string.Empty;
                    this.lblMessage3.Visible = false;
                }
                else
                {
                    this.lblMessage3.Text = b.MessageLine3;
                    this.lblMessage3.Visible = true;
                }

                if (string.IsNullOrEmpty(b.MessageLine4))
                {
                    this.lblMessage4.Text = string.Empty;
                    this.lblMessage4.Visible = false;
                }
                else
                {
                    this.lblMessage4.Text = b.MessageLine4;
                    this.lblMessage4.Visible = true;
                }

                if (string.IsNullOrEmpty(b.MessageLine5))
                {
                    this.lblMessage5.Text = string.Empty;
                    this.lblMessage5.Visible = false;
                }
                else
                {
                    this.lblMessage5.Text = b.MessageLine5;
                    this.lblMessage5.Visible = true;
                }
            }
        }

        /// <summary>
        /// Clear the text show on the form
        /// </summary>
        private void ClearText()
        {
            // Runs on hide, so the next show starts from blank labels before SetOptions fills
            // them.
            this.lblMessage1.Text = string.Empty;
            this.lblMessage1.Visible = false;
            this.lblMessage2.Text = string.Empty;
            this.lblMessage2.Visible = false;
            this.lblMessage3.Text = string.Empty;
            this.lblMessage3.Visible = false;
            this.lblMessage4.Text = string.Empty;
            this.lblMessage4.Visible = false;
            this.lblMessage5.Text = string.Empty;
            this.lblMessage5.Visible = false;
        }

        /// <summary>
        /// Show up the message box with groupbox full screen.
        /// </summary>
        /// <param name="b">The Opts</param>
        private void ShowGroupboxFullScreen(AtgMessageBoxOptions b)
        {
            // Wrapping runs before centring so that the x positions use the final label widths.
            if (b != null && b.ShowGroupboxFullScreen)
            {
                WrapLongLines(new[] { this.lblMessage1, this.lblMessage2, this.lblMessage3, this.lblMessage4, this.lblMessage5 });
                // Rows start at lblMessage1's Y and step by lblMessage1's height, so hidden labels
                // still keep their row; a 300-pixel label on a 798-pixel form gets x = 249.
                var y = this.lblMessage1.Location.Y;
                this.lblMessage1.Location = new Point((this.Width - this.lblMessage1.Width) / 2, y);
                y += this.lblMessage1.Height;
                this.lblMessage2.Location = new Point((this.Width - this.lblMessage2.Width) / 2, y);
                y += this.lblMessage1.Height;
                this.lblMessage3.Location = new Point((this.Width - this.lblMessage3.Width) / 2, y);
                y += this.lblMessage1.Height;
                this.lblMessage4.Location = new Point((this.Width - this.lblMessage4.Width) / 2, y);
                y += this.lblMessage1.Height;
                this.lblMessage5.Location = new Point((this.Width - this.lblMessage5.Width) / 2, y);
                y += this.lblMessage1.Height;
                // With the designer's 45-pixel button, Cancel sits 135 pixels above the form's
                // bottom edge, horizontally centred.
                this.buttonCancel.Location = new Point((this.Width - this.buttonCancel.Width) / 2, this.Height - 3*(buttonCancel.Height));
            }
        }

        /// <summary>
        /// Move the options to options box if options.ShowGroupboxFullScreen is true.
        /// </summary>
        /// <param name="b">AtgMessageBoxOptions from property.</param>
        private void MoveOptions(AtgMessageBoxOptions b)
        {
            if (b != null && b.ShowGroupboxFullScreen)
            {

                // Filling the form makes the group box cover it, and AutoSize makes label widths
                // follow their text for wrapping and centring.
                roundedGroupBox1.Dock = DockStyle.Fill;
                this.lblMessage1.AutoSize = this.lblMessage2.AutoSize = this.lblMessage3.AutoSize = this.lblMessage4.AutoSize = this.lblMessage5.AutoSize = true;

            }
         }
        /// <summary>
        /// Event when visibleChanged
        /// </summary>
        /// <param name="sender">n/a</param>
        /// <param name="e">n/a</param>
        private void AtgMessageBox_VisibleChanged(object sender, EventArgs e)
        {
            // Visibility can change while the form is being disposed, so a disposed form is left
            // alone.
            if (!this.IsDisposed)
            {
                if (this.Visible)
                {
                    // Text must be set before ShowGroupboxFullScreen, which wraps and centres that
                    // text.
                    SetOptions(Opts);
                    ShowGroupboxFullScreen(Opts);
                }
                else
                {
                    ClearText();
                }
            }
        }

        /// <summary>
        /// Event when cancel button clicked
        /// </summary>
        /// <param name="sender">n/a</param>
        /// <param name="e">n/a</param>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Handles the Cancel button and calls DialogCancel with HideDontClose.
            DialogCancel(HideDontClose);
        }

        /// <summary>
        /// Event when print button clicked
        /// </summary>
        /// <param name="sender">n/a</param>
        /// <param name="e">n/a</param>
        private void printButton_Click(object sender, EventArgs e)
        {
            // With no subscribers, a Print click does nothing.
            if (this.printButtonClicked != null)
            {
                this.printButtonClicked();
            }
        }

        /// <summary>
        /// This event is fired when a part of AtgMessageBox is pressed; it closes the box when cancel is disabled.
        /// </summary>
        /// <param name="sender">n/a</param>
        /// <param name="e">n/a</param>
        private void AtgMessageBox_Click(object sender, EventArgs e)
        {
            // Clicks on the box call DialogCancel only while the Cancel button is disabled.
            if(!Opts.EnableCancel)
                this.DialogCancel(HideDontClose);
        }

        /// <summary>
        /// Clean up anything we need to clean up
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose( bool disposing )
        {
            // Designer components are released only on an explicit dispose, not from a finalizer.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Builds the controls of the form.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AtgMessageBox));
            this.roundedGroupBox1 = new RoundedGroupBox();
            this.btnPrint = new FancyButton.AlohaFancyButton();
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
            this.roundedGroupBox1.Controls.Add(this.btnPrint);
            this.roundedGroupBox1.Controls.Add(this.lblMessage5);
            this.roundedGroupBox1.Controls.Add(this.lblMessage4);
            this.roundedGroupBox1.Controls.Add(this.lblMessage3);
            this.roundedGroupBox1.Controls.Add(this.lblMessage2);
            this.roundedGroupBox1.Controls.Add(this.lblMessage1);
            this.roundedGroupBox1.Controls.Add(this.pbLogo);
            this.roundedGroupBox1.Controls.Add(this.buttonCancel);
            this.roundedGroupBox1.CornerRadius = 10F;
            this.roundedGroupBox1.DashPattern = new float[] { 5F, 5F };
            this.roundedGroupBox1.GradientAngle = 90F;
            this.roundedGroupBox1.GradientFrom = System.Drawing.Color.Transparent;
            this.roundedGroupBox1.GradientTo = System.Drawing.Color.Transparent;
            this.roundedGroupBox1.GroupBackColor = System.Drawing.Color.Transparent;
            this.roundedGroupBox1.GroupBorderColor = System.Drawing.Color.Transparent;
            this.roundedGroupBox1.GroupBorderWidth = 1;
            this.roundedGroupBox1.GroupFillType = RoundedGroupBox.FillType.Fill;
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
            // btnPrint
            // 
            this.btnPrint.ActualBackColor = System.Drawing.Color.Empty;
            this.btnPrint.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnPrint.BorderColor = System.Drawing.Color.Empty;
            this.btnPrint.ButtonImage = null;
            this.btnPrint.CornerRadius = 6;
            this.btnPrint.DarkColorFactor = 0.25D;
            this.btnPrint.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.btnPrint.DrawWhenDisabled = true;
            this.btnPrint.EndColor = System.Drawing.Color.White;
            this.btnPrint.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.btnPrint.IndicateSelectedButton = false;
            this.btnPrint.LightColorFactor = 0.75D;
            this.btnPrint.Location = new System.Drawing.Point(665, 525);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.NumberOfSteps = 1;
            this.btnPrint.RoundedEdgePercent = 20D;
            this.btnPrint.Size = new System.Drawing.Size(105, 45);
            this.btnPrint.StartColor = System.Drawing.Color.WhiteSmoke;
            this.btnPrint.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.btnPrint.TabIndex = 70;
            this.btnPrint.Text = "Print";
            this.btnPrint.TextColorDisabled = System.Drawing.Color.Gray;
            this.btnPrint.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnPrint.TextTop = null;
            this.btnPrint.UseVisualStyleBackColor = false;
            this.btnPrint.Visible = false;
            this.btnPrint.Click += new System.EventHandler(this.printButton_Click);
            // 
            // lblMessage5
            // 
            this.lblMessage5.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblMessage5.Location = new System.Drawing.Point(6, 260);
            this.lblMessage5.Name = "lblMessage5";
            this.lblMessage5.Size = new System.Drawing.Size(762, 24);
            this.lblMessage5.TabIndex = 69;
            this.lblMessage5.Text = "Dialog Message 5";
            this.lblMessage5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblMessage5.Click += new System.EventHandler(this.AtgMessageBox_Click);
            // 
            // lblMessage4
            // 
            this.lblMessage4.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblMessage4.Location = new System.Drawing.Point(6, 236);
            this.lblMessage4.Name = "lblMessage4";
            this.lblMessage4.Size = new System.Drawing.Size(762, 24);
            this.lblMessage4.TabIndex = 68;
            this.lblMessage4.Text = "Dialog Message 4";
            this.lblMessage4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblMessage4.Click += new System.EventHandler(this.AtgMessageBox_Click);
            // 
            // lblMessage3
            // 
            this.lblMessage3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblMessage3.Location = new System.Drawing.Point(6, 212);
            this.lblMessage3.Name = "lblMessage3";
            this.lblMessage3.Size = new System.Drawing.Size(762, 24);
            this.lblMessage3.TabIndex = 67;
            this.lblMessage3.Text = "Dialog Message 3";
            this.lblMessage3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblMessage3.Click += new System.EventHandler(this.AtgMessageBox_Click);
            // 
            // lblMessage2
            // 
            this.lblMessage2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblMessage2.Location = new System.Drawing.Point(6, 188);
            this.lblMessage2.Name = "lblMessage2";
            this.lblMessage2.Size = new System.Drawing.Size(762, 24);
            this.lblMessage2.TabIndex = 66;
            this.lblMessage2.Text = "Dialog Message 2";
            this.lblMessage2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblMessage2.Click += new System.EventHandler(this.AtgMessageBox_Click);
            // 
            // lblMessage1
            // 
            this.lblMessage1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.lblMessage1.Location = new System.Drawing.Point(6, 164);
            this.lblMessage1.Name = "lblMessage1";
            this.lblMessage1.Size = new System.Drawing.Size(762, 24);
            this.lblMessage1.TabIndex = 65;
            this.lblMessage1.Text = "Dialog Message 1";
            this.lblMessage1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblMessage1.Click += new System.EventHandler(this.AtgMessageBox_Click);
            // 
            // pbLogo
            // 
            this.pbLogo.Location = new System.Drawing.Point(0, 0);
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.Size = new System.Drawing.Size(768, 75);
            this.pbLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbLogo.TabIndex = 64;
            this.pbLogo.TabStop = false;
            this.pbLogo.Click += new System.EventHandler(this.AtgMessageBox_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.ActualBackColor = System.Drawing.Color.Empty;
            this.buttonCancel.BackColor = System.Drawing.SystemColors.ControlLight;
            this.buttonCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonCancel.BackgroundImage")));
            this.buttonCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonCancel.BorderColor = System.Drawing.Color.Empty;
            this.buttonCancel.ButtonImage = null;
            this.buttonCancel.CornerRadius = 6;
            this.buttonCancel.DarkColorFactor = 0.25D;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.buttonCancel.DrawWhenDisabled = true;
            this.buttonCancel.EndColor = System.Drawing.Color.Empty;
            this.buttonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.buttonCancel.IndicateSelectedButton = false;
            this.buttonCancel.LightColorFactor = 0.75D;
            this.buttonCancel.Location = new System.Drawing.Point(335, 522);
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
            this.buttonCancel.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // AtgMessageBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(798, 598);
            this.Controls.Add(this.roundedGroupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "AtgMessageBox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Click += new System.EventHandler(this.AtgMessageBox_Click);
            this.roundedGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
