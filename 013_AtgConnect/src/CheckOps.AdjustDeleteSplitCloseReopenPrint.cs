using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

using AlohaFOHLib;

using TelteBex;

using AtgConnect.Helpers;

namespace AtgConnect
{
    internal partial class CheckOps : OpsBase, ICheckOps
    {
        /// <summary>
        /// Runs on its own thread with a boxed payment id, which must be a boxed int because
        /// unboxing does not convert types. Each pass counts the payment as done when FindPayment
        /// returns it with an AuthCode other than TransactionPending, or else when GetPaymentStatus
        /// for this terminal returns nonzero. Errors in either step are logged and the loop
        /// retries. After completion or timeout it invokes every PaymentComplete subscriber with
        /// the last payment FindPayment returned.
        /// </summary>
        private void PollPaymentComplete(object paymentId)
        {
            AlohaEntities.Debout.WriteFunctionStart((int)LogSeverityLevel.Info, "PollPaymentComplete", paymentId);

            try
            {
                var fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
                var upiFohUtil = AlohaConnectFactory.GetUpiFohUtil();
                var isComplete = false;
                var payId = (int)paymentId;
                            
                // Stays null until FindPayment returns. A later call that throws leaves the
                // previous value in place, so handlers receive the last payment actually returned.
                Payment payment = null;

                //make this call in a loop

                var loopTime = 0;
                var dllResult = 0;

                // loopTime counts only sleep time, not the time spent in the COM calls, so the
                // real wait can run past the limit. With a limit of 10000 and a wait of 500, for
                // example, there are at most 20 passes and 20 sleeps: the twentieth sleep brings
                // loopTime to 10000 and the condition ends the loop.
                while (!isComplete && loopTime < PAYMENT_COMPLETE_SANITY)
                {
                    try
                    {
                        try
                        {
                            payment = this.FindPayment(payId);                            
                        }
                        catch (Exception ex)
                        {
                            // A failed lookup is only logged, so payment keeps its prior value and
                            // the status check below still runs.
                            AlohaEntities.Debout.WriteException(String.Format("in findPayment with payId = {0}", payId), ex);
                        }

                        AlohaEntities.Debout.Write((int)LogSeverityLevel.Info, "Payment {0}", payment);

                        if (payment != null)
                        {
                            AlohaEntities.Debout.Write((int)LogSeverityLevel.Debug, "Payment Data - AuthCode: {0}, Complete: {1}, Gctype: {2}, Auth: {3}, LastTransactionType: {4}",
                                payment.AuthCode,
                                payment.Complete,
                                payment.Gctype,
                                payment.Auth,
                                payment.LastTransactionType
                                );
                            AlohaEntities.Debout.Write((int)LogSeverityLevel.Debug, "AuthReason: {0}, Gcamount: {1}, Gcredeem: {2}, Ident: {3}, PmsId: {4}, RefId: {5}",
                                payment.AuthReason,
                                payment.Gcamount,
                                payment.Gcredeem,
                                payment.Ident,
                                payment.PmsId,
                                payment.RefId
                                );
                            // A payment that is found and not pending ends polling without asking
                            // GetPaymentStatus.
                            isComplete = (payment.AuthCode != Payment.AuthType.TransactionPending);
                        }

                        AlohaEntities.Debout.Write((int)LogSeverityLevel.Info, "isComplete {0}", isComplete);

                        if (!isComplete)
                        {
                            try
                            {
                                //check aloha completed it's processing of the payment so we can get the receipt info
                                dllResult = fenviviaFuncs.GetPaymentStatus(_terminal.Id, payId);

                                AlohaEntities.Debout.Write((int)LogSeverityLevel.Debug, "GetPaymentStatus == {0}", dllResult);
                                // Any nonzero status counts as complete; zero means keep polling.
                                isComplete = (dllResult != 0);

                            }
                            catch (Exception ex)
                            {
                                AlohaEntities.Debout.WriteException("in IsComplete", ex);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        AlohaEntities.Debout.Write(LogSeverityLevel.Info, "Error durring GetPayment loop, will retry");
                        AlohaEntities.Debout.WriteException("PollPaymentComplete.GetPaymentStatus", ex);
                    }

                    if (!isComplete)
                    {
                        // Sleeps only while incomplete, so a pass that completes leaves the loop
                        // at once.
                        Thread.Sleep(PAYMENT_COMPLETE_WAIT_TIME);
                        loopTime += PAYMENT_COMPLETE_WAIT_TIME;
                    }
                }

                if (!isComplete)
                {
                    AlohaEntities.Debout.Write("Payment Complete timed out for", paymentId);
                }

                // we call the event unconditionally since we need when it times out to handle
                // the cleanup of the open events (vs. leave it open in the client)

                if (PaymentComplete != null)
                {
                    AlohaEntities.Debout.Write("Processing PaymentComplete list for {0}", paymentId);

                    // Invoking handlers one at a time from a snapshot means a throwing subscriber
                    // neither stops the others nor disturbs the iteration when it is removed
                    // below.
                    Delegate[] handlers = PaymentComplete.GetInvocationList();

                    PaymentCompleteDel paymentComplete;

                    foreach (Delegate handler in handlers)
                    {
                        paymentComplete = (PaymentCompleteDel)handler;

                        try
                        {
                            // If this call throws, the handler is removed from PaymentComplete, so
                            // that subscriber gets no further notifications from this check.
                            paymentComplete(new PaymentCompleteArgs(payment, this.Id));
                        }
                        catch (Exception ex)
                        {
                            // client disconnected at some point
                            PaymentComplete -= paymentComplete;
                            AlohaEntities.Debout.Write("Exception in PaymentComplete event call: {0}", ex.Message );
                            AlohaEntities.Debout.Write("Likely client disconnected from server");
                        }
                    }
                }
                                
            }
            catch (Exception ex)
            {
                // Catches anything outside the inner handlers, such as a failing factory call or
                // an invalid unboxing cast. The thread then ends without notifying subscribers.
                AlohaEntities.Debout.WriteException("CheckOps.PollPaymentComplete",ex);
            }
        }

        // This is a bit simpler
        public AtgResult AdjustPayment(Payment payment, double amount, double tip)
        {
            // Passes a null ManagerInfo to the full overload; AuthorizeManager decides what a null
            // means.
            return this.AdjustPayment(null, payment, amount, tip);
        }

        /// <summary>
        /// Stores the expected amount and tip in _paymentResult, authorizes the manager, asks the
        /// COM layer to adjust, and starts PollPaymentAdjustComplete to report when FindPayment
        /// shows the new values. The returned result shows only whether the request was issued, not
        /// whether the adjust finished.
        /// </summary>
        public AtgResult AdjustPayment(ManagerInfo managerInfo, Payment payment, double amount, double tip)
        {
            AtgResult result = new AtgResult();
            AlohaEntities.Debout.WriteFunctionStart((int)LogSeverityLevel.Info, "AdjustPayment", managerInfo, payment, amount, tip);

            IFenviviaFuncs17 fenviviaFunc = AlohaConnectFactory.GetFenviviaFuncs();

            try
            {
                // _paymentResult is what PollPaymentAdjustComplete compares against on its own
                // thread, and a second AdjustPayment on this check replaces it while an earlier
                // poller may still be reading it. A null from FindPayment fails on the next line
                // and ends up in the general catch.
                this._paymentResult = FindPayment(payment.Id);
                this._paymentResult.Amount = amount;
                this._paymentResult.Tip = tip;
                // Authorization comes after the target is stored and before the adjust call, so a
                // failed authorization throws before any COM change is requested or any poller
                // starts.
                this.AuthorizeManager(fenviviaFunc, managerInfo);

                fenviviaFunc.AdjustPayment(this._terminal.Id, this.Id, (int)payment.Id, amount, tip);

                //check in a bit to see if the process of adjusting the payment has updated the check

                Thread t = new Thread(PollPaymentAdjustComplete);
                // The poller runs on a new foreground thread, which keeps the process alive until
                // polling ends. The poller unboxes this id as long, so payment.Id must be a long
                // for that cast to succeed.
                t.Start(payment.Id);

            }
            catch (COMException ex)
            {
                AlohaConnectError.HandleExceptionResult("CheckOps.AdjustPayment", result, ex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("CheckOps.AdjustPayment", ex);
                result = new AtgResult(ex);
            }

            return AlohaEntities.Debout.WriteFunctionReturning((int)LogSeverityLevel.Info, "AdjustPayment", result);
        }

        //        For the adjust operation, simply call the Boolean GetPayment( int i_Payment, bool i_Exact) 
        //              with the i_Exact flag set to true and look at the returned Amount and Tip, rather than a second flag to see if an adjust has been completed. 
        //              When the values match what you expect it will mean that the adjust has completed.
        private void PollPaymentAdjustComplete(object paymentId)
        {
            // Polls FindPayment until the payment's Amount and Tip exactly equal, as doubles,
            // those stored in _paymentResult by AdjustPayment. It then raises PaymentComplete for
            // every subscriber, whether or not the values matched in time.
            try
            {
                AlohaEntities.Debout.Write((int)LogSeverityLevel.Debug, "Entered PollPaymentAdjustComplete with {0}", paymentId);

                var fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();

                bool isComplete = false;
                long payId = (long)paymentId;
                
                Payment payment = null;

                var loopTime = 0;

                while (!isComplete && loopTime < PAYMENT_COMPLETE_SANITY)
                {
                    // Unlike PollPaymentComplete, this lookup has no inner catch. An exception
                    // here, or a null payment on the next line, leaves through the outer catch,
                    // and no handlers run.
                    payment = this.FindPayment(payId);

                    if (payment.Amount == _paymentResult.Amount && payment.Tip ==_paymentResult.Tip)
                    {
                        isComplete = true;
                    }
                    else
                    {
                        // Uses the same accounting as PollPaymentComplete: only sleep time counts
                        // toward PAYMENT_COMPLETE_SANITY.
                        Thread.Sleep(PAYMENT_COMPLETE_WAIT_TIME);
                        loopTime += PAYMENT_COMPLETE_WAIT_TIME;
                    }
                }

                if (!isComplete)
                {
                    AlohaEntities.Debout.Write((int)LogSeverityLevel.Debug, "Payment Adjust Complete timed out for", paymentId);
                }

                // we call the event unconditionally since we need when it times out to handle
                // the cleanup of the open events (vs. leave it open in the client)

                if (PaymentComplete != null)
                {
                    AlohaEntities.Debout.Write((int)LogSeverityLevel.Debug, "Processing PaymentComplete(Adjust) list for {0}", paymentId);

                    Delegate[] handlers = PaymentComplete.GetInvocationList();

                    PaymentCompleteDel paymentComplete;

                    foreach (Delegate handler in handlers)
                    {
                        paymentComplete = (PaymentCompleteDel)handler;

                        try
                        {
                            // The argument carries the last payment read, which after a timeout
                            // still shows the old amount or tip.
                            paymentComplete(new PaymentCompleteArgs(payment, this.Id));
                        }
                        catch (Exception ex)
                        {
                            // client disconnected at some point
                            PaymentComplete -= paymentComplete;
                            AlohaEntities.Debout.Write((int)LogSeverityLevel.Debug, "Exception in PaymentComplete(Adjust) event call: {0}", ex.Message);
                            AlohaEntities.Debout.Write((int)LogSeverityLevel.Debug, "Likely client disconnected from server");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("CheckOps.PollPaymentAdjustComplete", ex);
            }
        }

        // This is a bit simpler
        public AtgResult DeletePayment(Payment payment)
        {
            // Passes a null ManagerInfo to the full overload.
            return this.DeletePayment(null, payment);
        }

        /// <summary>
        /// Authorizes the manager, requests the deletion, and starts PollPaymentDeleteComplete,
        /// which reports through PaymentDeleteComplete once FindPayment no longer finds the
        /// payment. A failure before the thread starts means subscribers get no event for this
        /// payment.
        /// </summary>
        public AtgResult DeletePayment(ManagerInfo managerInfo, Payment payment)
        {
            AtgResult result = new AtgResult();
            AlohaEntities.Debout.WriteFunctionStart((int)LogSeverityLevel.Info, "DeletePayment", managerInfo, payment);

            IFenviviaFuncs17 fenviviaFunc = AlohaConnectFactory.GetFenviviaFuncs();

            try
            {
                this.AuthorizeManager(fenviviaFunc, managerInfo);

                //Delete window does not clear the object, so keep the payment around, and deal with it in the PaymentComplete event async
                fenviviaFunc.DeletePayment(this._terminal.Id, this.Id, (int)payment.Id);

                //check in a bit to see if the process of deleting the payment has updated the check

                Thread t = new Thread(PollPaymentDeleteComplete);
                // As with adjust, the poller unboxes this id as long.
                t.Start(payment.Id);
                
            }
            catch (COMException ex)
            {
                AlohaConnectError.HandleExceptionResult("CheckOps.DeletePayment", result, ex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("CheckOps.DeletePayment", ex);
                result = new AtgResult(ex);
            }

            return AlohaEntities.Debout.WriteFunctionReturning((int)LogSeverityLevel.Info, "DeletePayment", result);
        }

        /// <summary>
        /// Raised by PollPaymentDeleteComplete with the deleted payment's id, after success or
        /// timeout.
        /// </summary>
        public event PaymentDeleteCompleteDel PaymentDeleteComplete;

        /// <summary>
        /// Completion is detected only when FindPayment returns null; if it throws instead, the
        /// outer catch ends the thread and no handler runs. Each pass that still finds the payment
        /// sleeps PAYMENT_COMPLETE_WAIT_TIME and adds it toward PAYMENT_COMPLETE_SANITY.
        /// </summary>
        private void PollPaymentDeleteComplete(object paymentId)
        {
            try
            {
                AlohaEntities.Debout.Write((int)LogSeverityLevel.Debug, "Entered PollPaymentDeleteComplete with {0}", paymentId);

                bool isComplete = false;
                long payId = (long)paymentId;

                var loopTime = 0;

                while (!isComplete && loopTime < PAYMENT_COMPLETE_SANITY)
                {
                    //get Payment will throw an error is it is not found
                    //being not found is what we are looking for
                    Payment payment = this.FindPayment(payId);

                    if (payment == null)
                    {
                        isComplete = true;
                    }
                    else
                    {
                        Thread.Sleep(PAYMENT_COMPLETE_WAIT_TIME);
                        loopTime += PAYMENT_COMPLETE_WAIT_TIME;
                    }
                }

                if (!isComplete)
                {
                    AlohaEntities.Debout.Write("Payment Delete timed out for", paymentId);
                }

                // we call the event unconditionally since we need when it times out to handle
                // the cleanup of the open events (vs. leave it open in the client)

                if (PaymentDeleteComplete != null)
                {
                    AlohaEntities.Debout.Write((int)LogSeverityLevel.Debug, "Processing PaymentDeleteComplete list for {0}", paymentId);

                    Delegate[] handlers = PaymentDeleteComplete.GetInvocationList();

                    PaymentDeleteCompleteDel paymentDeleteComplete;

                    foreach (Delegate handler in handlers)
                    {
                        paymentDeleteComplete = (PaymentDeleteCompleteDel)handler;

                        try
                        {
                            // Only the id is sent, and a timeout produces the same arguments as a
                            // success, with no flag to tell them apart.
                            paymentDeleteComplete(new PaymentDeleteCompleteArgs(payId));
                        }
                        catch (Exception ex)
                        {
                            // client disconnected at some point
                            PaymentDeleteComplete -= paymentDeleteComplete;
                            AlohaEntities.Debout.Write((int)LogSeverityLevel.Debug, "Exception in PaymentDeleteComplete event call: {0}", ex.Message);
                            AlohaEntities.Debout.Write((int)LogSeverityLevel.Debug, "Likely client disconnected from server");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("CheckOps.PollPaymentDeleteComplete", ex);
            }
        }

        /// <summary>
        /// Selects every entry on this check for this terminal, then asks IARadApi11 to divide the
        /// check into numberOfSplits equal payments. The selection must be complete before
        /// AddEqualPay is called.
        /// </summary>
        public AtgResult SplitPayment(int numberOfSplits)
        {
            AtgResult result = new AtgResult();
            AlohaEntities.Debout.WriteFunctionStart((int)LogSeverityLevel.Info, "SplitPayment", numberOfSplits);

            IFenviviaFuncs6 fenviviaFuncs6 = AlohaConnectFactory.GetFenviviaFuncs();

            // The as cast yields null when the object does not implement IARadApi11. AddEqualPay
            // then throws NullReferenceException, which the general catch turns into the result.
            IARadApi11 aRadApi11 = AlohaConnectFactory.GetARadApi() as IARadApi11;

            try
            {
                // Clearing first keeps entries left selected by earlier operations on this
                // terminal, such as MoveEntries, out of the split.
                fenviviaFuncs6.DeselectAllEntries(this._terminal.Id);

                IList<Entry> entries = this.GetEntries();

                foreach (Entry entry in entries)
                {
                    fenviviaFuncs6.SelectEntry(this._terminal.Id, this.Id, entry.Id);
                }

                aRadApi11.AddEqualPay(this._terminal.Id, this.Id, numberOfSplits);
            }
            catch (COMException ex)
            {
                AlohaConnectError.HandleExceptionResult("CheckOps.SplitPayment", result, ex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("CheckOps.SplitPayment", ex);
                result = new AtgResult(ex);
            }

            return AlohaEntities.Debout.WriteFunctionReturning((int)LogSeverityLevel.Info, "SplitPayment", result);
        }

        /// <summary>
        /// Reports the equal-pay guest count from GetEqualPaySplitGuestCount;
        /// GetEqualPayGuestBalances treats a count below 2 as an unsplit check.
        /// </summary>
        public AtgResult GetNumberOfSplitPayments(out int numberOfSplits)
        {
            AtgResult result = new AtgResult();
            AlohaEntities.Debout.WriteFunctionStart((int)LogSeverityLevel.Info, "GetNumberOfSplitPayments");

            IFenviviaFuncs17 fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
                       
            // Assigning before the try satisfies C#'s rule that an out parameter is set on every
            // path, including the catch paths.
            numberOfSplits = 0;

            try
            {
                fenviviaFuncs.GetEqualPaySplitGuestCount(this._terminal.Id, this.Id, out numberOfSplits);
            }
            catch (COMException ex)
            {
                AlohaConnectError.HandleExceptionResult("CheckOps.GetNumberOfSplitPayments", result, ex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("CheckOps.GetNumberOfSplitPayments", ex);
                result = new AtgResult(ex);
            }

            return AlohaEntities.Debout.WriteFunctionReturning((int)LogSeverityLevel.Info, "GetNumberOfSplitPayments", result);
        }

        /// <summary>
        /// Passes guestNumber straight to SelectEqualPayGuest without checking it here; COM errors
        /// come back through the result.
        /// </summary>
        public AtgResult SetEqualPayGuest(int guestNumber)
        {
            AtgResult result = new AtgResult();
            AlohaEntities.Debout.WriteFunctionStart((int)LogSeverityLevel.Info, "SetEqualPayGuest", guestNumber);

            IFenviviaFuncs17 fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
            
            try
            {
                fenviviaFuncs.SelectEqualPayGuest(this._terminal.Id, this.Id, guestNumber);
            }
            catch (COMException ex)
            {
                AlohaConnectError.HandleExceptionResult("CheckOps.SetEqualPayGuest", result, ex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("CheckOps.SetEqualPayGuest", ex);
                result = new AtgResult(ex);
            }

            return AlohaEntities.Debout.WriteFunctionReturning((int)LogSeverityLevel.Info, "SetEqualPayGuest", result);
        }

        /// <summary>
        /// Returns one balance per equal-pay guest. For fewer than two splits it returns the single
        /// check balance; otherwise it walks the check's entry objects and collects the amounts
        /// that fall inside equal-pay sub-pay blocks.
        /// </summary>
        public AtgResult GetEqualPayGuestBalances(out IList<double> balances)
        {
            AtgResult result = new AtgResult();
            AlohaEntities.Debout.WriteFunctionStart((int)LogSeverityLevel.Info, "GetEqualPayGuestBalances");

            IFenviviaFuncs17 fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();
            // A null from this as cast only matters in the split branch, where it throws and the
            // general catch reports it.
            SybeDorAlohaBusinessObjects2 aRadApi = AlohaConnectFactory.GetARadApi() as SybeDorAlohaBusinessObjects2;

            // The list is created before the try, so callers get a list even on failure, holding
            // any values added before the exception.
            balances = new List<Double>();
            
            try
            {
                // if not splitting, there is only one balance
                int numberOfSplits = 0;

                fenviviaFuncs.GetEqualPaySplitGuestCount(this._terminal.Id, this.Id, out numberOfSplits);

                // Zero or one means no split. For example, a count of 0 returns a one-element list
                // holding GetCheckBalance's value.
                if (numberOfSplits < 2)
                {
                    double balance = fenviviaFuncs.GetCheckBalance(this._terminal.Id, this.Id);
                    balances.Add(balance);
                }
                else
                {
                    // split check, tender balances will be
                    // potentially 0's at the top or bottom of the
                    // balances list (messy :( ) 
                    // so filter the entries list in order and remove
                    // any empty balances

                    EntryObject2[] entryObjects = aRadApi.GetEntryObjects2OnCheck(this._terminal.Id, this.Id);

                    // inEqualPaySubPayBlock is set by a 158 entry and cleared by a 160 entry.
                    // valueCheckSinceBegin becomes true at a 157 entry inside a block and arms the
                    // next 110 entry to be recorded. Tracing 158, 157, 110 priced 12.5, 158, 157,
                    // 160 gives [12.5, 0.0]: the first amount is taken, and the total closes the
                    // second block with 0.0.
                    bool inEqualPaySubPayBlock = false;                   
                    bool valueCheckSinceBegin = false;

                    foreach (EntryObject2 entryObject in entryObjects)
                    {
                        switch (entryObject.TypeValue)
                        {
                            // equal pay balance line, ignored
                            case 159:

                                break;

                            // begin of an equal pay sub pay block
                            case 158:

                                // A new 158 clears the armed flag, so an amount seen before this
                                // block's 157 is skipped.
                                inEqualPaySubPayBlock = true;
                                valueCheckSinceBegin = false;

                                break;

                            // end of an equal pay sub pay block
                            case 157:

                                if (inEqualPaySubPayBlock)
                                {
                                    // A second 157 while still armed records 0.0 and stays armed.
                                    // For example, 158, 157, 157, 110 priced 5 yields [0.0, 5].
                                    if (valueCheckSinceBegin)
                                    {
                                        // hit a second begin without an end, no amount
                                        balances.Add(0.0);
                                        
                                        // check since begin condition means in sub pay block and block has content
                                        // so prepare for closing it
                                        valueCheckSinceBegin = true;
                                    }
                                    else
                                    {
                                        valueCheckSinceBegin = true;
                                    }
                                }

                                break;

                            // amount
                            case 110:

                                // value check can come earlier if entry price is 0.0
                                if (inEqualPaySubPayBlock && valueCheckSinceBegin)
                                {
                                    // Amounts outside a block, or before its 157, are dropped.
                                    // Disarming here means later 110 entries in the same block are
                                    // ignored until another 157 arrives.
                                    balances.Add(entryObject.Price);

                                    // no content after amount
                                    valueCheckSinceBegin = false;
                                }

                                break;

                            // total
                            case 160:

                                // balances defaulted at top of check, probably for
                                // whoever is paying last or doing nothing specific (0.0 balance)

                                // check if we are in a SubPayBlock and have not had used a value yet, 
                                // we aren't supposed to have an empty subpayblock (0.0 balance is okay)
                                if (inEqualPaySubPayBlock)
                                {
                                    // A block armed by 157 with no amount yet is recorded as 0.0
                                    // when a total ends it, while an unarmed block adds nothing. A
                                    // block still open when the entries run out also adds nothing.
                                    if (valueCheckSinceBegin)
                                    { 
                                        // close the openblock
                                        balances.Add(0.0);
                                    } 

                                    // we've hit some kind of total after a pay block
                                    inEqualPaySubPayBlock = false; 
                                }

                                break;
                            default:

                                break;
                        }
                    }
                }
            }
            catch (COMException ex)
            {
                AlohaConnectError.HandleExceptionResult("CheckOps.GetEqualPayGuestBalances", result, ex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("CheckOps.GetEqualPayGuestBalances", ex);
                result = new AtgResult(ex);
            }

            return AlohaEntities.Debout.WriteFunctionReturning((int)LogSeverityLevel.Info, "GetEqualPayGuestBalances", result);
        }

        /// <summary>
        /// Picks one of two refresh paths. It uses the per-check AtgRefreshDisplay when
        /// SybeDorRefreshDisplay is available and the site is not table service. Otherwise it uses
        /// the parameterless RefreshCheckDisplay, which names no terminal or check.
        /// </summary>
        public AtgResult RefreshCheckDisplay()
        {
            AtgResult result = new AtgResult();
            AlohaEntities.Debout.WriteFunctionStart((int)LogSeverityLevel.Info, "RefreshCheckDisplay");

            // A null here selects the fallback path below.
            SybeDorRefreshDisplay aRadApiA = AlohaConnectFactory.GetARadApi<SybeDorRefreshDisplay>();

            // use ATG for non-Aloha QSR (Quick Service Restaurant) version
            if (aRadApiA != null && !AlohaEntities.Instance.IsTableService)
            {
                AlohaEntities.Debout.Write((int)LogSeverityLevel.Info, "Using AtgRefreshDisplay");

                try
                {
                    aRadApiA.AtgRefreshDisplay(this._terminal.Id, this.Id);
                }
                catch (COMException ex)
                {
                    AlohaConnectError.HandleExceptionResult("CheckOps.RefreshCheckDisplay(ATG)", result, ex);
                }
                catch (Exception ex)
                {
                    AlohaEntities.Debout.WriteException("CheckOps.RefreshCheckDisplay(ATG)", ex);
                    result = new AtgResult(ex);
                }
            }
            else
            {
                AlohaEntities.Debout.Write("Using FenviviaFuncs.RefreshCheckDisplay");

                IFenviviaFuncs fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();

                try
                {
                    // RefreshCheckDisplay Deprecated per Developer, Use ATG interface on Order Entry when available
                    fenviviaFuncs.RefreshCheckDisplay();
                }
                catch (COMException ex)
                {
                    AlohaConnectError.HandleExceptionResult("CheckOps.RefreshCheckDisplay(FenviviaFuncs)", result, ex);
                }
                catch (Exception ex)
                {
                    AlohaEntities.Debout.WriteException("CheckOps.RefreshCheckDisplay(FenviviaFuncs)", ex);
                    result = new AtgResult(ex);
                }
            } 
            
            return AlohaEntities.Debout.WriteFunctionReturning((int)LogSeverityLevel.Info, "RefreshCheckDisplay", result);
        }

        /// <summary>
        /// Closes this check with a single COM call and reports any COM or other error through the
        /// result instead of throwing.
        /// </summary>
        public AtgResult CloseCheck()
        {
            AtgResult result = new AtgResult();
            AlohaEntities.Debout.WriteFunctionStart((int)LogSeverityLevel.Info, "CloseCheck");
            
            IFenviviaFuncs fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();

            try
            {
                fenviviaFuncs.CloseCheck(this._terminal.Id, this.Id);
            }
            catch (COMException ex)
            {
                AlohaConnectError.HandleExceptionResult("CheckOps.CloseCheck", result, ex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("CheckOps.CloseCheck", ex);
                result = new AtgResult(ex);
            }
            return AlohaEntities.Debout.WriteFunctionReturning((int)LogSeverityLevel.Info, "CloseCheck", result);
        }

        /// <summary>
        /// Reopens this check for employeeId with one call on IFenviviaFuncs10. The two
        /// manager-authorized reopen methods below call this only after their authorization
        /// succeeds.
        /// </summary>
        public AtgResult ReopenCheck(int employeeId)
        {
            AlohaEntities.Debout.WriteFunctionStart("ReopenCheck", employeeId);
            
            AtgResult result = new AtgResult();

            IFenviviaFuncs10 fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();

            try
            {
                // The factory result is typed as IFenviviaFuncs10, and a null here is treated as an
                // older interface version rather than as an error thrown by the call.
                if (fenviviaFuncs != null)
                {
                    fenviviaFuncs.ReopenCheck(this._terminal.Id, employeeId, this.Id);
                }
                else
                {
                    AlohaEntities.Debout.Write(LogSeverityLevel.Info, "ReopenCheck failed, Wrong Fenvivia Version");
                    // Code -1 marks the failure, and Message and UserMessage carry the same text.
                    result.Code = -1;
                    result.Message = "Wrong Aloha Version";
                    result.UserMessage = result.Message;
                }
            }
            catch (COMException ex)
            {
                AlohaConnectError.HandleExceptionResult("CheckOps.ReopenCheck", result, ex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("CheckOps.ReopenCheck", ex);
                result = new AtgResult(ex);
            }

            return AlohaEntities.Debout.WriteFunctionReturning("ReopenCheck", result);
        }

        /// <summary>
        /// Authorizes a manager from a combined credential string and reopens the check through
        /// ReopenCheck only when AuthorizeOverrideMgr returns nonzero; zero gives a -1 result
        /// telling the user the password is incorrect. There is no COMException branch, so COM
        /// errors from authorization become a plain exception result.
        /// </summary>
        public AtgResult ReopenCheckMgrPassword(int employeeId, string managerPassword)
        {
            // The credential is masked before it reaches the log, and so is the password part
            // below.
            AlohaEntities.Debout.WriteFunctionStart("ReopenCheckMgrPassword", employeeId, Utils.MaskCardTrack(managerPassword));

            AtgResult result = new AtgResult();
            try
            {
                var fenviviaFuncs8 = AlohaConnectFactory.GetFenviviaFuncs();
                string empIdStr, password;
                // An empty employee id part leaves empId at 0.
                TerminalOps.SplitEmployeePassword(managerPassword, out empIdStr, out password);
                var empId = 0;
                if(!String.IsNullOrEmpty(empIdStr))
                {
                  // A non-numeric id part throws FormatException here, or OverflowException if it
                  // is too large; both are caught below as an exception result.
                  empId = Convert.ToInt32(empIdStr);
                }
                AlohaEntities.Debout.Write("empId == {0}", empId);
                if (String.IsNullOrEmpty(password))
                {
                    AlohaEntities.Debout.Write("No password");
                }
                else
                {
                    AlohaEntities.Debout.Write("password == {0}", Utils.MaskCardTrack(password));
                }
                var count = fenviviaFuncs8.AuthorizeOverrideMgr(this._terminal.Id, empId, password, string.Empty);
                // ReopenCheck does its own logging and catches its own errors, so its result is
                // returned unchanged.
                if (count != 0)
                {
                    result = ReopenCheck(employeeId);
                }
                else
                {
                    // Manager not logged in
                    result = new AtgResult(-1, "Manager not logged in", "Manager Password incorrect", false);
                }
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("ReopenCheckMgrPassword", ex);
                result = new AtgResult(ex);
            }

            return AlohaEntities.Debout.WriteFunctionReturning("ReopenCheckMgrPassword", result);
        }

        /// <summary>
        /// Follows the same flow as ReopenCheckMgrPassword, but authorizes with the raw mag card
        /// data, employee id 0 and an empty password. The card data is masked only in the log.
        /// </summary>
        public AtgResult ReopenCheckMgrMagcard(int employeeId, string managerMagCard)
        {
            AlohaEntities.Debout.WriteFunctionStart("ReopenCheckMgrMagcard", employeeId, Utils.MaskCardTrack(managerMagCard));

            AtgResult result = new AtgResult();
            try
            {
                var fenviviaFuncs8 = AlohaConnectFactory.GetFenviviaFuncs();
                var count = fenviviaFuncs8.AuthorizeOverrideMgr(this._terminal.Id, 0, string.Empty, managerMagCard);
                if (count != 0)
                {
                    result = ReopenCheck(employeeId);
                }
                else
                {
                    // Manager not logged in
                    result = new AtgResult(-1, "Manager not logged in", "Manager mag card incorrect", false);
                }
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("ReopenCheckMgrMagcard", ex);
                result = new AtgResult(ex);
            }

            return AlohaEntities.Debout.WriteFunctionReturning("ReopenCheckMgrMagcard", result);
        }

        /// <summary>
        /// Converts the entries to their ids, in list order, and delegates. There is no try here,
        /// so a null list or entry throws to the caller.
        /// </summary>
        public AtgResult MoveEntries(Employee manager, ICheckOps toCheck, IList<Entry> entries)
        {
            IList<Int32> ids = new List<Int32>(entries.Count);

            foreach (Entry entry in entries)
            {
                ids.Add(entry.Id);
            }

            return this.MoveEntries(manager, toCheck, ids);
        }

        /// <summary>
        /// Selects the given entries on this terminal and moves them from this check to toCheck
        /// under the manager's id. The ids are not checked against this check here, and a null
        /// manager or toCheck throws inside the try and becomes an exception result.
        /// </summary>
        public AtgResult MoveEntries(Employee manager, ICheckOps toCheck, IList<Int32> entryIds)
        {
            AtgResult result = new AtgResult();
            AlohaEntities.Debout.WriteFunctionStart((int)LogSeverityLevel.Info, "MoveEntries", manager, toCheck, entryIds);

            IFenviviaFuncs6 fenviviaFuncs = AlohaConnectFactory.GetFenviviaFuncs();

            try
            {
                // Clearing first keeps entries left selected by SplitPayment or earlier calls from
                // being moved as well.
                fenviviaFuncs.DeselectAllEntries(this._terminal.Id);

                foreach(Int32 entryId in entryIds)
                {        
                    fenviviaFuncs.SelectEntry(this._terminal.Id, this.Id, entryId);
                }
                
                fenviviaFuncs.MoveSelectedEntries(this._terminal.Id, manager.Id, this.Id,toCheck.Id); 
            }
            catch (COMException ex)
            {
                AlohaConnectError.HandleExceptionResult("CheckOps.MoveEntries", result, ex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("CheckOps.MoveEntries", ex);
                result = new AtgResult(ex);
            }

            return AlohaEntities.Debout.WriteFunctionReturning((int)LogSeverityLevel.Info, "MoveEntries", result);
        }

        /// <summary>
        /// Post a transaction to a PMS System
        /// </summary>
        public AtgResult PMSPostTxn(Tender tender, int PostType, int PaymentId, string AccountID, string Selection, int SelectionNum, double amount, double Tip, out string xmlResponse)
        {
            // Forwards the tender, posting fields and amounts for this terminal and check to
            // IUpiFohUtil3 and returns its reply in xmlResponse. The account id and selection are
            // masked in the log.
            AtgResult result = new AtgResult();
            AlohaEntities.Debout.WriteFunctionStart((int)LogSeverityLevel.Info, "PMSPostTxn", tender, PostType, PaymentId, Utils.MaskCardTrack(AccountID), Utils.MaskCardTrack(Selection), SelectionNum, amount, Tip);

            // A null from the as cast makes the call below throw NullReferenceException, which is
            // reported through the result.
            IUpiFohUtil3 upiFohUtil3 = AlohaConnectFactory.GetUpiFohUtil() as IUpiFohUtil3;
            // Set before the try so C#'s out-parameter rule holds on the catch paths.
            xmlResponse = String.Empty;

            try
            {
                upiFohUtil3.PMSPostTxn(this._terminal.Id, this.Id, tender.Id, PostType, PaymentId, AccountID, Selection, SelectionNum, amount, Tip, out xmlResponse);
            }
            catch (COMException ex)
            {
                AlohaConnectError.HandleExceptionResult("CheckOps.PMSPostTxn", result, ex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("CheckOps.PMSPostTxn", ex);
                result = new AtgResult(ex);
            }

            return AlohaEntities.Debout.WriteFunctionReturning((int)LogSeverityLevel.Info, "PMSPostTxn", result);
        }

        /// <summary>
        /// Verify a PMS transaction
        /// </summary>
        public AtgResult PMSPreauth(string AccountID, double amount, out string xmlResponse)
        {
            // Asks IUpiFohUtil3 to preauthorize amount for AccountID on this terminal only,
            // without the check id, and returns the reply through xmlResponse.
            AtgResult result = new AtgResult();
            AlohaEntities.Debout.WriteFunctionStart((int)LogSeverityLevel.Info, "PMSPreauth", Utils.MaskCardTrack(AccountID), amount);

            IUpiFohUtil3 upiFohUtil3 = AlohaConnectFactory.GetUpiFohUtil() as IUpiFohUtil3;

            xmlResponse = String.Empty;

            try
            {
                upiFohUtil3.PMSPreauth(this._terminal.Id, AccountID, amount, out xmlResponse);
            }
            catch (COMException ex)
            {
                AlohaConnectError.HandleExceptionResult("CheckOps.PMSPreauth", result, ex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("CheckOps.PMSPreauth", ex);
                result = new AtgResult(ex);
            }

            return AlohaEntities.Debout.WriteFunctionReturning((int)LogSeverityLevel.Info, "PMSPreauth", result);
        }

        /// <summary>
        /// Prints this check through a single PrintCheck call; no printer is chosen here.
        /// </summary>
        public AtgResult PrintCheck()
        {
            AtgResult result = new AtgResult();
            AlohaEntities.Debout.WriteFunctionStart("PrintCheck");

            IFenviviaFuncs6 fenviviaFuncs6 = AlohaConnectFactory.GetFenviviaFuncs();

            try
            {
                AlohaEntities.Debout.Write("Print check with terminal {0}, check id {1}", _terminal.Id, Id);
                fenviviaFuncs6.PrintCheck(_terminal.Id, Id);
            }  
            catch (COMException ex)
            {
                AlohaConnectError.HandleExceptionResult("CheckOps.PrintCheck", result, ex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("CheckOps.PrintCheck", ex);
                result = new AtgResult(ex);
            }

            return AlohaEntities.Debout.WriteFunctionReturning("PrintCheck", result);
        }

        /// <summary>
        /// Print this check to a specified printer
        /// </summary>
        public AtgResult PrintCheck(Printer printer)
        {
            // Prints this check, then waits for _printToPrinter to be signalled. While the print
            // runs, a wrapper is subscribed to the activity connection's PrintXMLEvent and
            // forwards to Instance_PrintXML_NewId, and newPrinterId holds the chosen printer's id.
            // If no signal arrives within the wait time, the result reports a TimeoutException,
            // and the finally block always removes both subscriptions and closes the event.
            AtgResult result = new AtgResult();
            AlohaEntities.Debout.WriteFunctionStart("PrintCheck", printer);

            IFenviviaFuncs6 fenviviaFuncs6 = AlohaConnectFactory.GetFenviviaFuncs();

            SybeDorAlohaActivityReceiver.PrintXMLWrapper wrapper = new SybeDorAlohaActivityReceiver.PrintXMLWrapper();

            try
            {
                // A fresh, unsignalled event is created per call. Because it is an instance field,
                // overlapping calls on the same CheckOps would replace each other's event.
                _printToPrinter = new AutoResetEvent(false);

                ((SybeDorAlohaActivityReceiver.SybeDorAlohaActivityEvents)AlohaActivityHandler.ActivityConnection.Remote).PrintXMLEvent += wrapper.PrintXMLHandler;
                wrapper.PrintXML += new SybeDorAlohaActivityReceiver.PrintXMLDelegate(Instance_PrintXML_NewId);

                AlohaEntities.Debout.Write("Event Handler set, calling print");

                // A null printer throws here after the subscriptions are added; the finally block
                // still removes them.
                newPrinterId = printer.Id;

                // The subscriptions and newPrinterId are in place before this call, so an event
                // raised while it runs already finds them.
                fenviviaFuncs6.PrintCheck(_terminal.Id, Id);

                // The default wait is 5000 ms. The AtgConnect setting GetPrintCheckWaitTime
                // overrides it, and GetIntValue gets the same default as its fallback.
                const int defaultGetPrintCheckWaitTime = 5000; // 5 seconds
                var getPrintCheckWaitTime = defaultGetPrintCheckWaitTime;
                if(AtgSettings.Instance.ContainsSettingKey("AtgConnect"))
                {
                   getPrintCheckWaitTime = AtgSettings.Instance.GetSettingByKey("AtgConnect").GetIntValue("GetPrintCheckWaitTime", defaultGetPrintCheckWaitTime);
                }

                AlohaEntities.Debout.Write("Print Check to Printer called, waiting for {0}", getPrintCheckWaitTime);

                // With a single handle, WaitAny returns 0 when the handle is signalled or
                // WaitTimeout when the time runs out; the signal has to come from outside this
                // method.
                if (WaitHandle.WaitAny(new WaitHandle[] { _printToPrinter }, getPrintCheckWaitTime) == WaitHandle.WaitTimeout)
                {
                    AlohaEntities.Debout.Write("GetPrintCheck Timeout reached");
                    // The general catch below turns this timeout into an AtgResult.
                    throw new System.TimeoutException();
                } 
            }
            catch (COMException ex)
            {
                AlohaConnectError.HandleExceptionResult("CheckOps.PrintCheck(printer)", result, ex);
            }
            catch (Exception ex)
            {
                AlohaEntities.Debout.WriteException("CheckOps.PrintCheck(printer)", ex);
                result = new AtgResult(ex);
            }            
            finally
            {
                ((SybeDorAlohaActivityReceiver.SybeDorAlohaActivityEvents)AlohaActivityHandler.ActivityConnection.Remote).PrintXMLEvent -= wrapper.PrintXMLHandler;
                // A new delegate for the same target and method compares equal, so this removes
                // the one added earlier.
                wrapper.PrintXML -= new SybeDorAlohaActivityReceiver.PrintXMLDelegate(Instance_PrintXML_NewId);

                if (_printToPrinter != null)
                {
                    // Closing releases the wait handle, and clearing the field leaves no closed
                    // handle reachable through it.
                    _printToPrinter.Close();
                    _printToPrinter = null;
                }
            }

            return AlohaEntities.Debout.WriteFunctionReturning("PrintCheck", result);
        }
    }
}
