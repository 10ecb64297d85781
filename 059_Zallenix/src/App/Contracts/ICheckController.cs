/*
 * Receives the POS events for a check session. These are items ordered, updated or deleted; comps
 * and promotions applied or deleted; payments deleted; and checks closed, reopened or split. It
 * also takes the current check changing on a terminal, login and logout, startup with the main
 * window handle, end of day, named custom activity events, and printed documents. InterceptPrint
 * returns a string for the document type and XML it is given. GetLogWriter exposes the writer the
 * session logs to.
 */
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
using App.OfflineOrders;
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
        void ApplyComp(CompChangedEventArgs args);
        void DeletedItems(DeletedItemsEventArgs args);
        void ApplyPromo(PromoChangedEventArgs args);
        void OrderedItems(OrderedItemsEventArgs args);
        void CloseCheck(CloseCheckEventArgs args);
        /// <summary>
        /// The terminal, table and check come as three separate ints, not as an event args object
        /// like the other calls.
        /// </summary>
        void CurrentCheckChanged(int terminalId, int tableId, int checkId);
        void DeleteComp(CompChangedEventArgs args);
        void DeletePayment(DeletePaymentEventArgs args);
        void DeletePromo(PromoChangedEventArgs args);
        ILogWriter GetLogWriter();
        /// <summary>
        /// action is LogIn or LogOut, and both use this one method with the employee id.
        /// </summary>
        void HandleLogin(LoginAction action, int employeeId);
        void Startup(int mainWindowHandle);
        string InterceptPrint(int documentType, string xml);
        void ReopenCheck(ReopenCheckEventArgs args);
        /// <summary>
        /// This overload takes isMaster, unlike ILifecycle.ProcessEndOfDay, which takes no
        /// arguments.
        /// </summary>
        void ProcessEndOfDay(bool isMaster);
        void ProcessCustomActivityEvent(string name);
        void SplitCheck(SplitCheckEventArgs args);
        void UpdateItems(UpdateItemsEventArgs args);
    }
}
