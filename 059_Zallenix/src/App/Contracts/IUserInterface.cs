/*
 * Builds the dialogs: confirm from a message and question, number pad and keyboard input, and
 * rewards. It also shows a message and shows or hides the wait screen.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using TelteBex;
using RalreTia;
using Amib.Threading;
using App.Connection;
using App.PosConfiguration;
using Zallenix.Loyalty.JALLAREL.UI.Forms;
using Loyalty.MemberPicker;
using MagcardHelpers;
using MagcardInterception;
using Zallenix.Loyalty.JALLAREL;

namespace App.UserInterface
{
    internal interface IUserInterface
    {
        AtgConfirmDlg CreateConfirmDlg(string message, string question);
        void HideWaitScreen();
        SynchronizationContext GetSyncContext();
        void ShowWaitScreen();
        /// <summary>
        /// intercept is a flags value. CardSwipe = Keyboard|MagCard = 3, so (intercept &amp;
        /// InputSource.MagCard) != 0 holds for both MagCard and CardSwipe.
        /// </summary>
        SybeDorInputDialog CreateNumberPad(string header, string message, InputSource intercept);
        void ShowMessage(string message);
        SybeDorInputDialog CreateKeyboard(string header, string message, InputSource intercept);
        RedeemRewards CreateRewardsDlg();
    }
}
