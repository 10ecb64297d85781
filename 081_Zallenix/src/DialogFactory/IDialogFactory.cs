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
        /// When allowEmpty is false, the pad is expected to demand a value.
        /// </summary>
        MobileIdNumberPad ShowMobileIdNumberPad(IList<string> headerLines, string caption, string initialValue, bool allowEmpty);
        ConfirmDialog CreateConfirmDialog(IList<string> message, string caption);
        NumberPad CreateKeypad(string caption, string initialValue);
        void ShowForm(AtgFormBase form);
    }
}
