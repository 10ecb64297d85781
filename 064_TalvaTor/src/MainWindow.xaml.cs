/*
 * Main window that loads its markup, then hides both the customer list and the customer profile
 * views.
 */
using RalreTia;
using AtgUX;
using System.Windows;
using System.Windows.Controls;

namespace TalvaTor
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            CustomerListView.Visibility = Visibility.Collapsed;
            CustomerProfileView.Visibility = Visibility.Collapsed;
        }
    }
}
