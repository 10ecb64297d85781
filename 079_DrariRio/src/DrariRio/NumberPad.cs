/*
 * Runs a member-ID entry window with a number pad for typed IDs, card swipes received through the
 * base window, and buttons for lookups, forgotten cards and memberless promotions. Most actions go
 * to a LoyaltyScreenController, which sends updates back through SetView and the
 * AdjustmentRequired event. Each constructor must call controller.Initialize, then
 * InitializeComponent, then InitializeDialog, because dialog setup reads the controller's texts
 * and flags and needs the designer's controls. Each Show disables the search buttons and turns
 * them back on after the controller's ButtonEnableDelay, and the pad's OK button stays off until
 * there is input and the delay timer has stopped. When the controller allows multiple members, an
 * owner-drawn list shows their status and supports select, delete and continue.
 */
#pragma warning disable 1591

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TelteBex;
using TelteBex.Config.Loyalty;
using RalreTia;
using FancyButton;

namespace DrariRio
{
    /// <summary>
    /// Window for taking member ID input.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class NumberPad : AtgWindowBase, ILoyaltyDialog
    {
        /// <summary>
        /// Set once in InitializeDialog and used by every handler afterwards, so no handler may run
        /// before InitializeDialog finishes.
        /// </summary>
        private LoyaltyScreenController _numberPadController;
        /// <summary>
        /// Created before InitializeComponent and InitializeDialog because SetUserInterfaceItems,
        /// called first in InitializeDialog, loads and applies fonts through it.
        /// </summary>
        private RalreTia.FontUtils fontUtils;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="NumberPad"/> class.
        /// </summary>
        /// <param name="options"> The options to initialize with.</param>
        /// <param name="controller"></param>
        /// <param name="log">Log writer.</param>
        public NumberPad(RalreTia.NumberPadOptions options, LoyaltyScreenController controller, ILogWriter log)
            : base(log, "NumberPad")
        {
            // The controller is initialized before InitializeComponent and InitializeDialog. This
            // is because InitializeDialog reads its prompt, button texts and flags.
            controller.Initialize();

            // Must exist before InitializeDialog runs, since SetUserInterfaceItems dereferences
            // it.
            fontUtils = new RalreTia.FontUtils(log);

            // Creates the designer controls that InitializeDialog then configures; calling
            // InitializeDialog first would touch null fields.
            InitializeComponent();

            InitializeDialog(options, controller);

            LogWriter.Write("NumberPad Enter...");
        }

        /// <summary>
        /// As above, and takes card swipes from the POS through the connection's interceptors.
        /// </summary>
        public NumberPad(RalreTia.NumberPadOptions options, LoyaltyScreenController controller, ILogWriter log,
            AtgConnect.IPeripheralInterceptorContainer peripheralInterceptor, IMagCardHelper magCardHelper)
            : base(log, "NumberPad", typeof(MagCardListenerWithAtgConnect), new MagcardInterception.MagcardInterceptor(peripheralInterceptor, log), magCardHelper)
        {
            // Same order as the first constructor, for the same reasons; only the base call
            // differs, adding card-swipe listening.
            controller.Initialize();
            fontUtils = new RalreTia.FontUtils(log);
            InitializeComponent();
            InitializeDialog(options, controller);
            LogWriter.Write("NumberPad Enter...");
        }

        private void InitializeDialog(RalreTia.NumberPadOptions options, LoyaltyScreenController controller)
        {
            // Fonts are applied first, so later text changes from the controller and DialogTexts
            // are drawn in the configured font.
            SetUserInterfaceItems();

            _numberPadController = controller;
            // Gives the controller a reference back to this window so it can drive it through
            // ILoyaltyDialog.
            _numberPadController.SetView(this);

            // Lets the controller replace the value line and toggle Continue at any time, outside
            // the pad's own input handling.
            _numberPadController.AdjustmentRequired +=
                (a) => { lblValue1.Text = a.LabelText; buttonContinue.Enabled = a.ShowContinueButton; };

            // The group that EnableDisableAll switches together during the post-Show delay;
            // Backspace, Cancel, Continue and Delete are not in it and are never held off.
            _searchButtons = new Button[]
            {
                btnForgot, buttonNonMemberPromo, btnGenericSearch, btnNameSearch, btnPhoneSearch,
                btnEmailSearch
            };

            pbLogo.Image = options.GetLogo();

            // Must be set before SetOptions so the pad's input line shows the controller's prompt,
            // not the one passed in.
            options.Label1 = _numberPadController.MemberPromptText;

            numberPadControl1.SetOptions(options);

            // The string overload hides a button when its text is null or empty, so the controller
            // turns features off by leaving their text blank.
            SetupButton(btnGenericSearch, controller.GenericSearchButtonText);
            SetupButton(btnNameSearch, controller.NameSearchButtonText);
            SetupButton(btnPhoneSearch, controller.PhoneSearchButtonText);
            SetupButton(btnEmailSearch, controller.EmailSearchButtonText);
            // The bool overload only shows or hides and keeps the designer text, unless
            // DialogTexts replaces it.
            SetupButton(btnForgot, controller.AllowForgottenCard);
            SetupButton(buttonNonMemberPromo, controller.AllowMemberlessAssignment);

            // Only direct children of the form are visited, so the pad's own keys are not reached
            // here; they reset the logout timer through ResetTimeoutEvent instead. Each matching
            // button keeps its designer Click handler and also gains the timer reset.
            foreach (var b in Controls)
            {
                if (b is Button)
                {
                    (b as Button).Click += OnResetLogoutTimerBtnClick;
                }
            }
            numberPadControl1.ResetTimeoutEvent += OnResetLogoutTimerBtnClick;

            Closing += NumberPad_Closing;
            listMembers.KeyDown += CheckSelectionKeyPress;
            listMembers.MouseDown += ListMemberMouseDown;

            // add translation for all static Aloha defined buttons
            if (_numberPadController.DialogTexts != null)
            {
                // Applied last so translated texts override the designer defaults; when
                // DialogTexts is null the designer's English labels remain.
                var texts = _numberPadController.DialogTexts;
                numberPadControl1.TextClearButton = texts.ClearButton;
                numberPadControl1.TextOkButton = texts.OkButton;
                buttonDelete.Text = texts.DeleteButton;
                buttonBackspace.Text = texts.BackspaceButton;
                buttonCancel.Text = texts.CancelButton;
                buttonContinue.Text = texts.ContinueButton;
            }
        }

        private void NumberPad_Closing(object sender, CancelEventArgs e)
        {
            // Tells the controller whenever the form is closing, whatever started the close.
            _numberPadController.Closing();
        }

        #endregion

        #region Event Handlers

        private void numberPadControl1_CurrentInputChanged(object sender, RalreTia.Controls.IInputLine currentLine)
        {
            // OK stays disabled while the delay timer runs, even with input present; for example,
            // typing during a 2000 ms delay leaves OK off until the tick handler recalculates it.
            numberPadControl1.OkButtonEnabled = !currentLine.IsEmpty && !buttonActivator.Enabled;
        }

        private void numberPadControl1_ValuesEntered(object sender, EventArgs e)
        {
            // Index 0 is the pad's single input line added in the designer; the pad is cleared
            // afterwards so the next entry starts empty.
            _numberPadController.OnManualEntry(numberPadControl1.GetValue(0));
            numberPadControl1.Reset();
        }

        #region Utility functions

        /// <summary>
        /// Setups the button.
        /// </summary>
        /// <param name="button">The button.</param>
        /// <param name="txt">The text of the button.</param>
        private void SetupButton(Control button, string txt)
        {
            // Both null and empty hide the button; any other text, including whitespace, shows it.
            if (string.IsNullOrEmpty(txt))
            {
                button.Hide();
            }
            else
            {
                button.Show();
                button.Text = txt;
            }
        }

        /// <summary>
        /// Setups the button display/hide.
        /// </summary>
        /// <param name="button">The button.</param>
        /// <param name="bValue">if set to <c>true</c> [b value].</param>
        private void SetupButton(Button button, bool bValue)
        {
            if (bValue)
            {
                button.Show();
            }
            else
            {
                button.Hide();
            }
        }

        /// <summary>
        /// Enables/disables the all.
        /// </summary>
        /// <param name="enable">if set to <c>true</c> [enable].</param>
        private void EnableDisableAll(bool enable)
        {
            // Changes only the buttons in _searchButtons.
            foreach (var each in _searchButtons)
            {
                each.Enabled = enable;
            }

            // OK follows only whether input exists, whatever the enable argument is; the delay
            // timer is not checked here.
            numberPadControl1.OkButtonEnabled = !string.IsNullOrEmpty(numberPadControl1.CurrentValue);
        }
        #endregion

        #endregion

        #region Show Methods

        /// <summary>
        /// Shows the specified mag card validator.
        /// </summary>
        /// <param name="magCardValidator">The mag card validator.</param>
        public void Show(IMagCardHelper magCardValidator)
        {
            // Any failure is logged and the delay timer is stopped, so buttons disabled at the
            // start stay disabled for this showing.
            try
            {
                LogWriter.Write("Entering NumberPad.Show");
                DateTime startTime = DateTime.Now;

                // Disables the search buttons before the delay starts; for example, a
                // ButtonEnableDelay of 1500 leaves them off for about 1.5 s until
                // buttonActivator_Tick turns them on.
                EnableDisableAll(false);

                int waitTime = _numberPadController.ButtonEnableDelay;
                LogWriter.Write("Activating Button Delay in {0} ms", waitTime);
                // Setting Interval to zero or a negative value throws, so such a delay enables
                // the buttons at once instead of starting the timer.
                if (waitTime > 0)
                {
                    buttonActivator.Interval = waitTime;
                    buttonActivator.Enabled = true;
                }
                else
                {
                    EnableDisableAll(true);
                }

                // Stores the helper the base window uses for card swipes; the ILoyaltyDialog.Show
                // path passes the current value back in.
                MagCardHelper = magCardValidator;
                numberPadControl1.Reset();

                lblMessage.Text = _numberPadController.Caption;
                lblLabel1.Text = _numberPadController.MemberPromptText;

                // The controller is told of the showing after the captions are set but before the
                // window becomes visible.
                _numberPadController.OnShow();

                Show();

                // Rebinds the list each time, so members changed by the controller since the last
                // showing appear.
                RefreshMemberListDataSource();

                // The member list, Continue and Delete are shown together only in multiple-member
                // mode.
                listMembers.Visible = buttonContinue.Visible = buttonDelete.Visible =
                _numberPadController.AllowMultipleMembers;

                LogWriter.WriteTiming("NumberPad.Show()", startTime);
            }
            catch (Exception ex)
            {
                LogWriter.WriteException("NumberPad Show ", ex, "Show", 200);
                buttonActivator.Enabled = false;
            }
        }

        /// <summary>
        /// Refreshes the member list data source.
        /// </summary>
        public void RefreshMemberListDataSource()
        {
            // The list shows whatever the controller returns; lbMemberList_DrawItem expects
            // MemberListItem entries.
            listMembers.DataSource = _numberPadController.MemberList;
        }
        #endregion

        /// <summary>
        /// Processes when the mag card is swiped
        /// </summary>
        public override void MagCardHandler()
        {
            LogWriter.Write("MagCardEventHandler Fired");
            // Passes both the parsed card number and the raw track data, leaving validation to the
            // controller.
            _numberPadController.OnMagcardSwipe(MagCardData.CardNumber, MagCardData.TrackData);
        }

        private void SetUserInterfaceItems()
        {
            try
            {
                // These buttons are Aloha'esque
                btnEmailSearch.DrawForegroundMode = AlohaFancyButton.DrawForegroundModeEnum.Default;
                btnForgot.DrawForegroundMode = AlohaFancyButton.DrawForegroundModeEnum.Default;
                btnEmailSearch.DrawForegroundMode = AlohaFancyButton.DrawForegroundModeEnum.Default;
                btnPhoneSearch.DrawForegroundMode = AlohaFancyButton.DrawForegroundModeEnum.Default;
                btnNameSearch.DrawForegroundMode = AlohaFancyButton.DrawForegroundModeEnum.Default;
                btnGenericSearch.DrawForegroundMode = AlohaFancyButton.DrawForegroundModeEnum.Default;
                buttonBackspace.DrawForegroundMode = AlohaFancyButton.DrawForegroundModeEnum.Default;
                buttonNonMemberPromo.DrawForegroundMode = AlohaFancyButton.DrawForegroundModeEnum.Default;

                // Reads the font set up for this window; no font is changed unless a setting
                // exists and has a non-empty name.
                FontItem fontSetting = AtgSettings.Instance.GetClientInterfaceFont("NumberPad", string.Empty);

                if ((fontSetting != null) && (!string.IsNullOrEmpty(fontSetting.Name)))
                {
                    // An error is logged only when a font file is named and fails to load; a blank
                    // file name falls back silently to fonts already installed. Fonts are applied
                    // in either case.
                    if (!fontUtils.AddFontFile(AtgSettings.Instance.ExtDataDir, fontSetting.FontFile) &&
                        !string.IsNullOrEmpty(fontSetting.FontFile))
                    {
                        LogWriter.Write(
                            LogSeverityLevel.Error,
                            "NumberPad.SetUserInterfaceItems : Failed to load font file \"{0}\"",
                            fontSetting.FontFile
                            );
                    }

                    // The controls are passed by ref, so SetDefaultFont can change the field
                    // itself.
                    fontUtils.SetDefaultFont(ref lblMessage, fontSetting);
                    fontUtils.SetDefaultFont(ref lblLabel1, fontSetting);
                    fontUtils.SetDefaultFont(ref lblValue1, fontSetting);

                    fontUtils.SetDefaultFont(ref btnForgot, fontSetting);
                    fontUtils.SetDefaultFont(ref btnGenericSearch, fontSetting);
                    fontUtils.SetDefaultFont(ref btnNameSearch, fontSetting);
                    fontUtils.SetDefaultFont(ref btnEmailSearch, fontSetting);
                    fontUtils.SetDefaultFont(ref btnPhoneSearch, fontSetting);
                    fontUtils.SetDefaultFont(ref buttonNonMemberPromo, fontSetting);
                    fontUtils.SetDefaultFont(ref buttonCancel, fontSetting);
                    fontUtils.SetDefaultFont(ref buttonBackspace, fontSetting);
                    fontUtils.SetDefaultFont(ref buttonDelete, fontSetting);

                    // The pad sets fonts on its own child controls through the same helper and
                    // setting.
                    numberPadControl1.SetDefaultFont(fontUtils, fontSetting);
                }
            }
            catch (Exception setUiItemsEx)
            {
                LogWriter.WriteException("NumberPad.SetUserInterfaceItems", setUiItemsEx, "SetUserInterfaceItems", 265);
            }
        }

        /// <summary>
        /// Logouts the number pad.
        /// </summary>
        public void LogOutNumPad()
        {
            LogWriter.Write(LogSeverityLevel.Info, "LogOutNumPad  Called");

            // Subscribers are told before the dialog is cancelled, so they still see the window in
            // its current state.
            if (PosForcedLogOut != null)
            {
                PosForcedLogOut();
            }

            // Cancels with HideDontClose, the same path used for window message 10202 in WndProc.
            DialogCancel(HideDontClose);
        }

        #region Person Search Button Events

        private void buttonActivator_Tick(object sender, EventArgs e)
        {
            try
            {
                LogWriter.Write("_ButtonActivate_Tick Called");
                // Recalculates OK as well, so input typed during the delay becomes submittable
                // now.
                EnableDisableAll(true);
                // One-shot: the timer stops after its first tick and is started again only by the
                // next Show.
                buttonActivator.Enabled = false;
                LogWriter.Write("_ButtonActivate_Tick exits");
            }
            catch (Exception timerfiringEx)
            {
                LogWriter.WriteException("_ButtonActivate_Tick", timerfiringEx, "buttonActivator_Tick", 293);
            }
        }

        /// <summary>
        /// Event when the Cancel button is pressed
        /// </summary>
        /// <param name="sender">Not Used</param>
        /// <param name="e">Not used</param>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            _numberPadController.OnCancel();
        }

