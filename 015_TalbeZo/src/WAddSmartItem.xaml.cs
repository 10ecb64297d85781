/*
 * Dialog that returns true on OK only when its AddSmartItemVM data context has a current panel,
 * and false on Cancel.
 */
using System.Reflection.Emit;
using System.Windows;
using ZallenixTypes;
using TalbeZo.ViewModels;

namespace TalbeZo
{
    /// <summary>
    /// Interaction logic for WAddSmartItem.xaml
    /// </summary>
    public partial class WAddSmartItem : Window
    {
        public WAddSmartItem()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if(!(DataContext is AddSmartItemVM vm))
            {
                return;
            }

            // With no current panel, OK does nothing and the dialog stays open.
            if (vm.CurrentPanel != null)
            {
                DialogResult = true;
                Close();
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
