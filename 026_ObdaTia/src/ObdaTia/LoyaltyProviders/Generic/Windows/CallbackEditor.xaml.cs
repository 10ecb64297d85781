using System.Windows;

namespace ObdaTia.LoyaltyProviders.Generic.Windows
{
    /// <summary>Modal editor of one callback (its DataContext, a GenericLoyaltyCallbackVM); edits apply as they are made.</summary>
    public partial class CallbackEditor : Window
    {
        public CallbackEditor()
        {
            InitializeComponent();
        }

        private void OnOk(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
