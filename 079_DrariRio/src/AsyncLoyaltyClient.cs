#region Using declarations

using TelteBex;
using DrariRio;
using RalreTia;
using System;
using System.Data;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;

#endregion

internal class AsyncLoyaltyClient : ILoyaltyClientAsync
{
    #region Private members

    private ILogWriter logger;
    private Loyalty.LoyaltyClientProxy loyaltyProxy;
    private SynchronizationContext syncContext;
    private Amib.Threading.SmartThreadPool workerPool;
    private SybeDorConnectProvider connectProvider;
    private Amib.Threading.IWorkItemsGroup serialGroup;

    #endregion

    #region Constructors

    [MethodImpl(MethodImplOptions.NoInlining)]
    public AsyncLoyaltyClient(SybeDorEnterpriseLoyaltyClient.InternalLoyaltyInterface interfaceImplementation, SybeDorConnectProvider zallenixConnectProvider, SynchronizationContext operationSynchronizationContext, Amib.Threading.SmartThreadPool threadPool, ILogWriter logWriter)
    {
        loyaltyProxy = new Loyalty.LoyaltyClientProxy(interfaceImplementation);
        logger = logWriter;
        syncContext = operationSynchronizationContext;
        workerPool = threadPool;
        connectProvider = zallenixConnectProvider;
        // A work items group with a concurrency of one runs its items one at a time, in the order
        // they were queued, on threads from the shared pool. Card assignments and removals are
        // sent here so that two of them never run against the loyalty host at the same time.
        serialGroup = threadPool.CreateWorkItemsGroup(1);
    }

    #endregion

