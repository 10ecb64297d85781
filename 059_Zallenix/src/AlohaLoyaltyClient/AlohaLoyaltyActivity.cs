/* 
	File:   BelmeRio.cs
*/
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using TelteBex;
using RalreTia;
using AtgConnect;
using AtgConnect.UserMessages;

using App.CheckSession;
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

namespace AlohaLoyaltyClient
{
    /// <summary>
    /// Turns point-of-sale callbacks into loyalty checkout, dialog and printing calls. Most
    /// check-event handlers return early unless the POS link reports connected, then build a
    /// MemberCheckInfo from the event's check and employee ids and forward it. Results of submitted
    /// orders and balance inquiries come back through checkout events that the constructor
    /// subscribes to, and they go to checkPrinter.
    /// </summary>
    class AlohaLoyaltyActivity : ICheckController
    {
        /// <summary>
        /// The POS link. Its IsConnected result gates the check-event handlers that do work, and
        /// its entities supply the current check id and the guest check messages.
        /// </summary>
        private IConnectionHost alohaConnection;
        private IPosConfiguration posConfiguration;
        /// <summary>
        /// Holds the current request processor. It is set to null while the processor is offline,
        /// and OnReadyStateChanged treats null as a reason not to replay saved transactions.
        /// </summary>
        private IProviderHub providerHub;
        /// <summary>
        /// Supplies the processor that OnRequestProcessorBackOnline installs into providerHub.
        /// </summary>
        private IRequestProcessorHost requestProcessorHost;
        private ILoyaltyCheckout checkout;
        private IUiActions uiActions;
        private IOfflineOrderManager offlineOrderManager;
        private ILifecycle lifecycle;
        private LoyaltyCheckPrinter checkPrinter;
        private ILogWriter logWriter;
        /// <summary>
        /// The logged-in employee, written only by HandleLogin. It stays 0 before any login and
        /// after logout. It is read only where no event supplies an employee: GetOperationContext
        /// and InterceptPrint.
        /// </summary>
        private int employeeId;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ILogWriter GetLogWriter() { return logWriter; }

