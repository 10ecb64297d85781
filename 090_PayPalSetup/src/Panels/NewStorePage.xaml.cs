/*
 * Code-behind for a page that only loads its XAML-defined layout and adds no behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using System.ServiceModel;

using TelteBex;
using PayPalSetup.ViewModels;

namespace PayPalSetup.Panels
{
	/// <summary>
	/// Interaction logic for NewStorePage.xaml
	/// </summary>
	public partial class NewStorePage : Page
	{
      
		public NewStorePage()
		{
			this.InitializeComponent();
		}

	}
}
