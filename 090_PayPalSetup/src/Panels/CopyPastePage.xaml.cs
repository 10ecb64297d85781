/*
 * Code-behind for a page whose two buttons copy the text of its token box and its location box to
 * the system clipboard, replacing whatever the clipboard held.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


using TelteBex;
using System.ServiceModel;


namespace PayPalSetup.Panels
{
	/// <summary>
	/// Interaction logic for CopyPastePage.xaml
	/// </summary>
	public partial class CopyPastePage : Page
	{
        
		public CopyPastePage()
		{
			this.InitializeComponent();
		}

        private void accessClipBtn_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Clipboard.SetText(tokenBox.Text);
        }

        private void locClipBtn_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Clipboard.SetText(locationBox.Text);
        }
	}
}
