/*
 * Wraps an InternalLoyaltyInterface in a LoyaltyClient so that most loyalty operations go through
 * the base class's RequestThenWait. Each such method stores its arguments in a small private
 * context object and passes that object's Run method as an Action<string>. When RequestThenWait
 * invokes the action, the string it supplies is forwarded as the first argument of the matching
 * interface call, followed by the stored arguments. Whatever RequestThenWait returns goes back to
 * the caller as the requested type. GetForgottenCardId alone calls the interface directly.
 */
using System;
using DrariRio;
using SybeDorEnterpriseLoyaltyClient;

namespace Loyalty
{
    internal class LoyaltyClientProxy : SybeDorEnterpriseLoyaltyClient.LoyaltyClient
    {
        private SybeDorEnterpriseLoyaltyClient.InternalLoyaltyInterface loyaltyInterface;

        /// <summary>
        /// The base constructor runs before the null check and receives the same object cast to
        /// ExternalLoyaltyInterface, so the instance must also be of that type or the cast throws.
        /// The typed field keeps access to the internal calls that the context classes make.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LoyaltyClientProxy(SybeDorEnterpriseLoyaltyClient.InternalLoyaltyInterface loyaltyInterface) : base((ExternalLoyaltyInterface)loyaltyInterface)
        {
            if (loyaltyInterface == null)
            {
                throw new ArgumentNullException("loyaltyInterface");
            }
            this.loyaltyInterface = loyaltyInterface;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SybeDorEnterpriseLoyaltyClient.LoyaltyAssignmentInfo AssignCard(global::DrariRio.AssignCardArgs args)
        {
            // Only the args reference is captured, so CheckId, CardId, EmployeeId and
            // ManagerOverrides are read when the callback runs, not now, and args must be non-null
            // at that point. The options passed are always default(AssignOptions).
            AssignCardContext context = new AssignCardContext();
            context.args = args;
            context.client = this;
            return base.RequestThenWait<SybeDorEnterpriseLoyaltyClient.LoyaltyAssignmentInfo>(new Action<string>(context.RunAssignCard));
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object AssignCardsToCheck(int checkId, int employeeId, SybeDorEnterpriseLoyaltyClient.LoyaltyAssignmentInfo[] cardsInfos)
        {
            CheckCardsContext context = new CheckCardsContext();
            context.checkId = checkId;
            context.empId = employeeId;
            // cardsInfos is stored by reference, so changes made to the array before the callback
            // runs are what the interface receives.
            context.cardsInfos = cardsInfos;
            context.client = this;
            // The declared result is object, so callers get whatever RequestThenWait yields with
            // no conversion here.
            return base.RequestThenWait<object>(new Action<string>(context.RunAssignCardsToCheck));
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object DeleteCardFromLoyalty(int checkId, string cardId, int assignmentIndex)
        {
            DeleteCardContext context = new DeleteCardContext();
            context.checkId = checkId;
            context.cardId = cardId;
            context.assignmentIndex = assignmentIndex;
            context.client = this;
            return base.RequestThenWait<object>(new Action<string>(context.RunDeleteCard));
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SybeDorEnterpriseLoyaltyClient.DynamicCompConfig[] GetDynamicCompConfigs()
        {
            // No arguments need storing, so the private instance method itself serves as the
            // callback.
            return base.RequestThenWait<SybeDorEnterpriseLoyaltyClient.DynamicCompConfig[]>(new Action<string>(RequestDynamicCompConfigs));
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public decimal GetDynamicCompBalance(string cardId)
        {
            BalanceContext context = new BalanceContext();
            context.cardId = cardId;
            context.client = this;
            return base.RequestThenWait<decimal>(new Action<string>(context.RunGetBalance));
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SybeDorEnterpriseLoyaltyClient.DynamicCompProcessResult ProcessDynamicComp(string cardId, decimal amount, int reasonId)
        {
            ProcessCompContext context = new ProcessCompContext();
            context.cardId = cardId;
            context.amount = amount;
            context.reasonId = reasonId;
            context.client = this;
            return base.RequestThenWait<SybeDorEnterpriseLoyaltyClient.DynamicCompProcessResult>(new Action<string>(context.RunProcessComp));
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetForgottenCardId(int checkId)
        {
            // Bypasses RequestThenWait: the interface's result is returned directly, on the
            // calling thread.
            return this.loyaltyInterface.GetForgottenCardId(checkId);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SybeDorEnterpriseLoyaltyClient.ApplyCouponResultCode ApplyCoupon(int checkId, SybeDorEnterpriseLoyaltyClient.LoyaltyCouponInfo coupon, string messageFlag, bool queued)
        {
            ApplyCouponContext context = new ApplyCouponContext();
            context.checkId = checkId;
            context.coupon = coupon;
            context.messageFlag = messageFlag;
            context.queued = queued;
            context.client = this;
            // checkId, messageFlag and queued are copied now; coupon is held by reference until
            // the callback runs.
            return base.RequestThenWait<SybeDorEnterpriseLoyaltyClient.ApplyCouponResultCode>(new Action<string>(context.RunApplyCoupon));
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RequestDynamicCompConfigs(string id)
        {
            loyaltyInterface.GetDynamicCompConfig(id);
        }

        /// <summary>
        /// Each context class stands in for a closure. Being nested, its Run method can reach the
        /// private loyaltyInterface field through client. Run methods return void, so any return
        /// value of the interface call is dropped, and the caller's result comes only from
        /// RequestThenWait.
        /// </summary>
        private sealed class AssignCardContext
        {
            public LoyaltyClientProxy client;
            public global::DrariRio.AssignCardArgs args;

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void RunAssignCard(string id)
            {
                this.client.loyaltyInterface.AssignCardToLoyalty(id, this.args.CheckId, this.args.CardId, this.args.EmployeeId, this.args.ManagerOverrides, default(AssignOptions));
            }
        }

        private sealed class CheckCardsContext
        {
            public LoyaltyClientProxy client;
            public int checkId;
            public int empId;
            public SybeDorEnterpriseLoyaltyClient.LoyaltyAssignmentInfo[] cardsInfos;

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void RunAssignCardsToCheck(string id)
            {
                this.client.loyaltyInterface.AssignCardsToCheck(id, this.checkId, this.empId, this.cardsInfos);
            }
        }

        private sealed class DeleteCardContext
        {
            public LoyaltyClientProxy client;
            public int checkId;
            public string cardId;
            public int assignmentIndex;

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void RunDeleteCard(string id)
            {
                this.client.loyaltyInterface.DeleteCardFromLoyalty(id, this.checkId, this.cardId, this.assignmentIndex);
            }
        }

        private sealed class BalanceContext
        {
            public LoyaltyClientProxy client;
            public string cardId;

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void RunGetBalance(string id)
            {
                // The callback's id goes first, then the stored card id; the balance the caller
                // sees is the value RequestThenWait<decimal> returns.
                this.client.loyaltyInterface.GetDynamicCompBalance(id, this.cardId);
            }
        }

        private sealed class ProcessCompContext
        {
            public LoyaltyClientProxy client;
            public string cardId;
            public decimal amount;
            public int reasonId;

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void RunProcessComp(string id)
            {
                this.client.loyaltyInterface.ProcessDynamicComp(id, this.cardId, this.amount, this.reasonId);
            }
        }

        private sealed class ApplyCouponContext
        {
            public LoyaltyClientProxy client;
            public int checkId;
            public SybeDorEnterpriseLoyaltyClient.LoyaltyCouponInfo coupon;
            public string messageFlag;
            public bool queued;

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void RunApplyCoupon(string id)
            {
                this.client.loyaltyInterface.ApplyCoupon(id, this.checkId, this.coupon, this.messageFlag, this.queued);
            }
        }
    }
}
