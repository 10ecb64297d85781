using System.Windows;
using System.Windows.Controls;

namespace ObdaTia.LoyaltyProviders.Dalrorex.Tabs
{
    /// <summary>
    /// Interaction logic for DalrorexLoyaltyConnectionDetails.xaml
    /// </summary>
    public partial class DalrorexLoyaltyConnectionDetails : UserControl
    {
        public DalrorexLoyaltyConnectionDetails()
        {
            // Loads DalrorexLoyaltyConnectionDetails.xaml; without this call the control stays
            // empty.
            InitializeComponent();
        }
    }
}
