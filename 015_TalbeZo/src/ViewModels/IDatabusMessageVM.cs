/*
 * Adds message handling to the panel view-model contract: message data as an XDocument, clearing
 * it, and a send check.
 */
using System.Windows.Controls;
using System.ComponentModel;
using System.Xml.Linq;

namespace TalbeZo.ViewModels
{
    interface IDatabusMessageVM : ITestWindowPanelVM, INotifyPropertyChanged
    {
        XDocument GetMessageData();
        void ClearData();
        bool CanSendMessage();
    }
}
