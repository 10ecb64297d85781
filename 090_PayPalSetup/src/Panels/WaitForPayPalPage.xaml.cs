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
		private TokenReceiver receiver;

		public WaitForPayPalPage()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Starts waiting for the sign-in: /setup and the token pipe are served until the wizard ends;
		/// once the token is written, the wizard moves on to LoginCompletePage.
		/// </summary>
		private void button1_Click(object sender, RoutedEventArgs e)
		{
			if (receiver != null) return;
			receiver = new TokenReceiver(DeboutWriter.ProvideLogWriter("PayPalSetup", "DEBOUT.PayPalSetup"));
			receiver.Received += (s, a) => Dispatcher.BeginInvoke(new System.Action(() => NavigationService.Navigate(new LoginCompletePage())));
			receiver.Start(TokenReceiver.SetupAddress);
		}
	}
}
