/*
 * Sends the order calls to the loyalty host for a member session and employee: submit, apply
 * offers with or without discount codes, and void by order id. Members and Payments expose the
 * sub-services.
 */
using System.Collections.Generic;

namespace Zallenix.Loyalty.JALLAREL.WebService
{
    internal interface ILoyaltyService
    {
        SubmitOrderResult SubmitOrder(Order order, IMemberSession memberSession, int employeeId);
        Order ApplyOffers(Order order, IMemberSession memberSession, int employeeId);
        Order ApplyOffers(Order order, List<DiscountCodeItem> discountCodes, IMemberSession memberSession, int employeeId);
        void VoidOrder(string orderId, IMemberSession memberSession, int employeeId);
        IMemberService Members { get; }
        IPaymentService Payments { get; }
    }
}
