using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Windows.Forms;
using Zallenix.Loyalty.JALLAREL;
using Zallenix.Loyalty.JALLAREL.UI.Forms;
using TelteBex;
using RalreTia;
using WebService = Zallenix.Loyalty.JALLAREL.WebService;

namespace App.UiActions
{
    internal interface IUiActions
    {
        void AssignByLoyaltyCard(MemberCheck.MemberCheckInfo check);
        void CloseCheckScreen(MemberCheck.MemberCheckInfo check);
        void EndSession(MemberCheck.MemberCheckInfo check);
        System.Threading.SynchronizationContext GetSyncContext();
        void LockScreen(MemberCheck.MemberCheckInfo check);
        void OpenCheckScreen(MemberCheck.MemberCheckInfo check);
        void RefreshCheckScreen(MemberCheck.MemberCheckInfo check);
        void ShowNotice(string message);
        void ShowWaitScreen();
        void UnlockScreen(MemberCheck.MemberCheckInfo check);
    }
}
