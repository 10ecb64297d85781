/*
 * A borderless, always-on-top WPF window shows a callback request's header and formatted body,
 * covering the rectangle it is given. It chooses the OK, Yes/No or Print buttons from the
 * request's callback type. Button and grid handlers store a ButtonClickedType and close the
 * window, and the caller reads it through ButtonClickedTypeValue afterwards. The Print button
 * instead raises PrintClicked with the unformatted body text and leaves the window open.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LorroVel;
using AlviNor.Messages;

namespace AlviNor
{
    /// <summary>
    /// Interaction logic for CallbackMessageDialog.xaml
    /// </summary>
    public partial class CallbackMessageDialog : Window
    {
        #region Methods

        /// <summary>
        /// The rectangle is stored so DlgLoaded can apply it again once layout has run, because
        /// sizes set before loading may be changed by layout.
        /// </summary>
        public CallbackMessageDialog(AlohaActivityHandler.RECT alohaRect, CallbackRequestMessage callbackRequest)
        {
            InitializeComponent();
            this.textHeader.Text = callbackRequest.HeaderText;
            
            // Scale the message window so it overlays the Aloha popup (this will ensure it is always shown in the correct place)
            _alohaRect = alohaRect;
            // The raw body is kept apart from the formatted blocks so Print can hand on the text
            // exactly as received.
            _originalMessageBody = callbackRequest.BodyText;
            this.textBody.Document.Blocks.Clear();
            this.textBody.Document.Blocks.AddRange(CallbackMessageFormatter.FormatDisplayMessage(callbackRequest.BodyText));

            this.WindowStyle = WindowStyle.None;
            this.Topmost = true;

            // Show the correct buttons
            if (callbackRequest.CallbackType == "OK")
            {
                // The callback type is compared case-sensitively. For a value other than "OK",
                // "YesNo" or "YesNoPrint", no branch runs and every button keeps the visibility
                // declared in XAML.
                this.ShowYesNo(false);
                this.ShowOk(true);
                this.ShowPrint(false);
            }
            else if (callbackRequest.CallbackType == "YesNo")
            {
                this.ShowOk(false);
                this.ShowYesNo(true);
                this.ShowPrint(false);
            }
            else if (callbackRequest.CallbackType == "YesNoPrint")
            {
                this.ShowOk(false);
                this.ShowYesNo(true);
                this.ShowPrint(true);
            }

            // Reposition the message if the Aloha message pops up on a different monitor
            Loaded += DlgLoaded;
            Scale(alohaRect);
            // After Scale the window is one unit larger in each dimension, for example 400x300
            // becomes 401x301. DlgLoaded later calls Scale again, which sets the exact rectangle
            // size.
            this.Height += 1;
            this.Width += 1;
        }

        void DlgLoaded(object sender, RoutedEventArgs e)
        {
            Scale(_alohaRect);
            this.UpdateLayout();
        }

        #endregion

        #region Properties

        /// <summary>
        /// This value is set only by the button or grid handlers. If the window closes any other
        /// way, it keeps the enum's default value.
        /// </summary>
        public ButtonClickedType ButtonClickedTypeValue
        {
            get { return _buttonClickedType; }
        }

        private void ShowOk(bool isVisible)
        {
            // Hidden, unlike Collapsed, keeps the button's layout space, so the remaining buttons
            // do not shift.
            buttonOK.Visibility = (isVisible) ? Visibility.Visible : Visibility.Hidden;
        }
        private void ShowYesNo(bool isVisible)
        {
            if (isVisible)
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
        private void ShowPrint(bool isVisible)
        {
            buttonPrint.Visibility = (isVisible) ? Visibility.Visible : Visibility.Hidden;
        }

        private void Scale(AlohaActivityHandler.RECT alohaRect)
        {
            this.Height = alohaRect.Height;
            this.Width = alohaRect.Width;
            Left = alohaRect.Left;
            Top = alohaRect.Top;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Clicking the grid counts as a No answer and closes the dialog.
        /// </summary>
        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            _buttonClickedType = ButtonClickedType.No;
            Close();
        }
        private void OnButton(object sender, RoutedEventArgs e)
        {
            // The cast throws if this handler is attached to anything but a Button. The result is
            // chosen by the control's XAML name, and any unlisted name counts as No.
            Button btn = (Button)sender;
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
            Close();
        }

        private void OnPrintButton(object sender, RoutedEventArgs e)
        {
            // The window stays open, so the user can print and then still answer.
            PrintClicked(this, new PrintClickedArgs(_originalMessageBody));
        }

        #endregion

        /// <summary>
        /// Starting with an empty delegate means raising the event needs no null check when nobody
        /// has subscribed.
        /// </summary>
        public event PrintClickedDelegate PrintClicked = delegate { };
        public delegate void PrintClickedDelegate(object sender, PrintClickedArgs e);
        public class PrintClickedArgs : EventArgs
        {
            #region Properties

            public string Message;
            #endregion

            #region Methods

            public PrintClickedArgs(string message)
            {
                Message = message;
            }
            #endregion
        }

        #region Member Variables
        ButtonClickedType _buttonClickedType;
        AlohaActivityHandler.RECT _alohaRect;
        readonly string _originalMessageBody;
        #endregion
    }
}
