/*
 * Manager sign-in dialog that takes either a keyed password or a swiped card, then ends with OK
 * through DialogOK(HideDontClose) or with Cancel. Keypad digits are appended to ManagerPassword,
 * and lblValue1 shows one asterisk per digit; Clear empties both. A swipe copies the base class's
 * MagCardData.TrackData into MagcardTrackData and ends the dialog the same way the OK button does.
 * Callers read the two properties after the dialog returns. Swiping leaves any keyed digits in
 * place, so both properties can be set.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace RalreTia
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ManagerJIT : AtgFormBase
    {
        /// <summary>
        /// Static, so every ManagerJIT instance shares this one lock.
        /// </summary>
        private static object lockObject = new object();
        private System.ComponentModel.IContainer components;
        private FancyButton.AlohaFancyButton button6;
        private FancyButton.AlohaFancyButton buttonCancel;
        private FancyButton.AlohaFancyButton button5;
        private FancyButton.AlohaFancyButton button4;
        private FancyButton.AlohaFancyButton button3;
        private FancyButton.AlohaFancyButton button2;
        private FancyButton.AlohaFancyButton button1;
        private FancyButton.AlohaFancyButton button0;
        private FancyButton.AlohaFancyButton button9;
        private FancyButton.AlohaFancyButton button8;
        private FancyButton.AlohaFancyButton button7;
        private FancyButton.AlohaFancyButton buttonCellOK;
        private FancyButton.AlohaFancyButton buttonClear;
        private Label lblMessage;
        private System.Windows.Forms.PictureBox pbLogo;
        private Label lblValue1;
        public RoundedGroupBox groupBox1;

        #region Members
        /// <summary>
        /// Stays null until a swipe arrives while this form is active.
        /// </summary>
        public string MagcardTrackData { get; private set; }
        /// <summary>
        /// Starts null. Pressing "5" gives null + "5" = "5", and then "7" gives "57".
        /// </summary>
        public string ManagerPassword { get; private set; }

        #endregion

        #region Initialize

        /// <summary>
        /// Manager sign-in pad: the manager keys a password or swipes a card.
        /// </summary>
        public ManagerJIT(AtgDialogOptions dialogOptions, TelteBex.ILogWriter log)
            : base(log, "ManagerJIT")
        {
            InitializeComponent();
            SetColors(dialogOptions);
        }

        /// <summary>
        /// Runs after InitializeComponent, so these options replace the designer colors. When
        /// GetLogo returns null, the designer's empty picture box stays as it is.
        /// </summary>
        private void SetColors(AtgDialogOptions dialogOptions)
        {
            System.Drawing.Image logo = dialogOptions.GetLogo();
            if (logo != null)
            {
                this.pbLogo.Image = logo;
            }

            dialogOptions.SetTextColorOnControl(this.Controls);
            this.BackColor = dialogOptions.Background;
            this.groupBox1.GradientFrom = dialogOptions.GradientStart;
            this.groupBox1.GradientTo = dialogOptions.GradientEnd;

            // Clears the designer placeholder text "Value 1" so the asterisk mask starts blank.
            this.lblValue1.Text = string.Empty;
        }
        #endregion Initialize //

        #region Methods
        public override void MagCardHandler()
        {
            // A swipe is ignored unless this dialog is the active form, so a card read while
            // another window has focus does not complete this sign-in.
            if (Form.ActiveForm == this)
            {
                // The track data is masked before it is written to the log.
                LogWriter.Write(string.Format("Entering ManagerJIT.MagCardHandler with trackData {0}",
                                            TelteBex.Utils.MaskCreditCardNumber(this.MagCardData.TrackData)));
                this.MagcardTrackData = this.MagCardData.TrackData;
                DialogOK(HideDontClose);
            }
        }
        #endregion Methods //

        #region Handlers
        private void Button_Click(object sender, EventArgs e)
        {
            lock (lockObject)
            {
                FancyButton.AlohaFancyButton button = (FancyButton.AlohaFancyButton)sender;

                // The appended digit comes from the button's Text, so changing a keypad button's
                // label changes what goes into the password.
                this.ManagerPassword += button.Text;
                this.lblValue1.Text += "*";
            }
        }

        private void buttonClear_Click(object sender, EventArgs e)
        {
            LogWriter.Write("ManagerJIT.buttonClear_Click called");
            this.ManagerPassword = string.Empty;
            this.lblValue1.Text = string.Empty;
        }

        private void buttonCellOK_Click(object sender, EventArgs e)
        {
            LogWriter.Write("ManagerJIT.buttonCellOK_Click called");
            DialogOK(HideDontClose);
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            LogWriter.Write("ManagerJIT.buttonCancel_Click called");
            DialogCancel(HideDontClose);
        }
        #endregion Handlers //

        #region Designer code

        #region Disposing
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion Disposing //

        #region Windows Form Designer generated code
        /// <summary>
        /// The keypad is a grid with columns at x 284, 355 and 426 and rows at y 258, 324 and 390.
        /// The 0 key sits between Clear and OK on the row at y 456. AcceptButton and CancelButton
        /// let Enter click OK and Esc click Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManagerJIT));
            this.groupBox1 = new RalreTia.RoundedGroupBox();
            this.lblValue1 = new System.Windows.Forms.Label();
            this.lblMessage = new System.Windows.Forms.Label();
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.buttonCellOK = new FancyButton.AlohaFancyButton();
            this.buttonClear = new FancyButton.AlohaFancyButton();
            this.buttonCancel = new FancyButton.AlohaFancyButton();
            this.button0 = new FancyButton.AlohaFancyButton();
            this.button9 = new FancyButton.AlohaFancyButton();
            this.button8 = new FancyButton.AlohaFancyButton();
            this.button7 = new FancyButton.AlohaFancyButton();
            this.button6 = new FancyButton.AlohaFancyButton();
            this.button5 = new FancyButton.AlohaFancyButton();
            this.button4 = new FancyButton.AlohaFancyButton();
            this.button3 = new FancyButton.AlohaFancyButton();
            this.button2 = new FancyButton.AlohaFancyButton();
            this.button1 = new FancyButton.AlohaFancyButton();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.lblValue1);
            this.groupBox1.Controls.Add(this.lblMessage);
            this.groupBox1.Controls.Add(this.pbLogo);
            this.groupBox1.Controls.Add(this.buttonCellOK);
            this.groupBox1.Controls.Add(this.buttonClear);
            this.groupBox1.Controls.Add(this.buttonCancel);
            this.groupBox1.Controls.Add(this.button0);
            this.groupBox1.Controls.Add(this.button9);
            this.groupBox1.Controls.Add(this.button8);
            this.groupBox1.Controls.Add(this.button7);
            this.groupBox1.Controls.Add(this.button6);
            this.groupBox1.Controls.Add(this.button5);
            this.groupBox1.Controls.Add(this.button4);
            this.groupBox1.Controls.Add(this.button3);
            this.groupBox1.Controls.Add(this.button2);
            this.groupBox1.Controls.Add(this.button1);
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
            this.groupBox1.GroupFillType = RalreTia.RoundedGroupBox.FillType.LinearGradient;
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
            // lblValue1
            // 
            this.lblValue1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblValue1.Location = new System.Drawing.Point(331, 191);
            this.lblValue1.Name = "lblValue1";
            this.lblValue1.Size = new System.Drawing.Size(290, 18);
            this.lblValue1.TabIndex = 54;
            this.lblValue1.Text = "Value 1";
            this.lblValue1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblMessage
            // 
            this.lblMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage.Location = new System.Drawing.Point(6, 156);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(762, 24);
            this.lblMessage.TabIndex = 52;
            this.lblMessage.Text = "Manager Required";
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbLogo
            // 
            this.pbLogo.Location = new System.Drawing.Point(10, 10);
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.Size = new System.Drawing.Size(758, 126);
            this.pbLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbLogo.TabIndex = 51;
            this.pbLogo.TabStop = false;
            // 
            // buttonCellOK
            // 
            this.buttonCellOK.ActualBackColor = System.Drawing.Color.Empty;
            this.buttonCellOK.BackColor = System.Drawing.SystemColors.ControlLight;
            this.buttonCellOK.BorderColor = System.Drawing.Color.Empty;
            this.buttonCellOK.ButtonImage = null;
            this.buttonCellOK.CornerRadius = 6;
            this.buttonCellOK.DarkColorFactor = 0.25;
            this.buttonCellOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonCellOK.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.buttonCellOK.DrawWhenDisabled = true;
            this.buttonCellOK.EndColor = System.Drawing.Color.Empty;
            this.buttonCellOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.buttonCellOK.ForeColor = System.Drawing.Color.Green;
            this.buttonCellOK.LightColorFactor = 0.75;
            this.buttonCellOK.Location = new System.Drawing.Point(426, 456);
            this.buttonCellOK.Name = "buttonCellOK";
            this.buttonCellOK.NumberOfSteps = 1;
            this.buttonCellOK.RoundedEdgePercent = 20;
            this.buttonCellOK.Size = new System.Drawing.Size(65, 65);
            this.buttonCellOK.StartColor = System.Drawing.Color.Empty;
            this.buttonCellOK.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.buttonCellOK.TabIndex = 50;
            this.buttonCellOK.Text = "OK";
            this.buttonCellOK.TextColorDisabled = System.Drawing.Color.Gray;
            this.buttonCellOK.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.buttonCellOK.TextTop = null;
            this.buttonCellOK.UseVisualStyleBackColor = false;
            this.buttonCellOK.Click += new System.EventHandler(this.buttonCellOK_Click);
            // 
            // buttonClear
            // 
            this.buttonClear.ActualBackColor = System.Drawing.Color.Empty;
            this.buttonClear.BackColor = System.Drawing.SystemColors.ControlLight;
            this.buttonClear.BorderColor = System.Drawing.Color.Empty;
            this.buttonClear.ButtonImage = null;
            this.buttonClear.CornerRadius = 6;
            this.buttonClear.DarkColorFactor = 0.25;
            this.buttonClear.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.buttonClear.DrawWhenDisabled = true;
            this.buttonClear.EndColor = System.Drawing.Color.Empty;
            this.buttonClear.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.buttonClear.ForeColor = System.Drawing.Color.Blue;
            this.buttonClear.LightColorFactor = 0.75;
            this.buttonClear.Location = new System.Drawing.Point(284, 456);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.NumberOfSteps = 1;
            this.buttonClear.RoundedEdgePercent = 20;
            this.buttonClear.Size = new System.Drawing.Size(65, 65);
            this.buttonClear.StartColor = System.Drawing.Color.Empty;
            this.buttonClear.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.buttonClear.TabIndex = 49;
            this.buttonClear.Text = "Clear";
            this.buttonClear.TextColorDisabled = System.Drawing.Color.Gray;
            this.buttonClear.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.buttonClear.TextTop = null;
            this.buttonClear.UseVisualStyleBackColor = false;
            this.buttonClear.Click += new System.EventHandler(this.buttonClear_Click);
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
            this.buttonCancel.DarkColorFactor = 0.25;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.buttonCancel.DrawWhenDisabled = true;
            this.buttonCancel.EndColor = System.Drawing.Color.Empty;
            this.buttonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonCancel.LightColorFactor = 0.75;
            this.buttonCancel.Location = new System.Drawing.Point(335, 532);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.NumberOfSteps = 1;
            this.buttonCancel.RoundedEdgePercent = 20;
            this.buttonCancel.Size = new System.Drawing.Size(105, 45);
            this.buttonCancel.StartColor = System.Drawing.Color.Empty;
            this.buttonCancel.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.buttonCancel.TabIndex = 47;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.TextColorDisabled = System.Drawing.Color.Gray;
            this.buttonCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.buttonCancel.TextTop = null;
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // button0
            // 
            this.button0.ActualBackColor = System.Drawing.Color.Empty;
            this.button0.BackColor = System.Drawing.SystemColors.ControlLight;
            this.button0.BorderColor = System.Drawing.Color.Empty;
            this.button0.ButtonImage = null;
            this.button0.CornerRadius = 6;
            this.button0.DarkColorFactor = 0.25;
            this.button0.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.button0.DrawWhenDisabled = true;
            this.button0.EndColor = System.Drawing.Color.Empty;
            this.button0.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.button0.LightColorFactor = 0.75;
            this.button0.Location = new System.Drawing.Point(355, 456);
            this.button0.Name = "button0";
            this.button0.NumberOfSteps = 1;
            this.button0.RoundedEdgePercent = 20;
            this.button0.Size = new System.Drawing.Size(65, 65);
            this.button0.StartColor = System.Drawing.Color.Empty;
            this.button0.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.button0.TabIndex = 9;
            this.button0.Text = "0";
            this.button0.TextColorDisabled = System.Drawing.Color.Gray;
            this.button0.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.button0.TextTop = null;
            this.button0.UseVisualStyleBackColor = false;
            this.button0.Click += new System.EventHandler(this.Button_Click);
            // 
            // button9
            // 
            this.button9.ActualBackColor = System.Drawing.Color.Empty;
            this.button9.BackColor = System.Drawing.SystemColors.ControlLight;
            this.button9.BorderColor = System.Drawing.Color.Empty;
            this.button9.ButtonImage = null;
            this.button9.CornerRadius = 6;
            this.button9.DarkColorFactor = 0.25;
            this.button9.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.button9.DrawWhenDisabled = true;
            this.button9.EndColor = System.Drawing.Color.Empty;
            this.button9.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.button9.LightColorFactor = 0.75;
            this.button9.Location = new System.Drawing.Point(426, 390);
            this.button9.Name = "button9";
            this.button9.NumberOfSteps = 1;
            this.button9.RoundedEdgePercent = 20;
            this.button9.Size = new System.Drawing.Size(65, 65);
            this.button9.StartColor = System.Drawing.Color.Empty;
            this.button9.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.button9.TabIndex = 8;
            this.button9.Text = "9";
            this.button9.TextColorDisabled = System.Drawing.Color.Gray;
            this.button9.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.button9.TextTop = null;
            this.button9.UseVisualStyleBackColor = false;
            this.button9.Click += new System.EventHandler(this.Button_Click);
            // 
            // button8
            // 
            this.button8.ActualBackColor = System.Drawing.Color.Empty;
            this.button8.BackColor = System.Drawing.SystemColors.ControlLight;
            this.button8.BorderColor = System.Drawing.Color.Empty;
            this.button8.ButtonImage = null;
            this.button8.CornerRadius = 6;
            this.button8.DarkColorFactor = 0.25;
            this.button8.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.button8.DrawWhenDisabled = true;
            this.button8.EndColor = System.Drawing.Color.Empty;
            this.button8.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.button8.LightColorFactor = 0.75;
            this.button8.Location = new System.Drawing.Point(355, 390);
            this.button8.Name = "button8";
            this.button8.NumberOfSteps = 1;
            this.button8.RoundedEdgePercent = 20;
            this.button8.Size = new System.Drawing.Size(65, 65);
            this.button8.StartColor = System.Drawing.Color.Empty;
            this.button8.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.button8.TabIndex = 7;
            this.button8.Text = "8";
            this.button8.TextColorDisabled = System.Drawing.Color.Gray;
            this.button8.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.button8.TextTop = null;
            this.button8.UseVisualStyleBackColor = false;
            this.button8.Click += new System.EventHandler(this.Button_Click);
            // 
            // button7
            // 
            this.button7.ActualBackColor = System.Drawing.Color.Empty;
            this.button7.BackColor = System.Drawing.SystemColors.ControlLight;
            this.button7.BorderColor = System.Drawing.Color.Empty;
            this.button7.ButtonImage = null;
            this.button7.CornerRadius = 6;
            this.button7.DarkColorFactor = 0.25;
            this.button7.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.button7.DrawWhenDisabled = true;
            this.button7.EndColor = System.Drawing.Color.Empty;
            this.button7.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.button7.LightColorFactor = 0.75;
            this.button7.Location = new System.Drawing.Point(284, 390);
            this.button7.Name = "button7";
            this.button7.NumberOfSteps = 1;
            this.button7.RoundedEdgePercent = 20;
            this.button7.Size = new System.Drawing.Size(65, 65);
            this.button7.StartColor = System.Drawing.Color.Empty;
            this.button7.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.button7.TabIndex = 6;
            this.button7.Text = "7";
            this.button7.TextColorDisabled = System.Drawing.Color.Gray;
            this.button7.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.button7.TextTop = null;
            this.button7.UseVisualStyleBackColor = false;
            this.button7.Click += new System.EventHandler(this.Button_Click);
            // 
            // button6
            // 
            this.button6.ActualBackColor = System.Drawing.Color.Empty;
            this.button6.BackColor = System.Drawing.SystemColors.ControlLight;
            this.button6.BorderColor = System.Drawing.Color.Empty;
            this.button6.ButtonImage = null;
            this.button6.CornerRadius = 6;
            this.button6.DarkColorFactor = 0.25;
            this.button6.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.button6.DrawWhenDisabled = true;
            this.button6.EndColor = System.Drawing.Color.Empty;
            this.button6.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.button6.LightColorFactor = 0.75;
            this.button6.Location = new System.Drawing.Point(426, 324);
            this.button6.Name = "button6";
            this.button6.NumberOfSteps = 1;
            this.button6.RoundedEdgePercent = 20;
            this.button6.Size = new System.Drawing.Size(65, 65);
            this.button6.StartColor = System.Drawing.Color.Empty;
            this.button6.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.button6.TabIndex = 5;
            this.button6.Text = "6";
            this.button6.TextColorDisabled = System.Drawing.Color.Gray;
            this.button6.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.button6.TextTop = null;
            this.button6.UseVisualStyleBackColor = false;
            this.button6.Click += new System.EventHandler(this.Button_Click);
            // 
            // button5
            // 
            this.button5.ActualBackColor = System.Drawing.Color.Empty;
            this.button5.BackColor = System.Drawing.SystemColors.ControlLight;
            this.button5.BorderColor = System.Drawing.Color.Empty;
            this.button5.ButtonImage = null;
            this.button5.CornerRadius = 6;
            this.button5.DarkColorFactor = 0.25;
            this.button5.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.button5.DrawWhenDisabled = true;
            this.button5.EndColor = System.Drawing.Color.Empty;
            this.button5.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.button5.LightColorFactor = 0.75;
            this.button5.Location = new System.Drawing.Point(355, 324);
            this.button5.Name = "button5";
            this.button5.NumberOfSteps = 1;
            this.button5.RoundedEdgePercent = 20;
            this.button5.Size = new System.Drawing.Size(65, 65);
            this.button5.StartColor = System.Drawing.Color.Empty;
            this.button5.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.button5.TabIndex = 4;
            this.button5.Text = "5";
            this.button5.TextColorDisabled = System.Drawing.Color.Gray;
            this.button5.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.button5.TextTop = null;
            this.button5.UseVisualStyleBackColor = false;
            this.button5.Click += new System.EventHandler(this.Button_Click);
            // 
            // button4
            // 
            this.button4.ActualBackColor = System.Drawing.Color.Empty;
            this.button4.BackColor = System.Drawing.SystemColors.ControlLight;
            this.button4.BorderColor = System.Drawing.Color.Empty;
            this.button4.ButtonImage = null;
            this.button4.CornerRadius = 6;
            this.button4.DarkColorFactor = 0.25;
            this.button4.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.button4.DrawWhenDisabled = true;
            this.button4.EndColor = System.Drawing.Color.Empty;
            this.button4.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.button4.LightColorFactor = 0.75;
            this.button4.Location = new System.Drawing.Point(284, 324);
            this.button4.Name = "button4";
            this.button4.NumberOfSteps = 1;
            this.button4.RoundedEdgePercent = 20;
            this.button4.Size = new System.Drawing.Size(65, 65);
            this.button4.StartColor = System.Drawing.Color.Empty;
            this.button4.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.button4.TabIndex = 3;
            this.button4.Text = "4";
            this.button4.TextColorDisabled = System.Drawing.Color.Gray;
            this.button4.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.button4.TextTop = null;
            this.button4.UseVisualStyleBackColor = false;
            this.button4.Click += new System.EventHandler(this.Button_Click);
            // 
            // button3
            // 
            this.button3.ActualBackColor = System.Drawing.Color.Empty;
            this.button3.BackColor = System.Drawing.SystemColors.ControlLight;
            this.button3.BorderColor = System.Drawing.Color.Empty;
            this.button3.ButtonImage = null;
            this.button3.CornerRadius = 6;
            this.button3.DarkColorFactor = 0.25;
            this.button3.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.button3.DrawWhenDisabled = true;
            this.button3.EndColor = System.Drawing.Color.Empty;
            this.button3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.button3.LightColorFactor = 0.75;
            this.button3.Location = new System.Drawing.Point(426, 258);
            this.button3.Name = "button3";
            this.button3.NumberOfSteps = 1;
            this.button3.RoundedEdgePercent = 20;
            this.button3.Size = new System.Drawing.Size(65, 65);
            this.button3.StartColor = System.Drawing.Color.Empty;
            this.button3.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.button3.TabIndex = 2;
            this.button3.Text = "3";
            this.button3.TextColorDisabled = System.Drawing.Color.Gray;
            this.button3.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.button3.TextTop = null;
            this.button3.UseVisualStyleBackColor = false;
            this.button3.Click += new System.EventHandler(this.Button_Click);
            // 
            // button2
            // 
            this.button2.ActualBackColor = System.Drawing.Color.Empty;
            this.button2.BackColor = System.Drawing.SystemColors.ControlLight;
            this.button2.BorderColor = System.Drawing.Color.Empty;
            this.button2.ButtonImage = null;
            this.button2.CornerRadius = 6;
            this.button2.DarkColorFactor = 0.25;
            this.button2.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.button2.DrawWhenDisabled = true;
            this.button2.EndColor = System.Drawing.Color.Empty;
            this.button2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.button2.LightColorFactor = 0.75;
            this.button2.Location = new System.Drawing.Point(355, 258);
            this.button2.Name = "button2";
            this.button2.NumberOfSteps = 1;
            this.button2.RoundedEdgePercent = 20;
            this.button2.Size = new System.Drawing.Size(65, 65);
            this.button2.StartColor = System.Drawing.Color.Empty;
            this.button2.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.button2.TabIndex = 1;
            this.button2.Text = "2";
            this.button2.TextColorDisabled = System.Drawing.Color.Gray;
            this.button2.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.button2.TextTop = null;
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Click += new System.EventHandler(this.Button_Click);
            // 
            // button1
            // 
            this.button1.ActualBackColor = System.Drawing.Color.Empty;
            this.button1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.button1.BorderColor = System.Drawing.Color.Empty;
            this.button1.ButtonImage = null;
            this.button1.CornerRadius = 6;
            this.button1.DarkColorFactor = 0.25;
            this.button1.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.button1.DrawWhenDisabled = true;
            this.button1.EndColor = System.Drawing.Color.Empty;
            this.button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.button1.LightColorFactor = 0.75;
            this.button1.Location = new System.Drawing.Point(284, 258);
            this.button1.Name = "button1";
            this.button1.NumberOfSteps = 1;
            this.button1.RoundedEdgePercent = 20;
            this.button1.Size = new System.Drawing.Size(65, 65);
            this.button1.StartColor = System.Drawing.Color.Empty;
            this.button1.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.button1.TabIndex = 0;
            this.button1.Text = "1";
            this.button1.TextColorDisabled = System.Drawing.Color.Gray;
            this.button1.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.button1.TextTop = null;
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.Button_Click);
            // 
            // ManagerJIT
            // 
            this.AcceptButton = this.buttonCellOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(798, 598);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "ManagerJIT";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion Windows Form Designer generated code //
        #endregion Designer code //
    }
}
