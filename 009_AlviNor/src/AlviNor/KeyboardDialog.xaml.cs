using System.Windows;
using System.Windows.Controls;
using TelteBex;
using AlviNor.Messages;

namespace AlviNor
{
    /// <summary>
    /// Text answer to a host callback (Alphanumeric, Numeric, Email): shows the callback's header and
    /// body over the Aloha screen area. OK is taken only with an answer of the allowed length;
    /// ReturnValue tells OK from Cancel once the window closes.
    /// </summary>
    public partial class KeyboardDialog : Window
    {
        private readonly ILogWriter _debout;
        private readonly CallbackRequestMessage _callbackRequest;

        public KeyboardDialog(AlohaActivityHandler.RECT alohaRect, ILogWriter debout, CallbackRequestMessage callbackRequest)
        {
            InitializeComponent();
            _debout = debout;
            _callbackRequest = callbackRequest;
            textHeader.Text = callbackRequest.HeaderText;
            textBody.Text = callbackRequest.BodyText;
            if (callbackRequest.ResponseMaxLength > 0) textBoxInput.MaxLength = callbackRequest.ResponseMaxLength;
            Left = alohaRect.Left;
            Top = alohaRect.Top;
            Width = alohaRect.Width;
            Height = alohaRect.Height;
        }

        public string InputValue
        {
            get { return textBoxInput.Text; }
        }

        public bool ReturnValue { get; private set; }

        private void OnButton(object sender, RoutedEventArgs e)
        {
            if (((Button)sender).Name == "Ok")
            {
                if (InputValue.Length < _callbackRequest.ResponseMinLength) return;
                ReturnValue = true;
            }
            _debout.Write("KeyboardDialog closed, answered = {0}", ReturnValue);
            Close();
        }
    }
}