        /// <summary>
        /// The receipt printer is built here from the settings' accrual messages; order results
        /// and balance inquiries go to it.
        /// </summary>
        public AlohaLoyaltyActivity(ILogWriter logWriter, IPosConfiguration posConfiguration, IConnectionHost alohaConnection, IRequestProcessorHost requestProcessorHost,
            IProviderHub providerHub, ILoyaltyCheckout checkout, IUiActions uiActions, IOfflineOrderManager offlineOrderManager, ILifecycle lifecycle)
        {
            SetLogWriter(logWriter);
            this.posConfiguration = posConfiguration;
            this.alohaConnection = alohaConnection;
            this.requestProcessorHost = requestProcessorHost;
            this.providerHub = providerHub;
            this.checkout = checkout;
            this.uiActions = uiActions;
            this.offlineOrderManager = offlineOrderManager;
            this.lifecycle = lifecycle;
            // The printer is created before the checkout events are subscribed, so neither handler
            // can run while checkPrinter is still null.
            checkPrinter = new LoyaltyCheckPrinter(alohaConnection, posConfiguration.GetMessages(), logWriter);
            // These subscriptions are never removed, so the checkout's event keeps this instance
            // reachable for as long as the checkout lives.
            checkout.SubmitOrderCompleted += OnOrderSubmitted;
            checkout.BalanceInquiryCompleted += PrintCardDetail;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetLogWriter(ILogWriter writer) { logWriter = writer; }

        /// <summary>
        /// Handler for BalanceInquiryCompleted. The check argument is not used; only the service
        /// result reaches the printer.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PrintCardDetail(MemberCheckInfo check, Zallenix.Loyalty.JALLAREL.WebService.SubmitOrderResult result)
        {
            checkPrinter.PrintLoyaltyCardDetail(result);
        }

        /// <summary>
        /// Handler for SubmitOrderCompleted. Only the check id and the result are passed on, so the
        /// printer links the result to a check by id alone.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnOrderSubmitted(MemberCheckInfo check, Zallenix.Loyalty.JALLAREL.WebService.SubmitOrderResult result)
        {
            checkPrinter.OnSubmitOrderCompleted(check.GetCheckId(), result);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private MemberCheckInfo GetOperationContext()
        {
            // The id is read fresh from the POS entities on every call, not cached from
            // CurrentCheckChanged.
            int checkId = alohaConnection.GetEntities().GetCurrentCheckId();
            // A value of 0 or below is only logged as an error. The context is still built with
            // that id, so callers receive it unchanged.
            if (checkId <= 0)
            {
                GetLogWriter().WriteCustom("DebugEMN8Activity", LogSeverityLevel.Error, "GetCurrentCheckId failed in GetOperationContext.");
            }
            else
            {
                GetLogWriter().WriteCustom("DebugEMN8Activity", LogSeverityLevel.Good, "GetCurrentCheckId = " + checkId);
            }
            // The employee comes from the last login. For example, after a logout the context
            // carries employee 0.
            return new MemberCheckInfo(checkId, GetEmployeeId());
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ProcessCustomActivityEvent(string name)
        {
            // The call is logged before any filter, so names that are ignored later still appear
            // in the log.
            GetLogWriter().WriteFunctionStart("ProcessCustomActivityEvent", name);

            // The prefix test is case-sensitive even though the switch upper-cases the name, so
            // "jallarel_loyalty_card" is dropped here. JALLAREL names outside the list below are ignored
            // with no notice.
            if (name == null || !name.StartsWith("JALLAREL"))
                return;

            // The null test has to come before IsAtgReady, which dereferences alohaConnection. A
            // disconnected link also shows the user a notice from inside IsAtgReady.
            if (alohaConnection == null || !IsAtgReady())
            {
                LoyaltyLogger.LogAtgNotReady(GetLogWriter(), "ProcessCustomActivityEvent");
                return;
            }

            // Example: "JALLAREL_Loyalty_Card" passes the case-sensitive prefix test, becomes
            // "JALLAREL_LOYALTY_CARD" and opens loyalty-card assignment.
            switch (name.ToUpperInvariant())
            {
                case "JALLAREL_LOYALTY_PHONENUM":
                    // Each case builds its context at the moment it matches, so the current check
                    // id is read only for a recognised command.
                    uiActions.AssignByPhoneNumber(GetOperationContext());
                    break;
                case "JALLAREL_LOYALTY_MOBILEAPP":
                    uiActions.AssignByShortCode(GetOperationContext());
                    break;
                case "JALLAREL_LOYALTY_CARD":
                    uiActions.AssignByLoyaltyCard(GetOperationContext());
                    break;
                case "JALLAREL_LOYALTY_REDEEMMP":
                    uiActions.PresentRedeemRewardsDialog(GetOperationContext());
                    break;
                case "JALLAREL_LOYALTY_COUPONS":
                    uiActions.ShowCoupons(GetOperationContext());
                    break;
                case "JALLAREL_LOYALTY_BALANCE":
                    uiActions.ShowBalanceInquiry(GetOperationContext());
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// isMaster is not consulted, so end-of-day processing runs for any caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ProcessEndOfDay(bool isMaster)
        {
            lifecycle.ProcessEndOfDay();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Startup(int mainWindowHandle)
        {
            LogStartup();

            // Configuration warnings are logged before either connection starts.
            posConfiguration.CheckWarnings(GetLogWriter());

            // Visual styles are enabled before any loyalty dialog can be created, which WinForms
            // requires for them to take effect.
            Application.EnableVisualStyles();
            // Handlers are attached before Initialize so a connection made during that call still
            // reaches them.
            alohaConnection.BackOnline += OnAtgConnectBackOnline;
            alohaConnection.WentOffline += OnAtgConnectWentOffline;
            alohaConnection.ReadyStateChanged += OnReadyStateChanged;

            alohaConnection.Initialize();

            requestProcessorHost.BackOnline += OnRequestProcessorBackOnline;
            requestProcessorHost.WentOffline += OnRequestProcessorWentOffline;

            // The request processor is started after the POS link. If it reports back online while
            // the link is still down, replay is left to OnReadyStateChanged.
            requestProcessorHost.Initialize();
        }

        /// <summary>
        /// Not used. The current check is read on demand in GetOperationContext instead.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CurrentCheckChanged(int terminalId, int tableId, int checkId)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int GetEmployeeId() { return employeeId; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetEmployeeId(int id) { employeeId = id; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void HandleLogin(LoginAction action, int employeeId)
        {
            LoyaltyLogger.LogEmployeeChanged(GetLogWriter(), employeeId, action);

            // Any action other than LogIn stores 0. For example, LogOut with employeeId 42 stores
            // 0, and later operation contexts carry no employee.
            SetEmployeeId(action == LoginAction.LogIn ? employeeId : 0);

            if (action == LoginAction.LogOut)
            {
                // Any loyalty dialogs still open are timed out when the employee logs out.
                uiActions.TimeOutAllDialogs();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DeletedItems(DeletedItemsEventArgs args)
        {
            if (!alohaConnection.IsConnected()) return;

            // After items are deleted, the check's balance is queried again. The event's employee
            // is used, not the stored login.
            checkout.InquireBalance(new MemberCheckInfo(args.CheckId, args.EmployeeId));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CloseCheck(CloseCheckEventArgs args)
        {
            if (!alohaConnection.IsConnected()) return;

            GetLogWriter().WriteFunctionStart("CloseCheck", args.TableId, args.EmployeeId, args.CheckId);

            // The printer is told to delay before the order is submitted, because the submit
            // result arrives later through OnOrderSubmitted.
            checkPrinter.DelayCheckPrint(args.EmployeeId);

            checkout.SubmitOrder(new MemberCheckInfo(args.EmployeeId, args.CheckId));

            GetLogWriter().WriteFunctionEnd("CloseCheck");
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OrderedItems(OrderedItemsEventArgs args)
        {
            if (!alohaConnection.IsConnected()) return;

            GetLogWriter().WriteCustom("DebugEMN8Activity", LogSeverityLevel.Good, "OrderedItems({0}, {1}, {2}, {3})", args.TableId, args.CheckId, args.EmployeeId, args.ModeId);

            // Discounts are recalculated for the check after each order. ModeId is only logged.
            checkout.UpdateDiscounts(new MemberCheckInfo(args.CheckId, args.EmployeeId));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ApplyComp(CompChangedEventArgs args)
        {
            if (!alohaConnection.IsConnected()) return;

            GetLogWriter().WriteCustom("DebugEMN8Activity", LogSeverityLevel.Good, "ApplyComp({0}, {1}, {2}, {3}, {4}, {5})", args.tableId, args.checkId, args.employeeId, args.managerId, args.compTypeId, args.compId);

            // A comp applied by id goes through ChangeCompensation. managerId and compTypeId are
            // only logged.
            checkout.ChangeCompensation(new MemberCheckInfo(args.checkId, args.employeeId), DiscountChangeEventArgs.CreateComp(args.compId));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DeleteComp(CompChangedEventArgs args)
        {
            if (!alohaConnection.IsConnected()) return;

            GetLogWriter().WriteCustom("DebugEMN8Activity", LogSeverityLevel.Good, "DeleteComp({0}, {1}, {2}, {3}, {4}, {5})", args.tableId, args.checkId, args.employeeId, args.managerId, args.compTypeId, args.compId);

            // Deleting a comp uses the same call and id as applying one; only the CreateActiveComp
            // factory differs.
            checkout.ChangeCompensation(new MemberCheckInfo(args.checkId, args.employeeId), DiscountChangeEventArgs.CreateActiveComp(args.compId));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ApplyPromo(PromoChangedEventArgs args)
        {
            if (!alohaConnection.IsConnected()) return;

            GetLogWriter().WriteCustom("DebugEMN8Activity", LogSeverityLevel.Good, "ApplyPromo({0}, {1}, {2}, {3}, {4}, {5})", args.tableId, args.checkId, args.employeeId, args.managerId, args.promotionId, args.promoId);

            // Promotions are identified by promotionId. promoId and managerId appear only in the
            // log line.
            checkout.ChangeCompensation(new MemberCheckInfo(args.checkId, args.employeeId), DiscountChangeEventArgs.CreatePromo(args.promotionId));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DeletePromo(PromoChangedEventArgs args)
        {
            if (!alohaConnection.IsConnected()) return;

            GetLogWriter().WriteCustom("DebugEMN8Activity", LogSeverityLevel.Good, "DeletePromo({0}, {1}, {2}, {3}, {4}, {5})", args.tableId, args.checkId, args.employeeId, args.managerId, args.promotionId, args.promoId);

            // Deleting a promotion uses promotionId with the CreateActivePromo factory, in the
            // same way that DeleteComp mirrors ApplyComp.
            checkout.ChangeCompensation(new MemberCheckInfo(args.checkId, args.employeeId), DiscountChangeEventArgs.CreateActivePromo(args.promotionId));
        }

        /// <summary>
        /// Not used. The checkout's SplitCheck is called from UpdateItems instead.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SplitCheck(SplitCheckEventArgs args)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UpdateItems(UpdateItemsEventArgs args)
        {
            if (!alohaConnection.IsConnected()) return;

            GetLogWriter().WriteCustom("DebugEMN8Activity", LogSeverityLevel.Good, "UpdateItems: CheckId={0}, TableId={1}", args.CheckId, args.TableId);

            MemberCheckInfo checkInfo = new MemberCheckInfo(args.CheckId, args.EmployeeId);
            // The table id is stored on the context and also passed to SplitCheck as a separate
            // argument.
            checkInfo.SetTableId(args.TableId);

            checkout.SplitCheck(checkInfo, args.TableId);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ReopenCheck(ReopenCheckEventArgs args)
        {
            if (!alohaConnection.IsConnected()) return;

            GetLogWriter().WriteCustom("DebugEMN8Activity", LogSeverityLevel.Good, "ReopenCheck: CheckId={0}, TableId={1}, EmployeeId={2}", args.CheckId, args.TableId, args.EmployeeId);

            MemberCheckInfo checkInfo = new MemberCheckInfo(args.CheckId, args.EmployeeId);
            // The context is marked Reopened before the UI receives it.
            checkInfo.SetState(MemberCheckInfo.CheckState.Reopened);
            
            uiActions.ReopenCheck(checkInfo);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DeletePayment(DeletePaymentEventArgs args)
        {
            if (!alohaConnection.IsConnected()) return;

            GetLogWriter().WriteCustom("DebugEMN8Activity", LogSeverityLevel.Good, "DeletePayment: CheckId={0}, TableId={1}, EmployeeId={2}, ManagerId={3}, PaymentId={4}, TenderId={5}", args.CheckId, args.TableId, args.EmployeeId, args.ManagerId, args.PaymentId, args.TenderId);

            MemberCheckInfo checkInfo = new MemberCheckInfo(args.CheckId, args.EmployeeId);

            // The table id is attached before the payment named by PaymentId is voided. TenderId
            // and ManagerId are only logged.
            checkInfo.SetTableId(args.TableId);
            checkout.VoidPayment(checkInfo, args.PaymentId);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string InterceptPrint(int documentType, string xml)
        {
            // When the link is down or no guest message is set, the XML is returned unchanged and
            // nothing is held back. GuestMessage is refreshed in OnAtgConnectBackOnline.
            if (!alohaConnection.IsConnected() || String.IsNullOrEmpty(checkPrinter.GuestMessage))
            {
                return xml;
            }

            // Only document type 2 is intercepted. Every other type passes through untouched.
            if (documentType != 2)
            {
                return xml;
            }

            XmlPrinterData xmlPrinterData = new XmlPrinterData(xml);
            // The check id is taken from the CHECKID element of the print data. If the element is
            // missing, an exception reaches the caller instead of the XML being returned.
            CHECKID checkId = xmlPrinterData.PrintObject.FindElement(typeof(CHECKID)) as CHECKID;
            if (checkId == null)
            {
                throw new ArgumentException("CheckId element not found.", "xml");
            }
            MemberCheckInfo ctx = new MemberCheckInfo((int)checkId.Value, GetEmployeeId());

            // When no member is assigned to this check, the receipt prints at once with no member
            // details.
            if (checkout.IsMemberAssigned(ctx))
            {
                // The printer keeps the parsed document under the check id. Its Member is null
                // until the payment-method callback fills it in.
                LoyaltyCheckPrinter.PendingPrint container = checkPrinter.InterceptPrint((int)checkId.Value, xmlPrinterData, null);

                // The callback only records the member and posts the print to the UI
                // synchronization context. Post is asynchronous, so the print runs later on that
                // context.
                checkout.ApplyPaymentMethod(ctx, (checkContext, info) =>
                {
                    container.Member = info;

                    // The id is boxed as an int to match the unboxing cast in
                    // PrintInterceptedCheck.
                    this.uiActions.GetSyncContext().Post(PrintInterceptedCheck, (int)checkId.Value);
                });              

                // The caller gets an empty string in place of the XML. The held document is
                // printed later from PrintInterceptedCheck.
                xml = string.Empty;
            }

            return xml;
        }

        /// <summary>
        /// Runs from the posted callback. Any error is logged and swallowed, so it does not escape
        /// into the UI message loop. The state must be the boxed int check id that InterceptPrint
        /// posts.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void PrintInterceptedCheck(object state)
        {
            try
            {
                // Any state that is not a boxed int throws InvalidCastException here, and the
                // catch below logs it.
                int checkId = (int)state;

                checkPrinter.ProcessInterceptedPrint(checkId);
            }
            catch (Exception ex)
            {
                GetLogWriter().WriteException("PrintInterceptedCheck", ex);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LogStartup()
        {
            // The version comes from the running assembly's metadata.
            String version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

            GetLogWriter().Write(LogSeverityLevel.Good, "....................................................");
            GetLogWriter().Write(LogSeverityLevel.Good, "BelmeRio version {0}", version);
            GetLogWriter().Write(LogSeverityLevel.Good, "");
            GetLogWriter().Write(LogSeverityLevel.Good, "AlohaActivity Fenvivia Started");
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsAtgReady()
        {
            // Beyond returning false, this shows the user a notice, so it is meant for calls the
            // user started.
            if (!alohaConnection.IsConnected())
            {
                uiActions.ShowNotice(posConfiguration.GetTexts().AtgIsNotReady);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Going offline is only logged. The IsConnected checks in the event handlers already skip
        /// work while the link is down.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnAtgConnectWentOffline(object connection) { GetLogWriter().WriteFunctionStart("AtgConnectWentOffline"); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnAtgConnectBackOnline(object connection)
        {
            GetLogWriter().WriteFunctionStart("AtgConnectBackOnline");
            // The guest message is refreshed on every reconnect. An empty result turns off print
            // interception in InterceptPrint.
            checkPrinter.GuestMessage = GetGuestMessage();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        string GetGuestMessage()
        {
            // Only the first line of the first message is used. For example, messages whose first
            // entry has lines "A" and "B" give "A". A null or empty list, or a first message with
            // no lines, gives an empty string.
            IList<GuestCheckMessage> alohaMessages = alohaConnection.GetEntities().GuestCheckMessages;
            String message = String.Empty;

            if (alohaMessages != null && alohaMessages.Count > 0 && alohaMessages[0].MessageLines.Length > 0)
            {
                message = alohaMessages[0].MessageLines[0];
            }

            return message;
        }

        /// <summary>
        /// The saved offline transactions are replayed only when the POS link turns ready while a
        /// request processor is present. OnRequestProcessorBackOnline covers the other order, so a
        /// replay happens whichever side comes up last.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnReadyStateChanged(ReadyStateChangedArgs e)
        {
            // A false NewState is ignored. Replay happens only on a transition to ready while a
            // processor is installed.
            if (e.NewState && providerHub.GetRequestProcessor() != null)
            {
                offlineOrderManager.ProcessSavedTransactions();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnRequestProcessorWentOffline(object connection)
        {
            GetLogWriter().Write(LogSeverityLevel.Error, "Loyalty Request Processor Went Offline");

            // Clearing the processor stops OnReadyStateChanged from replaying until the processor
            // is back online.
            providerHub.SetRequestProcessor(null);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnRequestProcessorBackOnline(object connection)
        {
            GetLogWriter().Write(LogSeverityLevel.Good, "Loyalty Request Processor Is Back Online");

            // The processor is installed before the replay below, and the replay may rely on it
            // through providerHub.
            providerHub.SetRequestProcessor(requestProcessorHost.GetProcessor());

            // If the POS link is not up yet, the replay waits for OnReadyStateChanged.
            if (alohaConnection.IsConnected())
            {
                offlineOrderManager.ProcessSavedTransactions();
            }
        }

    }
}
