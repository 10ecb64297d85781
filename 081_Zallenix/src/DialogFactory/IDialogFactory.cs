using System.Collections.Generic;
using Zallenix.Loyalty.Givex.UI.Forms;
using RalreTia;

namespace DialogFactory
{
    /// <summary>
    /// Creates the keypad and confirmation dialogs and shows forms on the host UI.
    /// </summary>
    internal interface IDialogFactory : UserInterface.IUserInterface
    {
        /// <summary>
        /// Creates the pad without showing it; showKeypad false leaves its keypad hidden.
        /// </summary>
        MobileIdNumberPad CreateMobileIdNumberPad(IList<string> headerLines, string inputLineCaption, string confirmButtonText, bool showKeypad);
        ConfirmDialog CreateConfirmDialog(IList<string> message, string caption);
        NumberPad CreateKeypad(string caption, string message);
        void ShowForm(AtgFormBase form);
    }
}