    #region ILoyaltyClient Members

    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool HasEmployeeAccessLevel(int employeeId, ManagerFunctionTypes requestedAccess)
    {
        return connectProvider.HasEmployeeAccessLevel(employeeId, requestedAccess);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetForgottenCardId(int checkId)
    {
        return loyaltyProxy.GetForgottenCardId(checkId);
    }

    /// <summary>
    /// Returns a card number that has been padded to proper length for the host
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string NormalizeCardId(string cardId)
    {
        // Only try to normalize if we have a reasonable value
        if (string.IsNullOrEmpty(cardId) || cardId.Length < 5)
        {
            // Null, empty and values shorter than five characters come back unchanged. The insert
            // below needs at least five characters to exist at index 5.
            return cardId;
        }

        // If we've got a long enough number then return it unchanged
        if (cardId.Length >= 14)
        {
            // Values of 14 or more characters are never trimmed.
            return cardId;
        }

        // Otherwise pad it out with zeros after the first five digits
        StringBuilder sb = new StringBuilder(cardId);
        // Zeros go in after the fifth character until the length is 14. For example, "12345678"
        // has 8 characters, so 6 zeros are inserted at index 5, giving "12345000000678".
        sb.Insert(5, "0", 14 - cardId.Length);
        return sb.ToString();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void GetReportAsync(string cardId, LoyaltyAsyncCompleted<SybeDorEnterpriseLoyaltyClient.LoyaltyReport> action)
    {
        PerformAsyncOperation<SybeDorEnterpriseLoyaltyClient.LoyaltyReport>(action, delegate { return loyaltyProxy.GetReport(cardId); });
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void LookupAsync(string[] searchText, SybeDorEnterpriseLoyaltyClient.MemberLookupType lookupType, LoyaltyAsyncCompleted<DataTable> action)
    {
        PerformAsyncOperation<DataTable>(action, delegate { return loyaltyProxy.PerformLookUp(searchText, lookupType); });
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void AssignCard(AssignCardArgs args, LoyaltyAsyncCompleted<SybeDorEnterpriseLoyaltyClient.LoyaltyAssignmentInfo> action)
    {
        PerformAsyncOperation<SybeDorEnterpriseLoyaltyClient.LoyaltyAssignmentInfo>(action, delegate 
        {
            SybeDorEnterpriseLoyaltyClient.LoyaltyAssignmentInfo info = loyaltyProxy.AssignCard(args.CheckId, args.CardId, args.EmployeeId, args.ManagerOverrides, args.Entries, args.RedeemRewards);
            // The check is refreshed only after the assignment succeeds. If AssignCard throws, the
            // refresh is skipped and the error goes to the callback.
            connectProvider.RefreshCheck(args.CheckId);
            return info;
        });
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void AssignForgottenCard(AssignCardArgs args, LoyaltyAsyncCompleted<SybeDorEnterpriseLoyaltyClient.LoyaltyAssignmentInfo> action)
    {
        PerformAsyncOperation<SybeDorEnterpriseLoyaltyClient.LoyaltyAssignmentInfo>(action, delegate
        {
            SybeDorEnterpriseLoyaltyClient.LoyaltyAssignmentInfo info = loyaltyProxy.AddForgottenCard(args.CheckId, args.EmployeeId, args.ManagerOverrides, args.Entries);
            // As with AssignCard, the check is refreshed only when the forgotten card was added
            // without an error.
            connectProvider.RefreshCheck(args.CheckId);
            return info;
        });
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void AssignCardToLoyalty(AssignCardArgs args, LoyaltyAsyncCompleted<SybeDorEnterpriseLoyaltyClient.LoyaltyAssignmentInfo> action)
    {
        // This work uses the serial group rather than the general pool, so it is ordered with the
        // other card assignment and removal calls.
        BackgroundOperationAsync<SybeDorEnterpriseLoyaltyClient.LoyaltyAssignmentInfo>(serialGroup, action, delegate
        {
            try
            {
                SybeDorEnterpriseLoyaltyClient.LoyaltyAssignmentInfo info = loyaltyProxy.AssignCard(args);
                return EnsureMemberName(info, args);
            }
            catch (SybeDorEnterpriseLoyaltyClient.LoyaltyException lex)
            {
                if (RequiresMemberName(lex))
                {
                    // Only the error codes accepted by RequiresMemberName are wrapped with the
                    // member's name. ConvertLoyaltyException later reads that name back through
                    // GetMemberName. All other loyalty errors are rethrown unchanged.
                    throw new LoyaltyExceptionWithMember(lex, GetMemberName(args));
                }

                throw;
            }
        });
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private SybeDorEnterpriseLoyaltyClient.LoyaltyAssignmentInfo EnsureMemberName(SybeDorEnterpriseLoyaltyClient.LoyaltyAssignmentInfo assignmentInfo, AssignCardArgs args)
    {
        // A null assignment info is passed through as it is. A name is looked up only when the
        // host returned none, so a non-empty name from the host is never replaced.
        if (assignmentInfo != null && string.IsNullOrEmpty(assignmentInfo.MemberName))
        {
            String memberName = GetMemberName(args);
            assignmentInfo.MemberName = memberName;
        }

        return assignmentInfo;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private string GetMemberName(AssignCardArgs args)
    {
        // A name supplied by the caller takes precedence and avoids a round trip to the host.
        string memberName = args.MemberName;
        if (!String.IsNullOrEmpty(memberName))
        {
            return memberName;
        }
        else if (!args.IsForgottenCard && !args.IsMemberless)
        {
            // Determine the member name to include with exception
            try
            {
                // A profile is fetched only for a real card. Forgotten-card and memberless
                // assignments have no card to look up, so they get null.
                SybeDorEnterpriseLoyaltyClient.LoyaltyMemberInfo member = loyaltyProxy.GetMemberProfile(args.CardId);
                if (member != null)
                {
                    return member.FullName;
                }
            }
            catch (Exception ex)
            {
                // A failed lookup is logged with the card number masked and yields null. This lets
                // the original loyalty error, or the assignment result, still reach the caller.
                logger.Write(LogSeverityLevel.Warning, "GetMemberName could not retrieve member name for card {0}. Exception = {1}", Utils.MaskCreditCardNumber(args.CardId), ex.Message);
            }
        }

        return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void AssignCardsToCheck(AssignToCheckArgs args, LoyaltyAsyncCompleted<object> action)
    {
        BackgroundOperationAsync<object>(serialGroup, action, delegate
        {
            object assignResult = loyaltyProxy.AssignCardsToCheck(args.CheckId, args.EmployeeId, args.CardInfos);
            
            // Only refresh the check if one card was passed in
            if (args.CardInfos != null && args.CardInfos.Length == 1)
            {
                connectProvider.RefreshCheck(args.CheckId);
            }

            return assignResult;
        });
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void DeleteCardFromLoyalty(DeleteCardArgs args, LoyaltyAsyncCompleted<object> action)
    {
        BackgroundOperationAsync<object>(serialGroup, action, delegate { return loyaltyProxy.DeleteCardFromLoyalty(args.CheckId, args.CardId, args.AssignmentId); });
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void DeleteCard(DeleteCardArgs args, MemberListItem member, LoyaltyAsyncCompleted<object> action)
    {
        BackgroundOperationAsync<object>(serialGroup, action, delegate 
        {
            // IsOnCheck is tested first, so a member that is both on the check and assigned to
            // loyalty is removed only through DeleteCard. If neither flag is set, nothing is sent
            // to the host and the callback receives null.
            if (member.IsOnCheck)
            {
                bool allCheckDetails;
                // An empty manager approval is sent with this removal.
                loyaltyProxy.DeleteCard(args.CheckId, args.CardId, args.EmployeeId, new SybeDorEnterpriseLoyaltyClient.LoyaltyManagerApproval(), out allCheckDetails);
            }
            else if (member.IsAssignedToLoyalty)
            {
                loyaltyProxy.DeleteCardFromLoyalty(args.CheckId, args.CardId, args.AssignmentId);
            }

            return null;
        });
    }

    #region Dynamic Comp

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void GetDynamicCompConfigAsync(LoyaltyAsyncCompleted<SybeDorEnterpriseLoyaltyClient.DynamicCompConfig[]> action)
    {
        PerformAsyncOperation<SybeDorEnterpriseLoyaltyClient.DynamicCompConfig[]>(action, GetDynamicCompConfigs);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void GetDynamicCompBalanceAsync(string cardId, LoyaltyAsyncCompleted<decimal> action)
    {
        PerformAsyncOperation<decimal>(action, delegate { return loyaltyProxy.GetDynamicCompBalance(cardId); });
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ProcessDynamicCompAsync(ProcessDynamicCompArgs args, LoyaltyAsyncCompleted<SybeDorEnterpriseLoyaltyClient.DynamicCompProcessResult> action)
    {
        PerformAsyncOperation<SybeDorEnterpriseLoyaltyClient.DynamicCompProcessResult>(action, delegate { return loyaltyProxy.ProcessDynamicComp(args.CardNumber, args.Amount, args.ReasonId); });
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private SybeDorEnterpriseLoyaltyClient.DynamicCompConfig[] GetDynamicCompConfigs()
    {
        return loyaltyProxy.GetDynamicCompConfigs();
    }

    #endregion

    #endregion

    #region AsyncOperation wrapping

    /// <summary>
    /// Perform an async operation using the configured SmartThreadPool property
    /// </summary>
    /// <typeparam name="TResult">The type of the objec</typeparam>
    /// <param name="action">The delegate method to be called upon when the async operation is complete</param>
    /// <param name="operation">The operation to perform on the background thread</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void PerformAsyncOperation<TResult>(LoyaltyAsyncCompleted<TResult> action, OperationDelegate<TResult> operation)
    {
        // Work on the general pool may run at the same time as other work and may complete in any
        // order. Use the serial group for anything that must be ordered.
        BackgroundOperationAsync<TResult>(workerPool, action, operation);
    }

    /// <summary>
    /// Perform an async operation asynchronously on a non-UI thread using the specified thread pool.
    /// Once the operation has completed, the caller will be notified on a UI thread using
    /// the delegate method provided.
    /// </summary>
    /// <typeparam name="TResult">The type of the objec</typeparam>
    /// <param name="workItemsGroup">The pool or work items group used to execute the operation in the background</param>
    /// <param name="action">The delegate method to be called upon when the async operation is complete</param>
    /// <param name="operation">The operation to perform on the background thread</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void BackgroundOperationAsync<TResult>(Amib.Threading.IWorkItemsGroup workItemsGroup, LoyaltyAsyncCompleted<TResult> action, OperationDelegate<TResult> operation)
    {
        workItemsGroup.QueueWorkItem(delegate
        {
            // This stays null only on the ThreadAbortException path, which returns before any
            // callback is posted. Every other path sets it.
            OperationResult<TResult> openResult = null;
            try
            {
                // Call the operation to perform on a non-UI thread
                TResult result = operation();

                // Store the result so that the UI can grab it in its SynchronizationContext
                openResult = new OperationResult<TResult>(result);
            }
            catch (ThreadAbortException)
            {
                // If the thread pool was shutdown because we are currently shutting down
                // then just exit this delegate on the non-UI thread silently because no-one 
                // will want to capture the results anyway.
                return;
            }
            catch (SybeDorEnterpriseLoyaltyClient.LoyaltyException rlex)
            {
                // Convert the custom exception received to a more user friendly exception 
                // for the client to recognize and react accordingly
                openResult = new OperationResult<TResult>(ConvertLoyaltyException(rlex));
            }
            catch (Exception ex)
            {
                // Store error that occurred during execution as the result
                openResult = new OperationResult<TResult>(ex);
            }

            // Now that the operation is complete, get back to the UI thread and notify
            // the caller that everything is complete and the results are available
            // NOTE: Posting AT the end of the thread pool operation prevents the thread pool from
            //       blocking while waiting for the callback method on the UI thread to finish.  This
            //       solves the deadlock that can occur when the thread pool is trying to shutdown
            //       a thread while the user has clicked cancel and the cancel button click operation is
            //       trying to use the same SynchronizationContext to perform a task.
            NotifyOperationCompleted<TResult>(action, openResult);
        });
    }

    /// <summary>
    /// Convert the LoyaltyException using one of the custom exceptions
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    static SybeDorEnterpriseLoyaltyClient.LoyaltyException ConvertLoyaltyException(SybeDorEnterpriseLoyaltyClient.LoyaltyException originalException)
    {
        LoyaltyExceptionWithMember exceptionWithMember = originalException as LoyaltyExceptionWithMember;
        // This is null unless the exception was wrapped with a member name. The converted
        // exceptions then carry no name.
        string memberName = (exceptionWithMember != null) ? exceptionWithMember.GetMemberName() : null;


        // Codes that are not listed here fall through, and the original exception is returned as
        // it is.
        switch (originalException.ErrorCode)
        {
            case SybeDorEnterpriseLoyaltyClient.ErrorCodes.CardNumberNotYetActive:
            case SybeDorEnterpriseLoyaltyClient.ErrorCodes.CardNumberExpired:
            case SybeDorEnterpriseLoyaltyClient.ErrorCodes.InvalidCardNumber:
                // Invalid-card errors keep the original exception as the inner exception but carry
                // no member name.
                return new InvalidCardException(originalException.Message, originalException);

            case SybeDorEnterpriseLoyaltyClient.ErrorCodes.ManagerOverrideRequiredMaxChecks:
                return new ManagerRequiredException(originalException.Message, memberName, LoyaltyAccessLevels.MaximumVisits);

            case SybeDorEnterpriseLoyaltyClient.ErrorCodes.InvalidCardSeries:
                return new ManagerRequiredException(originalException.Message, memberName, LoyaltyAccessLevels.CardSeries);

            case SybeDorEnterpriseLoyaltyClient.ErrorCodes.ManagerOverrideRequiredManualEntry:
                return new ManagerRequiredException(originalException.Message, memberName, LoyaltyAccessLevels.ManualEntry);                    
            
            case SybeDorEnterpriseLoyaltyClient.ErrorCodes.MultipleOpenAssignments:
                return new MultipleAssignmentsException(originalException.Message, memberName);
        }

        return originalException;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    static bool RequiresMemberName(SybeDorEnterpriseLoyaltyClient.LoyaltyException error)
    {
        switch (error.ErrorCode)
        {
            // Keep this list in step with the manager-approval and multiple-assignment cases in
            // ConvertLoyaltyException, because those are the exceptions that carry the name.
            // Invalid-card codes are left out, so they never cause a profile lookup.
            case SybeDorEnterpriseLoyaltyClient.ErrorCodes.ManagerOverrideRequiredManualEntry:
            case SybeDorEnterpriseLoyaltyClient.ErrorCodes.ManagerOverrideRequiredMaxChecks:
            case SybeDorEnterpriseLoyaltyClient.ErrorCodes.InvalidCardSeries:
            case SybeDorEnterpriseLoyaltyClient.ErrorCodes.MultipleOpenAssignments:
                return true;
        }

        return false;
    }

    /// <summary>
    /// Notify the caller that the operation has completed and pass the results to the delegate provided.
    /// The delegate is invoked through the operation SynchronizationContext.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void NotifyOperationCompleted<TResult>(LoyaltyAsyncCompleted<TResult> action, OperationResult<TResult> result)
    {
        // Post queues the callback and returns without waiting for it. The worker thread is
        // therefore released even if the UI thread is busy.
        syncContext.Post(delegate(object state)
        {
            // Ensure that the completion callback method doesn't mess up the thread
            // context if it throws an exception
            // Catch all exceptions and log the message if any exceptions are encountered in the calling action
            try
            {
                // The callback runs on the thread owned by the synchronization context, not on the
                // pool thread that ran the operation.
                action(result);
            }
            catch (Exception ex)
            {
                // An exception from the callback is logged and swallowed. It never propagates into
                // the synchronization context's message loop.
                logger.WriteException("PerformAsyncOperation", ex, "InvokeAsyncOperationCompleted", 0x102);
            }
        }, null);
    }

    private delegate TResult OperationDelegate<TResult>();

    #endregion

    #region LoyaltyException Types

    /// <summary>
    /// Loyalty exception that also carries the name of the member involved.
    /// </summary>
    class LoyaltyExceptionWithMember : SybeDorEnterpriseLoyaltyClient.LoyaltyException
    {
        /// <summary>
        /// Keeps the message and error code of the wrapped exception.
        /// </summary>
        public LoyaltyExceptionWithMember(SybeDorEnterpriseLoyaltyClient.LoyaltyException inner, string memberName)
            : base(inner.Message, inner.ErrorCode, inner)
        {
            SetMemberName(memberName);
        }

        #region MemberName

        string memberName;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public String GetMemberName()
        {
            return memberName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetMemberName(String value)
        {
            memberName = value;
        }

        #endregion
    }

    #endregion
}
