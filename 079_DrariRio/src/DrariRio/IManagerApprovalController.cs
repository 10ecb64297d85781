/*
 * Describes what a manager approval dialog needs: a caption, the required access level, and abort
 * and close callbacks.
 */
using TelteBex;
using RalreTia.POS.UI;

namespace DrariRio
{
    public interface IManagerApprovalController
    {
        string Caption { get; }
        ManagerFunctionTypes AccessLevel { get; }
        void Aborted(object sender);
        void Closed(object sender, ManagerConfirmationDialogClosedEventArgs args);
    }
}
