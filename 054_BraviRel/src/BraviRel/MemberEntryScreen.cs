/*
 * Collects the values for a member lookup on a form with an on-screen keyboard, showing one or two
 * entry rows depending on the lookup type. Keyboard text changes are copied into whichever display
 * label the current entry state points to, and a "<<" marker appended to that label shows where
 * input goes. Each OK press strips the marker and advances the state from the first value to the
 * second (name lookups only) and then to finished, when the label texts become Value1 and Value2
 * and the dialog closes with OK. Cancel and the return button close it as cancelled, the latter
 * also setting ReturnToPreviousScreen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using TelteBex;
using RalreTia;
using DaltaDex;
using FancyButton;

namespace BraviRel
{
    /// <summary>
    /// This form is displayed to enter the values used to look up a member.
    /// </summary>
    public partial class MemberEntryScreen : AtgFormBase
    {
        /// <summary>
        /// Which entry row receives keyboard input; the marker helpers and the text-change handler
        /// act only in the Value1 and Value2 states, so None and Finished make them do nothing.
        /// </summary>
        private currentDialogueBoxState currentDialogueBoxState;
        /// <summary>
        /// Maps each entry state to the label it edits; the text-change handler indexes it
        /// directly, so any state the form can be in must have a key.
        /// </summary>
        private Dictionary<currentDialogueBoxState, Label> dialogBoxDict;
        #region Form Controls
        /// <summary>
        /// Holds designer-created components; Dispose releases it when it is not null.
        /// </summary>
        private IContainer components = null;
        private AlohaFancyButton buttonOK;
        private AlohaFancyButton buttonCancel;
        private RoundedGroupBox groupBox1;
        private Label lblDisplayValue2;
        private Label label2;
        private PictureBox pbLogo;
        private Label lblDisplayValue1;
        private Label label1;
        private Keyboard_Symbols keyboard;
        /// <summary>
        /// Placed in InitializeComponent at the same position as buttonOK and wired to the same
        /// Click handlers.
        /// </summary>
        private AlohaFancyButton alohaFancyButton1;
        private AlohaFancyButton btnReturnPreviousDialogue;
        /// <summary>
        /// Placed in InitializeComponent at the same position as buttonCancel and wired to the same
        /// Click handlers.
        /// </summary>
        private AlohaFancyButton alohaFancyButton2;
        #endregion Form Controls

        #region Public Variables

        /// <summary>
        /// Determines which search variables will be used for a member lookup.
        /// </summary>
        public memberLookupType MemberLookupValue { get; set; }
        #endregion Public Variables

        /// <summary>
        /// Text that will be display on the button to return to the previous screen.
        /// </summary>
        public string PromptMsgGeneric { get; private set; }

        /// <summary>
        /// Text that will be displayed prompting for the members name.
        /// </summary>
        public string PromptMsgName { get; private set; }

        /// <summary>
        /// Text that will be displayed prompting for the members phone.
        /// </summary>
        public string PromptMsgPhone { get; private set; }

        /// <summary>
        /// Text that will be displayed prompting for the members email.
        /// </summary>
        public string PromptMsgEmail { get; private set; }

        /// <summary>
        /// First search variable.
        /// </summary>
        public string Value1 { get; private set; }

        /// <summary>
        /// Second search variable.
        /// </summary>
        public string Value2 { get; private set; }

        /// <summary>
        /// Determines if the control must return to the old screen.
        /// </summary>
        public bool ReturnToPreviousScreen { get; private set; }

        public string MagcardTrackData;

        public string MagCardAccountNumber;

        public MemberEntryScreen(string promptMsgGeneric, AtgDialogOptions dialogParam, ILogWriter log, memberLookupType memberLookupType)
            : base(log, "MemberEntryScreen")
        {
            PromptMsgGeneric = promptMsgGeneric;
            MemberLookupValue = memberLookupType;
            // The designer controls must exist before InitializeCustomComponent sets their images,
            // colours and texts.
            InitializeComponent();
            InitializeCustomComponent(promptMsgGeneric, dialogParam, memberLookupType);
            // Built after InitializeCustomComponent, which is safe because the AddMarker call made
            // there reads only the state field, not this dictionary.
            dialogBoxDict = new Dictionary<currentDialogueBoxState, Label>();
            InitializeDisplayLabels();
            // Subscribed last, so the handler only runs once the dictionary is filled and the
            // labels are prepared.
            this.keyboard.TextChanged += new EventHandler(this.MemberSearchScreen_TextChanged);
        }

        /// <summary>
        /// Set fields and text.
        /// </summary>
        /// <param name="PromptMsgGeneric">Generic prompt text; not used.</param>
        /// <param name="dialogParam">Contains controls and settings that will be set to all dialogs.</param>
        /// <param name="memberLookupType">Determines which search variables will be used for a member lookup.</param>
        private void InitializeCustomComponent(string PromptMsgGeneric, AtgDialogOptions dialogParam, memberLookupType memberLookupType)
        {
            LogWriter.Write(4, "... Entering MemberEntrySearchScreen.InitializeCustomComponent ...");
            // Any exception is logged with code 101 and the form still opens, but the steps after
            // the failing one are skipped; if the logo call throws, for example, the designer
            // texts "value1" and "value2" stay in the labels.
            try
            {
                this.pbLogo.Image = dialogParam.GetLogo();

                dialogParam.SetTextColorOnControl(Controls);

                //Format for dialog box
                this.BackColor = dialogParam.Background;

                const string ReturnToDailyOfferScreen = "Previous Screen";
                // The configured text replaces the designer's "Return to Previous Page" caption,
                // with the constant passed as the fallback value.
                btnReturnPreviousDialogue.Text = AtgSettings.Instance.GetClientServiceProviderSetting("eFreq").GetStringValue("MemberEntrySearchScreenReturnToPreviousScreenBtnText", ReturnToDailyOfferScreen);

                // Starts false so the flag is true only after the return button was pressed.
                ReturnToPreviousScreen = false;

                //start on the first value display label
                currentDialogueBoxState = currentDialogueBoxState.Value1;

                //Clear display labels
                lblDisplayValue1.Text = string.Empty;
                // Both labels start empty, so the marker added next is their only text, e.g. the
                // first label shows "<<".
                lblDisplayValue2.Text = string.Empty;

                //add marker to display labels.
                AddMarker();

                // Only Name lookups show the second row; the other listed types hide it, so its
                // empty label becomes an empty Value2. Prompts are read with an empty default, so
                // a missing key leaves a blank prompt, and a type not listed keeps the designer
                // texts "label1" and "label2".
                switch (memberLookupType)
                {
                    case memberLookupType.Account:
                        lblDisplayValue2.Hide();
                        label2.Hide();
                        label1.Text = AtgSettings.Instance.EfreqIniSettings.GetStringValueWithoutQuotes("alternateEntryPromptText", string.Empty);
                        break;
                    case memberLookupType.Name:
                        label1.Text = AtgSettings.Instance.EfreqIniSettings.GetStringValueWithoutQuotes("alternateEntryFirstNamePromptText", string.Empty);
                        lblDisplayValue2.Show();
                        label2.Show();
                        label2.Text = AtgSettings.Instance.EfreqIniSettings.GetStringValueWithoutQuotes("alternateEntryLastNamePromptText", string.Empty);
                        break;
                    case memberLookupType.Phone:
                        lblDisplayValue2.Hide();
                        label2.Hide();
                        label1.Text = AtgSettings.Instance.EfreqIniSettings.GetStringValueWithoutQuotes("alternateEntryPhonePromptText", string.Empty);
                        break;
                    case memberLookupType.Email:
                        lblDisplayValue2.Hide();
                        label2.Hide();
                        label1.Text = AtgSettings.Instance.EfreqIniSettings.GetStringValueWithoutQuotes("alternateEntryEmailPromptText", string.Empty);
                        break;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteException("MemberEntrySearchScreen.InitializeCustomComponent", ex, "InitializeCustomComponent", 101);
            }
            LogWriter.Write(4, "... Leaving MemberEntrySearchScreen.InitializeCustomComponent ...");
        }

        /// <summary>
        /// Set the dialog box indicators.
        /// </summary>
        private void InitializeDisplayLabels()
        {
            LogWriter.Write(4, "... Entering MemberEntrySearchScreen.InitializeDisplayLabels ...");
            // None and Finished map to null, so the text-change handler finds a key but writes
            // nowhere.
            dialogBoxDict.Add(currentDialogueBoxState.None, null);
            dialogBoxDict.Add(currentDialogueBoxState.Value1, lblDisplayValue1);//Display value 1
            dialogBoxDict.Add(currentDialogueBoxState.Value2, lblDisplayValue2);//Display value 2
            dialogBoxDict.Add(currentDialogueBoxState.Finished, null);
            LogWriter.Write(4, "... Leaving MemberEntrySearchScreen.InitializeDisplayLabels ...");
        }

        /// <summary>
        /// Finish the specifed entry and depending on the memberLookupType get the next entry or return results.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            LogWriter.Write(4, "... Entering MemberEntrySearchScreen.buttonOK_Click ...");
            // The marker is stripped first, while the state still points to the active label, so
            // the value read at the end carries no "<<".
            RemoveMarker();

            switch (MemberLookupValue)
            {
                case memberLookupType.Name:
                    // First OK of a name lookup moves to the last-name row and resets the keyboard
                    // so typing starts fresh instead of continuing the first name.
                    if (currentDialogueBoxState == currentDialogueBoxState.Value1)
                    {
                        currentDialogueBoxState = currentDialogueBoxState.Value2;
                        keyboard.ResetText();
                        // Tests the first label after its marker was removed, so this holds only
                        // when no first name was typed; the marker then goes on the second row,
                        // which the state now points to.
                        if (string.IsNullOrEmpty(lblDisplayValue1.Text))
                        {
                            AddMarker();
                        }
                    }
                    else if (currentDialogueBoxState == currentDialogueBoxState.Value2)
                    {
                        // AddMarker does nothing in the Finished state, so both labels stay free
                        // of the marker for the read below.
                        currentDialogueBoxState = currentDialogueBoxState.Finished;
                        AddMarker();
                    }
                    break;
                case memberLookupType.Account:
                case memberLookupType.Phone:
                case memberLookupType.Email:
                    // Single-value lookups finish on the first OK; e.g. a phone row showing
                    // "5551234<<" becomes "5551234", the state turns Finished, Value1 is "5551234"
                    // and Value2 is the hidden, empty second label.
                    if (currentDialogueBoxState == currentDialogueBoxState.Value1)
                    {
                        currentDialogueBoxState = currentDialogueBoxState.Finished;
                        AddMarker();
                    }
                    break;
            }

            if (currentDialogueBoxState == currentDialogueBoxState.Finished)
            {
                // The values come from the labels, not from the keyboard, which the name flow has
                // already reset once.
                Value1 = lblDisplayValue1.Text;
                Value2 = lblDisplayValue2.Text;
                DialogOK(true);
            }
            LogWriter.Write(4, "... Leaving MemberEntrySearchScreen.buttonOK_Click ...");
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            LogWriter.Write(4, "... Entering MemberEntrySearchScreen.buttonCancel_Click ...");
            DialogCancel();
            LogWriter.Write(4, "... Leaving MemberEntrySearchScreen.buttonCancel_Click ...");
        }

        private void btnReturnPreviousDialogue_Click(object sender, EventArgs e)
        {
            LogWriter.Write(4, "... Entering MemberEntrySearchScreen.btnReturnPreviousDialogue_Click ...");
            // Set before closing so the caller can tell this exit from a plain Cancel, which
            // leaves the flag false.
            ReturnToPreviousScreen = true;
            DialogCancel(true);
            LogWriter.Write(4, "... Leaving MemberEntrySearchScreen.btnReturnPreviousDialogue_Click ...");
        }

        /// <summary>
        /// Add a marker to the text of the current active display label.
        /// </summary>
        private void AddMarker()
        {
            LogWriter.Write(4, "... Entering MemberEntrySearchScreen.AddMarker ...");
            // Only the Value1 and Value2 states get a marker; None and Finished leave both labels
            // unchanged.
            if (currentDialogueBoxState == currentDialogueBoxState.Value1)
            {
                lblDisplayValue1.Text += "<<";
            }
            else if (currentDialogueBoxState == currentDialogueBoxState.Value2)
            {
                lblDisplayValue2.Text += "<<";
            }
            LogWriter.Write(4, "... Leaving MemberEntrySearchScreen.AddMarker ...");
        }

        /// <summary>
        /// Remove the marker from the end of the current active display label.
        /// </summary>
        private void RemoveMarker()
        {
            LogWriter.Write(4, "... Entering MemberEntrySearchScreen.RemoveMarker ...");
            if (currentDialogueBoxState == currentDialogueBoxState.Value1)
            {
                // The EndsWith check keeps typed characters from being cut when no marker is
                // present; the two removed characters are the marker, e.g. "Smith<<" becomes
                // "Smith".
                if (lblDisplayValue1.Text.EndsWith("<<"))
                {
                    lblDisplayValue1.Text = lblDisplayValue1.Text.Substring(0, lblDisplayValue1.Text.Length - 2);
                }
            }
            else if (currentDialogueBoxState == currentDialogueBoxState.Value2)
            {
                if (lblDisplayValue2.Text.EndsWith("<<"))
                {
                    lblDisplayValue2.Text = lblDisplayValue2.Text.Substring(0, lblDisplayValue2.Text.Length - 2);
                }
            }
            LogWriter.Write(4, "... Leaving MemberEntrySearchScreen.RemoveMarker ...");
        }

        /// <summary>
        /// Sets the text for the current active label to the entered text form the keyboard.
        /// </summary>
        private void MemberSearchScreen_TextChanged(object sender, EventArgs e)
        {
            LogWriter.Write(4, "... Entering MemberEntrySearchScreen.MemberSearchScreen_TextChanged ...");
            RemoveMarker();

            // Skips the lookup if the handler runs before the dictionary exists.
            if (dialogBoxDict != null)
            {
                // The indexer throws for a state with no key, which is why InitializeDisplayLabels
                // registers all four states used here.
                var currLabel = dialogBoxDict[currentDialogueBoxState];
                if (currLabel != null)
                {
                    // The whole keyboard text replaces the label text, e.g. keyboard text "Jo"
                    // gives "Jo", then "Jo<<" once the marker is re-added below.
                    currLabel.Text = keyboard.Text;
                }
            }

            AddMarker();
            LogWriter.Write(4, "... Leaving MemberEntrySearchScreen.MemberSearchScreen_TextChanged ...");
        }

        /// <summary>
        /// InitializeComponent subscribes this to the Click of every button and of the keyboard;
        /// the override only passes the event on to the base class.
        /// </summary>
        protected override void OnResetLogoutTimerBtnClick(object sender, EventArgs e)
        {
            base.OnResetLogoutTimerBtnClick(sender, e);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only when disposing is true; the base class is
            // called in both cases.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MemberEntryScreen));
            this.groupBox1 = new RalreTia.RoundedGroupBox();
            this.btnReturnPreviousDialogue = new FancyButton.AlohaFancyButton();
            this.keyboard = new RalreTia.Keyboard_Symbols();
            this.lblDisplayValue1 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.lblDisplayValue2 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonCancel = new FancyButton.AlohaFancyButton();
            this.buttonOK = new FancyButton.AlohaFancyButton();
            this.alohaFancyButton1 = new FancyButton.AlohaFancyButton();
            this.alohaFancyButton2 = new FancyButton.AlohaFancyButton();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.btnReturnPreviousDialogue);
            this.groupBox1.Controls.Add(this.keyboard);
            this.groupBox1.Controls.Add(this.lblDisplayValue1);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.pbLogo);
            this.groupBox1.Controls.Add(this.lblDisplayValue2);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.alohaFancyButton2);
            this.groupBox1.Controls.Add(this.buttonCancel);
            this.groupBox1.Controls.Add(this.alohaFancyButton1);
            this.groupBox1.Controls.Add(this.buttonOK);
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
            this.groupBox1.GroupFillType = RalreTia.RoundedGroupBox.FillType.None;
            this.groupBox1.GroupLineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.MinimumSize = new System.Drawing.Size(55, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.SettingsName = "";
            this.groupBox1.Size = new System.Drawing.Size(774, 574);
            this.groupBox1.TabbedGroupBoxText = false;
            this.groupBox1.TabIndex = 49;
            this.groupBox1.TabStop = false;
            // 
            // btnReturnPreviousDialogue
            // 
            this.btnReturnPreviousDialogue.ActualBackColor = System.Drawing.Color.Transparent;
            this.btnReturnPreviousDialogue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.btnReturnPreviousDialogue.AutoSize = true;
            this.btnReturnPreviousDialogue.BackColor = System.Drawing.SystemColors.ControlLight;
            this.btnReturnPreviousDialogue.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnReturnPreviousDialogue.BackgroundImage")));
            this.btnReturnPreviousDialogue.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnReturnPreviousDialogue.BorderColor = System.Drawing.Color.Transparent;
            this.btnReturnPreviousDialogue.ButtonImage = null;
            this.btnReturnPreviousDialogue.CornerRadius = 6;
            this.btnReturnPreviousDialogue.DarkColorFactor = 0.25;
            this.btnReturnPreviousDialogue.DrawWhenDisabled = true;
            this.btnReturnPreviousDialogue.EndColor = System.Drawing.Color.DarkGray;
            this.btnReturnPreviousDialogue.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnReturnPreviousDialogue.LightColorFactor = 0.75;
            this.btnReturnPreviousDialogue.Location = new System.Drawing.Point(504, 470);
            this.btnReturnPreviousDialogue.Name = "btnReturnPreviousDialogue";
            this.btnReturnPreviousDialogue.NumberOfSteps = 1;
            this.btnReturnPreviousDialogue.RoundedEdgePercent = 20D;
            this.btnReturnPreviousDialogue.Size = new System.Drawing.Size(185, 58);
            this.btnReturnPreviousDialogue.StartColor = System.Drawing.Color.WhiteSmoke;
            this.btnReturnPreviousDialogue.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Highlighted_And_Shaded;
            this.btnReturnPreviousDialogue.TabIndex = 57;
            this.btnReturnPreviousDialogue.Text = "Return to\r\nPrevious Page";
            this.btnReturnPreviousDialogue.TextColorDisabled = System.Drawing.Color.Gray;
            this.btnReturnPreviousDialogue.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnReturnPreviousDialogue.TextTop = null;
            this.btnReturnPreviousDialogue.UseVisualStyleBackColor = false;
            this.btnReturnPreviousDialogue.Click += new System.EventHandler(this.btnReturnPreviousDialogue_Click);
            this.btnReturnPreviousDialogue.Click += new System.EventHandler(this.OnResetLogoutTimerBtnClick);
            // 
            // keyboard
            // 
            this.keyboard.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.keyboard.AutoSize = true;
            this.keyboard.BackColor = System.Drawing.Color.Transparent;
            this.keyboard.Location = new System.Drawing.Point(42, 171);
            this.keyboard.MaximumSize = new System.Drawing.Size(675, 300);
            this.keyboard.MinimumSize = new System.Drawing.Size(675, 300);
            this.keyboard.Name = "keyboard";
            this.keyboard.Size = new System.Drawing.Size(675, 300);
            this.keyboard.TabIndex = 56;
            this.keyboard.Click += new System.EventHandler(this.OnResetLogoutTimerBtnClick);
            // 
            // lblDisplayValue1
            // 
            this.lblDisplayValue1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDisplayValue1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDisplayValue1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDisplayValue1.Location = new System.Drawing.Point(308, 97);
            this.lblDisplayValue1.Name = "lblDisplayValue1";
            this.lblDisplayValue1.Size = new System.Drawing.Size(466, 23);
            this.lblDisplayValue1.TabIndex = 55;
            this.lblDisplayValue1.Text = "value1";
            this.lblDisplayValue1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label1.Location = new System.Drawing.Point(0, 97);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(296, 23);
            this.label1.TabIndex = 54;
            this.label1.Text = "label1";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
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
            // lblDisplayValue2
            // 
            this.lblDisplayValue2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDisplayValue2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDisplayValue2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDisplayValue2.Location = new System.Drawing.Point(308, 120);
            this.lblDisplayValue2.Name = "lblDisplayValue2";
            this.lblDisplayValue2.Size = new System.Drawing.Size(466, 23);
            this.lblDisplayValue2.TabIndex = 51;
            this.lblDisplayValue2.Text = "value2";
            this.lblDisplayValue2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label2.Location = new System.Drawing.Point(0, 120);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(296, 23);
            this.label2.TabIndex = 50;
            this.label2.Text = "label2";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // buttonCancel
            // 
            this.buttonCancel.ActualBackColor = System.Drawing.Color.Transparent;
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.BackColor = System.Drawing.SystemColors.ControlLight;
            this.buttonCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonCancel.BackgroundImage")));
            this.buttonCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonCancel.BorderColor = System.Drawing.Color.Transparent;
            this.buttonCancel.ButtonImage = null;
            this.buttonCancel.CornerRadius = 6;
            this.buttonCancel.DarkColorFactor = 0.25;
            this.buttonCancel.DrawWhenDisabled = true;
            this.buttonCancel.EndColor = System.Drawing.Color.DarkGray;
            this.buttonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonCancel.LightColorFactor = 0.75;
            this.buttonCancel.Location = new System.Drawing.Point(320, 470);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.NumberOfSteps = 1;
            this.buttonCancel.RoundedEdgePercent = 20D;
            this.buttonCancel.Size = new System.Drawing.Size(155, 58);
            this.buttonCancel.StartColor = System.Drawing.Color.WhiteSmoke;
            this.buttonCancel.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Highlighted_And_Shaded;
            this.buttonCancel.TabIndex = 47;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.TextColorDisabled = System.Drawing.Color.Gray;
            this.buttonCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.buttonCancel.TextTop = null;
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            this.buttonCancel.Click += new System.EventHandler(this.OnResetLogoutTimerBtnClick);
            // 
            // buttonOK
            // 
            this.buttonOK.ActualBackColor = System.Drawing.Color.Transparent;
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.AutoSize = true;
            this.buttonOK.BackColor = System.Drawing.SystemColors.ControlLight;
            this.buttonOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonOK.BackgroundImage")));
            this.buttonOK.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonOK.BorderColor = System.Drawing.Color.Transparent;
            this.buttonOK.ButtonImage = null;
            this.buttonOK.CornerRadius = 6;
            this.buttonOK.DarkColorFactor = 0.25;
            this.buttonOK.DrawWhenDisabled = true;
            this.buttonOK.EndColor = System.Drawing.Color.DarkGray;
            this.buttonOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonOK.LightColorFactor = 0.75;
            this.buttonOK.Location = new System.Drawing.Point(121, 470);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.NumberOfSteps = 1;
            this.buttonOK.RoundedEdgePercent = 20D;
            this.buttonOK.Size = new System.Drawing.Size(155, 58);
            this.buttonOK.StartColor = System.Drawing.Color.WhiteSmoke;
            this.buttonOK.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Highlighted_And_Shaded;
            this.buttonOK.TabIndex = 46;
            this.buttonOK.Text = "OK";
            this.buttonOK.TextColorDisabled = System.Drawing.Color.Gray;
            this.buttonOK.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.buttonOK.TextTop = null;
            this.buttonOK.UseVisualStyleBackColor = false;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            this.buttonOK.Click += new System.EventHandler(this.OnResetLogoutTimerBtnClick);
            // 
            // alohaFancyButton1
            // 
            this.alohaFancyButton1.ActualBackColor = System.Drawing.Color.Transparent;
            this.alohaFancyButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.alohaFancyButton1.AutoSize = true;
            this.alohaFancyButton1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.alohaFancyButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("alohaFancyButton1.BackgroundImage")));
            this.alohaFancyButton1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.alohaFancyButton1.BorderColor = System.Drawing.Color.Transparent;
            this.alohaFancyButton1.ButtonImage = null;
            this.alohaFancyButton1.CornerRadius = 6;
            this.alohaFancyButton1.DarkColorFactor = 0.25;
            this.alohaFancyButton1.DrawWhenDisabled = true;
            this.alohaFancyButton1.EndColor = System.Drawing.Color.DarkGray;
            this.alohaFancyButton1.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.alohaFancyButton1.LightColorFactor = 0.75;
            this.alohaFancyButton1.Location = new System.Drawing.Point(121, 470);
            this.alohaFancyButton1.Name = "alohaFancyButton1";
            this.alohaFancyButton1.NumberOfSteps = 1;
            this.alohaFancyButton1.RoundedEdgePercent = 20D;
            this.alohaFancyButton1.Size = new System.Drawing.Size(155, 58);
            this.alohaFancyButton1.StartColor = System.Drawing.Color.WhiteSmoke;
            this.alohaFancyButton1.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Highlighted_And_Shaded;
            this.alohaFancyButton1.TabIndex = 46;
            this.alohaFancyButton1.Text = "OK";
            this.alohaFancyButton1.TextColorDisabled = System.Drawing.Color.Gray;
            this.alohaFancyButton1.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.alohaFancyButton1.TextTop = null;
            this.alohaFancyButton1.UseVisualStyleBackColor = false;
            this.alohaFancyButton1.Click += new System.EventHandler(this.buttonOK_Click);
            this.alohaFancyButton1.Click += new System.EventHandler(this.OnResetLogoutTimerBtnClick);
            // 
            // alohaFancyButton2
            // 
            this.alohaFancyButton2.ActualBackColor = System.Drawing.Color.Transparent;
            this.alohaFancyButton2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.alohaFancyButton2.AutoSize = true;
            this.alohaFancyButton2.BackColor = System.Drawing.SystemColors.ControlLight;
            this.alohaFancyButton2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("alohaFancyButton2.BackgroundImage")));
            this.alohaFancyButton2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.alohaFancyButton2.BorderColor = System.Drawing.Color.Transparent;
            this.alohaFancyButton2.ButtonImage = null;
            this.alohaFancyButton2.CornerRadius = 6;
            this.alohaFancyButton2.DarkColorFactor = 0.25;
            this.alohaFancyButton2.DrawWhenDisabled = true;
            this.alohaFancyButton2.EndColor = System.Drawing.Color.DarkGray;
            this.alohaFancyButton2.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.alohaFancyButton2.LightColorFactor = 0.75;
            this.alohaFancyButton2.Location = new System.Drawing.Point(320, 470);
            this.alohaFancyButton2.Name = "alohaFancyButton2";
            this.alohaFancyButton2.NumberOfSteps = 1;
            this.alohaFancyButton2.RoundedEdgePercent = 20D;
            this.alohaFancyButton2.Size = new System.Drawing.Size(155, 58);
            this.alohaFancyButton2.StartColor = System.Drawing.Color.WhiteSmoke;
            this.alohaFancyButton2.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Highlighted_And_Shaded;
            this.alohaFancyButton2.TabIndex = 47;
            this.alohaFancyButton2.Text = "Cancel";
            this.alohaFancyButton2.TextColorDisabled = System.Drawing.Color.Gray;
            this.alohaFancyButton2.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.alohaFancyButton2.TextTop = null;
            this.alohaFancyButton2.UseVisualStyleBackColor = false;
            this.alohaFancyButton2.Click += new System.EventHandler(this.buttonCancel_Click);
            this.alohaFancyButton2.Click += new System.EventHandler(this.OnResetLogoutTimerBtnClick);
            // 
            // MemberEntryScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(798, 598);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "MemberEntryScreen";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion Windows Form Designer generated code
    }
}
