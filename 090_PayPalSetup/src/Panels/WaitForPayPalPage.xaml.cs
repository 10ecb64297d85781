using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using System.ServiceModel;


using PridaZo;
using TelteBex;
using PayPalSetup.ViewModels;

namespace PayPalSetup.Panels
{
	/// <summary>
	/// Interaction logic for WaitForPayPalPage.xaml
	/// </summary>
	public partial class WaitForPayPalPage : Page
	{
		/// <summary>
		/// Its button has no click handler attached here.
		/// </summary>
		public WaitForPayPalPage()
		{
			this.InitializeComponent();
		}
	}
}
