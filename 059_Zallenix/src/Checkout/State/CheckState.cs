/*
 * Holds plain result and state objects for checkout steps, and a controller that builds the
 * loyalty component graph once and forwards host check events to it. The four holder classes only
 * store what callers assign, with no checks or derived values. CreateObject wires a logger, one
 * thread pool, settings, a connectivity provider, an offline order manager, provider, service,
 * order builder, async activity and dialog service into an inner activity. It keeps the wrapping
 * controller in a static field. Each forwarding method passes its arguments unchanged and, on
 * exception, logs through GetLogWriter and returns normally. InterceptPrint also times the call
 * and falls back to the input text.
 */
using System;

namespace Checkout.Results {
    /// <summary>
    /// The outcome of applying offers to a check: whether they were applied, the order the host
    /// returned and the check's balance. Not applied, no order and a zero balance until set.
    /// </summary>
    internal class ApplyOffersOutcome {
        private bool offersApplied = false;
        /// <summary>
        /// Has no initializer, so it is null until a caller assigns an order; readers of
        /// CurrentOrder must allow for null.
        /// </summary>
        private Zallenix.Loyalty.JALLAREL.WebService.Order currentOrder;
        private double balance = 0.0;
        /// <summary>
        /// The setters store whatever they are given, so OffersApplied, CurrentOrder and Balance
        /// are independent and can disagree, for example true with a null order.
        /// </summary>
        public bool OffersApplied {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return offersApplied;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                offersApplied = value;
            }
        }
        public Zallenix.Loyalty.JALLAREL.WebService.Order CurrentOrder {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return currentOrder;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                currentOrder = value;
            }
        }
        public double Balance {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return balance;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                balance = value;
            }
        }
    }
}

namespace Checkout.Payments {
    /// <summary>
    /// Holds the web service's authorization result and the last connectivity result for a payment;
    /// both are null until assigned, and nothing here links one to the other.
    /// </summary>
    internal class PaymentState {
        private Zallenix.Loyalty.JALLAREL.WebService.RequestPaymentAuthorizationResult paymentAuthorization;
        private AtgConnect.AtgResult lastResult;
        public Zallenix.Loyalty.JALLAREL.WebService.RequestPaymentAuthorizationResult PaymentAuthorization {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return paymentAuthorization;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                paymentAuthorization = value;
            }
        }
        /// <summary>
        /// Each assignment replaces the previous value, so only the most recent result is kept.
        /// </summary>
        public AtgConnect.AtgResult LastResult {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return lastResult;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                lastResult = value;
            }
        }
    }
}

namespace Checkout.Results {
    /// <summary>
    /// Whether reopening a check's mobile assignment succeeded; false until it is set.
    /// </summary>
    internal class MobileReopenResult {
        private bool succeeded = false;
        /// <summary>
        /// Can be set back to false after being true; the value reflects only the last assignment.
        /// </summary>
        public bool Succeeded {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return succeeded;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                succeeded = value;
            }
        }
    }
}

namespace Checkout.Results {
    /// <summary>
    /// Whether voiding a check's loyalty order succeeded; false until it is set.
    /// </summary>
    internal class VoidOrderOutcome {
        private bool succeeded = false;
        /// <summary>
        /// As with MobileReopenResult, the flag holds only the last value written and starts false.
        /// </summary>
        public bool Succeeded {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get {
                return succeeded;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set {
                succeeded = value;
            }
        }
    }
}

namespace Controllers {
    /// <summary>
    /// Wraps the check controller. Every call is delegated to it inside a
    /// try-catch so exceptions are logged rather than propagated into Aloha.
    /// </summary>
    internal class LoyaltyClientController : App.CheckSession.ICheckController {

