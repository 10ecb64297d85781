using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TelteBex;
using RalreTia;
using AtgConnect;
using AtgConnect.UserMessages;
using App.Connection;
using App.Lifecycle;
using App.LoginActions;
using App.LoyaltyHandling;
using App.PosConfiguration;
using App.Providers;
using App.RequestHosting;
using App.UiActions;
using Checkout.Contracts;
using CloseCheckEvents;
using DeletedItemsEvents;
using DeletePaymentEvents;
using DiscountChangeEvents;
using Loyalty.CompEvents;
using Loyalty.PromoEvents;
using LoyaltyIntegration.Logging;
using LoyaltyPrinting;
using MemberCheck;
using OrderedItemsEvents;
using ReopenCheckEvents;
using SplitCheckEvents;
using UpdateItemsEvents;

namespace App.CheckSession
{
    internal interface ICheckController
    {
        void ApplyComp(CompChangedEventArgs a);
        void DeletedItems(DeletedItemsEventArgs a);
        void ApplyPromo(PromoChangedEventArgs a);
        void OrderedItems(OrderedItemsEventArgs a);
        void CloseCheck(CloseCheckEventArgs a);
        void CurrentCheckChanged(int a, int b, int c);
        void DeleteComp(CompChangedEventArgs a);
        void DeletePayment(DeletePaymentEventArgs a);
        void DeletePromo(PromoChangedEventArgs a);
        ILogWriter GetLogWriter();
        void HandleLogin(LoginAction a, int b);
        void Startup(int a);
        string InterceptPrint(int a, string xml);
        void ReopenCheck(ReopenCheckEventArgs a);
        void ProcessEndOfDay(bool a);
        void ProcessCustomActivityEvent(string name);
        void SplitCheck(SplitCheckEventArgs a);
        void UpdateItems(UpdateItemsEventArgs a);
    }
}
