/*
 * Shows a touch-screen dialog that collects up to five labelled entries through an on-screen
 * keypad, a card swipe or a barcode scan. configureForm turns each option title that has text into
 * an active field and keeps the active fields in parallel lists, in order one to five. Digit,
 * Clear and OK presses edit the value at currentIndex; numberStatus and UpdateDislay redraw that
 * field with a trailing "<<" marker. When OK passes the last field, or a swipe or scan arrives,
 * the results go into Value1 to Value5 and the dialog closes with OK. Each time the form becomes
 * visible, NumberPad_VisibleChanged resets all entry state to the configured defaults.
 */
using TelteBex;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RalreTia
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class NumberPad : AtgFormBase, SybeDorInputDialog
    {
        /// <summary>
        /// Index into the active-field lists, not the five designer label pairs. It equals
        /// oPos_labels.Count once OK has moved past the last field.
        /// </summary>
        private int currentIndex;
        /// <summary>
        /// Running amount for a Currency field. Each digit shifts it one place left in cents, and
        /// it is also the parsed value of the focused field's text.
        /// </summary>
        private double doubleNumber;
        /// <summary>
        /// Static, so a single lock is shared by every NumberPad instance. The digit, Clear and OK
        /// handlers all take it.
        /// </summary>
        private static object padLock = new object();
        /// <summary>
        /// Value labels of the active fields only. Entries stay index-aligned with
        /// numberpad_labels, numberpadTypes, oldValues and values.
        /// </summary>
        private List<Label> oPos_labels;
        /// <summary>
        /// Raw text entered per active field, not the formatted display text. It is refilled from
        /// oldValues in configureForm and each time the form is shown.
        /// </summary>
        private List<string> values;
        /// <summary>
        /// Text of each value label after its default is applied. For Currency fields this includes
        /// the "$" prefix.
        /// </summary>
        private List<string> oldValues;
        private List<Label> numberpad_labels;
        private List<NumberPadOptions.NumberPadTypes> numberpadTypes;
        /// <summary>
        /// Set when the focused field already holds text, so the first digit replaces that text
        /// instead of appending to it.
        /// </summary>
        private bool replaceOnNextKey;
        private bool togglePoundKey;
        /// <summary>
        /// While true, the OK button reads "#", and pressing it appends that text to the field
        /// instead of advancing.
        /// </summary>
        private bool poundKeyPending;
        /// <summary>
        /// Set by BarCodeHandler and cleared on each show. While it is set, TildHandler does not
        /// copy Value1 into TransactionReceiptNumber.
        /// </summary>
        private bool barcodeScanned;
        private NumberPadOptions numberPadOptions;

        private System.ComponentModel.IContainer components = null;
        private FancyButton.AlohaFancyButton button1;
        private FancyButton.AlohaFancyButton button2;
        private FancyButton.AlohaFancyButton button3;
        private FancyButton.AlohaFancyButton button4;
        private FancyButton.AlohaFancyButton button5;
        private FancyButton.AlohaFancyButton button6;
        private FancyButton.AlohaFancyButton button7;
        private FancyButton.AlohaFancyButton button8;
        private FancyButton.AlohaFancyButton button9;
        private FancyButton.AlohaFancyButton button0;
        private FancyButton.AlohaFancyButton buttonCancel;
        private RoundedGroupBox groupBox1;
        private FancyButton.AlohaFancyButton buttonCellOK;
        private FancyButton.AlohaFancyButton buttonClear;
        private Label lblMessage;
        private PictureBox pbLogo;
        private Label lblValue1;
        private Label lblLabel1;
        private Label lblValue2;
        private Label lblValue3;
        private Label lblLabel3;
        private Label lblValue4;
        private Label lblLabel4;
        private Label lblValue5;
        private Label lblLabel5;
        private Label lblLabel2;

        /// <summary>
        /// Holds the raw track data from the last swipe or scan, and is reset to empty each time
        /// the form is shown.
        /// </summary>
        public string MagcardTrackData { get; private set; }

        public string MagCardAccountNumber { get; private set; }

        /// <summary>
        /// Copied from Value1 when OK finishes the last field, unless a barcode was scanned during
        /// this showing.
        /// </summary>
        public string TransactionReceiptNumber { get; private set; }

        /// <summary>
        /// Also takes swipes and scans from the POS: a MagCardListener registers with the
        /// interceptor while the dialog is shown, and the helper decides which to take.
        /// </summary>
        public NumberPad(NumberPadOptions options, TelteBex.ILogWriter log, IMagCardInterceptor magCardInterceptor, IMagCardHelper magCardHelper, string createdBy = "NumberPad")
            : this(options, log, createdBy)
        {
            SetMagCardInterception(typeof(MagCardListener), magCardInterceptor, magCardHelper);
        }

        public NumberPad(NumberPadOptions options, TelteBex.ILogWriter log, string createdBy = "NumberPad")
            : base(log, createdBy)
        {
            oPos_labels = new List<Label>();
            values = new List<string>();
            oldValues = new List<string>();
            numberpad_labels = new List<Label>();
            numberpadTypes = new List<NumberPadOptions.NumberPadTypes>();

            // Must run before configureForm, which writes to the controls created here.
            InitializeComponent();

            configureForm(options);

            LogWriter.Write("NumberPad Enter...");
            // Layout waits for Load so that Placment measures the group box after any full-screen
            // docking.
            Load += new EventHandler(NumberPad_Load);
            FormClosing += new FormClosingEventHandler(NumberPad_FormClosing);

        }



        void NumberPad_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A disabled button raises no Click, so Cancel cannot call DialogCancel again while
            // the form is closing.
            buttonCancel.Enabled = false;
        }

        /// <summary>
        /// The getter returns the configured message, not the label, so it can differ from what is
        /// shown after the setter runs. The setter centres the label in its parent. In full-screen
        /// mode the top is three font heights down, otherwise zero. Example: parent 774 wide, label
        /// 200 wide, font height 20 gives (287, 60).
        /// </summary>
        public string Message
        {
            get { return numberPadOptions.Message; }
            set
            {
                lblMessage.Text = value;
                lblMessage.AutoSize = true;

                int s = 0;

                if (numberPadOptions.ShowGroupboxFullScreen && numberPadOptions.LabelFont != null)
                {
                    s = (numberPadOptions.LabelFont.Height * 3);
                }

                int w = lblMessage.Parent.Width;

                lblMessage.Location = new System.Drawing.Point((w - lblMessage.Width) / 2, s);

                Refresh();
            }
        }

        /// <summary>
        /// Runs only when a LabelFont is set and AdjustLabels is on. The message sits 3 font
        /// heights down in full-screen mode, else at 0. Fields start two font heights below it, one
        /// height apart. Each title ends one height left of centre and each value starts one height
        /// right of it. Example: width 774, height 20, title 100 wide gives title x 267 and value x
        /// 407.
        /// </summary>
        private void Placment()
        {
            //If we are show gorupbox(should ways be true) Adjust location of label box to the center of the section
            if (numberPadOptions != null && numberPadOptions.LabelFont != null && numberPadOptions.AdjustLabels)
            {
                int height = numberPadOptions.LabelFont.Height;

                // if there 'is' a Title top just put it 2 lines down
                int divFactor = 0;

                if (numberPadOptions.ShowGroupboxFullScreen)
                {
                    divFactor = (numberPadOptions.LabelFont.Height * 3);
                }

                int groupboxWidth = lblMessage.Parent.Width;

                lblMessage.Location = new System.Drawing.Point((groupboxWidth - lblMessage.Width) / 2, divFactor);

                // <------ dynamically added labels must be compensated every time: from the top, take the label top and pad it.
                divFactor += 2 * height;

                for (int n = 0; n < numberpad_labels.Count; n++)
                {
                    Label labelTitleCtrl = numberpad_labels[n];
                    labelTitleCtrl.AutoSize = true;
                    Label labelValueCtrl = oPos_labels[n];
                    labelValueCtrl.AutoSize = true;

                    // Location for Label for the Title
                    labelTitleCtrl.Location = new System.Drawing.Point((groupboxWidth / 2) - (height + labelTitleCtrl.Width), divFactor);
                    // Location for Label Value
                    labelValueCtrl.Location = new System.Drawing.Point((groupboxWidth / 2) + (height), divFactor);

                    divFactor += height;

                }

                // adjust keypad

                int hPadding = 0;
                int xStart = 0;
                int x = 0;
                int y = 0;

                // use alohabutton height or any button assume they are all the same
                hPadding = button2.Location.X - (button1.Location.X + button1.Width);

                // the keypad button group is 3 width 4 tall plus padding total height/width
                xStart = (groupboxWidth - ((3 * button1.Width) + (2 * hPadding))) / 2;

                x = xStart;
                // Rows keep button1's current vertical position and step by height plus gap. With
                // designer sizes that is 258, 329, 400 and 471, and Cancel goes at 542.
                y = button1.Location.Y;

                button1.Location = new System.Drawing.Point(x, y);
                x += button1.Width + hPadding;
                button2.Location = new System.Drawing.Point(x, y);
                x += button1.Width + hPadding;
                button3.Location = new System.Drawing.Point(x, y);

                y += button1.Height + hPadding;
                x = xStart;
                button4.Location = new System.Drawing.Point(x, y);
                x += button1.Width + hPadding;
                button5.Location = new System.Drawing.Point(x, y);
                x += button1.Width + hPadding;
                button6.Location = new System.Drawing.Point(x, y);

                y += button1.Height + hPadding;
                x = xStart;
                button7.Location = new System.Drawing.Point(x, y);
                x += button1.Width + hPadding;
                button8.Location = new System.Drawing.Point(x, y);
                x += button1.Width + hPadding;
                button9.Location = new System.Drawing.Point(x, y);

                y += button1.Height + hPadding;
                x = xStart;
                buttonClear.Location = new System.Drawing.Point(x, y);
                x += button1.Width + hPadding;
                button0.Location = new System.Drawing.Point(x, y);
                x += button1.Width + hPadding;
                buttonCellOK.Location = new System.Drawing.Point(x, y);

                y += button1.Height + hPadding;

                // Cancel button centered below the keypad.
                buttonCancel.Location = new System.Drawing.Point((groupboxWidth - buttonCancel.Width) / 2, y);
            }
        }
        /// <summary>
        /// Docking must happen before Placment, because Placment centres against the group box
        /// width.
        /// </summary>
        private void NumberPad_Load(object sender, EventArgs e)
        {
            // If fullscreen mode, put the message in the center of the screen
            // else just leave it where the designer put it.
            if (numberPadOptions.ShowGroupboxFullScreen)
            {
                
                // Fill properties of the group box so it fills the form.
                groupBox1.Dock = DockStyle.Fill;
            }

            Placment();
        }

        private void configureForm(NumberPadOptions options)
        {
            // Stored first because Message, Placment and the key handlers all read
            // numberPadOptions.
            numberPadOptions = options;
            pbLogo.Image = options.GetLogo();
            lblMessage.Text = options.Message;

            options.SetTextColorOnControl(Controls);

            // Any exception from assigning the configured background colour is ignored, and the
            // designer colour stays.
            try { this.BackColor = options.Background; }
            catch (Exception) { }

            // Dont use gradient if there is a background
            if (options.BackgroundIamge != null)
            {
                BackgroundImage = options.BackgroundIamge;
                BackgroundImageLayout = ImageLayout.Stretch;
            }
            else
            {
                // Set the gradients of the group box behind everything
                groupBox1.GradientFrom = options.GradientStart;
                groupBox1.GradientTo = options.GradientEnd;
            }

            // set up the display
            lblValue1.Text = string.Empty;
            lblValue2.Text = string.Empty;
            lblValue3.Text = string.Empty;
            lblValue4.Text = string.Empty;
            lblValue5.Text = string.Empty;

            // Set Labels Fonts
            if (options.LabelFont != null)
            {
                // All five pairs receive the font, including pairs that SetupKeyPadLabel hides
                // afterwards.
                Label[] labels = new Label[]
                {
                    lblMessage, lblLabel1, lblLabel2, lblLabel3, lblLabel4, lblLabel5, lblValue1, lblValue2, lblValue3, lblValue4, lblValue5
                };
                SetFont(options.LabelFont, options.AdjustLabels, labels);
            }

            // The order of these calls fixes the order of active fields, and TildHandler relies on
            // it when mapping values back to Value1 to Value5.
            SetupKeyPadLabel(options.Label1, lblLabel1, lblValue1, options.Type1, options.Default1);
            SetupKeyPadLabel(options.Label2, lblLabel2, lblValue2, options.Type2, options.Default2);
            SetupKeyPadLabel(options.Label3, lblLabel3, lblValue3, options.Type3, options.Default3);
            SetupKeyPadLabel(options.Label4, lblLabel4, lblValue4, options.Type4, options.Default4);
            SetupKeyPadLabel(options.Label5, lblLabel5, lblValue5, options.Type5, options.Default5);

            // At this point currentIndex is 0. If no title is set, both lists are empty and the
            // guarded steps below are skipped.
            values.AddRange(oldValues);

            if (currentIndex < oPos_labels.Count)
            {
                // numberStatus strips the formatting from the default text and parses it, so a
                // first-field default such as "$12.50" seeds doubleNumber with 12.5.
                replaceOnNextKey = !String.IsNullOrEmpty(oPos_labels[currentIndex].Text);

                numberStatus();
            }

            togglePoundKey = options.TogglePoundKey;

            // The "#" mode starts only when the first field has no default text.
            if (togglePoundKey && currentIndex < oPos_labels.Count && String.IsNullOrEmpty(oPos_labels[currentIndex].Text))
            {
                poundKeyPending = true;
                buttonCellOK.Text = "#";
            }

            UpdateDislay();

            // Hide keypad if not being used
            if (!options.ShowKeypad)
            {
                // Cancel stays visible, so with the keypad hidden the dialog can only end through
                // a swipe, a scan or Cancel.
                button0.Hide();
                button1.Hide();
                button2.Hide();
                button3.Hide();
                button4.Hide();
                button5.Hide();
                button6.Hide();
                button7.Hide();
                button8.Hide();
                button9.Hide();
                buttonCellOK.Hide();
                buttonClear.Hide();
            }

            options.SetButtonStyleOnControl(Controls);
        }


        /// <summary>
        /// AutoSize is only ever switched on here, never off.
        /// </summary>
        private void SetFont(System.Drawing.Font font, bool autoSize, Label[] ctrls)
        {
            foreach (Label ctrl in ctrls)
            {
                ctrl.Font = font;
                if (autoSize)
                {
                    ctrl.AutoSize = true;
                }
            }
        }

        private void SetupKeyPadLabel(string label, Label labelname, Label labelvalues, NumberPadOptions.NumberPadTypes numberPadType, string value)
        {
            if (!String.IsNullOrEmpty(label))
            {
                labelname.Text = label;
                oPos_labels.Add(labelvalues);
                numberpad_labels.Add(labelname);
                numberpadTypes.Add(numberPadType);


                if (!String.IsNullOrEmpty(value))
                {
                    if (numberPadType == NumberPadOptions.NumberPadTypes.Currency)
                    {
                        double v = Convert.ToDouble(value);
                        labelvalues.Text = String.Format("${0:0.00}", v);
                    }
                    else
                    {
                        labelvalues.Text = value;
                    }
                }

                // Stores the displayed text, so currency defaults are kept with the "$".
                oldValues.Add(labelvalues.Text);
            }
            else
            {
                labelname.Visible = false;
                labelvalues.Visible = false;
            }
        }


        /// <summary>
        /// If the list has no entry at index n, the label is cleared rather than an exception
        /// thrown.
        /// </summary>
        private void setValue(Label l, List<string> values, int n)
        {
            if (values.Count <= n)
            {
                l.Text = string.Empty;
            }
            else
            {
                l.Text = values[n];
            }
        }

        // Called if the Mag Card reader gets MSR data. 
        public override void MagCardHandler()
        {
            // The value goes into values at currentIndex, but only lblValue1 and Value1 are
            // updated. The dialog then closes with OK.
            LogWriter.Write("NumberPad.MagCardHandler Fired");

            // check boundaries
            if (currentIndex >= values.Count)
            {
                return;
            }

            MagCardAccountNumber = GetMagCardValue(MagCardData);

            // Take off the front and back Track 2 stuff
            MagCardAccountNumber = MagCardAccountNumber.TrimEnd(new char[] { '?' });
    
            MagCardAccountNumber = MagCardAccountNumber.TrimStart(new char[] { ';' });

            values[currentIndex] = MagCardAccountNumber;
            lblValue1.Text = MagCardAccountNumber;
            Value1 = MagCardAccountNumber;

            // Processes pending messages so the new label text can paint before DialogOK closes
            // the form.
            Application.DoEvents();

            MagcardTrackData = MagCardData.TrackData;
            DialogOK();

        }

        private string GetMagCardValue(IMagCardData magCardData)
        {
            // The card number is used only when the options select it; every other setting returns
            // Track2Info.
            switch (numberPadOptions.MagcardDataField)
            {
                case MagcardDataFields.CardNumber:
                    {
                        return magCardData.CardNumber;
                    }
                // Note: This is default, need to stop warning.
                case MagcardDataFields.Track2Info:
                default:
                    {
                        return magCardData.Track2Info;
                    }
            }
        }

        /// <summary>
        /// Unlike a swipe, a scan has no bounds check and does not touch values. It fills Value1
        /// and the track data from the raw scan, marks barcodeScanned and closes with OK.
        /// </summary>
        public override void BarCodeHandler()
        {
            LogWriter.Write("BarCodeHandler Fired");
            LogWriter.Write("BarCode {0}", MagCardData.TrackData);
            barcodeScanned = true;

            lblValue1.Text = MagCardData.TrackData;
            Value1 = MagCardData.TrackData;

            Application.DoEvents();

            MagcardTrackData = MagCardData.TrackData;
            DialogOK();
        }


        /// <summary>
        /// Expects currentIndex to index an active field. It normalises the label text and parses
        /// it. Example: "$12.50&lt;&lt;" becomes "12.50" and then 12.5. Empty text, masked text
        /// starting with '*', or text that fails to parse all give 0.
        /// </summary>
        private void numberStatus()
        {
            // Removes/adds the << pointing to the current entry box being updated
            // Also 2 methods to remove the << at key presses in Number & ClearAll methods

            string s = oPos_labels[currentIndex].Text;

            // Remove the cursor if there
            if (s.EndsWith("<<"))
            {
                s = s.Substring(0, s.Length - 2);
            }

            // Remove $ if it is there.
            s = s.TrimStart(new char[] { '$' });


            // Save the number without the cursor
            oPos_labels[currentIndex].Text = s;

            try
            {

                // Clear -> " "
                if (String.IsNullOrEmpty(s))
                    doubleNumber = 0.0;
                // Existing Password -> "*"
                else if (s[0] == '*')
                    doubleNumber = 0.0;
                // Currency
                else
                    doubleNumber = Convert.ToDouble(s);
            }
            catch (Exception)
            {
                doubleNumber = 0.0;
            }


            // Display it
            setCurrentDisplay();
        }

        // this updates the display of the current number AND add a << Pointing to the one being updated
        private void UpdateDislay()
        {
            // setCurrentDisplay rewrites the whole label, so repeated calls still end with a
            // single "<<".
            setCurrentDisplay();

            // Add the cursor
            if (currentIndex < oPos_labels.Count)
            {
                oPos_labels[currentIndex].Text += "<<";
            }
        }

        /// <summary>
        /// Currency shows doubleNumber as "$0.00"-style text. Password shows one '*' per character
        /// of the raw value. Other types show the raw value. Nothing is drawn once currentIndex is
        /// past the last field.
        /// </summary>
        private void setCurrentDisplay()
        {
            if (currentIndex < numberpadTypes.Count)
            {
                switch (numberpadTypes[currentIndex])
                {
                    case NumberPadOptions.NumberPadTypes.Currency:
                        oPos_labels[currentIndex].Text = String.Format("${0:0.00}", doubleNumber);
                        break;
                    case NumberPadOptions.NumberPadTypes.Password:
                        oPos_labels[currentIndex].Text = new string('*', values[currentIndex].Length);
                        break;
                    default:
                        oPos_labels[currentIndex].Text = values[currentIndex];
                        break;
                }
            }
        }

        private void PCellHandler(object sender, EventArgs e)
        {
            // Get value of button
            LogWriter.Write("Number Entered");


            lock (padLock)
            {

                // The first key on a field that already had text wipes both the raw value and the
                // running amount.
                if (replaceOnNextKey)
                {
                    values[currentIndex] = String.Empty;
                    doubleNumber = 0.0;
                    replaceOnNextKey = false;
                }

                FancyButton.AlohaFancyButton b = (FancyButton.AlohaFancyButton)sender;


                // Shifts in cents: 1.23 followed by the key 4 gives 12.3 + 0.04 = 12.34. The raw
                // value then becomes that number's string form.
                if (numberpadTypes[currentIndex] == NumberPadOptions.NumberPadTypes.Currency)
                {
                    doubleNumber *= 10;
                    doubleNumber += (Convert.ToDouble(b.Text) * .01);

                    values[currentIndex] = doubleNumber.ToString();
                    UpdateDislay();
                }
                else
                {
                    // Removes the "<<" from the label before the digit is appended and the cursor
                    // is added back.
                    this.numberStatus();
                    values[currentIndex] += b.Text;
                    this.UpdateDislay();
                }

                // Any digit ends "#" mode, so "#" can only be the first character of a field.
                if (togglePoundKey && poundKeyPending)
                {
                    poundKeyPending = false;
                    buttonCellOK.Text = "OK";
                }

                ValidateInput();
            }
            LogWriter.Write("Number Exit");
        }


        /// <summary>
        /// Does nothing unless ValidateInputLength is set. On a wrong length it disables OK and
        /// shows a red message; on a correct length it clears the message and enables OK. It runs
        /// after each digit and each Clear, not when OK is pressed.
        /// </summary>
        public void ValidateInput()
        {
            // Check current length
            if (numberPadOptions.ValidateInputLength)
            {
                if (!numberPadOptions.ValidateLength(values[currentIndex]))
                {

                    // Anything but the correct length then Cannot continue
                    buttonCellOK.Enabled = false;

                    Message = "Input text has incorrect length";
                    lblMessage.ForeColor = System.Drawing.Color.Red;
                }
                else
                {
                    lblMessage.ForeColor = System.Drawing.SystemColors.ControlText;
                    Message = string.Empty;
                    buttonCellOK.Enabled = true;
                }

            }
        }



        private void ClearHandler(object sender, EventArgs e)
        {
            lock (padLock)
            {
                // Check for Pound and # and remove the *
                if (togglePoundKey && !poundKeyPending)
                {
                    buttonCellOK.Text = "#";
                    poundKeyPending = true;
                }

                doubleNumber = 0.0;
                values[currentIndex] = "";
                oPos_labels[currentIndex].Text = string.Empty;

                // A Currency field redraws as "$0.00<<" because doubleNumber was reset.
                UpdateDislay();
                ValidateInput();
            }
            LogWriter.Write("Clear");
        }

        /// <summary>
        /// OK either adds "#" in "#" mode, or removes the cursor from the current field and moves
        /// on. Past the last field it publishes the values and closes with OK. Otherwise it focuses
        /// the next field.
        /// </summary>
        private void TildHandler(object sender, EventArgs e)
        {
            lock (padLock)
            {
                // While the pound toggle is pending, this button shows "#". The first press adds
                // the button text to the field's value and turns the button back into OK without
                // moving to the next field.
                if (togglePoundKey && poundKeyPending)
                {
                    FancyButton.AlohaFancyButton b = (FancyButton.AlohaFancyButton)sender;

                    // On 1st char ONLY consider first as not a * but a #
                    numberStatus();
                    // The sender's text is "#" at this point, set either in configureForm,
                    // ClearHandler or the show reset.
                    values[currentIndex] += b.Text;
                    UpdateDislay();

                    poundKeyPending = false;
                    buttonCellOK.Text = "OK";
                    return;
                }

                else // Just go to the next One until last then do nothing
                {
                    numberStatus();

                    currentIndex += 1;
                    doubleNumber = 0.0;

                    // values holds only active fields, so the loop below walks titles one to five
                    // and consumes one entry per non-empty title. Example: Label1 and Label3 set
                    // gives values[0] to Value1, values[1] to Value3, and Value2 stays empty.
                    // Currency values come out as plain numbers and passwords unmasked.
                    if (currentIndex >= oPos_labels.Count)
                    {
                        int valueIndex = 0;
                        Value1 = String.Empty;
                        Value2 = String.Empty;
                        Value3 = String.Empty;
                        Value4 = String.Empty;
                        Value5 = String.Empty;

                        if (!string.IsNullOrEmpty(numberPadOptions.Label1))
                        {
                            Value1 = values[valueIndex];
                            valueIndex++;
                        } 

                        if (!string.IsNullOrEmpty(numberPadOptions.Label2))
                        {
                            Value2 = values[valueIndex];
                            valueIndex++;
                        }

                        if (!string.IsNullOrEmpty(numberPadOptions.Label3))
                        {
                            Value3 = values[valueIndex];
                            valueIndex++;
                        }

                        if (!string.IsNullOrEmpty(numberPadOptions.Label4))
                        {
                            Value4 = values[valueIndex];
                            valueIndex++;
                        }

                        if (!string.IsNullOrEmpty(numberPadOptions.Label5))
                        {
                            Value5 = values[valueIndex];
                            valueIndex++;
                        }

                        // After a barcode scan, TransactionReceiptNumber is not taken from Value1.
                        if (!barcodeScanned)
                        {
                            TransactionReceiptNumber = Value1;
                        }

                        DialogOK();
                    }
                    else
                    {

                        // A field with existing text is parsed into doubleNumber and marked so
                        // that the first key replaces it.
                        if (!String.IsNullOrEmpty(oPos_labels[currentIndex].Text))
                        {
                            numberStatus();
                            replaceOnNextKey = true;
                        }

                        UpdateDislay();
                    }
                }
            }
        }

        private void DialogCancelHandler(object sender, EventArgs e)
        {
            LogWriter.Write("NumberPad   buttonCancel_Click");
            DialogCancel();
        }

        /// <summary>
        /// Set on completion, or Value1 alone by a swipe or scan; all five are emptied each time
        /// the form is shown.
        /// </summary>
        public string Value1 { get; private set; }
        public string Value2 { get; private set; }
        public string Value3 { get; private set; }
        public string Value4 { get; private set; }
        public string Value5 { get; private set; }

        /// <summary>
        /// Each time the form becomes visible, entry state is rebuilt from the defaults, so one
        /// instance can be shown repeatedly. Labels are reset before numberStatus reads the first
        /// field's text. Unlike configureForm, it also sets the OK text back to "OK" when "#" mode
        /// is off.
        /// </summary>
        private void NumberPad_VisibleChanged(object sender, EventArgs e)
        {
            NumberPad instance = sender as NumberPad;

            if (instance != null  && instance.Visible)
            {
                values.Clear();
                values.AddRange(oldValues);

                for (int n = 0; n < oPos_labels.Count; n++)
                {
                    setValue(oPos_labels[n], values, n);
                }

                currentIndex = 0;
                doubleNumber = 0.0;
                replaceOnNextKey = false;
                if (currentIndex < oPos_labels.Count)
                {
                    replaceOnNextKey = !String.IsNullOrEmpty(oPos_labels[currentIndex].Text);
                    numberStatus();
                }
                poundKeyPending = togglePoundKey && currentIndex < oPos_labels.Count && String.IsNullOrEmpty(oPos_labels[currentIndex].Text);
                buttonCellOK.Text = poundKeyPending ? "#" : "OK";
                UpdateDislay();
                Value1 = string.Empty;
                Value2 = string.Empty;
                Value3 = string.Empty;
                Value4 = string.Empty;
                Value5 = string.Empty;

                MagCardAccountNumber = string.Empty;
                MagcardTrackData = string.Empty;
                TransactionReceiptNumber = string.Empty;
                barcodeScanned = false;
            }
        }

        /// <summary>
        /// Forwards the interface's Tag to the control's own Tag.
        /// </summary>
        object SybeDorInputDialog.Tag 
        { 
            get 
            { 
                return this.Tag; 
            } 
            set 
            { 
                this.Tag = value; 
            } 
        }

        /// <summary>
        /// Exposes the form's DialogResult read-only through the interface.
        /// </summary>
        DialogResult SybeDorInputDialog.DialogResult 
        { 
            get { return this.DialogResult; } 
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Digit buttons call PCellHandler, Clear calls ClearHandler, OK calls TildHandler and
        /// Cancel calls DialogCancelHandler. Cancel also carries DialogResult.Cancel. Placment
        /// measures its gaps and first row from the button positions set here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NumberPad));
            this.groupBox1 = new RoundedGroupBox();
            this.lblValue5 = new System.Windows.Forms.Label();
            this.lblLabel5 = new System.Windows.Forms.Label();
            this.lblValue2 = new System.Windows.Forms.Label();
            this.lblLabel2 = new System.Windows.Forms.Label();
            this.lblValue3 = new System.Windows.Forms.Label();
            this.lblLabel3 = new System.Windows.Forms.Label();
            this.lblValue4 = new System.Windows.Forms.Label();
            this.lblLabel4 = new System.Windows.Forms.Label();
            this.lblValue1 = new System.Windows.Forms.Label();
            this.lblLabel1 = new System.Windows.Forms.Label();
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
            this.groupBox1.Controls.Add(this.lblValue5);
            this.groupBox1.Controls.Add(this.lblLabel5);
            this.groupBox1.Controls.Add(this.lblValue2);
            this.groupBox1.Controls.Add(this.lblLabel2);
            this.groupBox1.Controls.Add(this.lblValue3);
            this.groupBox1.Controls.Add(this.lblLabel3);
            this.groupBox1.Controls.Add(this.lblValue4);
            this.groupBox1.Controls.Add(this.lblLabel4);
            this.groupBox1.Controls.Add(this.lblValue1);
            this.groupBox1.Controls.Add(this.lblLabel1);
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
            this.groupBox1.DashPattern = new float[] { 5F, 5F };
            this.groupBox1.GradientAngle = 90F;
            this.groupBox1.GradientFrom = System.Drawing.Color.Transparent;
            this.groupBox1.GradientTo = System.Drawing.Color.Transparent;
            this.groupBox1.GroupBackColor = System.Drawing.Color.Transparent;
            this.groupBox1.GroupBorderColor = System.Drawing.Color.Transparent;
            this.groupBox1.GroupBorderWidth = 1;
            this.groupBox1.GroupFillType = RoundedGroupBox.FillType.LinearGradient;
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
            // lblValue5
            // 
            this.lblValue5.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblValue5.Location = new System.Drawing.Point(399, 234);
            this.lblValue5.Name = "lblValue5";
            this.lblValue5.Size = new System.Drawing.Size(357, 18);
            this.lblValue5.TabIndex = 62;
            this.lblValue5.Text = "Value 5";
            this.lblValue5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLabel5
            // 
            this.lblLabel5.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLabel5.Location = new System.Drawing.Point(19, 234);
            this.lblLabel5.Name = "lblLabel5";
            this.lblLabel5.Size = new System.Drawing.Size(357, 18);
            this.lblLabel5.TabIndex = 61;
            this.lblLabel5.Text = "Label 5";
            this.lblLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblValue2
            // 
            this.lblValue2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblValue2.Location = new System.Drawing.Point(399, 150);
            this.lblValue2.Name = "lblValue2";
            this.lblValue2.Size = new System.Drawing.Size(357, 18);
            this.lblValue2.TabIndex = 60;
            this.lblValue2.Text = "Value 2";
            this.lblValue2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLabel2
            // 
            this.lblLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLabel2.Location = new System.Drawing.Point(19, 150);
            this.lblLabel2.Name = "lblLabel2";
            this.lblLabel2.Size = new System.Drawing.Size(357, 18);
            this.lblLabel2.TabIndex = 59;
            this.lblLabel2.Text = "Label 2";
            this.lblLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblValue3
            // 
            this.lblValue3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblValue3.Location = new System.Drawing.Point(399, 178);
            this.lblValue3.Name = "lblValue3";
            this.lblValue3.Size = new System.Drawing.Size(357, 18);
            this.lblValue3.TabIndex = 58;
            this.lblValue3.Text = "Value 3";
            this.lblValue3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLabel3
            // 
            this.lblLabel3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLabel3.Location = new System.Drawing.Point(19, 178);
            this.lblLabel3.Name = "lblLabel3";
            this.lblLabel3.Size = new System.Drawing.Size(357, 18);
            this.lblLabel3.TabIndex = 57;
            this.lblLabel3.Text = "Label 3";
            this.lblLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblValue4
            // 
            this.lblValue4.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblValue4.Location = new System.Drawing.Point(399, 206);
            this.lblValue4.Name = "lblValue4";
            this.lblValue4.Size = new System.Drawing.Size(357, 18);
            this.lblValue4.TabIndex = 56;
            this.lblValue4.Text = "Value 4";
            this.lblValue4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLabel4
            // 
            this.lblLabel4.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLabel4.Location = new System.Drawing.Point(19, 206);
            this.lblLabel4.Name = "lblLabel4";
            this.lblLabel4.Size = new System.Drawing.Size(357, 18);
            this.lblLabel4.TabIndex = 55;
            this.lblLabel4.Text = "Label 4";
            this.lblLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblValue1
            // 
            this.lblValue1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblValue1.Location = new System.Drawing.Point(399, 122);
            this.lblValue1.Name = "lblValue1";
            this.lblValue1.Size = new System.Drawing.Size(357, 18);
            this.lblValue1.TabIndex = 54;
            this.lblValue1.Text = "Value 1";
            this.lblValue1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLabel1
            // 
            this.lblLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLabel1.Location = new System.Drawing.Point(19, 122);
            this.lblLabel1.Name = "lblLabel1";
            this.lblLabel1.Size = new System.Drawing.Size(357, 18);
            this.lblLabel1.TabIndex = 53;
            this.lblLabel1.Text = "Label 1";
            this.lblLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblMessage
            // 
            this.lblMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage.Location = new System.Drawing.Point(6, 88);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(762, 24);
            this.lblMessage.TabIndex = 52;
            this.lblMessage.Text = "Dialog Message";
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbLogo
            // 
            this.pbLogo.Location = new System.Drawing.Point(10, 10);
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.Size = new System.Drawing.Size(758, 75);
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
            this.buttonCellOK.DarkColorFactor = 0.25D;
            this.buttonCellOK.DialogResult = System.Windows.Forms.DialogResult.None;
            this.buttonCellOK.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.buttonCellOK.DrawWhenDisabled = true;
            this.buttonCellOK.EndColor = System.Drawing.Color.Empty;
            this.buttonCellOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.buttonCellOK.ForeColor = System.Drawing.Color.Green;
            this.buttonCellOK.LightColorFactor = 0.75D;
            this.buttonCellOK.Location = new System.Drawing.Point(426, 456);
            this.buttonCellOK.Name = "buttonCellOK";
            this.buttonCellOK.NumberOfSteps = 1;
            this.buttonCellOK.RoundedEdgePercent = 20D;
            this.buttonCellOK.Size = new System.Drawing.Size(65, 65);
            this.buttonCellOK.StartColor = System.Drawing.Color.Empty;
            this.buttonCellOK.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.buttonCellOK.TabIndex = 50;
            this.buttonCellOK.Text = "OK";
            this.buttonCellOK.TextColorDisabled = System.Drawing.Color.Gray;
            this.buttonCellOK.TextTop = null;
            this.buttonCellOK.UseVisualStyleBackColor = false;
            this.buttonCellOK.Click += new System.EventHandler(this.TildHandler);
            // 
            // buttonClear
            // 
            this.buttonClear.ActualBackColor = System.Drawing.Color.Empty;
            this.buttonClear.BackColor = System.Drawing.SystemColors.ControlLight;
            this.buttonClear.BorderColor = System.Drawing.Color.Empty;
            this.buttonClear.ButtonImage = null;
            this.buttonClear.CornerRadius = 6;
            this.buttonClear.DarkColorFactor = 0.25D;
            this.buttonClear.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.buttonClear.DrawWhenDisabled = true;
            this.buttonClear.EndColor = System.Drawing.Color.Empty;
            this.buttonClear.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.buttonClear.ForeColor = System.Drawing.Color.Blue;
            this.buttonClear.LightColorFactor = 0.75D;
            this.buttonClear.Location = new System.Drawing.Point(284, 456);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.NumberOfSteps = 1;
            this.buttonClear.RoundedEdgePercent = 20D;
            this.buttonClear.Size = new System.Drawing.Size(65, 65);
            this.buttonClear.StartColor = System.Drawing.Color.Empty;
            this.buttonClear.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.buttonClear.TabIndex = 49;
            this.buttonClear.Text = "Clear";
            this.buttonClear.TextColorDisabled = System.Drawing.Color.Gray;
            this.buttonClear.TextTop = null;
            this.buttonClear.UseVisualStyleBackColor = false;
            this.buttonClear.Click += new System.EventHandler(this.ClearHandler);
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
            this.buttonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonCancel.LightColorFactor = 0.75D;
            this.buttonCancel.Location = new System.Drawing.Point(335, 531);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.NumberOfSteps = 1;
            this.buttonCancel.RoundedEdgePercent = 20D;
            this.buttonCancel.Size = new System.Drawing.Size(105, 45);
            this.buttonCancel.StartColor = System.Drawing.Color.Empty;
            this.buttonCancel.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.buttonCancel.TabIndex = 47;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.TextColorDisabled = System.Drawing.Color.Gray;
            this.buttonCancel.TextTop = null;
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new System.EventHandler(this.DialogCancelHandler);
            // 
            // button0
            // 
            this.button0.ActualBackColor = System.Drawing.Color.Empty;
            this.button0.BackColor = System.Drawing.SystemColors.ControlLight;
            this.button0.BorderColor = System.Drawing.Color.Empty;
            this.button0.ButtonImage = null;
            this.button0.CornerRadius = 6;
            this.button0.DarkColorFactor = 0.25D;
            this.button0.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.button0.DrawWhenDisabled = true;
            this.button0.EndColor = System.Drawing.Color.Empty;
            this.button0.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.button0.LightColorFactor = 0.75D;
            this.button0.Location = new System.Drawing.Point(355, 456);
            this.button0.Name = "button0";
            this.button0.NumberOfSteps = 1;
            this.button0.RoundedEdgePercent = 20D;
            this.button0.Size = new System.Drawing.Size(65, 65);
            this.button0.StartColor = System.Drawing.Color.Empty;
            this.button0.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.button0.TabIndex = 9;
            this.button0.Text = "0";
            this.button0.TextColorDisabled = System.Drawing.Color.Gray;
            this.button0.TextTop = null;
            this.button0.UseVisualStyleBackColor = false;
            this.button0.Click += new System.EventHandler(this.PCellHandler);
            // 
            // button9
            // 
            this.button9.ActualBackColor = System.Drawing.Color.Empty;
            this.button9.BackColor = System.Drawing.SystemColors.ControlLight;
            this.button9.BorderColor = System.Drawing.Color.Empty;
            this.button9.ButtonImage = null;
            this.button9.CornerRadius = 6;
            this.button9.DarkColorFactor = 0.25D;
            this.button9.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.button9.DrawWhenDisabled = true;
            this.button9.EndColor = System.Drawing.Color.Empty;
            this.button9.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.button9.LightColorFactor = 0.75D;
            this.button9.Location = new System.Drawing.Point(426, 390);
            this.button9.Name = "button9";
            this.button9.NumberOfSteps = 1;
            this.button9.RoundedEdgePercent = 20D;
            this.button9.Size = new System.Drawing.Size(65, 65);
            this.button9.StartColor = System.Drawing.Color.Empty;
            this.button9.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.button9.TabIndex = 8;
            this.button9.Text = "9";
            this.button9.TextColorDisabled = System.Drawing.Color.Gray;
            this.button9.TextTop = null;
            this.button9.UseVisualStyleBackColor = false;
            this.button9.Click += new System.EventHandler(this.PCellHandler);
            // 
            // button8
            // 
            this.button8.ActualBackColor = System.Drawing.Color.Empty;
            this.button8.BackColor = System.Drawing.SystemColors.ControlLight;
            this.button8.BorderColor = System.Drawing.Color.Empty;
            this.button8.ButtonImage = null;
            this.button8.CornerRadius = 6;
            this.button8.DarkColorFactor = 0.25D;
            this.button8.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.button8.DrawWhenDisabled = true;
            this.button8.EndColor = System.Drawing.Color.Empty;
            this.button8.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.button8.LightColorFactor = 0.75D;
            this.button8.Location = new System.Drawing.Point(355, 390);
            this.button8.Name = "button8";
            this.button8.NumberOfSteps = 1;
            this.button8.RoundedEdgePercent = 20D;
            this.button8.Size = new System.Drawing.Size(65, 65);
            this.button8.StartColor = System.Drawing.Color.Empty;
            this.button8.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.button8.TabIndex = 7;
            this.button8.Text = "8";
            this.button8.TextColorDisabled = System.Drawing.Color.Gray;
            this.button8.TextTop = null;
            this.button8.UseVisualStyleBackColor = false;
            this.button8.Click += new System.EventHandler(this.PCellHandler);
            // 
            // button7
            // 
            this.button7.ActualBackColor = System.Drawing.Color.Empty;
            this.button7.BackColor = System.Drawing.SystemColors.ControlLight;
            this.button7.BorderColor = System.Drawing.Color.Empty;
            this.button7.ButtonImage = null;
            this.button7.CornerRadius = 6;
            this.button7.DarkColorFactor = 0.25D;
            this.button7.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.button7.DrawWhenDisabled = true;
            this.button7.EndColor = System.Drawing.Color.Empty;
            this.button7.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.button7.LightColorFactor = 0.75D;
            this.button7.Location = new System.Drawing.Point(284, 390);
            this.button7.Name = "button7";
            this.button7.NumberOfSteps = 1;
            this.button7.RoundedEdgePercent = 20D;
            this.button7.Size = new System.Drawing.Size(65, 65);
            this.button7.StartColor = System.Drawing.Color.Empty;
            this.button7.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.button7.TabIndex = 6;
            this.button7.Text = "7";
            this.button7.TextColorDisabled = System.Drawing.Color.Gray;
            this.button7.TextTop = null;
            this.button7.UseVisualStyleBackColor = false;
            this.button7.Click += new System.EventHandler(this.PCellHandler);
            // 
            // button6
            // 
            this.button6.ActualBackColor = System.Drawing.Color.Empty;
            this.button6.BackColor = System.Drawing.SystemColors.ControlLight;
            this.button6.BorderColor = System.Drawing.Color.Empty;
            this.button6.ButtonImage = null;
            this.button6.CornerRadius = 6;
            this.button6.DarkColorFactor = 0.25D;
            this.button6.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.button6.DrawWhenDisabled = true;
            this.button6.EndColor = System.Drawing.Color.Empty;
            this.button6.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.button6.LightColorFactor = 0.75D;
            this.button6.Location = new System.Drawing.Point(426, 324);
            this.button6.Name = "button6";
            this.button6.NumberOfSteps = 1;
            this.button6.RoundedEdgePercent = 20D;
            this.button6.Size = new System.Drawing.Size(65, 65);
            this.button6.StartColor = System.Drawing.Color.Empty;
            this.button6.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.button6.TabIndex = 5;
            this.button6.Text = "6";
            this.button6.TextColorDisabled = System.Drawing.Color.Gray;
            this.button6.TextTop = null;
            this.button6.UseVisualStyleBackColor = false;
            this.button6.Click += new System.EventHandler(this.PCellHandler);
            // 
            // button5
            // 
            this.button5.ActualBackColor = System.Drawing.Color.Empty;
            this.button5.BackColor = System.Drawing.SystemColors.ControlLight;
            this.button5.BorderColor = System.Drawing.Color.Empty;
            this.button5.ButtonImage = null;
            this.button5.CornerRadius = 6;
            this.button5.DarkColorFactor = 0.25D;
            this.button5.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.button5.DrawWhenDisabled = true;
            this.button5.EndColor = System.Drawing.Color.Empty;
            this.button5.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.button5.LightColorFactor = 0.75D;
            this.button5.Location = new System.Drawing.Point(355, 324);
            this.button5.Name = "button5";
            this.button5.NumberOfSteps = 1;
            this.button5.RoundedEdgePercent = 20D;
            this.button5.Size = new System.Drawing.Size(65, 65);
            this.button5.StartColor = System.Drawing.Color.Empty;
            this.button5.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.button5.TabIndex = 4;
            this.button5.Text = "5";
            this.button5.TextColorDisabled = System.Drawing.Color.Gray;
            this.button5.TextTop = null;
            this.button5.UseVisualStyleBackColor = false;
            this.button5.Click += new System.EventHandler(this.PCellHandler);
            // 
            // button4
            // 
            this.button4.ActualBackColor = System.Drawing.Color.Empty;
            this.button4.BackColor = System.Drawing.SystemColors.ControlLight;
            this.button4.BorderColor = System.Drawing.Color.Empty;
            this.button4.ButtonImage = null;
            this.button4.CornerRadius = 6;
            this.button4.DarkColorFactor = 0.25D;
            this.button4.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.button4.DrawWhenDisabled = true;
            this.button4.EndColor = System.Drawing.Color.Empty;
            this.button4.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.button4.LightColorFactor = 0.75D;
            this.button4.Location = new System.Drawing.Point(284, 324);
            this.button4.Name = "button4";
            this.button4.NumberOfSteps = 1;
            this.button4.RoundedEdgePercent = 20D;
            this.button4.Size = new System.Drawing.Size(65, 65);
            this.button4.StartColor = System.Drawing.Color.Empty;
            this.button4.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.button4.TabIndex = 3;
            this.button4.Text = "4";
            this.button4.TextColorDisabled = System.Drawing.Color.Gray;
            this.button4.TextTop = null;
            this.button4.UseVisualStyleBackColor = false;
            this.button4.Click += new System.EventHandler(this.PCellHandler);
            // 
            // button3
            // 
            this.button3.ActualBackColor = System.Drawing.Color.Empty;
            this.button3.BackColor = System.Drawing.SystemColors.ControlLight;
            this.button3.BorderColor = System.Drawing.Color.Empty;
            this.button3.ButtonImage = null;
            this.button3.CornerRadius = 6;
            this.button3.DarkColorFactor = 0.25D;
            this.button3.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.button3.DrawWhenDisabled = true;
            this.button3.EndColor = System.Drawing.Color.Empty;
            this.button3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.button3.LightColorFactor = 0.75D;
            this.button3.Location = new System.Drawing.Point(426, 258);
            this.button3.Name = "button3";
            this.button3.NumberOfSteps = 1;
            this.button3.RoundedEdgePercent = 20D;
            this.button3.Size = new System.Drawing.Size(65, 65);
            this.button3.StartColor = System.Drawing.Color.Empty;
            this.button3.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.button3.TabIndex = 2;
            this.button3.Text = "3";
            this.button3.TextColorDisabled = System.Drawing.Color.Gray;
            this.button3.TextTop = null;
            this.button3.UseVisualStyleBackColor = false;
            this.button3.Click += new System.EventHandler(this.PCellHandler);
            // 
            // button2
            // 
            this.button2.ActualBackColor = System.Drawing.Color.Empty;
            this.button2.BackColor = System.Drawing.SystemColors.ControlLight;
            this.button2.BorderColor = System.Drawing.Color.Empty;
            this.button2.ButtonImage = null;
            this.button2.CornerRadius = 6;
            this.button2.DarkColorFactor = 0.25D;
            this.button2.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.button2.DrawWhenDisabled = true;
            this.button2.EndColor = System.Drawing.Color.Empty;
            this.button2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.button2.LightColorFactor = 0.75D;
            this.button2.Location = new System.Drawing.Point(355, 258);
            this.button2.Name = "button2";
            this.button2.NumberOfSteps = 1;
            this.button2.RoundedEdgePercent = 20D;
            this.button2.Size = new System.Drawing.Size(65, 65);
            this.button2.StartColor = System.Drawing.Color.Empty;
            this.button2.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.button2.TabIndex = 1;
            this.button2.Text = "2";
            this.button2.TextColorDisabled = System.Drawing.Color.Gray;
            this.button2.TextTop = null;
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Click += new System.EventHandler(this.PCellHandler);
            // 
            // button1
            // 
            this.button1.ActualBackColor = System.Drawing.Color.Empty;
            this.button1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.button1.BorderColor = System.Drawing.Color.Empty;
            this.button1.ButtonImage = null;
            this.button1.CornerRadius = 6;
            this.button1.DarkColorFactor = 0.25D;
            this.button1.DrawForegroundMode = FancyButton.AlohaFancyButton.DrawForegroundModeEnum.Default;
            this.button1.DrawWhenDisabled = true;
            this.button1.EndColor = System.Drawing.Color.Empty;
            this.button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.button1.LightColorFactor = 0.75D;
            this.button1.Location = new System.Drawing.Point(284, 258);
            this.button1.Name = "button1";
            this.button1.NumberOfSteps = 1;
            this.button1.RoundedEdgePercent = 20D;
            this.button1.Size = new System.Drawing.Size(65, 65);
            this.button1.StartColor = System.Drawing.Color.Empty;
            this.button1.Style = FancyButton.AlohaFancyButton.FancyButtonStyle.Rounded;
            this.button1.TabIndex = 0;
            this.button1.Text = "1";
            this.button1.TextColorDisabled = System.Drawing.Color.Gray;
            this.button1.TextTop = null;
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.PCellHandler);
            // 
            // NumberPad
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(798, 598);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "NumberPad";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.VisibleChanged += new System.EventHandler(this.NumberPad_VisibleChanged);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
