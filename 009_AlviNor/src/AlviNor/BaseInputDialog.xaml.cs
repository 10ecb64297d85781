/*
 * Shows an input box over the given Aloha screen rectangle and ends in Done, which closes the
 * window and then raises NotifyActionToTake with the button. Barcode and mag card readers are
 * registered when the window loads and unregistered when it closes, chosen by the InputType at
 * load time. A read is marshalled to the window's dispatcher, fills the box and ends the dialog as
 * Ok.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TelteBex;

namespace AlviNor
{
    /// <summary>
    /// Asks for a card number (or a CE serial number) over the Aloha screen area. While it is open
    /// it takes scans and swipes as the input type allows; a read fills the input and counts as OK.
    /// OK and Cancel close it and report the button to NotifyActionToTake.
    /// </summary>
    public partial class BaseInputDialog : Window
    {
        public delegate void TellmeWhenYouAreDone(ButtonClickedType btnClickedType, bool closeDialog);
        public event TellmeWhenYouAreDone NotifyActionToTake;

        private readonly ILogWriter _debout;
        private InputType _inputType;
        private BarcodeListener _barcodeListener;
        private MagCardListener _magCardListener;

        public BaseInputDialog(AlohaActivityHandler.RECT alohaRect, ILogWriter debout, InputType inputType)
        {
            InitializeComponent();
            _debout = debout;
            _inputType = inputType;
            Left = alohaRect.Left;
            Top = alohaRect.Top;
            Width = alohaRect.Width;
            Height = alohaRect.Height;
            // Registration waits for Loaded, so SetInputType called before the window loads still
            // decides which readers listen; a later call does not change them.
            Loaded += (s, e) => RegisterReaders();
            Closed += (s, e) => UnRegisterReaders();
        }

        public string InputValue
        {
            get { return textBoxInput.Text; }
        }

        public void SetInputType(InputType inputType)
        {
            _inputType = inputType;
        }

        private void RegisterReaders()
        {
            if (_inputType.ShouldRegisterBarcode())
            {
                _barcodeListener = new BarcodeListener { CreaterName = "AlviNor.BaseInputDialog" };
                BarcodeListener.RegisterBarcodeIntercept(_barcodeListener, OnBarcode);
            }
            if (_inputType.ShouldRegisterMagCard())
            {
                _magCardListener = new MagCardListener { CreaterName = "AlviNor.BaseInputDialog" };
                MagCardListener.RegisterMagCardClass(_magCardListener, OnCardRead);
            }
        }

        private void UnRegisterReaders()
        {
            if (_barcodeListener != null) BarcodeListener.UnRegisterBarcodeIntercept(_barcodeListener);
            if (_magCardListener != null) MagCardListener.UnRegisterMagCardClass(_magCardListener);
            _barcodeListener = null;
            _magCardListener = null;
        }

        private void OnBarcode(string barcode, out bool processed)
        {
            OnCardRead(barcode);
            processed = true;
        }

        private void OnCardRead(string value)
        {
            // BeginInvoke queues the work on the window's dispatcher thread, so the text box and
            // Close are touched there whichever thread raised the read.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                textBoxInput.Text = value;
                Done(ButtonClickedType.Ok);
            }));
        }

        private void OnButton(object sender, RoutedEventArgs e)
        {
            // Only a button named Ok counts as Ok, and any other button cancels.
            Done(((Button)sender).Name == "Ok" ? ButtonClickedType.Ok : ButtonClickedType.Cancel);
        }

        private void Done(ButtonClickedType buttonClicked)
        {
            _debout.Write("BaseInputDialog closed with {0}", buttonClicked);
            // Close runs the Closed handler, so the readers are already unregistered when
            // listeners hear of the button; closeDialog is always true here.
            Close();
            if (NotifyActionToTake != null) NotifyActionToTake(buttonClicked, true);
        }
    }
}
