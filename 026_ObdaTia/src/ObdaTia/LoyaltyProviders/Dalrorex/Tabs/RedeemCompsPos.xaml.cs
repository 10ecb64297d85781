/*
 * Code-behind for a user control; its constructor does nothing beyond loading the XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObdaTia.LoyaltyProviders.Dalrorex.Tabs
{
    /// <summary>
    /// Interaction logic for RedeemCompsPos.xaml
    /// </summary>
    public partial class RedeemCompsPos : UserControl
    {
        public RedeemCompsPos()
        {
            InitializeComponent();
        }
    }
}
