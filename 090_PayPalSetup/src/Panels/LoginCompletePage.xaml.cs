using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


namespace PayPalSetup.Panels
{
	/// <summary>
	/// Interaction logic for LoginCompletePage.xaml
	/// </summary>
	public partial class LoginCompletePage : Page
	{
		/// <summary>
		/// No logic; content is defined in XAML.
		/// </summary>
		public LoginCompletePage()
		{
			this.InitializeComponent();
		}
	}
}
