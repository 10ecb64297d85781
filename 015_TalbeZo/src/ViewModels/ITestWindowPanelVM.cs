/*
 * A panel shown in a test window, with its name, WPF control, status text and enabled flag, and a
 * hook for closing.
 */
using System.ComponentModel;
using System.Windows.Controls;

namespace TalbeZo.ViewModels
{
    internal interface ITestWindowPanelVM : INotifyPropertyChanged
    {
        string PanelName { get; }
        UserControl WindowPanel { get; }
        string Status { get; }
        bool IsEnabled { get; }

        void OnClosing();
    }
}
