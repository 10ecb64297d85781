/*
 * Hosts the test window and binds it to the shared view model from TestWindowVM.GetTestWindowVM.
 * Construction start, end and failures are logged through TestWindowVM.Debout. On close the window
 * asks the view model to stop its entity connections, or logs a warning if construction never
 * produced one.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using AtgConnect;
using SecurityClass;
using TalbeZo.Commands;
using TalbeZo.ViewModels;
using IxtaRo;
using TalbeZo.Connections;
using TelteBex;

namespace TalbeZo
{
    /// <summary>
    /// Interaction logic for TestWindow.xaml
    /// </summary>
    public partial class TestWindow : Window
    {
        /// <summary>
        /// Stays null when getting the view model throws in the constructor; Window_Closing checks
        /// for that case.
        /// </summary>
        TestWindowVM _vm;

        public TestWindow()
        {
            InitializeComponent();

            try
            {
              #region Debout_WriteFunctionStart
                TestWindowVM.Debout.WriteFunctionStart("TestWindow.ctor");
              #endregion

                // An exception here is logged and swallowed, so the window still opens, but with
                // no DataContext.
                _vm = TestWindowVM.GetTestWindowVM();

                DataContext = _vm;
              #region Debout_Write
                TestWindowVM.Debout.Write("TestWindow Datacontext set");
              #endregion
            }
            catch (Exception e)
            {
              #region Debout_WriteException
                TestWindowVM.Debout.WriteException("TestWindow.ctor",(Exception)e,".ctor",41);
              #endregion
            }
            finally
            {
              #region Debout_WriteFunctionEnd
                TestWindowVM.Debout.WriteFunctionEnd("TestWindow.ctor");
              #endregion
            }
        }

        private void btnViewDepot_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnTableService_Click(object sender, RoutedEventArgs e)
        {
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // StopAlohaEntities runs only when the constructor obtained the view model.
            if (_vm != null)
                _vm.StopAlohaEntities();
            else
              #region Debout_Write
                TestWindowVM.Debout.Write(LogSeverityLevel.Warn,"Window_Closing and _vm == null!");
              #endregion
        }

        private void cmbTestPanels_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

    }
}
