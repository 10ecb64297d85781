/*
 * Declares the callback and function shapes the loyalty client passes around. The notification
 * delegates hand over a member check with the outcome of one step, such as an order, offers, a
 * payment, a reopen or a void. The discount events are generic, so a discount applier raises them
 * with its own discount type. The function delegates return an AtgResult for the outcome and give
 * their value back through an out or ref parameter. There are also a key selector and small
 * command and parameter interfaces. Each shape has its own namespace, so a caller imports only
 * what it uses.
 */
namespace App.ErrorReporting
{
    internal delegate void ErrorReportHandler(string operation, string resultMessage);
}

namespace App.CardHandlers
{
    internal delegate void CardNumberHandler(MemberCheck.MemberCheckInfo result, string memberNumber);
}

namespace App.Callbacks
{
    internal delegate void CallbackHandler(string command);
}

namespace App.MemberAssignHandlers
{
    internal delegate void MemberAssignHandler(MemberCheck.MemberCheckInfo result);
}

namespace App.PromoChanges
{
    /// <summary>
    /// change is Active (the same value as CustomerApplicable) or Inactive (the same value as
    /// CustomerNotApplicable), so a handler can test it against either name.
    /// </summary>
    internal delegate void PromoChangeHandler(int checkId, int discountId, DiscountRules.DiscountChange change);
}

namespace App.ApplyOffersHandlers
{
    internal delegate void ApplyOffersHandler(MemberCheck.MemberCheckInfo result, Checkout.Results.ApplyOffersOutcome outcome);
}

namespace App.OrderHandlers
{
    internal delegate void OrderResultHandler(MemberCheck.MemberCheckInfo result, Zallenix.Loyalty.JALLAREL.WebService.SubmitOrderResult message);
}

namespace App.ContextHandlers
{
    internal delegate void ContextHandler(MemberCheck.MemberCheckInfo result);
}

namespace App.PaymentFailures
{
    internal delegate void PaymentFailedHandler(MemberCheck.MemberCheckInfo result, Checkout.Payments.PaymentState state);
}

namespace App.MobileReopenHandlers
{
    internal delegate void MobileReopenHandler(MemberCheck.MemberCheckInfo result, Checkout.Results.MobileReopenResult outcome);
}

namespace App.VoidOrderHandlers
{
    internal delegate void VoidOrderHandler(MemberCheck.MemberCheckInfo result, Checkout.Results.VoidOrderOutcome outcome);
}

namespace App.MemberHandlers
{
    internal delegate void MemberInfoHandler(MemberCheck.MemberCheckInfo context, MemberProfiles.MemberProfile memberInfo);
}

namespace App.DiscountAddedEvents
{
    /// <summary>
    /// The added and removed handlers have the same signature, so one method can be subscribed to
    /// both. TDiscount is the applier's discount type, as in
    /// IDiscountApplier&lt;DiscountSession&gt;.
    /// </summary>
    internal delegate void DiscountAddedHandler<TDiscount>(int checkId, int discountId, TDiscount discount);
}

namespace App.DiscountRemovedEvents
{
    internal delegate void DiscountRemovedHandler<TDiscount>(int checkId, int discountId, TDiscount discount);
}

namespace App.SingleCallbacks
{
    internal delegate AtgConnect.AtgResult ResultFunc1<T1>(T1 param);
}

namespace App.OutSelectors
{
    /// <summary>
    /// C# requires every implementation to assign result before it returns, even when the returned
    /// AtgResult reports a failure. A caller should read the status before trusting the value.
    /// </summary>
    internal delegate AtgConnect.AtgResult OutResultFunc2<T1, TOut>(T1 param, out TOut result);
}

namespace App.OutResultFunctions
{
    internal delegate AtgConnect.AtgResult OutResultFunc<T1, T2, TOut>(T1 param1, T2 param2, out TOut result);
}

namespace App.OutFunctions
{
    internal delegate AtgConnect.AtgResult ResultFunc3Out<T1, T2, T3, TOut>(T1 param1, T2 param2, T3 param3, out TOut result);
}

namespace App.ResultFunctions
{
    internal delegate AtgConnect.AtgResult ResultFunc4<T1, T2, T3, T4>(T1 param1, T2 param2, T3 param3, T4 param4);
}

namespace App.RefResults
{
    /// <summary>
    /// param1 is passed by ref, so the callee can read the caller's value and replace it in place,
    /// while param2 is input only.
    /// </summary>
    internal delegate AtgConnect.AtgResult RefResultHandler<TInOut1, T2>(ref TInOut1 param1, T2 param2);
}

namespace App.Selectors
{
    /// <summary>
    /// This is the only delegate here that returns a plain value instead of an AtgResult.
    /// </summary>
    internal delegate TOut KeySelector<TKey, TOut>(TKey key);
}

namespace App.Commands
{
    /// <summary>
    /// A queued action bound to its context; MethodName names it in the log.
    /// </summary>
    internal interface ICommand<TContext>
    {
        TContext Context { get; }
        string MethodName { get; }
        /// <summary>
        /// Invoke takes no arguments, so whatever the action needs must already be held in Context
        /// or in the command itself.
        /// </summary>
        void Invoke();
    }
}

namespace App.ParamHolders
{
    internal interface IFirstParam<TParam1>
    {
        TParam1 Param1 { get; }
    }
}

namespace App.ParamPairs
{
    /// <summary>
    /// IParamPair declares no members and only carries its two type parameters.
    /// </summary>
    internal interface IParamPair<TParam1, TParam2>
    {
    }
}
