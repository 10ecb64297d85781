/*
 * Borderless, topmost window that shows a message with either an OK button or Yes and No buttons,
 * placed and sized over the given rectangle. It is built once with its data, and SetData can
 * refill the same instance so it can be shown again. A button press or a mouse press on the grid
 * records a choice in _buttonClickedType and then hides the window rather than closing it. That
 * ends a pending ShowDialog while keeping the window usable, and ButtonClickedTypeValue reports
 * the last choice.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AlviNor;
using RECT = AlviNor.AlohaActivityHandler.RECT;

namespace RenvaVia.Presenters.BRARETEC
{
    /// <summary>
    /// Interaction logic for MessageDialog.xaml
    /// </summary>
    public partial class MessageDialog : Window
    {
        private ButtonClickedType _buttonClickedType;
        private RECT _alohaRect;

        public MessageDialog(RECT alohaRect, string message, MessageBoxType msgType)
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(DlgLoaded);
            SetData(alohaRect, message, msgType);
        }

        /// <summary>
        /// For a message type other than Ok or YesNo, the buttons keep whatever visibility they had
        /// from an earlier call.
        /// </summary>
        internal void SetData(RECT alohaRect, string message, MessageBoxType msgType)
        {
            textBoxMsg.Text = message;
            _alohaRect = alohaRect;

            WindowStyle = WindowStyle.None;
            Topmost = true;
            if (msgType == MessageBoxType.Ok)
            {
                ShowYesNo(false);
                ShowOk(true);
            }
            else if (msgType == MessageBoxType.YesNo)
            {
                ShowOk(false);
                ShowYesNo(true);
            }
            // After scaling, the size grows by one pixel each way, e.g. a rectangle 800 wide gives
            // Width 801.
            Scale(alohaRect);
            // Needed to remove horizontal border
            Height += 1;
            Width += 1;
        }

        /// <summary>
        /// When dialog is loaded set the size
        /// </summary>
        private void DlgLoaded(object sender, RoutedEventArgs e)
        {
            // Rescales to the stored rectangle without the extra pixel, so after the first load
            // the window matches the rectangle exactly, e.g. Width 800 again.
            Scale(_alohaRect);
            UpdateLayout();
            // Removing the handler means this rescale runs at most once per instance; later
            // SetData calls keep their one-pixel enlargement.
            Loaded -= new RoutedEventHandler(DlgLoaded);
        }

        public ButtonClickedType ButtonClickedTypeValue
        {
            get { return _buttonClickedType; }
        }

        /// <summary>
        ///Visibility of Ok button
        /// </summary>
        private void ShowOk(bool bVisible)
        {
            buttonOK.Visibility = bVisible ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        ///Visibility of Yes and No buttons
        /// </summary>
        private void ShowYesNo(bool bVisible)
        {
            if (bVisible)
            {
                buttonYes.Visibility = Visibility.Visible;
                buttonNo.Visibility = Visibility.Visible;
            }
            else
            {
                buttonYes.Visibility = Visibility.Hidden;
                buttonNo.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Scale window to the Aloha window
        /// </summary>
        /// <param name="alohaRect"></param>
        private void Scale(RECT alohaRect)
        {
            Height = alohaRect.Height;
            Width = alohaRect.Width;
            Left = alohaRect.Left;
            Top = alohaRect.Top;
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A press on the background grid is treated the same as choosing No.
            _buttonClickedType = ButtonClickedType.No;
            Hide();
        }

        /// <summary>What button user click inside the message dialog</summary>
        /// <remarks>Handling both Yes and No button at once instead of each to get better code coverage</remarks>
        private void OnButton(object sender, RoutedEventArgs e)
        {
            // The choice is taken from the sender's name; any name that is not one of the three
            // buttons counts as No.
            Button button = (Button)sender;
            switch (button.Name)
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
            // Hiding returns control from ShowDialog to whoever opened the window.
            Hide();
        }
    }
}
