/*
 * Declares the screen-side surface that controllers drive. It exposes a SynchronizationContext
 * that callbacks can be posted to, paired wait-screen start and end calls, message display, and
 * one launcher per dialog controller. It also declares a show, close and cancel dialog contract
 * and the lookup cancel and finish callbacks.
 */
using System.Threading;

namespace DrariRio
{
    public interface IPresenter
    {
        SynchronizationContext SynchronizationContext { get; }
        void WaitScreenStart();
        void WaitScreenEnd();
        void ShowMessage(string message);
        void ShowManagerApprovalDialog(IManagerApprovalController controller);
        void ShowLoyaltyDialog(LoyaltyScreenController controller);
        void ShowMemberSelectionDialog(MemberSelectionController controller);
        void ShowMemberEntryDialog(MemberEntryScreenController controller);
    }

    public interface ILoyaltyDialog
    {
        void Show();
        void CloseOK();
        void Cancel();
        bool Visible { get; }
    }

    public delegate void LookupCanceledDelegate(CancelType cancelType);
    public delegate void LookupFinishedDelegate(SelectedMember member);
}
