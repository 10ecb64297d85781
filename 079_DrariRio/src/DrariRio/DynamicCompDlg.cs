/*
 * Runs a touch-screen dialog that takes a card number and an amount on a two-line number pad,
 * lists the reasons the controller returns for that card, and passes the card, amount and chosen
 * reason back to the controller. The constructors build the controls and hand the form to the
 * controller through SetView. Show then clears the form and lets the controller's OnShow decide
 * whether it appears. When OK is raised on the amount line, the reasons are fetched for the card;
 * a list selection is recorded in ListBoxSelectedData. When all values are entered,
 * ProcessAmountEntered runs only if a reason is selected. A card swipe fills the card line and
 * takes the same path as OK.
 */
using TelteBex;
using TelteBex.Config.Loyalty;
using RalreTia;
using RalreTia.Controls;
using FancyButton;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DrariRio
{
    /// <summary>
    /// Hides this form type from COM clients, as the attribute does for any type.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class DynamicCompDlg : AtgWindowBase, ILoyaltyDialog
    {
        #region private fields
        /// <summary>
        /// Font helper created in each constructor before InitializeDialog, because
        /// SetUserInterfaceItems uses it to load font files and apply fonts.
        /// </summary>
        private FontUtils _fontUtils;

        /// <summary>
        /// Controller given in the constructor; it supplies button texts, the reason list for a
        /// card and the final processing, and it receives this form as its view.
        /// </summary>
        private DynamicCompController _defaultController;

        /// <summary>
        /// Designer container released in Dispose when it is set.
        /// </summary>
        private IContainer components = null;
        private AlohaFancyButton fancyButtonCancel;
        private Label lblMessage;
        private PictureBox pbLogo;
        private Label lblLabel1;
        private AlohaFancyButton fancyButtonBackspace;
        /// <summary>
        /// Reason list filled by SetListBoxValues; its selection becomes ListBoxSelectedData.
        /// </summary>
        private ListBoxCollections.ListBoxDataList listBoxOfReasons;
        private Label lblValue1;
        private Label lblLabel2;
        private Label lblValue2;
        private RalreTia.Controls.NumberPadControl numberPadControl1;
        #endregion
        #region Properties
        /// <summary>
        /// Read/Write ListBoxData selected data.
        /// </summary>
        public ListBoxData ListBoxSelectedData { get; set; }

        /// <summary>
        /// Returns the Card Number of the input from the Number Pad.
        /// </summary>
        public string CardNumber { get { return numberPadControl1.GetValue(0); } }
        /// <summary>
        /// Returns the Amount value of the input from the Number Pad.
        /// </summary>
        public decimal Amount { get { return numberPadControl1.GetDecimalValue(1); } }
        #endregion

        /// <summary>
        /// Construct the Form.
        /// </summary>
        /// <param name="options"></param>
        /// <param name="controller"></param>
        /// <param name="log"></param>
        public DynamicCompDlg(NumberPadOptions options, DynamicCompController controller, ILogWriter log)
            : base(log, "DynamicCompDlg")
        {
            // Controls must exist before InitializeDialog sets their fonts, texts and events.
            InitializeComponent();
            _fontUtils = new FontUtils(log);
            // Runs after _fontUtils is assigned; if the order were swapped, the font step would
            // throw, and its own catch would only log it.
            InitializeDialog(options, controller);
            LogWriter.Write("DynamicCompDlg Enter...");
        }

        /// <summary>
        /// As above, and takes card swipes from the POS through the connection's interceptors.
        /// </summary>
        public DynamicCompDlg(NumberPadOptions options, DynamicCompController controller, ILogWriter log,
            AtgConnect.IPeripheralInterceptorContainer peripheralInterceptor, IMagCardHelper magCardHelper)
            : base(log, "DynamicCompDlg", typeof(MagCardListenerWithAtgConnect), new MagcardInterception.MagcardInterceptor(peripheralInterceptor, log), magCardHelper)
        {
            // Same order as the other constructor; here the base also gets a card listener type,
            // an interceptor over the connection and a card helper.
            InitializeComponent();
            _fontUtils = new FontUtils(log);
            InitializeDialog(options, controller);
            LogWriter.Write("DynamicCompDlg Enter...");
        }

        /// <summary>
        /// Initializes the dialog.
        /// </summary>
        /// <param name="options"></param>
        /// <param name="controller"></param>
        private void InitializeDialog(NumberPadOptions options, DynamicCompController controller)
        {
            // Applies configured fonts before any texts are assigned.
            SetUserInterfaceItems();

            _defaultController = controller;
            // The view must be registered before the controller's OnShow or any button text is
            // read.
            _defaultController.SetView(this);

            TopMost = true;
            // Initialize the dialog elements.
            pbLogo.Image = options.GetLogo();
            lblMessage.Text = options.Message;

            // Non-null placeholder with Id -1 that lasts until Show calls ClearForm, which sets it
            // to null.
            ListBoxSelectedData = new ListBoxData { Id = -1, Name = string.Empty };

            // Set Component-Reason list box properties
            listBoxOfReasons.UseCustomTabOffsets = true;
            // Three tab offsets replace the defaults, so item text that contains tabs lines up in
            // columns.
            listBoxOfReasons.CustomTabOffsets.Clear(); // set it to all default tab values first
            listBoxOfReasons.CustomTabOffsets.AddRange(new int[] { 40, 124, 176 });
            listBoxOfReasons.UseTabStops = true;
            // Items are ListBoxData; Name is shown and Id is the value.
            listBoxOfReasons.DisplayMember = "Name";
            listBoxOfReasons.ValueMember = "Id";
            // Selection changes, key presses and mouse presses (the last two wired in the
            // designer) all refresh ListBoxSelectedData.
            listBoxOfReasons.SelectedItemChanged += SelectionChanged;

            // Clears the designer placeholder text "Value 1" and "Value 2".
            lblValue1.Text = string.Empty;
            lblValue2.Text = string.Empty;

            listBoxOfReasons.Visible = true;

            // Set the number pad values
            numberPadControl1.SetOptions(options);

            // Set the Button visible properties
            // Label for button populated from the dialog label.
            fancyButtonBackspace.Text = _defaultController.DialogTexts.BackspaceButton;
            // Button and pad texts come from the controller, replacing the designer defaults such
            // as "Cancel" and "OK".
            fancyButtonCancel.Text = _defaultController.DialogTexts.CancelButton;

            // Numberpad button texts
            numberPadControl1.TextClearButton = _defaultController.DialogTexts.ClearButton;
            numberPadControl1.TextOkButton = _defaultController.DialogTexts.OkButton;

            // Only direct children of the form that are Buttons get the timer reset; the pad's own
            // keys report through ResetTimeoutEvent instead.
            foreach (var ctrl in Controls)
            {
                if (ctrl is Button)
                {
                    (ctrl as Button).Click += OnResetLogoutTimerBtnClick;
                }
            }

            numberPadControl1.ResetTimeoutEvent += OnResetLogoutTimerBtnClick;
        }

        /// <summary>
        /// Show the Dynamic Comp Dialog.
        /// </summary>
        /// <param name="magCardValidator"></param>
        public void Show(IMagCardHelper magCardValidator)
        {
            // Start time for the timing log written in finally, which runs even on an early
            // return.
            DateTime start = DateTime.Now;

            try
            {
                LogWriter.Write("Entering DynamicCompDlg.Show");
                // Replaces the card helper used for swipes on each show.
                MagCardHelper = magCardValidator;

                // Clearing also sets the selection to null, so a reason from an earlier entry
                // can't be submitted with new values.
                ClearForm();

                // Display the area of number input.
                listBoxOfReasons.Visible = true;

                // The controller can refuse to show; the form then stays hidden.
                if (!_defaultController.OnShow())
                {
                    return;
                }

                // Resolves to the form's own Show, because ILoyaltyDialog.Show is implemented
                // explicitly; so this is not a recursive call.
                Show();
            }
            catch (Exception e)
            {
                LogWriter.WriteException("DynamicCompDlg Show ", e);
            }
            finally
            {
                LogWriter.WriteTiming("DynamicCompDlg.Show()", start);
            }
        }

        /// <summary>
        /// Handles the Mag Card. Just sets the textbox.
        /// </summary>
        public override void MagCardHandler()
        {
            try
            {
                // Only a masked form of the card number reaches the log.
                LogWriter.Write("MagCardEventHandler Fired. CardNumber = {0}", Utils.MaskCreditCardNumber(MagCardData.CardNumber));
                if (numberPadControl1.CurrentInputLineIndex > 0)
                {
                    numberPadControl1.Reset();
                }
                numberPadControl1.SetValue(MagCardData.CardNumber);
                // This advances to the amount line as if the card number had been keyed and
                // confirmed, and lists the card's reasons as OK does.
                numberPadControl1.Next();
                HandleNumberPadOkClicked(this, EventArgs.Empty);
            }
            catch (Exception e)
            {

                LogWriter.WriteException("MagCardHandler", e);
            }
        }

        /// <summary>
        /// Clears the Form fields.
        /// </summary>
        private void ClearForm()
        {
            numberPadControl1.Reset();
            // Null, not the Id -1 placeholder, so HandleNumberPadValuesEntered ignores entries
            // until a reason is picked.
            ListBoxSelectedData = null;
            SetListBoxValues(new List<ListBoxData>());
        }

        /// <summary>
        /// Sets Value into listBoxOfReasons.
        /// </summary>
        /// <param name="values"></param>
        private void SetListBoxValues(List<ListBoxData> values)
        {
            // An empty list passed here empties the reason list.
            listBoxOfReasons.SetItems(values);
        }

        /// <summary>
        /// Invoked when cancel button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelButtonClicked(object sender, EventArgs e)
        {
            // Closes as cancelled through the base dialog.
            DialogCancel();
        }

        /// <summary>
        /// Invoked when backspace button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackspaceButtonClicked(object sender, EventArgs e)
        {
            // Removes the last digit from the pad's current line.
            numberPadControl1.Backspace();
        }

        /// <summary>
        /// Invoked when an option in the listboxOfReasons is selected.
        /// </summary>
        /// <param name="sender"></param>
        private void SelectionChanged(object sender)
        {
            GetDataFromListBox();
        }

        /// <summary>
        /// Invoked when a keypressed event occurs on listboxOfReasons.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBoxOfReasonsKeyDown(object sender, KeyEventArgs e)
        {
            GetDataFromListBox();
        }

        /// <summary>
        /// Invoked when a mouse event occurs on listboxOfReasons.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBoxOfReasonsMouseDown(object sender, MouseEventArgs e)
        {
            GetDataFromListBox();
        }

        /// <summary>
        /// Gets the selected data.
        /// </summary>
        private void GetDataFromListBox()
        {
            try
            {
                // An unselected list casts null to null; an item of another type throws, is
                // logged, and leaves the previous selection in place.
                ListBoxSelectedData = (ListBoxData)listBoxOfReasons.SelectedItem;
            }
            catch (Exception e)
            {
                LogWriter.WriteException("DynamicCompDlg.GetDataFromListBox", e);
            }
        }

        /// <summary>
        /// Invoked when the number pad ok button is pressed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleNumberPadOkClicked(object sender, EventArgs e)
        {
            try
            {
                if (numberPadControl1.CurrentInputLineIndex == 1)
                {
                    var reasons = _defaultController.GetCompReasonsForCardNumber(CardNumber);
                    // With no reasons, the pad is reset so the card must be entered again; a null
                    // list throws and is logged.
                    if (reasons.Count < 1)
                    {
                        // There's no comp reasons found, reset number pad and bail.
                        numberPadControl1.Reset();
                        return;
                    }

                    SetListBoxValues(reasons);
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteException("HandleNumberPadOkClicked", ex);
            }
        }

        /// <summary>
        /// Invoked when all number pad values have been entered.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleNumberPadValuesEntered(object sender, EventArgs e)
        {
            try
            {
                // Without a reason, the entered values are kept and nothing is processed.
                if (ListBoxSelectedData == null)
                {
                    return;
                }
                // After processing, the form is cleared, so the next entry starts from the card
                // line with no reason selected.
                _defaultController.ProcessAmountEntered(CardNumber, Amount, ListBoxSelectedData);
                ClearForm();
            }
            catch (Exception ex)
            {
                LogWriter.WriteException("HandleNumberPadValuesEntered", ex);
            }
        }

        /// <summary>
        /// Sets user interface items based on config settings.
        /// </summary>
        private void SetUserInterfaceItems()
        {
            try
            {
                // Backspace button is drawn in the default foreground mode.
                fancyButtonBackspace.DrawForegroundMode = AlohaFancyButton.DrawForegroundModeEnum.Default;

                // Looks up the font under this dialog's key; a null item or empty font name keeps
                // the designer fonts.
                FontItem fontItem = AtgSettings.Instance.GetClientInterfaceFont("DynamicCompDlg");
                if ((fontItem != null) && !(string.IsNullOrEmpty(fontItem.Name)))
                {
                    // A failed font-file load is logged only when a file name was given; the font
                    // is still applied either way.
                    if (!_fontUtils.AddFontFile(AtgSettings.Instance.ExtDataDir, fontItem.FontFile))
                    {
                        if (!string.IsNullOrEmpty(fontItem.FontFile))
                        {
                            LogWriter.Write(LogSeverityLevel.Error, "DynamicCompDlg.SetUserInterfaceItems : Failed to load font file \"{0}\"", fontItem.FontFile);
                        }
                    }

                    _fontUtils.SetDefaultFont(ref lblMessage, fontItem);
                    _fontUtils.SetDefaultFont(ref lblLabel1, fontItem);
                    _fontUtils.SetDefaultFont(ref lblValue1, fontItem);
                    _fontUtils.SetDefaultFont(ref lblLabel2, fontItem);
                    _fontUtils.SetDefaultFont(ref lblValue2, fontItem);
                    // The pad sets fonts on its own inner controls through the same helper.
                    numberPadControl1.SetDefaultFont(_fontUtils, fontItem);
                    _fontUtils.SetDefaultFont(ref fancyButtonCancel, fontItem);
                    _fontUtils.SetDefaultFont(ref fancyButtonBackspace, fontItem);
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteException("DynamicCompDlg.SetUserInterfaceItems", ex);
            }
        }

        /// <summary>
        /// Invoked when reset timer button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnResetLogoutTimerBtnClick(object sender, EventArgs e)
        {
            // Forwards to the base, which handles the logout timer.
            base.OnResetLogoutTimerBtnClick(sender, e);
        }

        /// <summary>
        /// Show the Dynamic Comp Dialog.
        /// </summary>
        void ILoyaltyDialog.Show()
        {
            // Reuses the card helper currently set on the form.
            Show(MagCardHelper);
        }

        /// <summary>
        /// Close the Dynamic Comp Dialog.
        /// </summary>
        void ILoyaltyDialog.CloseOK()
        {
            DialogOK();
        }

        /// <summary>
        /// Cancels the Dynamic Comp Dialog.
        /// </summary>
        void ILoyaltyDialog.Cancel()
        {
            DialogCancel();
        }

        /// <summary>
        /// Reports the form's own visibility through the interface.
        /// </summary>
        bool ILoyaltyDialog.Visible { get => this.Visible; }
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container before the base cleans up the form.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            #region Form
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DynamicCompDlg));
            this.lblLabel1 = new System.Windows.Forms.Label();
            this.lblValue1 = new System.Windows.Forms.Label();
            this.lblLabel2 = new System.Windows.Forms.Label();
            this.lblValue2 = new System.Windows.Forms.Label();
            this.numberPadControl1 = new RalreTia.Controls.NumberPadControl();
            this.listBoxOfReasons = new ListBoxCollections.ListBoxDataList();
            this.fancyButtonCancel = new FancyButton.AlohaFancyButton();
            this.fancyButtonBackspace = new FancyButton.AlohaFancyButton();
            this.lblMessage = new System.Windows.Forms.Label();
            this.pbLogo = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // lblLabel1
            // 
            this.lblLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLabel1.Location = new System.Drawing.Point(46, 116);
            this.lblLabel1.Name = "lblLabel1";
            this.lblLabel1.Size = new System.Drawing.Size(357, 18);
            this.lblLabel1.TabIndex = 53;
            this.lblLabel1.Text = "Label 1";
            this.lblLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblLabel1.UseMnemonic = false;
            // 
            // lblValue1
            // 
            this.lblValue1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblValue1.Location = new System.Drawing.Point(426, 116);
            this.lblValue1.Name = "lblValue1";
            this.lblValue1.Size = new System.Drawing.Size(311, 18);
            this.lblValue1.TabIndex = 54;
            this.lblValue1.Text = "Value 1";
            this.lblValue1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblValue1.UseMnemonic = false;
            // 
            // lblLabel2
            // 
            this.lblLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLabel2.Location = new System.Drawing.Point(46, 153);
            this.lblLabel2.Name = "lblLabel2";
            this.lblLabel2.Size = new System.Drawing.Size(357, 18);
            this.lblLabel2.TabIndex = 76;
            this.lblLabel2.Text = "Label 2";
            this.lblLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblLabel2.UseMnemonic = false;
            // 
            // lblValue2
            // 
            this.lblValue2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblValue2.Location = new System.Drawing.Point(426, 153);
            this.lblValue2.Name = "lblValue2";
            this.lblValue2.Size = new System.Drawing.Size(311, 18);
            this.lblValue2.TabIndex = 77;
            this.lblValue2.Text = "Value 2";
            this.lblValue2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblValue2.UseMnemonic = false;
            // 
            // numberPadControl1
            // 
            this.numberPadControl1.FormatCurrencyValue = "${0:0.00}";
            InputLineItem item = new InputLineItem();
            item.InputType = NumberPadOptions.NumberPadTypes.Integer;
            item.Label = this.lblLabel1;
            item.UseInputType = true;
            item.Value = this.lblValue1;
            InputLineItem item2 = new InputLineItem();
            item2.InputType = NumberPadOptions.NumberPadTypes.Currency;
            item2.Label = this.lblLabel2;
            item2.UseInputType = true;
            item2.Value = this.lblValue2;
            this.numberPadControl1.Lines.Add(item);
            this.numberPadControl1.Lines.Add(item2);
            this.numberPadControl1.Location = new System.Drawing.Point(425, 223);
            this.numberPadControl1.Name = "numberPadControl1";
            this.numberPadControl1.OkButtonEnabled = true;
            this.numberPadControl1.ResetOnClear = true;
            this.numberPadControl1.Size = new System.Drawing.Size(244, 282);
            this.numberPadControl1.TabIndex = 78;
            this.numberPadControl1.TextClearButton = "Clear";
            this.numberPadControl1.TextOkButton = "OK";
            this.numberPadControl1.ValuesEntered += new System.EventHandler(this.HandleNumberPadValuesEntered);
            this.numberPadControl1.OkClicked += new System.EventHandler(this.HandleNumberPadOkClicked);
            // 
            // listBoxOfReasons
            // 
            this.listBoxOfReasons.BackColor = System.Drawing.Color.Transparent;
            this.listBoxOfReasons.DisplayMember = null;
            this.listBoxOfReasons.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listBoxOfReasons.Location = new System.Drawing.Point(99, 187);
            this.listBoxOfReasons.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.listBoxOfReasons.Name = "listBoxOfReasons";
            this.listBoxOfReasons.Size = new System.Drawing.Size(304, 399);
            this.listBoxOfReasons.TabIndex = 75;
            this.listBoxOfReasons.UseCustomTabOffsets = false;
            this.listBoxOfReasons.UseTabStops = true;
            this.listBoxOfReasons.ValueMember = null;
            this.listBoxOfReasons.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ListBoxOfReasonsKeyDown);
            this.listBoxOfReasons.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ListBoxOfReasonsMouseDown);
            // 
            // fancyButtonCancel
            // 
            this.fancyButtonCancel.ActualBackColor = System.Drawing.Color.Transparent;
            this.fancyButtonCancel.BackColor = System.Drawing.SystemColors.ControlLight;
            this.fancyButtonCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonCancel.BackgroundImage")));
            this.fancyButtonCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.fancyButtonCancel.BorderColor = System.Drawing.Color.Transparent;
            this.fancyButtonCancel.ButtonImage = null;
            this.fancyButtonCancel.CornerRadius = 20;
            this.fancyButtonCancel.DarkColorFactor = 0.25D;
            this.fancyButtonCancel.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.fancyButtonCancel.DrawWhenDisabled = true;
            this.fancyButtonCancel.EndColor = System.Drawing.Color.DarkGray;
            this.fancyButtonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fancyButtonCancel.ForeColor = System.Drawing.Color.Red;
            this.fancyButtonCancel.IndicateSelectedButton = false;
            this.fancyButtonCancel.LightColorFactor = 0.75D;
            this.fancyButtonCancel.Location = new System.Drawing.Point(547, 511);
            this.fancyButtonCancel.Name = "buttonCancel";
            this.fancyButtonCancel.NumberOfSteps = 1;
            this.fancyButtonCancel.RoundedEdgePercent = 20D;
            this.fancyButtonCancel.Size = new System.Drawing.Size(115, 75);
            this.fancyButtonCancel.StartColor = System.Drawing.Color.WhiteSmoke;
            this.fancyButtonCancel.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Normal;
            this.fancyButtonCancel.TabIndex = 47;
            this.fancyButtonCancel.Text = "Cancel";
            this.fancyButtonCancel.TextColorDisabled = System.Drawing.Color.Gray;
            this.fancyButtonCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.fancyButtonCancel.TextTop = null;
            this.fancyButtonCancel.UseMnemonic = false;
            this.fancyButtonCancel.UseVisualStyleBackColor = false;
            this.fancyButtonCancel.Click += new System.EventHandler(this.CancelButtonClicked);
            // 
            // fancyButtonBackspace
            // 
            this.fancyButtonBackspace.ActualBackColor = System.Drawing.Color.Transparent;
            this.fancyButtonBackspace.BackColor = System.Drawing.SystemColors.ControlLight;
            this.fancyButtonBackspace.BorderColor = System.Drawing.Color.Transparent;
            this.fancyButtonBackspace.ButtonImage = null;
            this.fancyButtonBackspace.CornerRadius = 20;
            this.fancyButtonBackspace.DarkColorFactor = 0.25D;
            this.fancyButtonBackspace.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.fancyButtonBackspace.DrawWhenDisabled = true;
            this.fancyButtonBackspace.EndColor = System.Drawing.Color.DarkGray;
            this.fancyButtonBackspace.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fancyButtonBackspace.ForeColor = System.Drawing.Color.Blue;
            this.fancyButtonBackspace.IndicateSelectedButton = false;
            this.fancyButtonBackspace.LightColorFactor = 0.75D;
            this.fancyButtonBackspace.Location = new System.Drawing.Point(425, 511);
            this.fancyButtonBackspace.Name = "buttonBackspace";
            this.fancyButtonBackspace.NumberOfSteps = 1;
            this.fancyButtonBackspace.RoundedEdgePercent = 20D;
            this.fancyButtonBackspace.Size = new System.Drawing.Size(116, 75);
            this.fancyButtonBackspace.StartColor = System.Drawing.Color.WhiteSmoke;
            this.fancyButtonBackspace.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Normal;
            this.fancyButtonBackspace.TabIndex = 50;
            this.fancyButtonBackspace.Text = "Backspace";
            this.fancyButtonBackspace.TextColorDisabled = System.Drawing.Color.Gray;
            this.fancyButtonBackspace.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.fancyButtonBackspace.TextTop = null;
            this.fancyButtonBackspace.UseMnemonic = false;
            this.fancyButtonBackspace.UseVisualStyleBackColor = false;
            this.fancyButtonBackspace.Click += new System.EventHandler(this.BackspaceButtonClicked);
            // 
            // lblMessage
            // 
            this.lblMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage.Location = new System.Drawing.Point(12, 73);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(757, 24);
            this.lblMessage.TabIndex = 52;
            this.lblMessage.Text = "Dialog Message";
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblMessage.UseMnemonic = false;
            // 
            // pbLogo
            // 
            this.pbLogo.Location = new System.Drawing.Point(12, 12);
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.Size = new System.Drawing.Size(757, 51);
            this.pbLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbLogo.TabIndex = 51;
            this.pbLogo.TabStop = false;
            // 
            // DynamicCompDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(784, 602);
            this.Controls.Add(this.numberPadControl1);
            this.Controls.Add(this.listBoxOfReasons);
            this.Controls.Add(this.lblValue2);
            this.Controls.Add(this.pbLogo);
            this.Controls.Add(this.lblLabel2);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.fancyButtonCancel);
            this.Controls.Add(this.lblLabel1);
            this.Controls.Add(this.fancyButtonBackspace);
            this.Controls.Add(this.lblValue1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.Name = "DynamicCompDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.ResumeLayout(false);

            #endregion
        }
    }
}
