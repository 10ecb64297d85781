/*
 * Code-behind for a page whose button navigates the hosting frame to a new WaitForPayPalPage,
 * where waiting for the sign-in response is started.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


using TelteBex;
using PayPalSetup.ViewModels;

using PridaZo;
using System.ServiceModel;

namespace PayPalSetup.Panels
{
	/// <summary>
	/// Interaction logic for StartPage.xaml
	/// </summary>
	public partial class StartPage : Page
	{
        
		public StartPage()
		{
			this.InitializeComponent();
		}

		private void button1_Click(object sender, RoutedEventArgs e)
		{
			NavigationService.Navigate(new WaitForPayPalPage());
		}
	}
}
