/*
 * Code-behind for a page whose button lets the user pick a JPEG file; the chosen path goes to the
 * view model stored under the page's pageModel resource, and the image is not loaded here.
 */
using System.IO;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using Microsoft.Win32;

using PayPalSetup.ViewModels;

namespace PayPalSetup.Panels
{
	/// <summary>
	/// Interaction logic for ChooseLogoPage.xaml
	/// </summary>
	public partial class ChooseLogoPage : Page
	{
        
		public ChooseLogoPage()
		{
			this.InitializeComponent();

		}

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.DefaultExt = ".jpg";
            dlg.Filter = "JPEG Image File (.jpg)|*.jpg"; 

            bool? result = dlg.ShowDialog();

            // ShowDialog returns a nullable bool, so the path is stored only when the dialog
            // returns true; cancelling or closing it leaves the model unchanged.
            if (result == true)
            {
                string fileName = dlg.FileName;

                ChooseLogoPageModel model = this.Resources["pageModel"] as ChooseLogoPageModel;
                model.ImageFileName = fileName;
            }
        }
	}
}
