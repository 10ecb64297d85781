/*
 * Turns loyalty calls on a check into commands that run one at a time per check on a
 * SmartThreadPool, while the wrapped ILoyaltyCheckout does the actual work. Each mutating call
 * wraps the matching inner method with the ActivityInvoker and appends it to that check's
 * CommandQueue, which is created on first use in a dictionary guarded by syncRoot. Each queue
 * drains its list on a pool work item and runs each command outside the queue's lock. Query
 * methods call the inner client directly on the caller's thread. Promotion and compensation
 * changes from the inner client first drop queued ChangeCompensation commands that match the
 * change, or arm a 30-second block against the next match, and are then raised again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Amib.Threading;
using Amib.Threading.Internal;
using TelteBex;
using App.Activities;

namespace AsynchronousLoyalty
{
	internal class AsynchronousLoyaltyActivity : Loyalty.Client.LoyaltyServiceClient, Checkout.Contracts.ILoyaltyCheckout, Checkout.Events.ICheckoutEvents
	{
		/// <summary>
		/// Falls back to a NullLogWriter when the inner client returns null, so the logging calls
		/// throughout can be made without null checks. It reads this.inner on every call, so inner
		/// must already be assigned when it is first used.
		/// </summary>
		public ILogWriter Logger()
		{
			return this.inner.Logger() ?? new NullLogWriter();
		}

		/// <summary>
		/// Handles the inner client's PromotionChanged event. Stale-command filtering runs first,
		/// with kind Promo, and only then is the event raised again. Handlers reacting to it
		/// therefore see a queue already cleared of matching ChangeCompensation commands.
		/// </summary>
		private void OnPromotionChanged(int checkId, int discountId, DiscountRules.DiscountChange change)
		{
			this.Logger().WriteFunctionStart("AsynchronousLoyaltyActivity.OnPromotionChanged", new object[]
			{
				checkId,
				discountId,
				change
			});
			this.OnDiscountChanged(checkId, discountId, change, App.DiscountKinds.DiscountKind.Promo);
			this.RaisePromotionChanged(checkId, discountId, change);
			this.Logger().WriteFunctionEnd("AsynchronousLoyaltyActivity.OnPromotionChanged");
		}

		/// <summary>
		/// Same sequence as OnPromotionChanged, but with kind Comp, and it raises
		/// CompensationChanged afterwards.
		/// </summary>
		private void OnCompensationChanged(int checkId, int discountId, DiscountRules.DiscountChange change)
		{
			this.Logger().WriteFunctionStart("AsynchronousLoyaltyActivity.OnCompensationChanged", new object[]
			{
				checkId,
				discountId,
				change
			});
			this.OnDiscountChanged(checkId, discountId, change, App.DiscountKinds.DiscountKind.Comp);
			this.RaiseCompensationChanged(checkId, discountId, change);
			this.Logger().WriteFunctionEnd("AsynchronousLoyaltyActivity.OnCompensationChanged");
		}

		/// <summary>
		/// Packs the change into a DiscountChangeMatcher and hands it to the check's queue with a
		/// 30-second timeout and removeQueued set. If any waiting ChangeCompensation commands for
		/// the same check, discount id, state and kind are still in the queue, all of them are
		/// removed and nothing else is stored. Otherwise a pending entry is stored, and the next
		/// matching command enqueued within 30 seconds is dropped. A command that the worker has
		/// already taken off the list is not affected. GetCommandQueue creates a queue for the
		/// check if it has none.
		/// </summary>
		private void OnDiscountChanged(int checkId, int discountId, DiscountRules.DiscountChange change, App.DiscountKinds.DiscountKind discountType)
		{
			AsynchronousLoyaltyActivity.DiscountChangeArgs args = new AsynchronousLoyaltyActivity.DiscountChangeArgs();
			args.checkId = checkId;
			args.discountId = discountId;
			args.change = change;
			args.discountType = discountType;
			this.Logger().WriteFunctionStart("AsynchronousLoyaltyActivity.DiscountChanged", new object[]
			{
				args.checkId,
				args.discountId,
				args.change,
				args.discountType
			});
			AsynchronousLoyaltyActivity.CommandQueue queue = this.GetCommandQueue(args.checkId);
			if (queue != null)
			{
				AsynchronousLoyaltyActivity.DiscountChangeMatcher matcher = new AsynchronousLoyaltyActivity.DiscountChangeMatcher();
				matcher.args = args;
				// Matches compares this name with each command's MethodName. A queued command
				// therefore matches only when the invoker reports this same name for it.
				matcher.methodName = this.invoker.GetActionNameWithParam<DiscountChangeEvents.DiscountChangeEventArgs>(new ActivityInvoker<MemberCheck.MemberCheckInfo>.OneParamAction<DiscountChangeEvents.DiscountChangeEventArgs>(this.ChangeCompensation));
				queue.BlockUntilMatched(new Predicate<App.Commands.ICommand<MemberCheck.MemberCheckInfo>>(matcher.Matches), 30.0, true);
			}
			this.Logger().WriteFunctionEnd("AsynchronousLoyaltyActivity.DiscountChanged");
		}

		/// <summary>
		/// Returns as soon as the command is queued; no result comes back from here. The inner
		/// AddMemberNumber runs later on a pool thread, after every command queued earlier for the
		/// same check id.
		/// </summary>
		public void AddMemberNumber(MemberCheck.MemberCheckInfo check, Zallenix.Loyalty.JALLAREL.MemberNumberKind kind, string number)
		{
			this.Logger().WriteFunctionStart("AsynchronousLoyaltyActivity.AssignMember", new object[]
			{
				check,
				kind,
				number
			});
			App.Commands.ICommand<MemberCheck.MemberCheckInfo> action = this.invoker.CreateWithParams<Zallenix.Loyalty.JALLAREL.MemberNumberKind, string>(new ActivityInvoker<MemberCheck.MemberCheckInfo>.TwoParamAction<Zallenix.Loyalty.JALLAREL.MemberNumberKind, string>(this.inner.AddMemberNumber), check, kind, number);
			this.EnqueueAction(check.GetCheckId(), action);
			this.Logger().WriteFunctionEnd("AsynchronousLoyaltyActivity.AssignMember");
		}

		/// <summary>
		/// Queues inner RemoveMemberNumber with kind and number, behind any earlier commands for
		/// this check id.
		/// </summary>
		public void RemoveMemberNumber(MemberCheck.MemberCheckInfo check, Zallenix.Loyalty.JALLAREL.MemberNumberKind kind, string number)
		{
			this.Logger().WriteFunctionStart("AsynchronousLoyaltyActivity.BalanceInquiry", new object[]
			{
				check,
				kind,
				number
			});
			App.Commands.ICommand<MemberCheck.MemberCheckInfo> action = this.invoker.CreateWithParams<Zallenix.Loyalty.JALLAREL.MemberNumberKind, string>(new ActivityInvoker<MemberCheck.MemberCheckInfo>.TwoParamAction<Zallenix.Loyalty.JALLAREL.MemberNumberKind, string>(this.inner.RemoveMemberNumber), check, kind, number);
			this.EnqueueAction(check.GetCheckId(), action);
			this.Logger().WriteFunctionEnd("AsynchronousLoyaltyActivity.BalanceInquiry");
		}

		/// <summary>
		/// Queues inner UpdateMemberNumber with kind and number, in the same per-check order as the
		/// calls above.
		/// </summary>
		public void UpdateMemberNumber(MemberCheck.MemberCheckInfo check, Zallenix.Loyalty.JALLAREL.MemberNumberKind kind, string number)
		{
			this.Logger().WriteFunctionStart("AsynchronousLoyaltyActivity.ReopenMobileAssignment", new object[]
			{
				check,
				kind,
				number
			});
			App.Commands.ICommand<MemberCheck.MemberCheckInfo> action = this.invoker.CreateWithParams<Zallenix.Loyalty.JALLAREL.MemberNumberKind, string>(new ActivityInvoker<MemberCheck.MemberCheckInfo>.TwoParamAction<Zallenix.Loyalty.JALLAREL.MemberNumberKind, string>(this.inner.UpdateMemberNumber), check, kind, number);
			this.EnqueueAction(check.GetCheckId(), action);
			this.Logger().WriteFunctionEnd("AsynchronousLoyaltyActivity.ReopenMobileAssignment");
		}

		/// <summary>
		/// No-parameter inner methods are wrapped with invoker.Create instead of CreateWithParam.
		/// </summary>
		public void ReleaseAccount(MemberCheck.MemberCheckInfo check)
		{
			this.Logger().WriteFunctionStart("AsynchronousLoyaltyActivity.ForgetMobileAssignment", new object[]
			{
				check
			});
			App.Commands.ICommand<MemberCheck.MemberCheckInfo> action = this.invoker.Create(new ActivityInvoker<MemberCheck.MemberCheckInfo>.NoParamAction(this.inner.ReleaseAccount), check);
			this.EnqueueAction(check.GetCheckId(), action);
			this.Logger().WriteFunctionEnd("AsynchronousLoyaltyActivity.ForgetMobileAssignment");
		}

		/// <summary>
		/// The member number is the command's single string parameter for inner RegisterMember.
		/// </summary>
		public void RegisterMember(MemberCheck.MemberCheckInfo check, string memberNumber)
		{
			this.Logger().WriteFunctionStart("AsynchronousLoyaltyActivity.RegisterMember", new object[]
			{
				check,
				memberNumber
			});
			App.Commands.ICommand<MemberCheck.MemberCheckInfo> action = this.invoker.CreateWithParam<string>(new ActivityInvoker<MemberCheck.MemberCheckInfo>.OneParamAction<string>(this.inner.RegisterMember), check, memberNumber);
			this.EnqueueAction(check.GetCheckId(), action);
			this.Logger().WriteFunctionEnd("AsynchronousLoyaltyActivity.RegisterMember");
		}

		/// <summary>
		/// Enqueues the submit and then the dispose command under the same check id, so the queue
		/// is removed only after the submit has run. A later call for this check id gets a fresh
		/// queue from GetCommandQueue.
		/// </summary>
		public void SubmitOrder(MemberCheck.MemberCheckInfo check)
		{
			this.Logger().WriteFunctionStart("AsynchronousLoyaltyActivity.SubmitOrder", new object[]
			{
				check
			});
			App.Commands.ICommand<MemberCheck.MemberCheckInfo> action = this.invoker.Create(new ActivityInvoker<MemberCheck.MemberCheckInfo>.NoParamAction(this.inner.SubmitOrder), check);
			this.EnqueueAction(check.GetCheckId(), action);
			this.EnqueueCommandQueueDispose(check);
			this.Logger().WriteFunctionEnd("AsynchronousLoyaltyActivity.SubmitOrder");
		}

		/// <summary>
		/// Queues inner InquireBalance for this check.
		/// </summary>
		public void InquireBalance(MemberCheck.MemberCheckInfo check)
		{
			this.Logger().WriteFunctionStart("AsynchronousLoyaltyActivity.UpdateDiscountsDueToItemRemove", new object[]
			{
				check
			});
			App.Commands.ICommand<MemberCheck.MemberCheckInfo> action = this.invoker.Create(new ActivityInvoker<MemberCheck.MemberCheckInfo>.NoParamAction(this.inner.InquireBalance), check);
			this.EnqueueAction(check.GetCheckId(), action);
			this.Logger().WriteFunctionEnd("AsynchronousLoyaltyActivity.UpdateDiscountsDueToItemRemove");
		}

		/// <summary>
		/// Queues inner ApplyOffers for this check.
		/// </summary>
		public void ApplyOffers(MemberCheck.MemberCheckInfo check)
		{
			this.Logger().WriteFunctionStart("AsynchronousLoyaltyActivity.ApplyOffers", new object[]
			{
				check
			});
			App.Commands.ICommand<MemberCheck.MemberCheckInfo> action = this.invoker.Create(new ActivityInvoker<MemberCheck.MemberCheckInfo>.NoParamAction(this.inner.ApplyOffers), check);
			this.EnqueueAction(check.GetCheckId(), action);
			this.Logger().WriteFunctionEnd("AsynchronousLoyaltyActivity.ApplyOffers");
		}

		/// <summary>
		/// The discountCode string becomes the one parameter passed to inner AssignCardNumber when
		/// the command runs.
		/// </summary>
		public void AssignCardNumber(MemberCheck.MemberCheckInfo check, string discountCode)
		{
			this.Logger().WriteFunctionStart("AsynchronousLoyaltyActivity.ApplyDiscountCode", new object[]
			{
				check,
				discountCode
			});
			App.Commands.ICommand<MemberCheck.MemberCheckInfo> action = this.invoker.CreateWithParam<string>(new ActivityInvoker<MemberCheck.MemberCheckInfo>.OneParamAction<string>(this.inner.AssignCardNumber), check, discountCode);
			this.EnqueueAction(check.GetCheckId(), action);
			this.Logger().WriteFunctionEnd("AsynchronousLoyaltyActivity.ApplyDiscountCode");
		}

		/// <summary>
		/// Queues inner UpdateDiscounts for this check.
		/// </summary>
		public void UpdateDiscounts(MemberCheck.MemberCheckInfo check)
		{
			this.Logger().WriteFunctionStart("AsynchronousLoyaltyActivity.UpdateDiscounts", new object[]
			{
				check
			});
			App.Commands.ICommand<MemberCheck.MemberCheckInfo> action = this.invoker.Create(new ActivityInvoker<MemberCheck.MemberCheckInfo>.NoParamAction(this.inner.UpdateDiscounts), check);
			this.EnqueueAction(check.GetCheckId(), action);
			this.Logger().WriteFunctionEnd("AsynchronousLoyaltyActivity.UpdateDiscounts");
		}

		/// <summary>
		/// These are the commands DiscountChangeMatcher looks for. The change argument is the
		/// command's first parameter, and its DiscountId, State and Kind are compared against a
		/// later PromotionChanged or CompensationChanged for the same check.
		/// </summary>
		public void ChangeCompensation(MemberCheck.MemberCheckInfo check, DiscountChangeEvents.DiscountChangeEventArgs change)
		{
			this.Logger().WriteFunctionStart("AsynchronousLoyaltyActivity.UpdateDiscountsDueToDiscountChange", new object[]
			{
				check,
				change
			});
			App.Commands.ICommand<MemberCheck.MemberCheckInfo> action = this.invoker.CreateWithParam<DiscountChangeEvents.DiscountChangeEventArgs>(new ActivityInvoker<MemberCheck.MemberCheckInfo>.OneParamAction<DiscountChangeEvents.DiscountChangeEventArgs>(this.inner.ChangeCompensation), check, change);
			this.EnqueueAction(check.GetCheckId(), action);
			this.Logger().WriteFunctionEnd("AsynchronousLoyaltyActivity.UpdateDiscountsDueToDiscountChange");
		}

		/// <summary>
		/// tableId is bound as the command's int parameter for inner SplitCheck.
		/// </summary>
		public void SplitCheck(MemberCheck.MemberCheckInfo check, int tableId)
		{
			this.Logger().WriteFunctionStart("AsynchronousLoyaltyActivity.SplitCheck", new object[]
			{
				check,
				tableId
			});
			App.Commands.ICommand<MemberCheck.MemberCheckInfo> action = this.invoker.CreateWithParam<int>(new ActivityInvoker<MemberCheck.MemberCheckInfo>.OneParamAction<int>(this.inner.SplitCheck), check, tableId);
			this.EnqueueAction(check.GetCheckId(), action);
			this.Logger().WriteFunctionEnd("AsynchronousLoyaltyActivity.SplitCheck");
		}

		/// <summary>
		/// Queries bypass the queue and call inner on the caller's thread. The answer may not yet
		/// reflect commands still waiting for this check.
		/// </summary>
		public bool IsMemberAssigned(MemberCheck.MemberCheckInfo check)
		{
			return this.inner.IsMemberAssigned(check);
		}

		/// <summary>
		/// Read straight from inner, like IsMemberAssigned, without waiting for queued commands.
		/// </summary>
		public MemberFlags.MemberStatusFlags GetLoyaltyStatus(MemberCheck.MemberCheckInfo check)
		{
			return this.inner.GetLoyaltyStatus(check);
		}

		/// <summary>
		/// The handler is bound into the command and reaches inner ApplyPaymentMethod only when the
		/// command runs on a pool thread.
		/// </summary>
		public void ApplyPaymentMethod(MemberCheck.MemberCheckInfo check, App.MemberHandlers.MemberInfoHandler handler)
		{
			this.Logger().WriteFunctionStart("AsynchronousLoyaltyActivity.ForMemberInfo", new object[]
			{
				check,
				handler
			});
			App.Commands.ICommand<MemberCheck.MemberCheckInfo> action = this.invoker.CreateWithParam<App.MemberHandlers.MemberInfoHandler>(new ActivityInvoker<MemberCheck.MemberCheckInfo>.OneParamAction<App.MemberHandlers.MemberInfoHandler>(this.inner.ApplyPaymentMethod), check, handler);
			this.EnqueueAction(check.GetCheckId(), action);
			this.Logger().WriteFunctionEnd("AsynchronousLoyaltyActivity.ForMemberInfo");
		}

		/// <summary>
		/// Queues inner RequestPaymentAuthorization for this check.
		/// </summary>
		public void RequestPaymentAuthorization(MemberCheck.MemberCheckInfo check)
		{
			this.Logger().WriteFunctionStart("AsynchronousLoyaltyActivity.RequestPaymentAuthorization", new object[]
			{
				check
			});
			App.Commands.ICommand<MemberCheck.MemberCheckInfo> action = this.invoker.Create(new ActivityInvoker<MemberCheck.MemberCheckInfo>.NoParamAction(this.inner.RequestPaymentAuthorization), check);
			this.EnqueueAction(check.GetCheckId(), action);
			this.Logger().WriteFunctionEnd("AsynchronousLoyaltyActivity.RequestPaymentAuthorization");
		}

		/// <summary>
		/// This overload queues the no-parameter inner VoidPayment.
		/// </summary>
		public void VoidPayment(MemberCheck.MemberCheckInfo check)
		{
			this.Logger().WriteFunctionStart("AsynchronousLoyaltyActivity.VoidPayment", new object[]
			{
				check
			});
			App.Commands.ICommand<MemberCheck.MemberCheckInfo> action = this.invoker.Create(new ActivityInvoker<MemberCheck.MemberCheckInfo>.NoParamAction(this.inner.VoidPayment), check);
			this.EnqueueAction(check.GetCheckId(), action);
			this.Logger().WriteFunctionEnd("AsynchronousLoyaltyActivity.VoidPayment");
		}

		/// <summary>
		/// This overload binds paymentId as the int parameter of inner VoidPayment.
		/// </summary>
		public void VoidPayment(MemberCheck.MemberCheckInfo check, int paymentId)
		{
			this.Logger().WriteFunctionStart("AsynchronousLoyaltyActivity.VoidPayment", new object[]
			{
				check,
				paymentId
			});
			App.Commands.ICommand<MemberCheck.MemberCheckInfo> action = this.invoker.CreateWithParam<int>(new ActivityInvoker<MemberCheck.MemberCheckInfo>.OneParamAction<int>(this.inner.VoidPayment), check, paymentId);
			this.EnqueueAction(check.GetCheckId(), action);
			this.Logger().WriteFunctionEnd("AsynchronousLoyaltyActivity.VoidPayment");
		}

		/// <summary>
		/// Queues inner VoidOrder for this check.
		/// </summary>
		public void VoidOrder(MemberCheck.MemberCheckInfo check)
		{
			this.Logger().WriteFunctionStart("AsynchronousLoyaltyActivity.VoidOrder", new object[]
			{
				check
			});
			App.Commands.ICommand<MemberCheck.MemberCheckInfo> action = this.invoker.Create(new ActivityInvoker<MemberCheck.MemberCheckInfo>.NoParamAction(this.inner.VoidOrder), check);
			this.EnqueueAction(check.GetCheckId(), action);
			this.Logger().WriteFunctionEnd("AsynchronousLoyaltyActivity.VoidOrder");
		}

		/// <summary>
		/// Like SubmitOrder, the command is followed by a dispose command, so this check's queue is
		/// removed once the command has run.
		/// </summary>
		public void ReopenMobileAssignment(MemberCheck.MemberCheckInfo check)
		{
			this.Logger().WriteFunctionStart("AsynchronousLoyaltyActivity.ReCloseCheck", new object[]
			{
				check
			});
			App.Commands.ICommand<MemberCheck.MemberCheckInfo> action = this.invoker.Create(new ActivityInvoker<MemberCheck.MemberCheckInfo>.NoParamAction(this.inner.ReopenMobileAssignment), check);
			this.EnqueueAction(check.GetCheckId(), action);
			this.EnqueueCommandQueueDispose(check);
			this.Logger().WriteFunctionEnd("AsynchronousLoyaltyActivity.ReCloseCheck");
		}

		/// <summary>
		/// Direct call to inner; it is not ordered with queued commands.
		/// </summary>
		public App.MobilePayments.IMobilePaymentInfo GetMobilePaymentInfo(MemberCheck.MemberCheckInfo check)
		{
			return this.inner.GetMobilePaymentInfo(check);
		}

		/// <summary>
		/// Direct call to inner; it is not ordered with queued commands.
		/// </summary>
		public StoredMemberPayments.MemberPaymentRecord GetMemberPaymentRecord(MemberCheck.MemberCheckInfo check)
		{
			return this.inner.GetMemberPaymentRecord(check);
		}

		/// <summary>
		/// Direct call to inner; it is not ordered with queued commands.
		/// </summary>
		public bool ApplyOrderMode(MemberCheck.MemberCheckInfo check)
		{
			return this.inner.ApplyOrderMode(check);
		}

		/// <summary>
		/// Calls the same inner method as IsMemberAssigned, so both return the same answer.
		/// </summary>
		public bool HasMember(MemberCheck.MemberCheckInfo check)
		{
			return this.inner.IsMemberAssigned(check);
		}

		/// <summary>
		/// Direct call to inner; it is not ordered with queued commands.
		/// </summary>
		public bool IsRefund(MemberCheck.MemberCheckInfo check)
		{
			return this.inner.IsRefund(check);
		}

		/// <summary>
		/// Direct call to inner; it is not ordered with queued commands.
		/// </summary>
		public bool IsCheckEmpty(MemberCheck.MemberCheckInfo check)
		{
			return this.inner.IsCheckEmpty(check);
		}

		/// <summary>
		/// Disposal is queued as a command rather than done at once. Commands queued ahead of it
		/// still run first, and the removal happens on the queue's own worker.
		/// </summary>
		private void EnqueueCommandQueueDispose(MemberCheck.MemberCheckInfo check)
		{
			this.Logger().WriteFunctionStart("AsynchronousLoyaltyActivity.EnqueueCommandQueueDispose", new object[]
			{
				check
			});
			App.Commands.ICommand<MemberCheck.MemberCheckInfo> action = this.invoker.Create(new ActivityInvoker<MemberCheck.MemberCheckInfo>.NoParamAction(this.DisposeCommandQueue), check);
			this.EnqueueAction(check.GetCheckId(), action);
			this.Logger().WriteFunctionEnd("AsynchronousLoyaltyActivity.EnqueueCommandQueueDispose");
		}

		/// <summary>
		/// Returns the existing queue for checkId, or creates, stores and returns a new one. Lookup
		/// and insert happen under syncRoot, so two threads asking for a new id get the same queue.
		/// Example: the first call for check 42 creates and logs queue 42, and later calls return
		/// that same object until DisposeCommandQueue removes the entry.
		/// </summary>
		private AsynchronousLoyaltyActivity.CommandQueue GetCommandQueue(int checkId)
		{
			AsynchronousLoyaltyActivity.CommandQueue queue = null;
			object syncObject = this.syncRoot;
			AsynchronousLoyaltyActivity.CommandQueue result;
			lock (syncObject)
			{
				if (!this.commandQueues.TryGetValue(checkId, out queue))
				{
					queue = new AsynchronousLoyaltyActivity.CommandQueue(checkId, this.threadPool, this.Logger());
					this.commandQueues[checkId] = queue;
					this.Logger().WriteCustom("DebugEMN8Async", "Command queue {0} created", new object[]
					{
						checkId
					});
				}
				result = queue;
			}
			return result;
		}

		/// <summary>
		/// Commands for different check ids go to different queues and can run in parallel on the
		/// pool. Commands for one check id run in the order they were enqueued.
		/// </summary>
		private void EnqueueAction(int checkId, App.Commands.ICommand<MemberCheck.MemberCheckInfo> action)
		{
			AsynchronousLoyaltyActivity.CommandQueue queue = this.GetCommandQueue(checkId);
			if (queue != null)
			{
				queue.Enqueue(action);
			}
		}

		/// <summary>
		/// Runs as a command on the queue's own worker. It removes the dictionary entry, logging
		/// only when an entry was present, so a second dispose for the same id logs nothing.
		/// </summary>
		private void DisposeCommandQueue(MemberCheck.MemberCheckInfo check)
		{
			bool removed = false;
			int checkId = check.GetCheckId();
			object syncObject = this.syncRoot;
			lock (syncObject)
			{
				removed = this.commandQueues.Remove(checkId);
			}
			if (removed)
			{
				this.Logger().WriteCustom("DebugEMN8Async", "Command queue {0} disposed", new object[]
				{
					checkId
				});
			}
			// The exception is always thrown and is the signal that stops the worker. ProcessQueue
			// catches HandlerException and leaves its loop instead of taking the next action.
			throw new Faults.HandlerException();
		}

		/// <summary>
		/// One pool shared by every CommandQueue this object creates.
		/// </summary>
		private readonly SmartThreadPool threadPool;

		/// <summary>
		/// The client that performs every operation; this class only orders the calls and re-raises
		/// its events.
		/// </summary>
		private readonly Checkout.Contracts.ILoyaltyCheckout inner;

		/// <summary>
		/// Keyed by check id and guarded by syncRoot. Entries are added by GetCommandQueue and
		/// removed only by DisposeCommandQueue.
		/// </summary>
		private readonly Dictionary<int, AsynchronousLoyaltyActivity.CommandQueue> commandQueues;

		/// <summary>
		/// Guards the dictionary only; each CommandQueue has its own lock for its lists.
		/// </summary>
		private readonly object syncRoot;

		private readonly ActivityInvoker<MemberCheck.MemberCheckInfo> invoker;

		/// <summary>
		/// Commands for a check are queued on the pool; the inner client's events are raised again
		/// from here, the discount changes after their stale commands are dropped.
		/// </summary>
		public AsynchronousLoyaltyActivity(SmartThreadPool threadPool, Checkout.Contracts.ILoyaltyCheckout inner)
		{
			this.threadPool = threadPool;
			this.inner = inner;
			this.commandQueues = new Dictionary<int, AsynchronousLoyaltyActivity.CommandQueue>();
			this.syncRoot = new object();
			this.invoker = new ActivityInvoker<MemberCheck.MemberCheckInfo>(this.Logger());
			// Most inner events are forwarded to the matching Raise method unchanged.
			// PromotionChanged and CompensationChanged go through the handlers above so that
			// queued commands are filtered first.
			inner.OperationFailed += this.RaiseOperationFailed;
			inner.LoyaltyCardNotRegistered += this.RaiseLoyaltyCardNotRegistered;
			inner.LengthyOperationBegan += this.RaiseLengthyOperationBegan;
			inner.LengthyOperationEnded += this.RaiseLengthyOperationEnded;
			inner.MemberAssignCompleted += this.RaiseMemberAssignCompleted;
			inner.PromotionChanged += this.OnPromotionChanged;
			inner.CompensationChanged += this.OnCompensationChanged;
			inner.ApplyOffersCompleted += this.RaiseApplyOffersCompleted;
			inner.SubmitOrderCompleted += this.RaiseSubmitOrderCompleted;
			inner.BalanceInquiryCompleted += this.RaiseBalanceInquiryCompleted;
			inner.RequestPaymentAuthorizationCompleted += this.RaiseRequestPaymentAuthorizationCompleted;
			inner.ApplyPaymentFailed += this.RaiseApplyPaymentFailed;
			inner.MobileAssignmentReopenCompleted += this.RaiseMobileAssignmentReopenCompleted;
			inner.VoidOrderCompleted += this.RaiseVoidOrderCompleted;
		}

		/// <summary>
		/// Holds one check's waiting commands and its pending blocks, both guarded by the queue's
		/// own syncRoot. The processing flag is true from the Enqueue that starts a worker until
		/// that worker finds the list empty, so Enqueue starts a new worker only while it is false.
		/// </summary>
		private class CommandQueue
		{
			public int GetQueueId()
			{
				return this.queueId;
			}

			private void SetQueueId(int value)
			{
				this.queueId = value;
			}

			public bool IsProcessing()
			{
				return this.processing;
			}

			private void SetProcessing(bool value)
			{
				this.processing = value;
			}

			private List<App.Commands.ICommand<MemberCheck.MemberCheckInfo>> GetActions()
			{
				return this.actions;
			}

			private void SetActions(List<App.Commands.ICommand<MemberCheck.MemberCheckInfo>> value)
			{
				this.actions = value;
			}

			private List<AsynchronousLoyaltyActivity.CommandQueue.PendingAction> GetPendingActions()
			{
				return this.pendingActions;
			}

			private void SetPendingActions(List<AsynchronousLoyaltyActivity.CommandQueue.PendingAction> value)
			{
				this.pendingActions = value;
			}

			/// <summary>
			/// The queue keeps the log writer and pool it is given; the id is used only in log
			/// messages.
			/// </summary>
			public CommandQueue(int queueId, SmartThreadPool threadPool, ILogWriter logWriter)
			{
				this.syncRoot = new object();
				this.SetQueueId(queueId);
				this.threadPool = threadPool;
				this.logWriter = logWriter;
				this.SetActions(new List<App.Commands.ICommand<MemberCheck.MemberCheckInfo>>());
				this.SetPendingActions(new List<AsynchronousLoyaltyActivity.CommandQueue.PendingAction>());
			}

			/// <summary>
			/// Under the lock, pending blocks are checked first, and a blocked action is dropped
			/// with only a log line. Otherwise the action is appended and a worker is started if
			/// none is running. ProcessQueue clears processing under this same lock just before it
			/// exits, so an action added right afterwards starts a new worker instead of being left
			/// unprocessed.
			/// </summary>
			public void Enqueue(App.Commands.ICommand<MemberCheck.MemberCheckInfo> action)
			{
				object lockObject = this.syncRoot;
				lock (lockObject)
				{
					bool blocked = this.IsBlocked(action);
					if (blocked)
					{
						this.logWriter.WriteCustom("DebugEMN8Async", LogSeverityLevel.Debug, "Command queue {0} BLOCKED action {1}", new object[]
						{
							this.GetQueueId(),
							action.MethodName
						});
					}
					else
					{
						this.GetActions().Add(action);
						this.logWriter.WriteCustom("DebugEMN8Async", LogSeverityLevel.Debug, "Command queue {0} enqueued action {1}. Count = {2}", new object[]
						{
							this.GetQueueId(),
							action.MethodName,
							this.GetActions().Count
						});
						bool idle = !this.IsProcessing();
						if (idle)
						{
							this.StartProcessing();
						}
						// The flag is set while the lock is still held. The work item needs the
						// same lock before reading the list, so it cannot observe the flag in its
						// old state.
						this.SetProcessing(true);
					}
				}
			}

			/// <summary>
			/// Scans pending entries in order. Expired entries are nulled out. The first unexpired
			/// entry whose matcher accepts the action is consumed and blocks it, and the scan stops
			/// there. Nulls are removed in one RemoveAll after the loop, so indices do not shift
			/// during the scan. Example: with a timeout of 30, an entry made 31 seconds ago is
			/// discarded (31 &gt;= 30), while a matching entry made 29 seconds ago blocks the
			/// action and is removed.
			/// </summary>
			private bool IsBlocked(App.Commands.ICommand<MemberCheck.MemberCheckInfo> action)
			{
				bool removed = false;
				bool blocked = false;
				DateTime now = DateTime.Now;
				for (int i = 0; i < this.GetPendingActions().Count; i++)
				{
					AsynchronousLoyaltyActivity.CommandQueue.PendingAction pending = this.GetPendingActions()[i];
					// Ages are measured from local DateTime.Now values. An entry exactly
					// timeoutSeconds old counts as expired.
					bool expired = (now - pending.GetQueuedAt()).TotalSeconds >= pending.GetTimeoutSeconds();
					if (expired)
					{
						this.GetPendingActions()[i] = null;
						removed = true;
					}
					else
					{
						bool matched = pending.GetMatcher()(action);
						if (matched)
						{
							this.GetPendingActions()[i] = null;
							removed = (blocked = true);
							break;
						}
					}
				}
				if (removed)
				{
					this.GetPendingActions().RemoveAll((AsynchronousLoyaltyActivity.CommandQueue.PendingAction entry) => entry == null);
				}
				return blocked;
			}

			/// <summary>
			/// With removeQueued true, every waiting action the matcher accepts is removed. If at
			/// least one was removed, no pending entry is stored. Otherwise, or with removeQueued
			/// false, a PendingAction is stored to block the next matching Enqueue within
			/// timeoutSeconds. Only the waiting list is searched.
			/// </summary>
			public void BlockUntilMatched(Predicate<App.Commands.ICommand<MemberCheck.MemberCheckInfo>> matcher, double timeoutSeconds, bool removeQueued)
			{
				object lockObject = this.syncRoot;
				lock (lockObject)
				{
					bool blocked = removeQueued && this.RemoveQueued(matcher);
					if (blocked)
					{
						this.logWriter.WriteCustom("DebugEMN8Async", LogSeverityLevel.Debug, "Command queue {0} BLOCKED action", new object[]
						{
							this.GetQueueId()
						});
					}
					else
					{
						this.GetPendingActions().Add(new AsynchronousLoyaltyActivity.CommandQueue.PendingAction(matcher, timeoutSeconds));
					}
				}
			}

			/// <summary>
			/// RemoveAll removes every match, not just the first. Example: two matching actions
			/// give a count of 2, so the result is true.
			/// </summary>
			private bool RemoveQueued(Predicate<App.Commands.ICommand<MemberCheck.MemberCheckInfo>> matcher)
			{
				return this.GetActions().RemoveAll(matcher) > 0;
			}

			/// <summary>
			/// Only queues a work item. The caller holds the lock, and ProcessQueue acquires it on
			/// the pool thread.
			/// </summary>
			private void StartProcessing()
			{
				this.logWriter.WriteCustom("DebugEMN8Async", LogSeverityLevel.Debug, "Command queue {0} starts queue processing", new object[]
				{
					this.GetQueueId()
				});
				this.threadPool.QueueWorkItem(new Amib.Threading.Action(this.ProcessQueue));
			}

			/// <summary>
			/// Drains the list front to back, taking the lock only to pop one action. An empty list
			/// clears processing and ends the loop while the lock is still held.
			/// </summary>
			private void ProcessQueue()
			{
				Stopwatch stopwatch = Stopwatch.StartNew();
				try
				{
					try
					{
						for (;;)
						{
							App.Commands.ICommand<MemberCheck.MemberCheckInfo> action = null;
							object lockObject;
							Monitor.Enter(lockObject = this.syncRoot);
							try
							{
								bool empty = this.GetActions().Count == 0;
								if (empty)
								{
									this.SetProcessing(false);
									break;
								}
								// Index 0 is the oldest action, so commands run in the order they
								// were enqueued.
								action = this.GetActions()[0];
								this.GetActions().RemoveAt(0);
								this.logWriter.WriteCustom("DebugEMN8Async", LogSeverityLevel.Debug, "Command queue {0} dequeued action {1}. Count = {2}", new object[]
								{
									this.GetQueueId(),
									action.MethodName,
									this.GetActions().Count
								});
							}
							finally
							{
								Monitor.Exit(lockObject);
							}
							// Invoked after the lock is released. Events the inner client raises
							// during the command can then call BlockUntilMatched or Enqueue on
							// this queue without waiting for the command to finish.
							action.Invoke();
						}
					}
					catch (Faults.HandlerException)
					{
						// A HandlerException from a command, such as the one DisposeCommandQueue
						// throws, ends this worker. It is logged as an abort and not passed to the
						// pool.
						this.logWriter.WriteCustom("DebugEMN8Async", LogSeverityLevel.Debug, "Command queue {0} aborted", new object[]
						{
							this.GetQueueId()
						});
					}
				}
				finally
				{
					// Runs on every exit path, including exceptions not caught above, and logs the
					// worker's elapsed time.
					stopwatch.Stop();
					this.logWriter.WriteCustom("DebugEMN8Async", LogSeverityLevel.Debug, "Command queue {0} ends queue processing after {1} ms", new object[]
					{
						this.GetQueueId(),
						stopwatch.ElapsedMilliseconds
					});
				}
			}

			private ILogWriter logWriter;

			private SmartThreadPool threadPool;

			private object syncRoot;

			private int queueId;

			private bool processing;

			/// <summary>
			/// Waiting commands in arrival order; ProcessQueue always takes index 0.
			/// </summary>
			private List<App.Commands.ICommand<MemberCheck.MemberCheckInfo>> actions;

			/// <summary>
			/// Armed blocks from BlockUntilMatched. IsBlocked consumes each entry on its first
			/// match or discards it once it expires.
			/// </summary>
			private List<AsynchronousLoyaltyActivity.CommandQueue.PendingAction> pendingActions;

			/// <summary>
			/// One armed block: a matcher plus the moment and timeout that bound how long it stays
			/// active.
			/// </summary>
			private class PendingAction
			{
				public Predicate<App.Commands.ICommand<MemberCheck.MemberCheckInfo>> GetMatcher()
				{
					return this.matcher;
				}

				public void SetMatcher(Predicate<App.Commands.ICommand<MemberCheck.MemberCheckInfo>> value)
				{
					this.matcher = value;
				}

				public DateTime GetQueuedAt()
				{
					return this.queuedAt;
				}

				public void SetQueuedAt(DateTime value)
				{
					this.queuedAt = value;
				}

				public double GetTimeoutSeconds()
				{
					return this.timeoutSeconds;
				}

				public void SetTimeoutSeconds(double value)
				{
					this.timeoutSeconds = value;
				}

				/// <summary>
				/// queuedAt is taken here, so the timeout counts from the BlockUntilMatched call
				/// that created the entry.
				/// </summary>
				public PendingAction(Predicate<App.Commands.ICommand<MemberCheck.MemberCheckInfo>> matcher, double timeoutSeconds)
				{
					this.SetQueuedAt(DateTime.Now);
					this.SetTimeoutSeconds(timeoutSeconds);
					this.SetMatcher(matcher);
				}

				private Predicate<App.Commands.ICommand<MemberCheck.MemberCheckInfo>> matcher;

				private DateTime queuedAt;

				private double timeoutSeconds;
			}
		}

		/// <summary>
		/// Carries one discount change event's values into DiscountChangeMatcher.
		/// </summary>
		private sealed class DiscountChangeArgs
		{
			public int checkId;

			public int discountId;

			public DiscountRules.DiscountChange change;

			public App.DiscountKinds.DiscountKind discountType;
		}

		/// <summary>
		/// A fresh instance is made per event, and its Matches method is the Predicate handed to
		/// the queue.
		/// </summary>
		private sealed class DiscountChangeMatcher
		{
			/// <summary>
			/// Returns false for any command that is not an IFirstParam of DiscountChangeEventArgs.
			/// Otherwise the check id from command.Context, the parameter's DiscountId, State and
			/// Kind, and the method name must all equal the stored values.
			/// </summary>
			public bool Matches(App.Commands.ICommand<MemberCheck.MemberCheckInfo> command)
			{
				App.ParamHolders.IFirstParam<DiscountChangeEvents.DiscountChangeEventArgs> withParam = command as App.ParamHolders.IFirstParam<DiscountChangeEvents.DiscountChangeEventArgs>;
				return withParam != null && (command.Context.GetCheckId() == this.args.checkId && withParam.Param1.DiscountId == this.args.discountId && withParam.Param1.State == this.args.change && withParam.Param1.Kind == this.args.discountType) && command.MethodName == this.methodName;
			}

			public AsynchronousLoyaltyActivity.DiscountChangeArgs args;

			public string methodName;
		}
	}
}
