/*
 * Runs the dynamic comp flow, in which an employee adds an amount to a card's comp balance for a
 * chosen reason. OnShow checks the employee's access level and requests manager approval when
 * needed, then loads the per-card-series configuration and caches it in m_DynamicCompConfig.
 * GetCompReasonsForCardNumber builds the reason list from the config entry whose CardSeries
 * prefixes the card number. ProcessAmountEntered then chains two asynchronous loyalty calls: a
 * balance lookup, whose callback checks the configured limits, and the comp processing, whose
 * callback reports the result. Every wait screen started before an async call is ended in that
 * call's callback, in a finally block.
 */
namespace DrariRio
{
    using TelteBex;
    using SybeDorEnterpriseLoyaltyClient;
    using ManagerApprovals;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    
    public class DynamicCompController : Controller
    {
        /// <summary>
        /// Null until OnDynamicCompConfigReceived stores a result; this class never resets it, so
        /// once a non-null result is stored, no further config requests are made.
        /// </summary>
        protected DynamicCompConfig[] m_DynamicCompConfig;
        private LoyaltyContext m_Context;

        protected bool IsConfigCached
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (this.m_DynamicCompConfig != null);
            }
        }

        /// <summary>
        /// Must be set through SetContext before OnShow, which reads Context.EmployeeId; a manager
        /// approval overwrites that id.
        /// </summary>
        protected LoyaltyContext Context
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.m_Context;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                this.m_Context = value;
            }
        }

        public DynamicCompTexts Texts
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.Settings.DynamicCompTexts;
            }
        }

        /// <summary>
        /// The zallenixConnect argument is accepted but not stored; all loyalty calls go through the
        /// base Loyalty property.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DynamicCompController(ILogWriter logWriter, IPresenter presenter, Settings settings, SybeDorConnectProvider zallenixConnect) : base(logWriter, presenter, settings)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetContext(LoyaltyContext context)
        {
            this.Context = context;
        }

        /// <summary>
        /// Public entry point from the view; every exception from the synchronous part is logged
        /// and swallowed, so the caller never sees an error.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ProcessAmountEntered(string cardNumber, decimal amount, ListBoxData compReason)
        {
            try
            {
                base.LogWriter.Write("DynamicCompController.AmountEntered called");
                this.ProcessAmountEnteredImpl(cardNumber, amount, compReason);
            }
            catch (Exception exception)
            {
                base.LogWriter.Write("AmountEntered", new object[] { exception });
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessAmountEnteredImpl(string cardNumber, decimal amount, ListBoxData compReason)
        {
            // The request object carries the inputs through to the balance callback, because the
            // completion delegate receives only the balance result.
            ProcessAmountRequest request = new ProcessAmountRequest();
            request.cardNumber = cardNumber;
            request.amount = amount;
            request.compReason = compReason;
            request.owner = this;
            // Zero and negative amounts are rejected before any remote call; the view is still
            // open here because CloseOK has not run yet.
            if (request.amount <= 0M)
            {
                this.ShowMessage(this.Texts.AmountShouldBeGreaterThanZeroError);
                base.LogWriter.Write(LogSeverityLevel.warning, "The amount entered should be greater than $0.00");
                return;
            }
            // A blank card number only logs a warning; no message is shown to the user.
            if (string.IsNullOrEmpty(request.cardNumber))
            {
                base.LogWriter.Write(LogSeverityLevel.warning, "This shouldn't have happened. CardNumber is blank in AmountEnteredImpl");
                return;
            }
            this.Presenter.WaitScreenStart();
            // The dialog closes before the async lookup; failure paths further on call ShowView to
            // reopen it.
            base.View.CloseOK();
            // Continues in ProcessAmountRequest.OnBalanceReceived, which ends the wait screen
            // started above.
            base.Loyalty.GetDynamicCompBalanceAsync(request.cardNumber, new LoyaltyAsyncCompleted<decimal>(request.OnBalanceReceived));
        }

        /// <summary>
        /// Runs inside the balance callback. The checks apply in order: limits found, balance
        /// ceiling, then per-transaction limit. The first failure reopens the view, shows a message
        /// and stops.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessDynamicComp(string cardNumber, decimal amount, ListBoxData compReason, decimal currentBalance)
        {
            decimal maxPerTransaction;
            decimal maxBalance;
            if (!this.GetMaxAmountAndBalancePerTransaction(cardNumber, out maxPerTransaction, out maxBalance))
            {
                this.ShowView();
                this.ShowMessage(this.Texts.UnableToProcessTransactionError);
                base.LogWriter.Write(LogSeverityLevel.warning, "We could not get the maxPerTransaction and maxPerBalance.");
                return;
            }
            // The ceiling applies to the balance after adding: with a current balance of 80, an
            // amount of 30 and maxBalance 100, the total of 110 exceeds 100 and is rejected, even
            // if 30 alone is within maxPerTransaction.
            if ((amount + currentBalance) > maxBalance)
            {
                this.ShowView();
                // An explicit object array binds to the params overload in normal form, so the
                // array's items fill the format placeholders.
                this.ShowMessage(this.Texts.MaximumBalanceExceededError, new object[] { maxBalance });
                base.LogWriter.Write("Amount entered {0} exceeds maximum balance of {1} allowed on this card", new object[] { amount, maxBalance });
                return;
            }
            if (amount > maxPerTransaction)
            {
                this.ShowView();
                this.ShowMessage(this.Texts.MaximumAmountExceededError, new object[] { maxPerTransaction });
                base.LogWriter.Write("Amount entered {0} exceeds maximum allowed amount of {1} per transaction", new object[] { amount, maxPerTransaction });
                return;
            }
            // A second wait screen starts here; OnDynamicCompProcessed ends it.
            this.Presenter.WaitScreenStart();
            ILoyaltyClientAsync loyalty = base.Loyalty;
            ProcessDynamicCompArgs compArgs = new ProcessDynamicCompArgs();
            compArgs.CardNumber = cardNumber;
            compArgs.ReasonId = compReason.Id;
            compArgs.Amount = amount;
            loyalty.ProcessDynamicCompAsync(compArgs, new LoyaltyAsyncCompleted<DynamicCompProcessResult>(this.OnDynamicCompProcessed));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleProcessResult(DynamicCompProcessResult processResult)
        {
            // A CardBalance of -1 marks a failed process call. On success, the amount added, the
            // card number and the new balance fill format placeholders 0, 1 and 2.
            if (processResult.CardBalance == -1M)
            {
                this.ShowView();
                this.ShowMessage(this.Texts.UnableToProcessTransactionError);
                base.LogWriter.Write(LogSeverityLevel.warning, "ProcessDynamicCompRequest call failed.");
                return;
            }
            this.ShowMessage(this.Texts.ProcessingCompletedMessage, new object[] { processResult.AmountAdded, processResult.CardNumber, processResult.CardBalance });
        }

        /// <summary>
        /// The first config entry whose CardSeries prefixes the card number wins, so entry order
        /// decides overlapping series. Returns false, with both outputs left at -1, when the card
        /// is blank, the config is not cached, no entry matches, or an exception is logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool GetMaxAmountAndBalancePerTransaction(string cardNumber, out decimal maxPerTransaction, out decimal maxBalance)
        {
            maxPerTransaction = new decimal(-1);
            maxBalance = new decimal(-1);
            try
            {
                if (!string.IsNullOrEmpty(cardNumber) && this.IsConfigCached)
                {
                    foreach (DynamicCompConfig compConfig in this.m_DynamicCompConfig)
                    {
                        if (!string.IsNullOrEmpty(compConfig.CardSeries) && cardNumber.StartsWith(compConfig.CardSeries))
                        {
                            maxBalance = compConfig.MaxBalance;
                            maxPerTransaction = compConfig.MaxPerTransaction;
                            return true;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                base.LogWriter.WriteException("GetMaxAmountPerTransaction", exception, "GetMaxAmountAndBalancePerTransaction", 177);
            }
            return false;
        }

        /// <summary>
        /// Never throws and never returns null; on an exception it logs the error and returns an
        /// empty list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<ListBoxData> GetCompReasonsForCardNumber(string cardNumber)
        {
            try
            {
                return this.GetCompReasonsForCardNumberImpl(cardNumber);
            }
            catch (Exception exception)
            {
                base.LogWriter.WriteException("GetCompReasonsForCardNumber", exception, "GetCompReasonsForCardNumber", 190);
            }
            return new List<ListBoxData>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<ListBoxData> GetCompReasonsForCardNumberImpl(string cardNumber)
        {
            List<ListBoxData> list = new List<ListBoxData>();
            // Card numbers of five characters or fewer, and any card while the config is not
            // cached, fall through to InvalidCardSeriesError.
            if (!string.IsNullOrEmpty(cardNumber) && (cardNumber.Length > 5) && this.IsConfigCached)
            {
                foreach (DynamicCompConfig config in this.m_DynamicCompConfig)
                {
                    // Entries with no series are skipped, because StartsWith with an empty string
                    // would match every card.
                    if (string.IsNullOrEmpty(config.CardSeries))
                    {
                        base.LogWriter.Write(LogSeverityLevel.warning, "Dynamic Comp configuration contains object with {0} CardSeries", new object[] { (config.CardSeries == null) ? "null" : "empty" });
                        continue;
                    }
                    if (!cardNumber.StartsWith(config.CardSeries))
                    {
                        continue;
                    }
                    foreach (CompReason reason in config.CompReasons)
                    {
                        list.Add(new ListBoxData { Id = reason.ActivationId, Name = reason.ActivationReason });
                    }
                    // The list holds only this entry's reasons, since the first matching series
                    // ends the loop. An entry with no reasons shows a configuration error but
                    // still returns the empty list.
                    if (list.Count < 1)
                    {
                        this.ShowMessage(this.Texts.InvalidConfigurationForCardSeriesError);
                        base.LogWriter.Write(LogSeverityLevel.warning, "List of reasons is empty for CardSeries=" + config.CardSeries);
                    }
                    return list;
                }
            }
            // Reached when no series matches or when the length or cache check failed.
            this.ShowMessage(this.Texts.InvalidCardSeriesError);
            return list;
        }

        /// <summary>
        /// Returns true only when the caller may show the view immediately. False means either that
        /// approval was requested or that the config is loading; on success the view is then shown
        /// later by OnManagerApprovalFinished or OnDynamicCompConfigReceived.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool OnShow()
        {
            if (!base.Loyalty.HasEmployeeAccessLevel(this.Context.EmployeeId, ManagerFunctionTypes.DynamicComp))
            {
                this.RequestManagerApproval();
                return false;
            }
            if (this.IsConfigCached)
            {
                return true;
            }
            this.Presenter.WaitScreenStart();
            base.Loyalty.GetDynamicCompConfigAsync(new LoyaltyAsyncCompleted<DynamicCompConfig[]>(this.OnDynamicCompConfigReceived));
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowView()
        {
            base.View.Show();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RequestManagerApproval()
        {
            ManagerApprovalController<int> r = new ManagerApprovalController<int>(this.Presenter, ManagerFunctionTypes.DynamicComp, 0, base.LogWriter);
            // The outcome of the approval dialog arrives through this Finished event.
            r.Finished += new ManagerApprovalFinishedDelegate<int>(this.OnManagerApprovalFinished);
            r.Caption = this.Texts.ManagerRequiredError;
            this.Presenter.ShowManagerApprovalDialog(r);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnManagerApprovalFinished(ManagerApprovalFinishedArgs<int> args)
        {
            // Any result other than OK leaves the view hidden. On OK, the approving manager's id
            // replaces the employee id in the shared context, and the view is shown from the cache
            // or after the config loads, as in OnShow.
            if (args.DialogResult == DialogResult.OK)
            {
                this.Context.EmployeeId = args.ManagerId;
                if (this.IsConfigCached)
                {
                    base.View.Show();
                }
                else
                {
                    this.Presenter.WaitScreenStart();
                    base.Loyalty.GetDynamicCompConfigAsync(new LoyaltyAsyncCompleted<DynamicCompConfig[]>(this.OnDynamicCompConfigReceived));
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowMessage(string message)
        {
            this.Presenter.ShowMessage(message);
        }

        /// <summary>
        /// Single-argument overload; calls that pass an object array go to the params overload
        /// instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowMessage(string message, object param)
        {
            this.ShowMessage(string.Format(message, param));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowMessage(string message, params object[] args)
        {
            this.ShowMessage(string.Format(message, args));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDynamicCompProcessed(OperationResult<DynamicCompProcessResult> result)
        {
            try
            {
                // Exceptions from GetResult or from handling the result are logged and the view is
                // reopened; the finally block always ends the wait screen started in
                // ProcessDynamicComp.
                DynamicCompProcessResult processResult = result.GetResult();
                this.HandleProcessResult(processResult);
            }
            catch (Exception exception)
            {
                base.LogWriter.WriteException("ProcessDynamicComp", exception, "DoProcessDynamicComp", 0x80);
                this.ShowView();
            }
            finally
            {
                this.Presenter.WaitScreenEnd();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDynamicCompConfigReceived(OperationResult<DynamicCompConfig[]> result)
        {
            try
            {
                // A failed load leaves the cache null and the view hidden, so the next OnShow
                // requests the config again.
                this.m_DynamicCompConfig = result.GetResult();
                base.View.Show();
            }
            catch (Exception exception)
            {
                base.LogWriter.WriteException("GetDynamicCompConfig", exception, "OnShow", 260);
            }
            finally
            {
                this.Presenter.WaitScreenEnd();
            }
        }

        /// <summary>
        /// Holds the arguments of one amount entry across the async balance lookup; as a nested
        /// type it can call the owner's private ProcessDynamicComp and ShowView.
        /// </summary>
        private sealed class ProcessAmountRequest
        {
            public DynamicCompController owner;
            public string cardNumber;
            public decimal amount;
            public ListBoxData compReason;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void OnBalanceReceived(OperationResult<decimal> result)
            {
                try
                {
                    // The finally block ends the wait screen from ProcessAmountEnteredImpl; any
                    // wait screen that ProcessDynamicComp starts is ended separately by
                    // OnDynamicCompProcessed.
                    decimal balance = result.GetResult();
                    this.owner.ProcessDynamicComp(this.cardNumber, this.amount, this.compReason, balance);
                }
                catch (Exception exception)
                {
                    this.owner.LogWriter.WriteException("GetDynamicCompBalanceAsync", exception, "ProcessAmountEnteredImpl", 71);
                    this.owner.ShowView();
                }
                finally
                {
                    this.owner.Presenter.WaitScreenEnd();
                }
            }
        }
    }
}
