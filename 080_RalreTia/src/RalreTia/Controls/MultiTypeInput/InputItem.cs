/*
 * Shows one labelled input as a row with a value button, a label and a status icon, all bound to
 * an InputItemData. Clicking the button opens a NumberPad or Keyboard chosen by Data.DataType,
 * keeps pumping window messages until that dialog raises DialogDone, then writes its Value1 into
 * Data.Value. That write flows back through the bindings: the button text shows the value, IsSet
 * drives the picture box's Enabled state, and the EnabledChanged handler swaps the icon and the
 * button colour.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RalreTia.Controls.MultiTypeInput
{
    public partial class InputItem : UserControl
    {
        /// <summary>
        /// Set by OnNumberPadDialogDone and polled by the wait loop in Btn_Click.
        /// </summary>
        private bool _NumberPadDialogDone;
        protected Image _OkIcon;
        protected Image _GrayIcon;
        protected IMagCardInterceptor _MagCardInterceptor;
        protected IMagCardHelper _MagCardHelper;
        protected MagcardDataFields _MagcardDataField;

        InputItemData _InputData;
        public InputItemData Data { get { return _InputData; } set { _InputData = value; } }

        TelteBex.ILogWriter _LogWriter;
        public TelteBex.ILogWriter LogWriter { get { return _LogWriter; } private set { _LogWriter = value; } }

        public InputItem(InputItemData data, TelteBex.ILogWriter log, IMagCardInterceptor magCardInterceptor,
            IMagCardHelper magCardHelper, MagcardDataFields magcardDataField)
        {
            LogWriter = log;
            _MagCardInterceptor = magCardInterceptor;
            _MagCardHelper = magCardHelper;
            _MagcardDataField = magcardDataField;
            Initialize(data);
        }

        protected void Initialize(InputItemData data)
        {
            Data = data;
            // The icons are loaded before the bindings are added, so the EnabledChanged handler
            // always has an image to assign when the Enabled binding first pushes IsSet.
            _OkIcon = Properties.Resources.OkIcon;
            _GrayIcon = Properties.Resources.GrayIcon;
            InitializeComponent();

            // Create the data bindings
            Label.DataBindings.Add("Text", Data, "LabelText", false, DataSourceUpdateMode.OnPropertyChanged);
            // With formatting on, a null Value shows Data.DefaultValue as the button text instead,
            // for example before anything has been entered.
            SetValueBtn.DataBindings.Add("Text", Data, "Value", true, DataSourceUpdateMode.OnPropertyChanged, Data.DefaultValue);
            // Subscribed before the Enabled binding is added, so the first value that binding
            // pushes also goes through the handler and sets the starting icon and colour.
            IsSetPictureBox.EnabledChanged += IsSetPictureBox_EnabledChanged;
            IsSetPictureBox.DataBindings.Add("Enabled", Data, "IsSet", false, DataSourceUpdateMode.OnPropertyChanged);
            // Mono's bindings ignore INotifyPropertyChanged, so each change of Data is read in here.
            Data.PropertyChanged += (sender, e) => IsSetPictureBox.DataBindings["Enabled"].ReadValue();
        }

        private void Btn_Click(object sender, EventArgs e)
        {
            // Create the proper input dialog depending on the type of input required
            Color DispCol = Color.White;
            Color KeyboardBackColor = Color.Black;
            Color KeyColour = Color.White;
            Color OKColour = Color.White;
            // Every dialog type gets these options: the item's label as caption and the item's
            // MinLength and MaxLength as length limits. The switch below adds the keypad setting
            // and the input type.
            NumberPadOptions Options = new NumberPadOptions( string.Empty, DispCol, KeyboardBackColor, KeyColour, OKColour );
            Options.MagcardDataField = this._MagcardDataField;
            Options.AdjustLabels = true;
            Options.LabelFont = new Font( "Arial Bold", 20.0f );
            Options.Label1 = Data.LabelText;
            Options.ValidateInputLength = true;
            Options.MinLength = Data.MinLength;
            Options.MaxLength = Data.MaxLength;
            SybeDorInputDialog selectValueDialog = null;
            switch ( Data.DataType )
            {
                case DataType.Numeric:
                    Options.ShowKeypad = true;
                    Options.Type1 = NumberPadOptions.NumberPadTypes.Integer;
                    selectValueDialog = new NumberPad( Options, this.LogWriter, "NumberPad" );
                    (selectValueDialog as NumberPad).ValidateInput(); // You can not call ValidateInput() in the Constructor. It has to be fully constructed before we can access things
                    break;
                case DataType.Alphanumeric:
                    Options.ShowKeypad = true;
                    Options.Type1 = NumberPadOptions.NumberPadTypes.Text;
                    selectValueDialog = new Keyboard( Options, this.LogWriter, "NumberPad" );
                    (selectValueDialog as Keyboard).ValidateInput(); // You can not call ValidateInput() in the Constructor. It has to be fully constructed before we can access things
                    break;
                // The Keyboard gets the card interceptor and helper here and hides its keypad;
                // MagcardNumeric below passes the same objects to a NumberPad that does show its
                // keypad.
                case DataType.MagCard:
                    Options.ShowKeypad = false;
                    Options.Type1 = NumberPadOptions.NumberPadTypes.CreditCard;
                    Options.MagcardDataField = this._MagcardDataField;
                    selectValueDialog = new Keyboard( Options, this.LogWriter, this._MagCardInterceptor, this._MagCardHelper, "Keyboard" );
                    break;
                case DataType.MagcardNumeric:
                    Options.ShowKeypad = true;
                    Options.Type1 = NumberPadOptions.NumberPadTypes.CreditCard;
                    Options.MagcardDataField = this._MagcardDataField;
                    selectValueDialog = new NumberPad( Options, this.LogWriter, this._MagCardInterceptor, this._MagCardHelper, "NumberPad" );
                    break;
            }

            // Show the dialog as non-modal so the spinner is functional, and loop until the NumberPad completes
            selectValueDialog.DialogDone += OnNumberPadDialogDone;
            if ( selectValueDialog is AtgFormBase )
            {
                (selectValueDialog as AtgFormBase).TopMost = true;
            }
            // Show is non-modal, so this method keeps running. The loop calls Application.DoEvents
            // so the dialog keeps getting its messages until DialogDone sets the flag.
            selectValueDialog.Show();
            while ( _NumberPadDialogDone == false )
            {
                Application.DoEvents();
            }

            // Set the value in the data object
            Data.Value = selectValueDialog.Value1;
            // The flag is shared by all clicks. Without this reset, the next click's loop would
            // exit at once and read an unfinished value.
            _NumberPadDialogDone = false;
        }

        private void OnNumberPadDialogDone(AtgDialogDoneArgs DoneArgs)
        {
            _NumberPadDialogDone = true;
        }

        private void IsSetPictureBox_EnabledChanged(object sender, EventArgs e)
        {
            // Enabled mirrors Data.IsSet through the binding, so true means a value is present and
            // shows a green button with the OK icon. False restores the designer's ControlLight
            // colour and the gray icon.
            if ((sender as PictureBox).Enabled)
            {
                SetValueBtn.BackColor = Color.YellowGreen;
                (sender as PictureBox).Image = _OkIcon;
            }
            else
            {
                SetValueBtn.BackColor = System.Drawing.SystemColors.ControlLight;
                (sender as PictureBox).Image = _GrayIcon;
            }
        }
    }
}