        private event PosForcedLogOut PosForcedLogOut;

        /// <summary>
        /// Event when the Forgotten Card button is pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnForgot_Click(object sender, EventArgs e)
        {
            _numberPadController.OnForgottenCard();
        }

        /// <summary>
        /// Event when the Search By Generic is pressed
        /// </summary>
        /// <param name="sender">Not Used</param>
        /// <param name="e">Not Used</param>
        private void btnGenericSearch_Click(object sender, EventArgs e)
        {
            // Each lookup button differs only in the MemberLookupType it sends; the controller
            // runs the search.
            _numberPadController.OnLookup(SybeDorEnterpriseLoyaltyClient.MemberLookupType.Generic);
        }

        /// <summary>
        /// Event when the Search By Phone is pressed
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Not used</param>
        private void btnPhoneSearch_Click(object sender, EventArgs e)
        {
            _numberPadController.OnLookup(SybeDorEnterpriseLoyaltyClient.MemberLookupType.Phone);
        }

        private void btnEmailSearch_Click(object sender, EventArgs e)
        {
            _numberPadController.OnLookup(SybeDorEnterpriseLoyaltyClient.MemberLookupType.Email);
        }

        private void btnNameSearch_Click(object sender, EventArgs e)
        {
            _numberPadController.OnLookup(SybeDorEnterpriseLoyaltyClient.MemberLookupType.FirstThenLastName);
        }

