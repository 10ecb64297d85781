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
        
		/// <summary>
		/// No logic beyond loading the XAML.
		/// </summary>
		public StartPage()
		{
			this.InitializeComponent();
		}
	}
}
