using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


namespace PayPalSetup.Panels
{
	/// <summary>
	/// Interaction logic for FinishPage.xaml
	/// </summary>
	public partial class FinishPage : Page
	{

		/// <summary>
		/// No logic; the page content comes from XAML.
		/// </summary>
		public FinishPage()
		{
			this.InitializeComponent();
		}


	}
}
