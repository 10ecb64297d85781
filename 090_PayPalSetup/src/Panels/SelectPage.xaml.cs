/*
 * Code-behind for SelectLocationPage, which only loads its XAML layout and adds no behavior.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using PayPalSetup.ViewModels;

namespace PayPalSetup.Panels
{
	/// <summary>
	/// Interaction logic for SelectLocationPage.xaml
	/// </summary>
	public partial class SelectLocationPage : Page
	{
		public SelectLocationPage()
		{
			this.InitializeComponent();
		}
	}
}
