/*
 * Wraps another loyalty activity so its operations run off the caller's thread, one at a time,
 * through a SmartThreadPool work group. Each operation except CheckContainsCoupon builds a command
 * from the inner method and its arguments through the invoker and hands it to Enqueue, which drops
 * commands with no check or check ID 0 and queues the rest. Callers return at once; results come
 * back as the inner activity's events, which this object raises again through its own notifier.
 * CheckContainsCoupon calls the inner activity directly on the caller's thread so it can return
 * its result, and it can run while queued work is still in progress.
 */
namespace App.Coupons.Threading {
    internal class QueuedLoyaltyActivity : Eventing.LoyaltyEventNotifier, Zallenix.Loyalty.Givex.Interfaces.ILoyaltyActivity, OperationEvents.ICheckCouponOperations {
        private readonly Zallenix.Loyalty.Givex.Interfaces.ILoyaltyActivity innerActivity;

        private readonly TelteBex.ILogWriter logWriter;

        private readonly Amib.Threading.SmartThreadPool threadPool;

        private readonly Amib.Threading.IWorkItemsGroup workItemsGroup;

        /// <summary>
        /// Builds command objects that bind an inner method to its check and argument; a command's
        /// Context is the check Enqueue validates and its MethodName is what the logs show.
        /// </summary>
        private readonly ActivityInvocations.ActivityInvoker<CheckContexts.CheckContext> invoker;

        /// <summary>
        /// Queues onto a work group of concurrency one, so the operations run one at a time in the
        /// order they came; the inner activity's events are raised again as this object's.
        /// </summary>
        public QueuedLoyaltyActivity(Zallenix.Loyalty.Givex.Interfaces.ILoyaltyActivity innerActivity, Amib.Threading.SmartThreadPool threadPool, TelteBex.ILogWriter logWriter) {
            this.innerActivity = innerActivity;
            this.threadPool = threadPool;
            this.logWriter = logWriter;
            this.workItemsGroup = threadPool.CreateWorkItemsGroup(1);
            this.invoker = new ActivityInvocations.ActivityInvoker<CheckContexts.CheckContext>(logWriter);
            // These forwarders fire while the inner activity runs on a pool thread, so listeners
            // on this object receive events on that thread, not the caller's.
            innerActivity.OperationFailed += this.RaiseOperationFailed;
            innerActivity.ApplyCouponEnded += this.RaiseApplyCouponEnded;
            innerActivity.LengthyOperationStarted += this.RaiseLengthyOperationStarted;
            innerActivity.LengthyOperationEnded += this.RaiseLengthyOperationEnded;
            innerActivity.ManagerApprovalRequired += this.RaiseManagerApprovalRequired;
        }

        public void ApplyCoupon(CheckContexts.CheckContext check, string couponCode) {
            // Creating the command only records the call; the inner ApplyCoupon runs later, when
            // the work group reaches it.
            Commands.ICommand<CheckContexts.CheckContext> command = this.invoker.CreateInvocation<string>(new ActivityInvocations.ActivityInvoker<CheckContexts.CheckContext>.ContextAction<string>(this.innerActivity.ApplyCoupon), check, couponCode);
            this.Enqueue(command);
        }

        public void VoidCoupon(CheckContexts.CheckContext check) {
            Commands.ICommand<CheckContexts.CheckContext> command = this.invoker.CreateInvocation(new ActivityInvocations.ActivityInvoker<CheckContexts.CheckContext>.ParameterlessContextAction(this.innerActivity.VoidCoupon), check);
            this.Enqueue(command);
        }

        public void DeletePromo(CheckContexts.CheckContext check, int promoId) {
            Commands.ICommand<CheckContexts.CheckContext> command = this.invoker.CreateInvocation<int>(new ActivityInvocations.ActivityInvoker<CheckContexts.CheckContext>.ContextAction<int>(this.innerActivity.DeletePromo), check, promoId);
            this.Enqueue(command);
        }

        public void DeleteItems(CheckContexts.CheckContext check) {
            Commands.ICommand<CheckContexts.CheckContext> command = this.invoker.CreateInvocation(new ActivityInvocations.ActivityInvoker<CheckContexts.CheckContext>.ParameterlessContextAction(this.innerActivity.DeleteItems), check);
            this.Enqueue(command);
        }

        public void ApplyPayment(CheckContexts.CheckContext check, string cardNumber) {
            Commands.ICommand<CheckContexts.CheckContext> command = this.invoker.CreateInvocation<string>(new ActivityInvocations.ActivityInvoker<CheckContexts.CheckContext>.ContextAction<string>(this.innerActivity.ApplyPayment), check, cardNumber);
            this.Enqueue(command);
        }

        public bool CheckContainsCoupon(CheckContexts.CheckContext check, out string mobileId) {
            // Not queued: the answer reflects storage at the moment of the call, before any
            // still-pending queued operations have run.
            return this.innerActivity.CheckContainsCoupon(check, out mobileId);
        }

        public void SetCouponAsTenderCardNumber(CheckContexts.CheckContext check) {
            Commands.ICommand<CheckContexts.CheckContext> command = this.invoker.CreateInvocation(new ActivityInvocations.ActivityInvoker<CheckContexts.CheckContext>.ParameterlessContextAction(this.innerActivity.SetCouponAsTenderCardNumber), check);
            this.Enqueue(command);
        }

        public void MarkCouponForPayment(CheckContexts.CheckContext check, string mobileId) {
            Commands.ICommand<CheckContexts.CheckContext> command = this.invoker.CreateInvocation<string>(new ActivityInvocations.ActivityInvoker<CheckContexts.CheckContext>.ContextAction<string>(this.innerActivity.MarkCouponForPayment), check, mobileId);
            this.Enqueue(command);
        }

        public void UpdateItemsOnSplitCheck(CheckContexts.CheckContext check, int tableId) {
            Commands.ICommand<CheckContexts.CheckContext> command = this.invoker.CreateInvocation<int>(new ActivityInvocations.ActivityInvoker<CheckContexts.CheckContext>.ContextAction<int>(this.innerActivity.UpdateItemsOnSplitCheck), check, tableId);
            this.Enqueue(command);
        }

        public void CloseCheck(CheckContexts.CheckContext check) {
            Commands.ICommand<CheckContexts.CheckContext> command = this.invoker.CreateInvocation(new ActivityInvocations.ActivityInvoker<CheckContexts.CheckContext>.ParameterlessContextAction(this.innerActivity.CloseCheck), check);
            this.Enqueue(command);
        }

        private void Enqueue(Commands.ICommand<CheckContexts.CheckContext> action) {
            // A null context or check ID 0 counts as invalid; for example, CloseCheck on a check
            // with ID 0 is logged as thrown away and never reaches the inner activity, with no
            // failure event raised.
            if (((action.Context == null)
                        || (action.Context.GetCheckId() == 0))) { {
                    this.logWriter.Write(TelteBex.LogSeverityLevel.TRACE, "Throwing away action {0} for invalid check.", new object[] {
                                action.MethodName});
                    return;
                }
            }
            this.logWriter.Write(TelteBex.LogSeverityLevel.TRACE, "Enqueued action: " + action.MethodName);
            // Each command's Invoke runs on a pool thread, and the group's concurrency of one
            // keeps queued commands from overlapping.
            this.workItemsGroup.QueueWorkItem(new Amib.Threading.Action(action.Invoke));
        }
    }
}
