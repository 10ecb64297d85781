/*
 * Code-behind for a user control whose constructor only calls InitializeComponent, so its layout
 * comes from the XAML.
 */
using System.Windows;
using System.Windows.Controls;
using ObdaTia.LoyaltyProviders.Dalrorex;

namespace ObdaTia.LoyaltyProviders.Dalrorex.Tabs
{
    /// <summary>
    /// Interaction logic for RedeemParking.xaml
    /// </summary>
    public partial class RedeemParking : UserControl
    {
        public RedeemParking()
        {
            InitializeComponent();
        }
    }
}
