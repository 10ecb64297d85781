/*
 * Code-behind for a user control whose constructor only loads its XAML markup through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObdaTia.LoyaltyProviders.Dalrorex.Tabs
{
    /// <summary>
    /// Interaction logic for GetPlayerInfo.xaml
    /// </summary>
    public partial class GetPlayerInfo : UserControl
    {
        public GetPlayerInfo()
        {
            InitializeComponent();
        }
    }
}
