/*
 * Publishes notifications about coupon work on a check: failures, coupon results, the start and
 * end of lengthy operations, and requests for manager approval. Each event keeps its handlers in a
 * private delegate field, and subscribing or unsubscribing swaps that field with a
 * compare-and-exchange loop instead of a lock, so concurrent add and remove calls do not lose each
 * other's changes. Only derived types raise events, through the protected Raise methods, which
 * call the handlers synchronously on the raising thread and do nothing when nobody is subscribed.
 * RequestManagerApproval builds the request object and then goes through the same raise path.
 */
namespace Eventing {
    
    
    internal class LoyaltyEventNotifier : OperationEvents.ICheckCouponOperations
    {
        
        /// <summary>
        /// Each backing field holds the event's multicast delegate, and null means no subscribers;
        /// the add and remove accessors write these fields and the Raise methods read them.
        /// </summary>
        private ErrorEvents.ErrorHandler operationFailed;
        
        private CouponEvents.CouponProcessedHandler applyCouponEnded;
        
        private OperationNotifications.OperationNameHandler lengthyOperationStarted;
        
        private OperationNotifications.OperationNameHandler lengthyOperationEnded;
        
        private ApprovalEvents.ApprovalRequiredHandler managerApprovalRequired;
        
        public event ErrorEvents.ErrorHandler OperationFailed {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            add {
                ErrorEvents.ErrorHandler current = this.operationFailed;
            ErrorEvents.ErrorHandler previous;
                do {
                    previous = current;
                    ErrorEvents.ErrorHandler combined = ((ErrorEvents.ErrorHandler)(System.Delegate.Combine(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange(ref this.operationFailed, combined, previous);
                }
                while ((current != previous));
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            remove {
                ErrorEvents.ErrorHandler current = this.operationFailed;
            ErrorEvents.ErrorHandler previous;
                do {
                    previous = current;
                    ErrorEvents.ErrorHandler combined = ((ErrorEvents.ErrorHandler)(System.Delegate.Remove(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange(ref this.operationFailed, combined, previous);
                }
                while ((current != previous));
            }
        }
        
        /// <summary>
        /// Same lock-free pattern; handlers receive the check context, a message and a success
        /// flag.
        /// </summary>
        public event CouponEvents.CouponProcessedHandler ApplyCouponEnded {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            add {
                CouponEvents.CouponProcessedHandler current = this.applyCouponEnded;
            CouponEvents.CouponProcessedHandler previous;
                do {
                    previous = current;
                    CouponEvents.CouponProcessedHandler combined = ((CouponEvents.CouponProcessedHandler)(System.Delegate.Combine(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange(ref this.applyCouponEnded, combined, previous);
                }
                while ((current != previous));
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            remove {
                CouponEvents.CouponProcessedHandler current = this.applyCouponEnded;
            CouponEvents.CouponProcessedHandler previous;
                do {
                    previous = current;
                    CouponEvents.CouponProcessedHandler combined = ((CouponEvents.CouponProcessedHandler)(System.Delegate.Remove(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange(ref this.applyCouponEnded, combined, previous);
                }
                while ((current != previous));
            }
        }
        
        /// <summary>
        /// Start and end notifications share one handler type that carries only the operation name,
        /// so one method can be subscribed to both.
        /// </summary>
        public event OperationNotifications.OperationNameHandler LengthyOperationStarted {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            add {
                OperationNotifications.OperationNameHandler current = this.lengthyOperationStarted;
            OperationNotifications.OperationNameHandler previous;
                do {
                    previous = current;
                    OperationNotifications.OperationNameHandler combined = ((OperationNotifications.OperationNameHandler)(System.Delegate.Combine(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange(ref this.lengthyOperationStarted, combined, previous);
                }
                while ((current != previous));
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            remove {
                OperationNotifications.OperationNameHandler current = this.lengthyOperationStarted;
            OperationNotifications.OperationNameHandler previous;
                do {
                    previous = current;
                    OperationNotifications.OperationNameHandler combined = ((OperationNotifications.OperationNameHandler)(System.Delegate.Remove(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange(ref this.lengthyOperationStarted, combined, previous);
                }
                while ((current != previous));
            }
        }
        
        public event OperationNotifications.OperationNameHandler LengthyOperationEnded {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            add {
                OperationNotifications.OperationNameHandler current = this.lengthyOperationEnded;
            OperationNotifications.OperationNameHandler previous;
                do {
                    previous = current;
                    OperationNotifications.OperationNameHandler combined = ((OperationNotifications.OperationNameHandler)(System.Delegate.Combine(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange(ref this.lengthyOperationEnded, combined, previous);
                }
                while ((current != previous));
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            remove {
                OperationNotifications.OperationNameHandler current = this.lengthyOperationEnded;
            OperationNotifications.OperationNameHandler previous;
                do {
                    previous = current;
                    OperationNotifications.OperationNameHandler combined = ((OperationNotifications.OperationNameHandler)(System.Delegate.Remove(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange(ref this.lengthyOperationEnded, combined, previous);
                }
                while ((current != previous));
            }
        }
        
        /// <summary>
        /// Handlers receive a RequestInfo; RequestManagerApproval is the one method here that
        /// builds and raises it.
        /// </summary>
        public event ApprovalEvents.ApprovalRequiredHandler ManagerApprovalRequired {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            add {
                ApprovalEvents.ApprovalRequiredHandler current = this.managerApprovalRequired;
            ApprovalEvents.ApprovalRequiredHandler previous;
                do {
                    previous = current;
                    ApprovalEvents.ApprovalRequiredHandler combined = ((ApprovalEvents.ApprovalRequiredHandler)(System.Delegate.Combine(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange(ref this.managerApprovalRequired, combined, previous);
                }
                while ((current != previous));
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            remove {
                ApprovalEvents.ApprovalRequiredHandler current = this.managerApprovalRequired;
            ApprovalEvents.ApprovalRequiredHandler previous;
                do {
                    previous = current;
                    ApprovalEvents.ApprovalRequiredHandler combined = ((ApprovalEvents.ApprovalRequiredHandler)(System.Delegate.Remove(previous, value)));
                    current = System.Threading.Interlocked.CompareExchange(ref this.managerApprovalRequired, combined, previous);
                }
                while ((current != previous));
            }
        }
        
        /// <summary>
        /// Invoking the multicast delegate runs every handler in subscription order. An exception
        /// from one handler propagates to the caller, and the handlers after it do not run.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void RaiseOperationFailed(string operation, string message) {
            if ((this.operationFailed != null)) {
                this.operationFailed(operation, message);
            }
        }
        
        /// <summary>
        /// Context, message and flag reach the handlers unchanged; none of them is checked here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void RaiseApplyCouponEnded(CheckContexts.CheckContext context, string message, bool succeeded) {
            if ((this.applyCouponEnded != null)) {
                this.applyCouponEnded(context, message, succeeded);
            }
        }
        
        /// <summary>
        /// Started and Ended are raised separately, and nothing in this class ensures that each
        /// start is followed by an end.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void RaiseLengthyOperationStarted(string operation) {
            if ((this.lengthyOperationStarted != null)) {
                this.lengthyOperationStarted(operation);
            }
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void RaiseLengthyOperationEnded(string operation) {
            if ((this.lengthyOperationEnded != null)) {
                this.lengthyOperationEnded(operation);
            }
        }
        
        /// <summary>
        /// Handlers get the same RequestInfo instance, so a change made by one handler is visible
        /// to the next.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void RaiseManagerApprovalRequired(RequestModels.RequestInfo request) {
            if ((this.managerApprovalRequired != null)) {
                this.managerApprovalRequired(request);
            }
        }
        
        /// <summary>
        /// This packages the check context, the approval kind and the coupon code into a RequestInfo and
        /// raises ManagerApprovalRequired. The request is simply dropped when no handler is
        /// subscribed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void RequestManagerApproval(CheckContexts.CheckContext context, Approvals.ApprovalKind kind, string couponCode) {
            // A new RequestInfo is created for each call, so a handler that keeps it does not see
            // it changed by later requests.
            RequestModels.RequestInfo request = new RequestModels.RequestInfo();
            request.Context = context;
            request.Kind = kind;
            request.CouponCode = couponCode;
            this.RaiseManagerApprovalRequired(request);
        }
        /// <summary>
        /// Every event field starts null, so raising before anyone subscribes does nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LoyaltyEventNotifier() {
        }
    }
}