        private void buttonNonMemberPromo_Click(object sender, EventArgs e)
        {
            _numberPadController.OnMemberlessAssignment();
        }

        protected override void OnResetLogoutTimerBtnClick(object sender, EventArgs e)
        {
            // Exists only as the shared handler attached in InitializeDialog; all timer behaviour
            // is in the base.
            base.OnResetLogoutTimerBtnClick(sender, e);
        }
        #endregion

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            // Acts only on the first selected row, and only when the controller allows that row to
            // be selected.
            if (listMembers.SelectedIndices.Count > 0)
            {
                var index = listMembers.SelectedIndices[0];
                if (_numberPadController.CanSelectMember(index))
                {
                    _numberPadController.OnDelete(index);
                }
            }
        }

        private void buttonContinue_Click(object sender, EventArgs e)
        {
            _numberPadController.OnContinue();

        }
        private void buttonBackspace_Click(object sender, EventArgs e)
        {
            // Edits the pad's current input directly without involving the controller.
            numberPadControl1.Backspace();
        }

        private void lbMemberList_DrawItem(object sender, DrawItemEventArgs e)
        {
            try
            {
                // DrawItem state flags are combined, so the Selected bit is masked out rather than
                // compared with ==.
                bool selected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
                int index = e.Index;

                // Draws an item only when the index is in range; for an empty list WinForms passes
                // -1, and that case only paints the background and focus rectangle.
                if ((index >= 0) && (index < listMembers.Items.Count))
                {
                    var member = listMembers.Items[index] as MemberListItem;
                    // A selected member already on the check is filled with SelectedCheckColor and
                    // gets no focus rectangle; all other rows use the normal background and focus.
                    bool doFocusRect = !selected || !member.IsOnCheck;

                    if (doFocusRect)
                    {
                        e.DrawBackground();
                    }
                    else
                    {
                        e.Graphics.FillRectangle(new SolidBrush(Scheme.SelectedCheckColor), e.Bounds);
                    }

                    if (member != null)
                    {
                        // Text is blue by default. ManagerRequired paints a maroon fill over the
                        // row, keeping blue text; Error switches to red; OK turns black only for
                        // members on the check.
                        var color = new SolidBrush(Scheme.Blue);
                        var font = listMembers.Font;

                        switch (member.Status)
                        {
                            case MemberStatus.ManagerRequired:
                                e.Graphics.FillRectangle(new SolidBrush(Scheme.Maroon), e.Bounds);
                                break;
                            case MemberStatus.Error:
                                color = new SolidBrush(Scheme.Red);
                                break;
                            case MemberStatus.OK:
                                if (member.IsOnCheck)
                                {
                                    color = new SolidBrush(Scheme.Black);
                                }
                                break;
                        }

                        // Draws ToString() of the list item, so the displayed text comes from the
                        // item type, clipped to the row bounds.
                        e.Graphics.DrawString(listMembers.Items[index].ToString(), font, color, e.Bounds);
                    }

                    if (doFocusRect)
                    {
                        e.DrawFocusRectangle();
                    }
                }
                else
                {
                    e.DrawBackground();
                    e.DrawFocusRectangle();
                }
            }
            catch (Exception olex)
            {
                // Exceptions are logged instead of thrown, so one bad row does not break painting
                // of the whole list.
                LogWriter.WriteException("MemberList_DrawItem", olex, "MemberList_DrawItem", 416);
            }
        }

        private void ListMemberMouseDown(object sender, MouseEventArgs e)
        {
            ProcessItemSelection();
        }

        private void CheckSelectionKeyPress(object sender, KeyEventArgs e)
        {
            ProcessItemSelection();
        }

        /// <summary>
        /// Mouse and key presses both lead here; a row the controller rejects is deselected at
        /// once, so rejected rows never stay highlighted.
        /// </summary>
        private void ProcessItemSelection()
        {
            try
            {
                if (listMembers.SelectedIndices.Count > 0)
                {
                    // With several rows selected, only the first index is used.
                    int selectedMemberIndex = listMembers.SelectedIndices[0];

                    if (_numberPadController.CanSelectMember(selectedMemberIndex))
                    {
                        _numberPadController.OnMemberSelected(selectedMemberIndex);
                    }
                    else
                    {
                        listMembers.SetSelected(selectedMemberIndex, false);
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteException("ProcessItemSelection", ex, "ProcessItemSelection", 449);
            }
        }

        /// <summary>
        /// Returns def for null or empty input; otherwise it trims and removes all CR and LF
        /// characters, so " 12\r\n34 " becomes "1234".
        /// </summary>
        private static string SafeTrim(string s, string def)
        {
            if (string.IsNullOrEmpty(s))
            {
                return def;
            }

            return s.Trim().Replace("\r", "").Replace("\n", "");
        }

        #region Pass Through interfaces

        void ILoyaltyDialog.Show()
        {
            // Reuses the stored helper, so showing through the interface keeps the current
            // card-swipe setup.
            Show(MagCardHelper);
        }

        void ILoyaltyDialog.CloseOK()
        {
            DialogOK();
        }

        void ILoyaltyDialog.Cancel()
        {
            DialogCancel();
        }

        /// <summary>
        /// Read-only on the interface; callers can check visibility but cannot change it through
        /// ILoyaltyDialog.
        /// </summary>
        bool ILoyaltyDialog.Visible
        {
            get { return Visible; }
        }

        #endregion

        #region Windows Proc

        protected override void WndProc(ref Message m)
        {
            // Any message not handled and returned below still reaches base.WndProc at the end.
            switch (m.Msg)
            {
                case 273:
                    switch ((int)m.WParam)
                    {
                        // Cancels with HideDontClose and returns -1 without calling base, so
                        // default handling never sees this command.
                        case 10202:
                            DialogCancel(HideDontClose);
                            m.Result = new IntPtr(-1);
                            return;
                        case 10121:
                            // Base handling is skipped only when the helper reports that it
                            // forwarded the message; otherwise the message falls through to base.
                            if (AlohaWindowHelper.ForwardMessage(ref m, LogWriter))
                            {
                                return;
                            }
                            break;
                        case 10945:
                            if (AlohaWindowHelper.ForwardMessage(ref m, LogWriter))
                            {
                                return;
                            }
                            break;
                    }

                    break;
                // Breaks without action, so this message reaches base like any unlisted one.
                case 2025:
                    break;
                // These three messages are forwarded and then still passed to base, so both handle
                // them whatever ForwardMessage returns.
                case 256:
                case 257:
                case 258:
                    AlohaWindowHelper.ForwardMessage(ref m, LogWriter);
                    break;
            }// end of switch

            base.WndProc(ref m);
        }

        #endregion
    }
}
#pragma warning restore 1591
