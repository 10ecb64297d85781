/*
 * Shows a prompt with ten score buttons, 1 to 10, and reports which one an employee picks. The
 * constructor stores the prompt and employee id. If the timeout is positive, it also starts a
 * one-shot timer that calls DialogCancel when it runs out. A click stores its score, stops that
 * timer and calls DialogOK. The base class's done event is passed on as DialogDone, carrying the
 * dialog result, the employee id and Score. On Load the form copies the bounds of
 * AlohaWindowBounds.AlohaRect and scales every control from that size.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using FancyButton;
using BelriLio;
using RalreTia.POS.UI;
using RalreTia;
using TelteBex;
using System.Timers;

namespace ZalraDor
{
    public class EmployeeSurveyForm : AtgFormBase
    {
        /// <summary>
        /// Stays 0 until a button is clicked, so a dialog closed by the timeout or any other path
        /// reports a score of 0.
        /// </summary>
        public int Score { get; private set; }

        private String m_PromptText;
        private int m_EmployeeId;
        private ILogWriter m_Debout;
        private System.Timers.Timer m_TimeoutTimer;
        private System.ComponentModel.IContainer components = null;

        internal delegate void DialogDoneDelegate(EmployeeSurveyDoneArgs args);
        /// <summary>
        /// Raised from SurveyFormDone, which wraps the base class's done arguments together with
        /// the employee id and score.
        /// </summary>
        internal event DialogDoneDelegate DialogDone;

        public EmployeeSurveyForm(ILogWriter debout, string prompt, int employeeId, TimeSpan timeout)
            : base(debout, "EmployeeSurveyForm")
        {
            InitializeComponent();
            this.Score = 0;

            HideDontClose = false;

            m_PromptText = prompt;
            m_EmployeeId = employeeId;
            m_Debout = debout;

            // Create the timeout timer
            double timeoutInterval = timeout.TotalMilliseconds;
            // A zero or negative timeout creates no timer, so m_TimeoutTimer stays null;
            // HandleClick checks for that.
            if (timeoutInterval > 0)
            {
                m_Debout.Write("Creating timeout timer");
                m_TimeoutTimer = new System.Timers.Timer(timeoutInterval);
                // With AutoReset off the timer fires once rather than cancelling again on every
                // interval.
                m_TimeoutTimer.AutoReset = false;
                m_TimeoutTimer.Elapsed += (source, args) =>
                    {
                        // Timer elapsed, close the dialog
                        DialogCancel();
                    };
                m_TimeoutTimer.Start();
            }

            // Hooking the base event here means any close that raises it is passed on to
            // DialogDone subscribers.
            base.DialogDone += SurveyFormDone;
        }

        private void SurveyFormDone(AtgDialogDoneArgs zallenixArgs)
        {
            // Copying the delegate to a local keeps a subscriber that unsubscribes between the
            // null check and the call from causing a null invocation.
            var eventHandler = DialogDone;
            if (eventHandler != null)
            {
                var surveyArgs = new EmployeeSurveyDoneArgs(zallenixArgs.DialogResult, m_EmployeeId, Score);
                eventHandler(surveyArgs);
            }
        }

        #region Button Event Handles

        /// <summary>
        /// Each button passes its own number as the score, so buttons 1 to 10 give scores 1 to 10.
        /// </summary>
        private void SurveyButton10_Click(object sender, EventArgs e)
        {
            HandleClick(10);
        }

        private void SurveyButton9_Click(object sender, EventArgs e)
        {
            HandleClick(9);
        }

        private void SurveyButton8_Click(object sender, EventArgs e)
        {
            HandleClick(8);
        }

        private void SurveyButton7_Click(object sender, EventArgs e)
        {
            HandleClick(7);
        }

        private void SurveyButton6_Click(object sender, EventArgs e)
        {
            HandleClick(6);
        }

        private void SurveyButton5_Click(object sender, EventArgs e)
        {
            HandleClick(5);
        }

        private void SurveyButton4_Click(object sender, EventArgs e)
        {
            HandleClick(4);
        }

        private void SurveyButton3_Click(object sender, EventArgs e)
        {
            HandleClick(3);
        }

        private void SurveyButton2_Click(object sender, EventArgs e)
        {
            HandleClick(2);
        }

        private void SurveyButton1_Click(object sender, EventArgs e)
        {
            HandleClick(1);
        }

        #endregion


        private void HandleClick(int score)
        {
            // Score is set before the dialog is confirmed, so a done notification raised while
            // closing sees the picked value.
            Score = score;
            // Stop the timeout timer before closing the dialog
            if (m_TimeoutTimer != null)
            {
                // Stopping here keeps a later timeout from calling DialogCancel on a dialog the
                // user has already answered.
                m_TimeoutTimer.Stop();
            }
            DialogOK();
        }

        private void EmployeeSurveyForm_Load(object sender, EventArgs e)
        {
            // Everything else is scaled off of the size of the underlying window
            Rectangle windowMovePos = AlohaWindowBounds.AlohaRect;
            Size = windowMovePos.Size;
            Location = windowMovePos.Location;

            // Scale button sizes
            int buttonSize = (int)(.13 * Size.Width);
            // Buttons are square, each side 13% of the form width; a width of 1000 gives 130 by
            // 130.
            Size buttonSizeRatio = new Size(buttonSize, buttonSize);
            this.SurveyButton1.Size = buttonSizeRatio;
            this.SurveyButton2.Size = buttonSizeRatio;
            this.SurveyButton3.Size = buttonSizeRatio;
            this.SurveyButton4.Size = buttonSizeRatio;
            this.SurveyButton5.Size = buttonSizeRatio;
            this.SurveyButton6.Size = buttonSizeRatio;
            this.SurveyButton7.Size = buttonSizeRatio;
            this.SurveyButton8.Size = buttonSizeRatio;
            this.SurveyButton9.Size = buttonSizeRatio;
            this.SurveyButton10.Size = buttonSizeRatio;

            // Scale buttons
            int stepSize = buttonSize;
            // Scale to parent size
            int col = 0, buttonSpacing = 6;
            // The top row starts halfway down the form, and the bottom row sits one button height
            // plus 6 px lower; a height of 800 puts them at 400 and 536.
            int topBtnRow = (int)(.5 * Size.Height);
            int bottomBtnRow = topBtnRow + buttonSizeRatio.Height + buttonSpacing;
            // Button n in a row sits at x = n*step + (n-1)*6; with step 130 that is 130, 266, 402,
            // 538 and 674, so the row begins one button width in from the left edge.
            this.SurveyButton1.Location = new Point((col = (1 * stepSize) ), topBtnRow);
            this.SurveyButton2.Location = new Point((col = (2 * stepSize) + buttonSpacing), topBtnRow);
            this.SurveyButton3.Location = new Point((col = (3 * stepSize) + (2 * buttonSpacing)), topBtnRow);
            this.SurveyButton4.Location = new Point((col = (4 * stepSize) + (3 * buttonSpacing)), topBtnRow);
            this.SurveyButton5.Location = new Point((col = (5 * stepSize) + (4 * buttonSpacing)), topBtnRow);

            // The second row reuses the first row's x values, so 6 sits under 1 and 10 under 5.
            this.SurveyButton6.Location = new Point((col = (1 * stepSize) ), bottomBtnRow);
            this.SurveyButton7.Location = new Point((col = (2 * stepSize) + buttonSpacing), bottomBtnRow);
            this.SurveyButton8.Location = new Point((col = (3 * stepSize) + (2 * buttonSpacing)), bottomBtnRow);
            this.SurveyButton9.Location = new Point((col = (4 * stepSize) + (3 * buttonSpacing)), bottomBtnRow);
            this.SurveyButton10.Location = new Point((col = (5 * stepSize) + (4 * buttonSpacing)), bottomBtnRow);

            // set the label size and location
            var s = (Int32)(.8 * Size.Width);
            // A height of 0 in MaximumSize leaves the height unbounded, so long prompts wrap
            // within 80% of the width. The label starts at 10% from the left, leaving equal
            // margins.
            PromptLabel.MaximumSize = new Size(s, 0);
            PromptLabel.Size = PromptLabel.MaximumSize;
            this.PromptLabel.Location = new Point((int)(.1 * Size.Width), buttonSize);
            this.PromptLabel.TextAlign = ContentAlignment.MiddleCenter;

            // Prompt text set over-ride
            if (!String.IsNullOrEmpty(m_PromptText))
            {
                // A null or empty prompt keeps the question text set in InitializeComponent.
                this.PromptLabel.Text = m_PromptText;
            }
        }
        /// <summary>
        /// Disposes the components container when it exists, then defers to the base form.
        /// </summary>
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
        /// Designer layout with fixed positions and sizes; EmployeeSurveyForm_Load replaces the
        /// label's and buttons' sizes and positions once the form loads.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmployeeSurveyForm));
            this.PromptLabel = new System.Windows.Forms.Label();
            this.SurveyButton10 = new FancyButton.AlohaFancyButton();
            this.SurveyButton9 = new FancyButton.AlohaFancyButton();
            this.SurveyButton8 = new FancyButton.AlohaFancyButton();
            this.SurveyButton7 = new FancyButton.AlohaFancyButton();
            this.SurveyButton6 = new FancyButton.AlohaFancyButton();
            this.SurveyButton5 = new FancyButton.AlohaFancyButton();
            this.SurveyButton4 = new FancyButton.AlohaFancyButton();
            this.SurveyButton3 = new FancyButton.AlohaFancyButton();
            this.SurveyButton2 = new FancyButton.AlohaFancyButton();
            this.SurveyButton1 = new FancyButton.AlohaFancyButton();
            this.SuspendLayout();
            // 
            // PromptLabel
            // 
            this.PromptLabel.AutoSize = true;
            this.PromptLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PromptLabel.Location = new System.Drawing.Point(50, 65);
            this.PromptLabel.MaximumSize = new System.Drawing.Size(400, 0);
            this.PromptLabel.Name = "PromptLabel";
            this.PromptLabel.Size = new System.Drawing.Size(391, 62);
            this.PromptLabel.TabIndex = 62;
            this.PromptLabel.Text = "Would you recommend working here to a friend?";
            this.PromptLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // SurveyButton10
            // 
            this.SurveyButton10.ActualBackColor = System.Drawing.Color.Empty;
            this.SurveyButton10.BackColor = System.Drawing.SystemColors.ControlLight;
            this.SurveyButton10.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("SurveyButton10.BackgroundImage")));
            this.SurveyButton10.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.SurveyButton10.BorderColor = System.Drawing.Color.Empty;
            this.SurveyButton10.ButtonImage = null;
            this.SurveyButton10.CornerRadius = 6;
            this.SurveyButton10.DarkColorFactor = 0.25;
            this.SurveyButton10.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.SurveyButton10.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.DrawForegroundOnEntireButton;
            this.SurveyButton10.DrawWhenDisabled = true;
            this.SurveyButton10.EndColor = System.Drawing.Color.Empty;
            this.SurveyButton10.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SurveyButton10.IndicateSelectedButton = false;
            this.SurveyButton10.LightColorFactor = 0.75;
            this.SurveyButton10.Location = new System.Drawing.Point(349, 366);
            this.SurveyButton10.Name = "SurveyButton10";
            this.SurveyButton10.NumberOfSteps = 1;
            this.SurveyButton10.RoundedEdgePercent = 20D;
            this.SurveyButton10.Size = new System.Drawing.Size(65, 65);
            this.SurveyButton10.StartColor = System.Drawing.Color.Empty;
            this.SurveyButton10.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.ThreeDee;
            this.SurveyButton10.TabIndex = 61;
            this.SurveyButton10.Text = "10";
            this.SurveyButton10.TextColorDisabled = System.Drawing.Color.Gray;
            this.SurveyButton10.TextTop = null;
            this.SurveyButton10.UseVisualStyleBackColor = false;
            this.SurveyButton10.Click += new System.EventHandler(this.SurveyButton10_Click);
            // 
            // SurveyButton9
            // 
            this.SurveyButton9.ActualBackColor = System.Drawing.Color.Empty;
            this.SurveyButton9.BackColor = System.Drawing.SystemColors.ControlLight;
            this.SurveyButton9.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("SurveyButton9.BackgroundImage")));
            this.SurveyButton9.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.SurveyButton9.BorderColor = System.Drawing.Color.Empty;
            this.SurveyButton9.ButtonImage = null;
            this.SurveyButton9.CornerRadius = 6;
            this.SurveyButton9.DarkColorFactor = 0.25;
            this.SurveyButton9.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.SurveyButton9.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.DrawForegroundOnEntireButton;
            this.SurveyButton9.DrawWhenDisabled = true;
            this.SurveyButton9.EndColor = System.Drawing.Color.Empty;
            this.SurveyButton9.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SurveyButton9.IndicateSelectedButton = false;
            this.SurveyButton9.LightColorFactor = 0.75;
            this.SurveyButton9.Location = new System.Drawing.Point(278, 366);
            this.SurveyButton9.Name = "SurveyButton9";
            this.SurveyButton9.NumberOfSteps = 1;
            this.SurveyButton9.RoundedEdgePercent = 20D;
            this.SurveyButton9.Size = new System.Drawing.Size(65, 65);
            this.SurveyButton9.StartColor = System.Drawing.Color.Empty;
            this.SurveyButton9.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.ThreeDee;
            this.SurveyButton9.TabIndex = 60;
            this.SurveyButton9.Text = "9";
            this.SurveyButton9.TextColorDisabled = System.Drawing.Color.Gray;
            this.SurveyButton9.TextTop = null;
            this.SurveyButton9.UseVisualStyleBackColor = false;
            this.SurveyButton9.Click += new System.EventHandler(this.SurveyButton9_Click);
            // 
            // SurveyButton8
            // 
            this.SurveyButton8.ActualBackColor = System.Drawing.Color.Empty;
            this.SurveyButton8.BackColor = System.Drawing.SystemColors.ControlLight;
            this.SurveyButton8.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("SurveyButton8.BackgroundImage")));
            this.SurveyButton8.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.SurveyButton8.BorderColor = System.Drawing.Color.Empty;
            this.SurveyButton8.ButtonImage = null;
            this.SurveyButton8.CornerRadius = 6;
            this.SurveyButton8.DarkColorFactor = 0.25;
            this.SurveyButton8.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.SurveyButton8.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.DrawForegroundOnEntireButton;
            this.SurveyButton8.DrawWhenDisabled = true;
            this.SurveyButton8.EndColor = System.Drawing.Color.Empty;
            this.SurveyButton8.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SurveyButton8.IndicateSelectedButton = false;
            this.SurveyButton8.LightColorFactor = 0.75;
            this.SurveyButton8.Location = new System.Drawing.Point(207, 366);
            this.SurveyButton8.Name = "SurveyButton8";
            this.SurveyButton8.NumberOfSteps = 1;
            this.SurveyButton8.RoundedEdgePercent = 20D;
            this.SurveyButton8.Size = new System.Drawing.Size(65, 65);
            this.SurveyButton8.StartColor = System.Drawing.Color.Empty;
            this.SurveyButton8.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.ThreeDee;
            this.SurveyButton8.TabIndex = 59;
            this.SurveyButton8.Text = "8";
            this.SurveyButton8.TextColorDisabled = System.Drawing.Color.Gray;
            this.SurveyButton8.TextTop = null;
            this.SurveyButton8.UseVisualStyleBackColor = false;
            this.SurveyButton8.Click += new System.EventHandler(this.SurveyButton8_Click);
            // 
            // SurveyButton7
            // 
            this.SurveyButton7.ActualBackColor = System.Drawing.Color.Empty;
            this.SurveyButton7.BackColor = System.Drawing.SystemColors.ControlLight;
            this.SurveyButton7.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("SurveyButton7.BackgroundImage")));
            this.SurveyButton7.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.SurveyButton7.BorderColor = System.Drawing.Color.Empty;
            this.SurveyButton7.ButtonImage = null;
            this.SurveyButton7.CornerRadius = 6;
            this.SurveyButton7.DarkColorFactor = 0.25;
            this.SurveyButton7.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.SurveyButton7.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.DrawForegroundOnEntireButton;
            this.SurveyButton7.DrawWhenDisabled = true;
            this.SurveyButton7.EndColor = System.Drawing.Color.Empty;
            this.SurveyButton7.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SurveyButton7.IndicateSelectedButton = false;
            this.SurveyButton7.LightColorFactor = 0.75;
            this.SurveyButton7.Location = new System.Drawing.Point(136, 366);
            this.SurveyButton7.Name = "SurveyButton7";
            this.SurveyButton7.NumberOfSteps = 1;
            this.SurveyButton7.RoundedEdgePercent = 20D;
            this.SurveyButton7.Size = new System.Drawing.Size(65, 65);
            this.SurveyButton7.StartColor = System.Drawing.Color.Empty;
            this.SurveyButton7.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.ThreeDee;
            this.SurveyButton7.TabIndex = 58;
            this.SurveyButton7.Text = "7";
            this.SurveyButton7.TextColorDisabled = System.Drawing.Color.Gray;
            this.SurveyButton7.TextTop = null;
            this.SurveyButton7.UseVisualStyleBackColor = false;
            this.SurveyButton7.Click += new System.EventHandler(this.SurveyButton7_Click);
            // 
            // SurveyButton6
            // 
            this.SurveyButton6.ActualBackColor = System.Drawing.Color.Empty;
            this.SurveyButton6.BackColor = System.Drawing.SystemColors.ControlLight;
            this.SurveyButton6.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("SurveyButton6.BackgroundImage")));
            this.SurveyButton6.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.SurveyButton6.BorderColor = System.Drawing.Color.Empty;
            this.SurveyButton6.ButtonImage = null;
            this.SurveyButton6.CornerRadius = 6;
            this.SurveyButton6.DarkColorFactor = 0.25;
            this.SurveyButton6.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.SurveyButton6.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.DrawForegroundOnEntireButton;
            this.SurveyButton6.DrawWhenDisabled = true;
            this.SurveyButton6.EndColor = System.Drawing.Color.Empty;
            this.SurveyButton6.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SurveyButton6.IndicateSelectedButton = false;
            this.SurveyButton6.LightColorFactor = 0.75;
            this.SurveyButton6.Location = new System.Drawing.Point(65, 366);
            this.SurveyButton6.Name = "SurveyButton6";
            this.SurveyButton6.NumberOfSteps = 1;
            this.SurveyButton6.RoundedEdgePercent = 20D;
            this.SurveyButton6.Size = new System.Drawing.Size(65, 65);
            this.SurveyButton6.StartColor = System.Drawing.Color.Empty;
            this.SurveyButton6.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.ThreeDee;
            this.SurveyButton6.TabIndex = 57;
            this.SurveyButton6.Text = "6";
            this.SurveyButton6.TextColorDisabled = System.Drawing.Color.Gray;
            this.SurveyButton6.TextTop = null;
            this.SurveyButton6.UseVisualStyleBackColor = false;
            this.SurveyButton6.Click += new System.EventHandler(this.SurveyButton6_Click);
            // 
            // SurveyButton5
            // 
            this.SurveyButton5.ActualBackColor = System.Drawing.Color.Empty;
            this.SurveyButton5.BackColor = System.Drawing.SystemColors.ControlLight;
            this.SurveyButton5.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("SurveyButton5.BackgroundImage")));
            this.SurveyButton5.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.SurveyButton5.BorderColor = System.Drawing.Color.Empty;
            this.SurveyButton5.ButtonImage = null;
            this.SurveyButton5.CornerRadius = 6;
            this.SurveyButton5.DarkColorFactor = 0.25;
            this.SurveyButton5.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.SurveyButton5.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.DrawForegroundOnEntireButton;
            this.SurveyButton5.DrawWhenDisabled = true;
            this.SurveyButton5.EndColor = System.Drawing.Color.Empty;
            this.SurveyButton5.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SurveyButton5.IndicateSelectedButton = false;
            this.SurveyButton5.LightColorFactor = 0.75;
            this.SurveyButton5.Location = new System.Drawing.Point(349, 295);
            this.SurveyButton5.Name = "SurveyButton5";
            this.SurveyButton5.NumberOfSteps = 1;
            this.SurveyButton5.RoundedEdgePercent = 20D;
            this.SurveyButton5.Size = new System.Drawing.Size(65, 65);
            this.SurveyButton5.StartColor = System.Drawing.Color.Empty;
            this.SurveyButton5.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.ThreeDee;
            this.SurveyButton5.TabIndex = 56;
            this.SurveyButton5.Text = "5";
            this.SurveyButton5.TextColorDisabled = System.Drawing.Color.Gray;
            this.SurveyButton5.TextTop = null;
            this.SurveyButton5.UseVisualStyleBackColor = false;
            this.SurveyButton5.Click += new System.EventHandler(this.SurveyButton5_Click);
            // 
            // SurveyButton4
            // 
            this.SurveyButton4.ActualBackColor = System.Drawing.Color.Empty;
            this.SurveyButton4.BackColor = System.Drawing.SystemColors.ControlLight;
            this.SurveyButton4.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("SurveyButton4.BackgroundImage")));
            this.SurveyButton4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.SurveyButton4.BorderColor = System.Drawing.Color.Empty;
            this.SurveyButton4.ButtonImage = null;
            this.SurveyButton4.CornerRadius = 6;
            this.SurveyButton4.DarkColorFactor = 0.25;
            this.SurveyButton4.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.SurveyButton4.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.DrawForegroundOnEntireButton;
            this.SurveyButton4.DrawWhenDisabled = true;
            this.SurveyButton4.EndColor = System.Drawing.Color.Empty;
            this.SurveyButton4.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SurveyButton4.IndicateSelectedButton = false;
            this.SurveyButton4.LightColorFactor = 0.75;
            this.SurveyButton4.Location = new System.Drawing.Point(278, 295);
            this.SurveyButton4.Name = "SurveyButton4";
            this.SurveyButton4.NumberOfSteps = 1;
            this.SurveyButton4.RoundedEdgePercent = 20D;
            this.SurveyButton4.Size = new System.Drawing.Size(65, 65);
            this.SurveyButton4.StartColor = System.Drawing.Color.Empty;
            this.SurveyButton4.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.ThreeDee;
            this.SurveyButton4.TabIndex = 55;
            this.SurveyButton4.Text = "4";
            this.SurveyButton4.TextColorDisabled = System.Drawing.Color.Gray;
            this.SurveyButton4.TextTop = null;
            this.SurveyButton4.UseVisualStyleBackColor = false;
            this.SurveyButton4.Click += new System.EventHandler(this.SurveyButton4_Click);
            // 
            // SurveyButton3
            // 
            this.SurveyButton3.ActualBackColor = System.Drawing.Color.Empty;
            this.SurveyButton3.BackColor = System.Drawing.SystemColors.ControlLight;
            this.SurveyButton3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("SurveyButton3.BackgroundImage")));
            this.SurveyButton3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.SurveyButton3.BorderColor = System.Drawing.Color.Empty;
            this.SurveyButton3.ButtonImage = null;
            this.SurveyButton3.CornerRadius = 6;
            this.SurveyButton3.DarkColorFactor = 0.25;
            this.SurveyButton3.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.SurveyButton3.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.DrawForegroundOnEntireButton;
            this.SurveyButton3.DrawWhenDisabled = true;
            this.SurveyButton3.EndColor = System.Drawing.Color.Empty;
            this.SurveyButton3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SurveyButton3.IndicateSelectedButton = false;
            this.SurveyButton3.LightColorFactor = 0.75;
            this.SurveyButton3.Location = new System.Drawing.Point(207, 295);
            this.SurveyButton3.Name = "SurveyButton3";
            this.SurveyButton3.NumberOfSteps = 1;
            this.SurveyButton3.RoundedEdgePercent = 20D;
            this.SurveyButton3.Size = new System.Drawing.Size(65, 65);
            this.SurveyButton3.StartColor = System.Drawing.Color.Empty;
            this.SurveyButton3.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.ThreeDee;
            this.SurveyButton3.TabIndex = 54;
            this.SurveyButton3.Text = "3";
            this.SurveyButton3.TextColorDisabled = System.Drawing.Color.Gray;
            this.SurveyButton3.TextTop = null;
            this.SurveyButton3.UseVisualStyleBackColor = false;
            this.SurveyButton3.Click += new System.EventHandler(this.SurveyButton3_Click);
            // 
            // SurveyButton2
            // 
            this.SurveyButton2.ActualBackColor = System.Drawing.Color.Empty;
            this.SurveyButton2.BackColor = System.Drawing.SystemColors.ControlLight;
            this.SurveyButton2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("SurveyButton2.BackgroundImage")));
            this.SurveyButton2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.SurveyButton2.BorderColor = System.Drawing.Color.Empty;
            this.SurveyButton2.ButtonImage = null;
            this.SurveyButton2.CornerRadius = 6;
            this.SurveyButton2.DarkColorFactor = 0.25;
            this.SurveyButton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.SurveyButton2.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.DrawForegroundOnEntireButton;
            this.SurveyButton2.DrawWhenDisabled = true;
            this.SurveyButton2.EndColor = System.Drawing.Color.Empty;
            this.SurveyButton2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SurveyButton2.IndicateSelectedButton = false;
            this.SurveyButton2.LightColorFactor = 0.75;
            this.SurveyButton2.Location = new System.Drawing.Point(136, 295);
            this.SurveyButton2.Name = "SurveyButton2";
            this.SurveyButton2.NumberOfSteps = 1;
            this.SurveyButton2.RoundedEdgePercent = 20D;
            this.SurveyButton2.Size = new System.Drawing.Size(65, 65);
            this.SurveyButton2.StartColor = System.Drawing.Color.Empty;
            this.SurveyButton2.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.ThreeDee;
            this.SurveyButton2.TabIndex = 53;
            this.SurveyButton2.Text = "2";
            this.SurveyButton2.TextColorDisabled = System.Drawing.Color.Gray;
            this.SurveyButton2.TextTop = null;
            this.SurveyButton2.UseVisualStyleBackColor = false;
            this.SurveyButton2.Click += new System.EventHandler(this.SurveyButton2_Click);
            // 
            // SurveyButton1
            // 
            this.SurveyButton1.ActualBackColor = System.Drawing.Color.Empty;
            this.SurveyButton1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.SurveyButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("SurveyButton1.BackgroundImage")));
            this.SurveyButton1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.SurveyButton1.BorderColor = System.Drawing.Color.Empty;
            this.SurveyButton1.ButtonImage = null;
            this.SurveyButton1.CornerRadius = 6;
            this.SurveyButton1.DarkColorFactor = 0.25;
            this.SurveyButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.SurveyButton1.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.DrawForegroundOnEntireButton;
            this.SurveyButton1.DrawWhenDisabled = true;
            this.SurveyButton1.EndColor = System.Drawing.Color.Empty;
            this.SurveyButton1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SurveyButton1.IndicateSelectedButton = false;
            this.SurveyButton1.LightColorFactor = 0.75;
            this.SurveyButton1.Location = new System.Drawing.Point(65, 295);
            this.SurveyButton1.Name = "SurveyButton1";
            this.SurveyButton1.NumberOfSteps = 1;
            this.SurveyButton1.RoundedEdgePercent = 20D;
            this.SurveyButton1.Size = new System.Drawing.Size(65, 65);
            this.SurveyButton1.StartColor = System.Drawing.Color.Empty;
            this.SurveyButton1.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.ThreeDee;
            this.SurveyButton1.TabIndex = 52;
            this.SurveyButton1.Text = "1";
            this.SurveyButton1.TextColorDisabled = System.Drawing.Color.Gray;
            this.SurveyButton1.TextTop = null;
            this.SurveyButton1.UseVisualStyleBackColor = false;
            this.SurveyButton1.Click += new System.EventHandler(this.SurveyButton1_Click);
            // 
            // EmployeeSurveyForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 462);
            this.Controls.Add(this.SurveyButton10);
            this.Controls.Add(this.SurveyButton9);
            this.Controls.Add(this.SurveyButton8);
            this.Controls.Add(this.SurveyButton7);
            this.Controls.Add(this.SurveyButton6);
            this.Controls.Add(this.SurveyButton5);
            this.Controls.Add(this.SurveyButton4);
            this.Controls.Add(this.SurveyButton3);
            this.Controls.Add(this.SurveyButton2);
            this.Controls.Add(this.SurveyButton1);
            this.Controls.Add(this.PromptLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "EmployeeSurveyForm";
            this.Load += new System.EventHandler(this.EmployeeSurveyForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private AlohaFancyButton SurveyButton10;
        private AlohaFancyButton SurveyButton9;
        private AlohaFancyButton SurveyButton8;
        private AlohaFancyButton SurveyButton7;
        private AlohaFancyButton SurveyButton6;
        private AlohaFancyButton SurveyButton5;
        private AlohaFancyButton SurveyButton4;
        private AlohaFancyButton SurveyButton3;
        private AlohaFancyButton SurveyButton2;
        private AlohaFancyButton SurveyButton1;
        private System.Windows.Forms.Label PromptLabel;

        #endregion
    }
}
