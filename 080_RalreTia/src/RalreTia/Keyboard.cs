/*
 * Collects up to five values on a keyboard form, one field at a time, and hands them back as
 * Value1 to Value5. The options decide which fields exist, each field's type (currency, password
 * or plain) and its default; a field whose label is empty is hidden and left out of the working
 * lists. Key presses from the symbol keyboard or the number buttons update a per-field string
 * list, and UpdateLabels redraws the current field with a trailing "<<" marker. OK moves
 * _currentIndex forward, and after the last field it copies the values out and closes the dialog.
 * A card swipe or a scan closes the dialog at once with its data in Value1, and every time the
 * form becomes visible the fields go back to their defaults.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using TelteBex;

using FancyButton;

namespace RalreTia
{
   [System.Runtime.InteropServices.ComVisible(false)]
   public class Keyboard : AtgFormBase, SybeDorInputDialog
   {
      /// <summary>
      /// Value labels of the configured fields only, in display order; the same index addresses
      /// _strValues, _lblLabels and _numberPadTypes, and _currentIndex points into all of them.
      /// </summary>
      private List<Label> _lblValues;
      private List<Label> _lblLabels;
      /// <summary>
      /// Text entered so far for each configured field; for a currency field it holds
      /// _keyboardMoney.ToString() rather than the formatted display.
      /// </summary>
      private List<string> _strValues;
      /// <summary>
      /// Display text of each configured field's default, captured once at setup and copied back
      /// into _strValues on every show.
      /// </summary>
      private List<string> _strOriginalValues;
      private List<NumberPadOptions.NumberPadTypes> _numberPadTypes;

      /// <summary>
      /// True while the current field still shows a prefilled value; the next key press then
      /// empties the field instead of appending to it.
      /// </summary>
      private bool _isDefault = false;
      /// <summary>
      /// When set and the current field is empty, the OK button reads "#" and pressing it appends
      /// "#" instead of advancing; _isPoundKeyHit tracks that state.
      /// </summary>
      private bool _togglePoundKey;
      private bool _isPoundKeyHit = false;

      /// <summary>
      /// Field being edited; it reaches _lblValues.Count once every field is confirmed, which is
      /// what ends input in OK.
      /// </summary>
      private int _currentIndex = 0;
      /// <summary>
      /// Running amount for a currency field, built from cents: each digit shifts the amount one
      /// place left and adds the digit as hundredths.
      /// </summary>
      private double _keyboardMoney;
      /// <summary>
      /// Static, so every Keyboard instance shares this lock for the button handlers.
      /// </summary>
      private static readonly Object _locker = new Object();

      private NumberPadOptions _options;

      /// <summary>
      /// Raw track or scan data from the last swipe or scan; cleared on each show.
      /// </summary>
      public string MagcardTrackData { get; private set; }
      public string MagCardAccountNumber { get; private set; }
      /// <summary>
      /// Set to Value1 when input is finished through OK and the value did not come from a scan.
      /// </summary>
      public string TransactionReceiptNumber { get; private set; }

      /// <summary>
      /// Also takes swipes and scans from the POS: a MagCardListener registers with the
      /// interceptor while the dialog is shown, and the helper decides which to take.
      /// </summary>
      public Keyboard(NumberPadOptions options, TelteBex.ILogWriter log, IMagCardInterceptor magCardInterceptor, IMagCardHelper magCardHelper, string createdBy = "Keyboard")
          : this(options, log, createdBy)
      {
          SetMagCardInterception(typeof(MagCardListener), magCardInterceptor, magCardHelper);
      }

      public Keyboard(NumberPadOptions options, ILogWriter log, string createdBy = "NumberPad")
          : base(log, createdBy)
      {
         _lblValues = new List<Label>();
         _strValues = new List<string>();
         _strOriginalValues = new List<string>();
         _lblLabels = new List<Label>();
         _numberPadTypes = new List<NumberPadOptions.NumberPadTypes>();

         // Controls must exist before InitializeOptions writes to them, and the handlers below are
         // attached only after the defaults have been set up.
         InitializeComponent();
         InitializeOptions(options);

         this.LogWriter.Write("NumberPad Enter...");
         this.Load += new EventHandler(Keyboard_Load);
         this.FormClosing += new FormClosingEventHandler(Dialog_FormClosing);
         this.VisibleChanged += new EventHandler(Keyboard_VisibleChanged);
      }

      private void Dialog_FormClosing(object sender, FormClosingEventArgs e)
      {
         // Disabling Cancel while closing keeps a second press from reaching DialogCancel.
         buttonCancel.Enabled = false;
      }

      public string Message
      {
         // The getter returns the option's message, not the text that the setter last placed on
         // lblMessage.
         get
         {
            return _options.Message;
         }
         set
         {
            lblMessage.Text = value;
            // AutoSize must be set before the width is read, so that the centring below uses the
            // width of the new text; for example, a parent 774 wide and a label 200 wide give x =
            // 287.
            lblMessage.AutoSize = true;  // Container will resize label to world
            int offset = 0;
            // In full-screen mode the message moves down three font heights, matching the layout
            // in AdjustControls.
            if (_options.ShowGroupboxFullScreen && _options.LabelFont != null)
            {
               offset = _options.LabelFont.Height * 3;
            }
            int width = lblMessage.Parent.Width;
            lblMessage.Location = new Point((width - lblMessage.Width) / 2, offset);
            this.Refresh();
         }
      }

      private void AdjustControls()
      {
         // Runs only with a label font and AdjustLabels set; otherwise the designer positions
         // stay.
         if (_options == null || _options.LabelFont == null || !_options.AdjustLabels) return;
         int offset = 0;
         if (_options.ShowGroupboxFullScreen)
         {
            offset = _options.LabelFont.Height * 3;
         }
         int width = lblMessage.Parent.Width;
         lblMessage.Location = new Point((width - lblMessage.Width) / 2, offset);

         // Field rows start two font heights below the message's top edge, and each later row is
         // one font height lower.
         offset += 2 * _options.LabelFont.Height;  // Add the height of the message lable and space

         for (int count1 = 0; count1 < _lblLabels.Count; count1++)
         {
            var oLabel = this._lblLabels[count1];
            oLabel.AutoSize = true;
            var oValue = this._lblValues[count1];
            oValue.AutoSize = true;   // Container will resize label to world

            // Each row is centred on the parent: the label's right edge ends one font height left
            // of the centre line and the value starts one font height right of it; width 774, font
            // height 20 and a label 100 wide give label x = 267 and value x = 407.
            oLabel.Location = new Point(width / 2 - (_options.LabelFont.Height + oLabel.Width), offset);
            oValue.Location = new Point(width / 2 + _options.LabelFont.Height, offset);

            offset += _options.LabelFont.Height;
         }
      }

      private void Keyboard_Load(object sender, EventArgs e)
      {
         if (_options.ShowGroupboxFullScreen)
         {
            // Docking first lets AdjustControls centre against the filled width.
            groupBox1.Dock = DockStyle.Fill;
         }
         AdjustControls();
      }

      private void InitializeOptions(NumberPadOptions options)
      {
         _options = options;

         pbLogo.Image = options.GetLogo();
         lblMessage.Text = options.Message;

         options.SetTextColorOnControl(this.Controls);

         this.BackColor = options.Background;
         // A background image replaces the group box gradient; the gradient colours are applied
         // only when no image is given.
         if (options.BackgroundIamge != null)
         {
            this.BackgroundImage = options.BackgroundIamge;
            this.BackgroundImageLayout = ImageLayout.Stretch;
         }
         else
         {
            groupBox1.GradientFrom = options.GradientStart;
            groupBox1.GradientTo = options.GradientEnd;
         }

         // Clears the designer placeholder text so that unset fields start blank.
         lblValue1.Text = string.Empty;
         lblValue2.Text = string.Empty;
         lblValue3.Text = string.Empty;
         lblValue4.Text = string.Empty;
         lblValue5.Text = string.Empty;

         if (options.LabelFont != null)
         {
            Label[] labels = new Label[] { lblMessage, lblLabel1, lblLabel2, lblLabel3, lblLabel4, lblLabel5, lblValue1, lblValue2, lblValue3, lblValue4, lblValue5 };
            AdjustFontAndLabelSize(options.LabelFont, options.AdjustLabels, labels);
         }

         // Fields are added in this order and empty labels are skipped, so list index 1 may belong
         // to Label3 when Label2 is unset; OK undoes this mapping.
         AddLabelValue(options.Label1, lblLabel1, lblValue1, options.Type1, options.Default1);
         AddLabelValue(options.Label2, lblLabel2, lblValue2, options.Type2, options.Default2);
         AddLabelValue(options.Label3, lblLabel3, lblValue3, options.Type3, options.Default3);
         AddLabelValue(options.Label4, lblLabel4, lblValue4, options.Type4, options.Default4);
         AddLabelValue(options.Label5, lblLabel5, lblValue5, options.Type5, options.Default5);

         // The working values start as the default display texts, such as "$5.00" for a currency
         // default of 5.
         _strValues.AddRange(_strOriginalValues);

         // Runs with _currentIndex at 0, so the first field's default is parsed and marked as
         // default.
         TogglePoundKey(options.TogglePoundKey);

         // Without the keypad, the OK button is hidden as well; card or scan input can still close
         // the dialog.
         if (!options.ShowKeypad)
         {
            kbsKeyboard.Hide();
            buttonCellOK.Hide();
         }

         kbsKeyboard.TextChanged += new EventHandler(kbsKeyboard_TextChanged);
         options.SetButtonStyleOnControl(this.Controls);
      }

      private void AdjustFontAndLabelSize(Font myFont, bool adjustLabels, Label[] labels)
      {
         foreach (Label oLabel in labels)
         {
            oLabel.Font = myFont;
            if (adjustLabels)
            {
               oLabel.AutoSize = true;
            }
         }
      }

      private void TogglePoundKey(bool togglePoundKey)
      {
         // If the current field has text, it is treated as a default to replace, and ConvertMoney
         // loads it into _keyboardMoney.
         if (_currentIndex < _lblValues.Count)
         {
            if (!String.IsNullOrEmpty(_lblValues[_currentIndex].Text))
            {
               _isDefault = true;
            }
            ConvertMoney();
         }

         _togglePoundKey = togglePoundKey;
         // "#" mode is entered only on an empty field; a prefilled field keeps "OK".
         if (_togglePoundKey && _currentIndex < _lblValues.Count && String.IsNullOrEmpty(_lblValues[_currentIndex].Text))
         {
            _isPoundKeyHit = true;
            buttonCellOK.Text = "#";
         }

         UpdateLabels();
      }

      /// <summary>
      /// Raises when enter a key in the keyboard
      /// </summary>
      private void kbsKeyboard_TextChanged(object sender, EventArgs e)
      {
         LogWriter.WriteFunctionStart(StringTableDebugLogging.EventHandler, "kbsKeyboard_TextChanged", sender, e);
         // The first key typed after a default wipes the old value and resets the amount.
         if (_isDefault)
         {
            _strValues[_currentIndex] = string.Empty;
            _keyboardMoney = 0;
            _isDefault = false;
         }

         if (_numberPadTypes[_currentIndex] == NumberPadOptions.NumberPadTypes.Currency)
         {
            if (string.IsNullOrEmpty(kbsKeyboard.Text))
            {
               _keyboardMoney = 0;
               _strValues[_currentIndex] = "";
               _lblValues[_currentIndex].Text = string.Empty;
               UpdateLabels();
            }
            else
            {
               // Only the last character of the keyboard text is read: with 1.23 entered, typing
               // '4' gives 12.34. A non-digit leaves the amount unchanged but still rewrites the
               // stored value.
               char lastKey = kbsKeyboard.Text[kbsKeyboard.Text.Length - 1];
               if (lastKey >= '0' && lastKey <= '9')
               {
                  _keyboardMoney = 10 * _keyboardMoney;
                  _keyboardMoney += (lastKey - '0') * 0.01;
               }
               _strValues[_currentIndex] = _keyboardMoney.ToString();
               UpdateLabels();
            }
         }
         else
         {
            // A non-currency field takes the whole keyboard text, replacing what was stored.
            ConvertMoney();
            _strValues[_currentIndex] = kbsKeyboard.Text;
            UpdateLabels();
         }
         ValidateInput();
         LogWriter.WriteFunctionEnd(StringTableDebugLogging.EventHandler, "kbsKeyboard_TextChanged");
      }

      public void ValidateInput()
      {
         if (_options.ValidateInputLength)
         {
            // Checks only the current field's value; on failure, OK is disabled until a later key
            // press makes the length pass.
            if (!_options.ValidateLength(this._strValues[_currentIndex]))
            {
               buttonCellOK.Enabled = false;
               Message = "Input text has incorrect length";
               lblMessage.ForeColor = Color.Red;
            }
            else
            {
               lblMessage.ForeColor = SystemColors.ControlText;
               Message = String.Empty;
               buttonCellOK.Enabled = true;
            }
         }
      }


      public override void MagCardHandler()
      {
         LogWriter.Write("Keyboard.MagCardHandler Fired");

         MagCardAccountNumber = GetMagCardData();
         // Strips the trailing '?' and leading ';' that frame swipe data before the number is
         // shown and returned.
         MagCardAccountNumber = MagCardAccountNumber.TrimEnd(new char[] { '?' });
         MagCardAccountNumber = MagCardAccountNumber.TrimStart(new char[] { ';' });

         lblValue1.Text = MagCardAccountNumber;
         // Only Value1 is set; the other values keep the empty state from the last show, because
         // this path does not run through OK.
         Value1 = MagCardAccountNumber;

         // Lets the label repaint before the dialog closes.
         Application.DoEvents();

         MagcardTrackData = MagCardData.TrackData;

         this.DialogOK();
      }

      private string GetMagCardData()
      {
         MagcardDataFields field = _options.MagcardDataField;
         // Any field setting other than CardNumber reads the Track 2 data.
         if (field == MagcardDataFields.CardNumber)
         {
            return MagCardData.CardNumber;
         }

         else // default field used when MagcardDataFields.Track2
         {
            return MagCardData.Track2Info;
         }
      }

      /// <summary>
      /// Set by BarCodeHandler and read in OK, where it stops TransactionReceiptNumber from being
      /// filled; reset on each show.
      /// </summary>
      private bool _isBarcode = false;

      public override void BarCodeHandler()
      {
         LogWriter.Write("BarCodeHandler Fired");
         LogWriter.Write("BarCode {0}", MagCardData.TrackData);

         _isBarcode = true;
         lblValue1.Text = MagCardData.TrackData;
         Value1 = MagCardData.TrackData;

         Application.DoEvents();

         MagcardTrackData = MagCardData.TrackData;
         this.DialogOK();
      }

      private void ConvertMoney()
      {
         // The label text includes the "<<" marker and possibly a "$" sign; both are removed so
         // that "$12.34<<" parses as 12.34.
         string strTemp = _lblValues[_currentIndex].Text;
         if (strTemp.EndsWith("<<"))
         {
            strTemp = strTemp.Substring(0, strTemp.Length - 2);
         }

         strTemp = strTemp.TrimStart(new char[] { '$' });
         _lblValues[_currentIndex].Text = strTemp;
         try
         {
            _keyboardMoney = Convert.ToDouble(strTemp);
         }
         catch (Exception)
         {
            _keyboardMoney = 0.00;
         }
         // Redraws the field and puts the marker back.
         UpdateLabels();
      }

      /// <summary>
      /// Update display label when you enter data using NumberPad keyboard
      /// </summary>
      private void UpdateLabels()
      {
         UpdateValues();
         if (_currentIndex < _lblValues.Count)
         {
            // The marker shows which field is being edited; ConvertMoney strips it again before
            // parsing.
            _lblValues[_currentIndex].Text += "<<";
         }
      }

      /// <summary>
      /// Update display label when you enter data using NumberPad keyboard
      /// </summary>
      private void UpdateValues()
      {
         // Past the last field, as after the final OK, there is nothing to redraw.
         if (_currentIndex >= _numberPadTypes.Count) return;

         switch (_numberPadTypes[_currentIndex])
         {
            case NumberPadOptions.NumberPadTypes.Currency:
               // Currency shows two decimals, so an amount of 5 displays as "$5.00".
               _lblValues[_currentIndex].Text = String.Format("${0:0.00}", _keyboardMoney);
               break;
            case NumberPadOptions.NumberPadTypes.Password:
               // Password fields show one '*' for each stored character.
               _lblValues[_currentIndex].Text = new string('*', _strValues[_currentIndex].Length);
               break;
            default:
               _lblValues[_currentIndex].Text = _strValues[_currentIndex];
               break;
         }
      }

      private void NumberButtonClick(object sender, EventArgs e)
      {
         LogWriter.WriteFunctionStart("NumberButtonClick");

         lock (_locker)
         {
            if (_isDefault)
            {
               _strValues[_currentIndex] = string.Empty;
               _keyboardMoney = 0;
               _isDefault = false;
            }

            AlohaFancyButton b = (AlohaFancyButton)sender;
            // The button text is the digit: with 0.12 stored, pressing "3" gives 1.23.
            if (_numberPadTypes[_currentIndex] == NumberPadOptions.NumberPadTypes.Currency)
            {
               _keyboardMoney = 10 * _keyboardMoney;
               _keyboardMoney += Convert.ToDouble(b.Text) * 0.01;
               _strValues[_currentIndex] = _keyboardMoney.ToString();
               UpdateLabels();
            }
            else
            {
               // For other types, the label is first stripped of its marker, then the digit is
               // appended to the stored string.
               ConvertMoney();
               _strValues[_currentIndex] += b.Text;
               UpdateLabels();
            }

            // Once a digit is typed, "#" mode ends and the button goes back to "OK".
            if (_togglePoundKey && _isPoundKeyHit)
            {
               _isPoundKeyHit = false;
               buttonCellOK.Text = "OK";
            }
         }

         LogWriter.WriteFunctionEnd("NumberButtonClick");
      }

      private void ButtonX_Click(object sender, EventArgs e)
      {
         lock (_locker)
         {
            // An empty field in "#" mode shows "#" again, so that "#" can be the first character.
            if (_togglePoundKey && !_isPoundKeyHit)
            {
               buttonCellOK.Text = "#";
               _isPoundKeyHit = true;
            }

            _keyboardMoney = 0;
            _strValues[_currentIndex] = "";
            _lblValues[_currentIndex].Text = string.Empty;
            UpdateLabels();
         }

         LogWriter.Write("Clear");
      }

      private void OK(object sender, EventArgs e)
      {
         lock (_locker)
         {
            // In "#" mode the sender is the OK button, whose text is "#", so "#" is appended and
            // the field stays current.
            if (_togglePoundKey && _isPoundKeyHit)
            {
               AlohaFancyButton b = (AlohaFancyButton)sender;
               ConvertMoney();
               _strValues[_currentIndex] += b.Text;
               UpdateLabels();
               _isPoundKeyHit = false;
               buttonCellOK.Text = "OK";
               return;
            }

            ConvertMoney();

            // The handler is detached so that clearing the keyboard text cannot reach
            // kbsKeyboard_TextChanged and overwrite the confirmed value.
            kbsKeyboard.TextChanged -= kbsKeyboard_TextChanged;
            kbsKeyboard.ClearText();
            kbsKeyboard.TextChanged += kbsKeyboard_TextChanged;
            _currentIndex += 1;
            _keyboardMoney = 0;
            if (_currentIndex >= _lblValues.Count)
            {
               int indexVisible = 0;
               Value1 = string.Empty;
               Value2 = string.Empty;
               Value3 = string.Empty;
               Value4 = string.Empty;
               Value5 = string.Empty;
               // Maps the compacted list back to slot numbers: with Label1 and Label3 set,
               // _strValues[0] goes to Value1, _strValues[1] goes to Value3, and Value2 stays
               // empty.
               if (!string.IsNullOrEmpty(_options.Label1))
               {
                  Value1 = _strValues[indexVisible];
                  indexVisible += 1;
               }
               if (!string.IsNullOrEmpty(_options.Label2))
               {
                  Value2 = _strValues[indexVisible];
                  indexVisible += 1;
               }
               if (!string.IsNullOrEmpty(_options.Label3))
               {
                  Value3 = _strValues[indexVisible];
                  indexVisible += 1;
               }
               if (!string.IsNullOrEmpty(_options.Label4))
               {
                  Value4 = _strValues[indexVisible];
                  indexVisible += 1;
               }
               if (!string.IsNullOrEmpty(_options.Label5))
               {
                  Value5 = _strValues[indexVisible];
                  indexVisible += 1;
               }

               if (!_isBarcode)
               {
                  TransactionReceiptNumber = this.Value1;
               }

               this.DialogOK();
            }
            else
            {
               // When the next field has a default, it is parsed and marked, so the first key
               // replaces it rather than extending it.
               if (!string.IsNullOrEmpty(_lblValues[_currentIndex].Text))
               {
                  ConvertMoney();
                  _isDefault = true;
               }
               UpdateLabels();
            }
         }

      }

      private void ButtonCancel_Click(object sender, EventArgs e)
      {
         this.DialogCancel();
      }

      /// <summary>
      /// Filled by OK from the visible fields, or Value1 alone by a swipe or scan; emptied on every
      /// show.
      /// </summary>
      public string Value1 { get; private set; }
      public string Value2 { get; private set; }
      public string Value3 { get; private set; }
      public string Value4 { get; private set; }
      public string Value5 { get; private set; }

      private void UpdateLabel(Label oLabel, List<string> values, int pos)
      {
         // An index beyond the list yields an empty label instead of an exception.
         if (values.Count <= pos)
         {
            oLabel.Text = string.Empty;
         }
         else
         {
            oLabel.Text = values[pos];
         }
      }

      /// <summary>
      /// Update the data from NumberPadOptions into different
      /// labels
      /// </summary>
      private void AddLabelValue(string label, Label lblLabel, Label lblValue, NumberPadOptions.NumberPadTypes type, string defaultValue)
      {
         if (!string.IsNullOrEmpty(label))
         {
            lblLabel.Text = label;
            _lblValues.Add(lblValue);
            _lblLabels.Add(lblLabel);
            _numberPadTypes.Add(type);

            if (!string.IsNullOrEmpty(defaultValue))
            {
               if (type == NumberPadOptions.NumberPadTypes.Currency)
               {
                  double temp = Convert.ToDouble(defaultValue);
                  lblValue.Text = String.Format("${0:0.00}", temp);
               }
               else
               {
                  lblValue.Text = defaultValue;
               }
            }
            // The displayed text, not the raw default, is what gets stored as the original value.
            _strOriginalValues.Add(lblValue.Text);
         }
         else
         {
            lblLabel.Visible = false;
            lblValue.Visible = false;
         }
      }

      private void Keyboard_VisibleChanged(Object sender, EventArgs e)
      {
         Keyboard oKeyboard = sender as Keyboard;
         // Only showing the form resets it, so one instance can be shown again with fresh
         // defaults; hiding changes nothing.
         if (oKeyboard != null && oKeyboard.Visible == true)
         {
            _strValues.Clear();
            _strValues.AddRange(_strOriginalValues);
            for (int i = 0; i < _lblValues.Count; i++)
            {
               this.UpdateLabel(_lblValues[i], _strValues, i);
            }

            _currentIndex = 0;
            Value1 = string.Empty;
            Value2 = string.Empty;
            Value3 = string.Empty;
            Value4 = string.Empty;
            Value5 = string.Empty;

            MagCardAccountNumber = string.Empty;
            MagcardTrackData = string.Empty;
            TransactionReceiptNumber = string.Empty;
            _isBarcode = false;

            _isDefault = false;
            _isPoundKeyHit = false;
            buttonCellOK.Text = "OK";
            // Reapplies "#" mode and default handling to the first field after the reset.
            TogglePoundKey(_togglePoundKey);

            if (kbsKeyboard != null)
            {
               kbsKeyboard.ClearText();
            }
         }
      }

      /// <summary>
      /// Forwards the interface's Tag to the form's own Tag.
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
         get
         {
            return this.DialogResult;
         }
      }

      protected override void Dispose(bool disposing)
      {
         // Releases the components container, if one exists, before the base form is disposed.
         if (disposing && (components != null))
         {
            components.Dispose();
         }

         base.Dispose(disposing);
      }

      private IContainer components = null;
      private RoundedGroupBox groupBox1;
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
      private Keyboard_Symbols kbsKeyboard;
      private AlohaFancyButton buttonCancel;
      private AlohaFancyButton buttonCellOK;

      /// <summary>
      /// Builds the fixed layout: five label and value rows in the group box, with the keyboard
      /// below them. The OK button has DialogResult None, so the form stays open until the code
      /// calls DialogOK; Cancel has DialogResult.Cancel and also calls DialogCancel.
      /// </summary>
      private void InitializeComponent()
      {
         ComponentResourceManager resources = new ComponentResourceManager(typeof(Keyboard));
         this.groupBox1 = new RoundedGroupBox();
         this.kbsKeyboard = new Keyboard_Symbols();
         this.buttonCancel = new AlohaFancyButton();
         this.lblValue5 = new Label();
         this.lblLabel5 = new Label();
         this.lblValue2 = new Label();
         this.lblLabel2 = new Label();
         this.lblValue3 = new Label();
         this.lblLabel3 = new Label();
         this.lblValue4 = new Label();
         this.lblLabel4 = new Label();
         this.lblValue1 = new Label();
         this.lblLabel1 = new Label();
         this.lblMessage = new Label();
         this.pbLogo = new PictureBox();
         this.buttonCellOK = new AlohaFancyButton();
         this.groupBox1.SuspendLayout();
         ((ISupportInitialize)(this.pbLogo)).BeginInit();
         this.SuspendLayout();

         this.groupBox1.BackColor = Color.Transparent;
         this.groupBox1.Controls.Add(this.kbsKeyboard);
         this.groupBox1.Controls.Add(this.buttonCancel);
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
         this.groupBox1.CornerRadius = 10F;
         this.groupBox1.DashPattern = new float[] { 5F, 5F };
         this.groupBox1.GradientAngle = 90F;
         this.groupBox1.GradientFrom = Color.Transparent;
         this.groupBox1.GradientTo = Color.Transparent;
         this.groupBox1.GroupBackColor = Color.Transparent;
         this.groupBox1.GroupBorderColor = Color.Transparent;
         this.groupBox1.GroupBorderWidth = 1;
         this.groupBox1.GroupFillType = RoundedGroupBox.FillType.LinearGradient;
         this.groupBox1.GroupLineStyle = DashStyle.Solid;
         this.groupBox1.Location = new Point(12, 4);
         this.groupBox1.MinimumSize = new Size(55, 0);
         this.groupBox1.Name = "groupBox1";
         this.groupBox1.SettingsName = "";
         this.groupBox1.Size = new Size(774, 582);
         this.groupBox1.TabbedGroupBoxText = false;
         this.groupBox1.TabIndex = 49;
         this.groupBox1.TabStop = false;

         this.kbsKeyboard.AutoSize = true;
         this.kbsKeyboard.BackColor = Color.Transparent;
         this.kbsKeyboard.Location = new Point(40, 235);
         this.kbsKeyboard.MaximumSize = new Size(900, 500);
         this.kbsKeyboard.MinimumSize = new Size(675, 300);
         this.kbsKeyboard.Name = "kbsKeyboard";
         this.kbsKeyboard.Size = new Size(678, 300);
         this.kbsKeyboard.TabIndex = 63;

         this.buttonCancel.ActualBackColor = Color.Empty;
         this.buttonCancel.BackColor = SystemColors.ControlLight;
         this.buttonCancel.BackgroundImage = ((Image)(resources.GetObject("buttonCancel.BackgroundImage")));
         this.buttonCancel.BackgroundImageLayout = ImageLayout.None;
         this.buttonCancel.BorderColor = Color.Empty;
         this.buttonCancel.ButtonImage = null;
         this.buttonCancel.CornerRadius = 6;
         this.buttonCancel.DarkColorFactor = 0.25D;
         this.buttonCancel.DialogResult = DialogResult.Cancel;
         this.buttonCancel.DrawForegroundMode = AlohaFancyButton.DrawForegroundModeEnum.Default;
         this.buttonCancel.DrawWhenDisabled = true;
         this.buttonCancel.EndColor = Color.Empty;
         this.buttonCancel.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
         this.buttonCancel.IndicateSelectedButton = false;
         this.buttonCancel.LightColorFactor = 0.75D;
         this.buttonCancel.Location = new Point(392, 537);
         this.buttonCancel.Name = "buttonCancel";
         this.buttonCancel.NumberOfSteps = 1;
         this.buttonCancel.RoundedEdgePercent = 20D;
         this.buttonCancel.Size = new Size(105, 45);
         this.buttonCancel.StartColor = Color.Empty;
         this.buttonCancel.Style = AlohaFancyButton.FancyButtonStyle.Rounded;
         this.buttonCancel.TabIndex = 47;
         this.buttonCancel.Text = "Cancel";
         this.buttonCancel.TextColorDisabled = Color.Gray;
         this.buttonCancel.TextTop = null;
         this.buttonCancel.UseVisualStyleBackColor = false;
         this.buttonCancel.Click += new EventHandler(this.ButtonCancel_Click);

         this.lblValue5.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
         this.lblValue5.Location = new Point(399, 214);
         this.lblValue5.Name = "lblValue5";
         this.lblValue5.Size = new Size(357, 18);
         this.lblValue5.TabIndex = 62;
         this.lblValue5.Text = "Value 5";
         this.lblValue5.TextAlign = ContentAlignment.MiddleLeft;

         this.lblLabel5.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
         this.lblLabel5.Location = new Point(19, 214);
         this.lblLabel5.Name = "lblLabel5";
         this.lblLabel5.Size = new Size(357, 18);
         this.lblLabel5.TabIndex = 61;
         this.lblLabel5.Text = "Label 5";
         this.lblLabel5.TextAlign = ContentAlignment.MiddleRight;

         this.lblValue2.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
         this.lblValue2.Location = new Point(399, 130);
         this.lblValue2.Name = "lblValue2";
         this.lblValue2.Size = new Size(357, 18);
         this.lblValue2.TabIndex = 60;
         this.lblValue2.Text = "Value 2";
         this.lblValue2.TextAlign = ContentAlignment.MiddleLeft;

         this.lblLabel2.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
         this.lblLabel2.Location = new Point(19, 130);
         this.lblLabel2.Name = "lblLabel2";
         this.lblLabel2.Size = new Size(357, 18);
         this.lblLabel2.TabIndex = 59;
         this.lblLabel2.Text = "Label 2";
         this.lblLabel2.TextAlign = ContentAlignment.MiddleRight;

         this.lblValue3.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
         this.lblValue3.Location = new Point(399, 158);
         this.lblValue3.Name = "lblValue3";
         this.lblValue3.Size = new Size(357, 18);
         this.lblValue3.TabIndex = 58;
         this.lblValue3.Text = "Value 3";
         this.lblValue3.TextAlign = ContentAlignment.MiddleLeft;

         this.lblLabel3.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
         this.lblLabel3.Location = new Point(19, 158);
         this.lblLabel3.Name = "lblLabel3";
         this.lblLabel3.Size = new Size(357, 18);
         this.lblLabel3.TabIndex = 57;
         this.lblLabel3.Text = "Label 3";
         this.lblLabel3.TextAlign = ContentAlignment.MiddleRight;

         this.lblValue4.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
         this.lblValue4.Location = new Point(399, 186);
         this.lblValue4.Name = "lblValue4";
         this.lblValue4.Size = new Size(357, 18);
         this.lblValue4.TabIndex = 56;
         this.lblValue4.Text = "Value 4";
         this.lblValue4.TextAlign = ContentAlignment.MiddleLeft;

         this.lblLabel4.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
         this.lblLabel4.Location = new Point(19, 186);
         this.lblLabel4.Name = "lblLabel4";
         this.lblLabel4.Size = new Size(357, 18);
         this.lblLabel4.TabIndex = 55;
         this.lblLabel4.Text = "Label 4";
         this.lblLabel4.TextAlign = ContentAlignment.MiddleRight;

         this.lblValue1.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
         this.lblValue1.Location = new Point(399, 102);
         this.lblValue1.Name = "lblValue1";
         this.lblValue1.Size = new Size(357, 18);
         this.lblValue1.TabIndex = 54;
         this.lblValue1.Text = "Value 1";
         this.lblValue1.TextAlign = ContentAlignment.MiddleLeft;

         this.lblLabel1.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
         this.lblLabel1.Location = new Point(19, 102);
         this.lblLabel1.Name = "lblLabel1";
         this.lblLabel1.Size = new Size(357, 18);
         this.lblLabel1.TabIndex = 53;
         this.lblLabel1.Text = "Label 1";
         this.lblLabel1.TextAlign = ContentAlignment.MiddleRight;

         this.lblMessage.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
         this.lblMessage.Location = new Point(6, 78);
         this.lblMessage.Name = "lblMessage";
         this.lblMessage.Size = new Size(762, 24);
         this.lblMessage.TabIndex = 52;
         this.lblMessage.Text = "Dialog Message";
         this.lblMessage.TextAlign = ContentAlignment.MiddleCenter;

         this.pbLogo.Location = new Point(10, 0);
         this.pbLogo.Name = "pbLogo";
         this.pbLogo.Size = new Size(758, 75);
         this.pbLogo.SizeMode = PictureBoxSizeMode.CenterImage;
         this.pbLogo.TabIndex = 51;
         this.pbLogo.TabStop = false;

         this.buttonCellOK.ActualBackColor = Color.Empty;
         this.buttonCellOK.BackColor = SystemColors.ControlLight;
         this.buttonCellOK.BorderColor = Color.Empty;
         this.buttonCellOK.ButtonImage = null;
         this.buttonCellOK.CornerRadius = 6;
         this.buttonCellOK.DarkColorFactor = 0.25D;
         this.buttonCellOK.DialogResult = DialogResult.None;
         this.buttonCellOK.DrawForegroundMode = AlohaFancyButton.DrawForegroundModeEnum.Default;
         this.buttonCellOK.DrawWhenDisabled = true;
         this.buttonCellOK.EndColor = Color.Empty;
         this.buttonCellOK.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
         this.buttonCellOK.ForeColor = Color.Green;
         this.buttonCellOK.IndicateSelectedButton = false;
         this.buttonCellOK.LightColorFactor = 0.75D;
         this.buttonCellOK.Location = new Point(281, 537);
         this.buttonCellOK.Name = "buttonCellOK";
         this.buttonCellOK.NumberOfSteps = 1;
         this.buttonCellOK.RoundedEdgePercent = 20D;
         this.buttonCellOK.Size = new Size(105, 45);
         this.buttonCellOK.StartColor = Color.Empty;
         this.buttonCellOK.Style = AlohaFancyButton.FancyButtonStyle.Rounded;
         this.buttonCellOK.TabIndex = 50;
         this.buttonCellOK.Text = "OK";
         this.buttonCellOK.TextColorDisabled = Color.Gray;
         this.buttonCellOK.TextTop = null;
         this.buttonCellOK.UseVisualStyleBackColor = false;
         this.buttonCellOK.Click += new EventHandler(this.OK);

         this.AutoScaleDimensions = new SizeF(6F, 13F);
         this.AutoScaleMode = AutoScaleMode.Font;
         this.BackColor = SystemColors.Window;
         this.ClientSize = new Size(798, 598);
         this.Controls.Add(this.groupBox1);
         this.FormBorderStyle = FormBorderStyle.FixedSingle;
         this.Name = "Keyboard";
         this.StartPosition = FormStartPosition.CenterScreen;
         this.groupBox1.ResumeLayout(false);
         this.groupBox1.PerformLayout();
         ((ISupportInitialize)(this.pbLogo)).EndInit();
         this.ResumeLayout(false);
      }
   }
}
