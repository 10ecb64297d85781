/*
 * Registered with the workstation per approval kind to receive manager dialog close and
 * acknowledgement.
 */
using RalreTia.POS.UI;

namespace ManagerDialogs
{
    internal interface IManagerConfirmationHandler
    {
        void OnConfirmationClosed(object sender, ManagerConfirmationDialogClosedEventArgs e);
        void OnAcknowledged(object sender);
    }
}
