/*
 * A WPF window that builds its XAML-declared layout on construction and closes itself when its
 * close button handler runs.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObdaTia.Core
{
    /// <summary>
    /// Interaction logic for HostMessageDetail.xaml
    /// </summary>
    public partial class HostMessageDetail : Window
    {
        public HostMessageDetail()
        {
            // Creates the XAML-declared elements, so it must run before any of them is touched.
            InitializeComponent();
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
