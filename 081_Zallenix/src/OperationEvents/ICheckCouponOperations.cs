/*
 * Events a coupon operation raises: failure with method name and message, coupon apply finished,
 * lengthy-operation start and end, and a manager approval request.
 */
namespace OperationEvents
{
    internal interface ICheckCouponOperations
    {
        event ErrorEvents.ErrorHandler OperationFailed;
        event CouponEvents.CouponProcessedHandler ApplyCouponEnded;
        event OperationNotifications.OperationNameHandler LengthyOperationStarted;
        event OperationNotifications.OperationNameHandler LengthyOperationEnded;
        event ApprovalEvents.ApprovalRequiredHandler ManagerApprovalRequired;
    }
}
