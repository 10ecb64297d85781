/*
 * Shows a message in a borderless, topmost WPF window placed exactly over a given RECT, with
 * either an OK button or a Yes/No pair. SetData fills in the text, picks the buttons and applies
 * the geometry, so one window object can be reused for several messages. Each button handler and a
 * click on the grid store the choice in a field, which ButtonClickedTypeValue exposes, and then
 * hide the window instead of closing it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static AlviNor.AlohaActivityHandler;

namespace AlviNor
{
    /// <summary>
    /// Interaction logic for MessageDialog.xaml
    /// </summary>
    public partial class MessageDialog : Window
    {
        /// <summary>
        /// Starts as Ok, but SetData does not reset it, so a reused dialog keeps the previous
        /// answer until a button or grid click overwrites it.
        /// </summary>
        ButtonClickedType _buttonClickedType = ButtonClickedType.Ok;
        /// <summary>
        /// Kept so that DlgLoaded can apply the same geometry again once the window has loaded.
        /// </summary>
        RECT _alohaRect;

        public MessageDialog(RECT alohaRect, string message, MessageBoxType msgType)
        {
            InitializeComponent();

            // Subscribed before SetData runs, so the first load applies the stored rect again;
            // DlgLoaded then removes itself.
            this.Loaded += new RoutedEventHandler(DlgLoaded);
            SetData(alohaRect, message, msgType );
        }

        internal void SetData(RECT alohaRect, string message, MessageBoxType msgType)
        {
            textBoxMsg.Text = message;
            _alohaRect = alohaRect;

            this.WindowStyle = System.Windows.WindowStyle.None;
            this.Topmost = true;

            // Any other MessageBoxType leaves the button visibility as the XAML or an earlier call
            // set it.
            if (msgType == MessageBoxType.Message)
            {
                ShowYesNo(false);
                ShowOk(true);
            }
            else if (msgType == MessageBoxType.YesNo)
            {
                ShowOk(false);
                ShowYesNo(true);
            }

            Scale(alohaRect);

            // This is the same one-unit nudge as in TransparentDialog. On the first show DlgLoaded
            // restores the exact rect, but on later SetData calls that handler is already gone, so
            // the window stays one unit larger.
            this.Height += 1;
            this.Width += 1;


        }

        void DlgLoaded(object sender, RoutedEventArgs e)
        {
            this.Scale(_alohaRect);

            this.UpdateLayout();
            // Unsubscribing limits this handler to the first load of the window.
            this.Loaded -= DlgLoaded;
        }

        public ButtonClickedType ButtonClickedTypeValue
        {
            get { return (_buttonClickedType); }
        }

        void ShowOk(bool bVisible)
        {
            // Hidden, unlike Collapsed, keeps the button's layout space, so the visible buttons do
            // not shift position.
            this.buttonOK.Visibility = (bVisible ? Visibility.Visible : Visibility.Hidden);
        }
        void ShowYesNo(bool bVisible)
        {
            if (bVisible)
            {
                this.buttonYes.Visibility = Visibility.Visible;
                this.buttonNo.Visibility = Visibility.Visible;
            }
            else
            {
                this.buttonYes.Visibility = Visibility.Hidden;
                this.buttonNo.Visibility = Visibility.Hidden;
            }
        }

        private void Scale(RECT alohaRect)
        {

            // The RECT values are used directly as WPF device-independent units, with no scaling.
            this.Height = alohaRect.Height;
            this.Width = alohaRect.Width;
            this.Left = alohaRect.Left;
            this.Top = alohaRect.Top;

        }

        private void Grid_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A click on the grid background counts as a No answer.
            _buttonClickedType = ButtonClickedType.No;
            // Hiding instead of closing keeps the window object alive, so it can be reused through
            // SetData.
            this.Hide();
        }

        private void OnButton(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            // The choice is made from the button names in the XAML. A button whose name is not
            // listed here falls to the default case and is recorded as No.
            switch (btn.Name)
            {
                case "buttonOK":
                    _buttonClickedType = ButtonClickedType.Ok;
                    break;
                case "buttonYes":
                    _buttonClickedType = ButtonClickedType.Yes;
                    break;
                case "buttonNo":
                    _buttonClickedType = ButtonClickedType.No;
                    break;
                default:
                    _buttonClickedType = ButtonClickedType.No;
                    break;
            }
            this.Hide();
        }
    }
}
