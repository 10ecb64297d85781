/*
 * Code-behind for a control whose combo box lists every ResponseType value, filled in when the
 * control loads.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ObdaTia.LoyaltyProviders.Dalrorex
{
    /// <summary>
    /// Interaction logic for PlayerResponseUC.xaml
    /// </summary>
    public partial class PlayerResponseUC : UserControl
    {
        public PlayerResponseUC()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loaded can fire more than once, and each time the combo box's item source is simply
        /// replaced.
        /// </summary>
        private void PlayerResponse_OnLoaded(object sender, RoutedEventArgs e)
        {
            cmbResponseType.ItemsSource = Enum.GetValues(typeof(ResponseType)).Cast<ResponseType>();
        }

    }
}
