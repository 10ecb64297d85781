/*
 * Code-behind for the main window. It creates the main view model, makes it the window's data
 * context and adds one tab per loyalty tab of the current loyalty view model. A host message
 * button opens that message's details in a modal dialog. Closing the window ends the debug log
 * writer and shuts the application down.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ObdaTia
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private ObdaTia.Core.MainWindowVM _vm;

        public MainWindow()
        {
            // InitializeComponent runs first so that tabControl exists before tabs are added to
            // it.
            InitializeComponent();            
            // A failure while building the view model or the tabs is logged, and the window keeps
            // whatever tabs were added before the failure.
            try
            {
                _vm = new Core.MainWindowVM();
                this.DataContext = _vm;
                foreach (var loyaltyTab in _vm.CurrentLoyaltyViewModel.LoyaltyTabs)
                {
                    // Each tab shows the control the loyalty view model created for it, under that
                    // tab's name, at font size 16.
                    tabControl.Items.Add(new TabItem
                    {
                        Content = loyaltyTab.Control,
                        Header = loyaltyTab.TabName,
                        FontSize = 16
                    });
                }
            }
            catch (Exception ex)
            {
                LogHandler.Debout.WriteException("MainWindow.ctor", ex);
            }
        }
               

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            LogHandler.Debout.WriteFunctionStart("ButtonBase_OnClick");
            try
            {
                // The button's DataContext is the item it was generated for; anything other than a
                // HostMessageVM is only logged.
                var hostMessage = ((Button)sender).DataContext as ObdaTia.Core.HostMessageVM;
                if (hostMessage != null)
                {
                    var hostMessageDetail = new ObdaTia.Core.HostMessageDetail {DataContext = hostMessage};
                    // ShowDialog blocks until the detail window is closed.
                    hostMessageDetail.ShowDialog();
                }
                else
                {
                    LogHandler.Debout.Write("Unknown type in selected Items {0}", ((Button)sender).DataContext);
                }
            }
            catch (Exception ex)
            {
                LogHandler.Debout.WriteException("ButtonBase_OnClick", ex);
            }
            finally
            {
                LogHandler.Debout.WriteFunctionEnd("ButtonBase_OnClick");
            }
        }

        private void LsbMessageDetails_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        private void MainWindow_OnClosed(object sender, EventArgs e)
        {
            // The closing message is written before End is called on the writer; Shutdown then
            // ends the application even if other windows are still open.
            LogHandler.Debout.Write("Closed MainWindow");
            ((TelteBex.DeboutWriter)LogHandler.Debout).End();
            Application.Current.Shutdown();
        }
    }
}
