/*
 * Shows a borderless, always-on-top window laid exactly over a given screen rectangle, listing
 * subscription items for the user to pick. A caller builds it with the rectangle, calls FillData
 * to load items for an input type, and should show it only when FillData returns true. Clicking an
 * item button or the Cancel button records the choice, closes the window, then raises
 * NotifyActionToTake with that choice and the picked item.
 */
using TelteBex.Config; 
using TelteBex.Config.Loyalty;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TelteBex;

namespace AlviNor
{
    /// <summary>
    /// Interaction logic for LoyaltyActivationDialog.xaml
    /// </summary>
    public partial class LoyaltyActivationDialog : Window
    {
        /// <summary>
        /// Kept so the window can be placed over the same rectangle again once it has loaded.
        /// </summary>
        private AlohaActivityHandler.RECT _alohaRect;
        /// <summary>
        /// Starts as Cancel, so a click on a button that is neither an item nor named Cancel still
        /// reports Cancel.
        /// </summary>
        ButtonClickedType _buttonClickedType = ButtonClickedType.Cancel;
        public delegate void TellmeWhenYouAreDone(ButtonClickedType btnClickedType, SubscriptionItem subscriptionItem);
        public event TellmeWhenYouAreDone NotifyActionToTake;
        public LoyaltyActivationDialog(AlohaActivityHandler.RECT alohaRect)
        {
            InitializeComponent();

            Topmost = true;
            WindowStyle = WindowStyle.None;

            _alohaRect = alohaRect;
            
            Loaded += DlgLoaded;
            Scale(alohaRect);

            // This one-unit growth lasts only until DlgLoaded runs, because Scale there resets the
            // size to the rectangle.
            Height += 1;
            Width += 1;
        }

        private void DlgLoaded(object sender, RoutedEventArgs e)
        {
            Scale(_alohaRect);
            UpdateLayout();
        }

        private void Scale(AlohaActivityHandler.RECT alohaRect)
        {
            Height = alohaRect.Height;
            Width = alohaRect.Width;

            Left = alohaRect.Left;
            Top = alohaRect.Top;
        }

        public SubscriptionItem SubscriptionItemObj { get; set; }
        public ButtonClickedType ButtonClickedTypeValue
        {
            get { return _buttonClickedType; }

        }
        public bool FillData(InputType inputTypeValue)
        {
            IList<SubscriptionItem> subscriptionItemList = null;
            // Any other input type leaves the list null, so FillData returns false.
            switch (inputTypeValue)
            {
                case InputType.IT_LOYALTYACTIVATION:
                    subscriptionItemList =AtgSettings.Instance.GetClientSubscriptionItems("Kobie", "BRARETECStubSubscription");
                    break;
                case InputType.IT_RENEWCARD:
                    subscriptionItemList = AtgSettings.Instance.GetClientRenewSubscriptionItems("Kobie", "BRARETECStubSubscription");
                    break;
            }
          
            // A null or empty list returns false and leaves the list box DataContext unchanged.
            if (null != subscriptionItemList && subscriptionItemList.Count() > 0)
            {
                lbSubscriptionItems.DataContext = subscriptionItemList;
                return true;
            }
            return false;
        }


        private void OnButton(object sender, RoutedEventArgs e)
        {
            Button clickedButton = (Button)sender;

            // A button whose DataContext is a SubscriptionItem counts as picking that item; on
            // Cancel, SubscriptionItemObj keeps whatever it already held.
            if (clickedButton.DataContext is SubscriptionItem)
            {
                SubscriptionItemObj = (SubscriptionItem)clickedButton.DataContext;

                _buttonClickedType = ButtonClickedType.Ok;
            }
            else if (clickedButton.Name == "Cancel")
            {


                _buttonClickedType = ButtonClickedType.Cancel;
            }

            // The window is closed before the event fires, so handlers run after the dialog is
            // gone.
            Close();

            NotifyActionToTake(_buttonClickedType,SubscriptionItemObj);
        }
    }
}