        /// <summary>
        /// Null only if the constructor was given null; in that case GetLogWriter still works, and
        /// each forwarding call throws a NullReferenceException inside its try, which is then
        /// caught and logged.
        /// </summary>
        private App.CheckSession.ICheckController clientController = null;
        /// <summary>
        /// Shared by the whole process and assigned only after the full graph is built, so it stays
        /// null if construction fails and the next CreateObject call tries again.
        /// </summary>
        private static LoyaltyClientController instance;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public TelteBex.ILogWriter GetLogWriter() {
            // Calls the inner GetLogWriter up to twice and falls back to a new NullLogWriter, so
            // the catch blocks below always have a writer to call even with no inner controller or
            // logger.
            if (clientController == null || clientController.GetLogWriter() == null)
                return new TelteBex.NullLogWriter();
            return clientController.GetLogWriter();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LoyaltyClientController(App.CheckSession.ICheckController controller) {
            clientController = controller;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static LoyaltyClientController CreateObject() {
            // Returns the singleton, creating and wiring up the entire component
            // chain on first call.
            if (instance != null) return instance;

            // Declared outside the try so the catch can log; if ProvideLogWriter itself throws,
            // logger is still null, the failure goes unlogged and null is returned.
            TelteBex.ILogWriter logger = null;
            try {
                logger = TelteBex.DeboutWriter.ProvideLogWriter(
                    "BelmeRio",
                    "DEBOUT.BelmeRio");

                // The one pool, with 2 to 4 workers, is handed to the offline order manager, the
                // async activity and the dialog service, so their queued work competes for the
                // same threads.
                Amib.Threading.SmartThreadPool threadPool =
                    new Amib.Threading.SmartThreadPool(
                        new Amib.Threading.STPStartInfo {
                            MinWorkerThreads = 2,
                            MaxWorkerThreads = 4
                        });

                // Read once here and passed both to the connectivity provider and to the processor
                // provider, so both see the same terminal number.
                int termNum = TelteBex.AtgSettings.Instance.TermNum;

                // One settings object wraps the shared AtgSettings instance and is passed to
                // nearly every component below, so all of them read the same configuration.
                LoyaltyClient.LoyaltySettings
                    settings = new LoyaltyClient.LoyaltySettings(
                        TelteBex.AtgSettings.Instance);

                // This single provider is shared by the category mapping, the inner
                // LoyaltyActivity, the dialog service, the outer activity and the carryover
                // processor.
                Terminal.Connectivity.AlohaConnectProvider
                    connectProvider = new Terminal.Connectivity.AlohaConnectProvider(
                        logger, termNum);

                // Built before the service exists, because the provider needs it; it receives the
                // service later through SetService.
                OfflineTransactionProcessing.OfflineOrderManager
                    offlineOrderManager =
                        new OfflineTransactionProcessing.OfflineOrderManager(
                            threadPool,
                            settings.GetOfflineTransactionsPath(),
                            logger);

                // Used both inside the service client and passed directly to the outer activity,
                // so both reach the same provider instance.
                LoyaltyProviders.LoyaltyProvider
                    loyaltyProvider = new LoyaltyProviders.LoyaltyProvider(
                        settings, offlineOrderManager, logger);

                LoyaltyServices.LoyaltyServiceClient
                    loyaltyService =
                        new LoyaltyServices.LoyaltyServiceClient(
                            loyaltyProvider, settings, logger);

                // Item, combo, open item and tender identifiers all come from settings; the
                // category mapping is constructed inline and owned only by this builder.
                LoyaltyOrderMapping.OrderBuilder
                    orderBuilder = new LoyaltyOrderMapping.OrderBuilder(
                        settings.ItemIdColumn,
                        settings.ComboIdColumn,
                        settings.OpenItemId,
                        settings.MobileAppPaymentTenderId,
                        new Loyalty.CategoryMapping.InverseCategories(
                            logger, settings, connectProvider),
                        logger);

                // The same asyncActivity instance is passed to the main activity and to the
                // reopen handler, so both queue work through one shared object.
                AsynchronousLoyalty.AsynchronousLoyaltyActivity
                    asyncActivity = new AsynchronousLoyalty.AsynchronousLoyaltyActivity(
                        threadPool,
                        new Loyalty.Activity.LoyaltyActivity(
                            connectProvider, loyaltyService,
                            settings, orderBuilder, logger));

                // Only the reopen handler below receives this service.
                PosDialogBridge.DialogService
                    dialogService =
                        new PosDialogBridge.DialogService(
                            threadPool, settings,
                            connectProvider, logger);

                // This closes a cycle in the graph. The offline manager had to exist before
                // loyaltyProvider, and loyaltyProvider before loyaltyService, so the service can only
                // be handed back to the offline manager now. It runs before instance is assigned,
                // so no caller gets a controller whose offline manager lacks its service.
                offlineOrderManager.SetService(loyaltyService);

                // If any constructor in this expression throws, control goes to the catch and
                // instance keeps its previous null value.
                instance = new LoyaltyClientController(
                    new AlohaLoyaltyClient.AlohaLoyaltyActivity(
                        logger,
                        settings,
                        connectProvider,
                        new LoyaltyProcessors.LoyaltyProcessorProvider(
                            logger, settings, termNum),
                        loyaltyProvider,
                        asyncActivity,
                        new LoyaltyReopenDialogs.MemberNumberReopenHandler(
                            asyncActivity,
                            dialogService,
                            settings,
                            logger),
                        offlineOrderManager,
                        new CarryoverProcessing.CarryoverProcessor(
                            connectProvider,
                            settings,
                            logger)));

                // Later calls return this same object from the early check at the top, so the
                // graph, pool and logger are built once per process while creation succeeds.
                return instance;
            } catch (System.Exception ex) {
                // Catches failures from any step of construction; callers of CreateObject must
                // therefore handle a null return.
                if (logger != null)
                    logger.WriteException("LoyaltyClientController.CreateObject",
                        ex, "CreateObject", 93);
                // Nothing built before the failure is kept, so a later call rebuilds the whole
                // chain, including a new thread pool and logger.
                return null;
            }
        }

        // ── SybeDorLoyaltyServerInterface delegation ───────────────────────

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ProcessCustomActivityEvent(string CustomEvent) {
            // The exception is logged under "ProcessCustomActivityEvent".
            try {
                // The event string is forwarded unchanged; the exception is swallowed, so the host
                // sees a normal return.
                clientController.ProcessCustomActivityEvent(CustomEvent);
            } catch (System.Exception ex) {
                GetLogWriter().WriteException("ProcessCustomActivityEvent", ex,
                    "ProcessCustomActivityEvent", 109);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ProcessEndOfDay(bool IsMaster) {
            // Failures are logged under "ProcessEndOfDay". The IsMaster flag is passed through
            // unchanged.
            try {
                clientController.ProcessEndOfDay(IsMaster);
            } catch (System.Exception ex) {
                GetLogWriter().WriteException("ProcessEndOfDay", ex,
                    "ProcessEndOfDay", 121);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Startup(int MainWindowHandle) {
            // Failures here are logged under "Startup" and "Initialize".
            try {
                clientController.Startup(MainWindowHandle);
            } catch (System.Exception ex) {
                GetLogWriter().WriteException("Startup", ex, "Initialize", 133);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CurrentCheckChanged(int TermId, int TableId,
                                        int CheckId) {
            try {
                // The three identifiers are forwarded in the same order they were received.
                clientController.CurrentCheckChanged(TermId, TableId,
                                               CheckId);
            } catch (System.Exception ex) {
                GetLogWriter().WriteException("CurrentCheckChanged", ex,
                    "CurrentCheckChanged", 145);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DeletedItems(DeletedItemsEvents.DeletedItemsEventArgs CheckInfo) {
            try {
                // The event object itself is forwarded, so any changes the inner controller makes
                // to it are seen by the caller.
                clientController.DeletedItems(CheckInfo);
            } catch (System.Exception ex) {
                GetLogWriter().WriteException("DeletedItems", ex,
                    "DeletedItems", 157);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CloseCheck(CloseCheckEvents.CloseCheckEventArgs CheckInfo) {
            try {
                clientController.CloseCheck(CheckInfo);
            } catch (System.Exception ex) {
                GetLogWriter().WriteException("CloseCheck", ex,
                    "CloseCheck", 169);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void HandleLogin(
            App.LoginActions.LoginAction Action,
            int EmployeeId) {
            try {
                // Exceptions from this call are logged under "EmployeeChanged" rather than the
                // method's own name, so log searches for login failures must use that label.
                clientController.HandleLogin(Action, EmployeeId);
            } catch (System.Exception ex) {
                GetLogWriter().WriteException("EmployeeChanged", ex,
                    "EmployeeChanged", 181);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void OrderedItems(
            OrderedItemsEvents.OrderedItemsEventArgs CheckInfo) {
            // Failures here are logged under "OrderedItems".
            try {
                // Like the other handlers, a failure here is logged and swallowed, so the host
                // continues as if the items were processed.
                clientController.OrderedItems(CheckInfo);
            } catch (System.Exception ex) {
                GetLogWriter().WriteException("OrderedItems", ex,
                    "OrderedItems", 193);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ApplyComp(Loyalty.CompEvents.CompChangedEventArgs CheckInfo) {
            try {
                clientController.ApplyComp(CheckInfo);
            } catch (System.Exception ex) {
                GetLogWriter().WriteException("ApplyComp", ex,
                    "ApplyComp", 205);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DeleteComp(Loyalty.CompEvents.CompChangedEventArgs CheckInfo) {
            try {
                clientController.DeleteComp(CheckInfo);
            } catch (System.Exception ex) {
                GetLogWriter().WriteException("DeleteComp", ex,
                    "DeleteComp", 217);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ApplyPromo(Loyalty.PromoEvents.PromoChangedEventArgs CheckInfo) {
            try {
                clientController.ApplyPromo(CheckInfo);
            } catch (System.Exception ex) {
                GetLogWriter().WriteException("ApplyPromo", ex,
                    "ApplyPromo", 229);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DeletePromo(Loyalty.PromoEvents.PromoChangedEventArgs CheckInfo) {
            try {
                clientController.DeletePromo(CheckInfo);
            } catch (System.Exception ex) {
                GetLogWriter().WriteException("DeletePromo", ex,
                    "DeletePromo", 241);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SplitCheck(SplitCheckEvents.SplitCheckEventArgs CheckInfo) {
            try {
                // A failure while handling the split is logged, not rethrown, so the host
                // completes the split regardless.
                clientController.SplitCheck(CheckInfo);
            } catch (System.Exception ex) {
                GetLogWriter().WriteException("SplitCheck", ex,
                    "SplitCheck", 253);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UpdateItems(UpdateItemsEvents.UpdateItemsEventArgs CheckInfo) {
            try {
                clientController.UpdateItems(CheckInfo);
            } catch (System.Exception ex) {
                GetLogWriter().WriteException("UpdateItems", ex,
                    "UpdateItems", 265);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ReopenCheck(ReopenCheckEvents.ReopenCheckEventArgs CheckInfo) {
            try {
                // Forwarded unchanged; any failure is logged and the reopen continues on the host
                // side.
                clientController.ReopenCheck(CheckInfo);
            } catch (System.Exception ex) {
                GetLogWriter().WriteException("ReopenCheck", ex,
                    "ReopenCheck", 277);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void DeletePayment(DeletePaymentEvents.DeletePaymentEventArgs CheckInfo) {
            try {
                clientController.DeletePayment(CheckInfo);
            } catch (System.Exception ex) {
                GetLogWriter().WriteException("DeletePayment", ex,
                    "DeletePayment", 289);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string InterceptPrint(int DocumentType, string PrintText) {
            // Started before the call so the elapsed time covers both the success and the
            // exception path.
            System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
            try {
                // On success the caller gets the inner controller's text, which may differ from
                // PrintText.
                return clientController.InterceptPrint(DocumentType, PrintText);
            } catch (System.Exception ex) {
                GetLogWriter().WriteException("InterceptPrint", ex,
                    "InterceptPrint", 303);
                // On failure the unchanged input text is returned, so the document still prints as
                // it was before interception.
                return PrintText;
            } finally {
                // Runs on both paths; if the inner call took 42 ms, the debug line reads
                // "InterceptPrint took 42 ms to execute.". The elapsed value is read before Stop,
                // which only halts the timer afterwards.
                GetLogWriter().Write(
                    TelteBex.LogSeverityLevel.Debug,
                    "InterceptPrint took {0} ms to execute.",
                    sw.ElapsedMilliseconds);
                sw.Stop();
            }
        }
    }
}
