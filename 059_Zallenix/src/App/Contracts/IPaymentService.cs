/*
 * Makes member payment calls: gift card balance as an int, authorization for an int amount, and
 * voiding. Each call takes a member session and an employee id.
 */
using System;

namespace Zallenix.Loyalty.JALLAREL.WebService
{
    internal interface IPaymentService
    {
        int GiftCardBalanceInquiry(Zallenix.Loyalty.JALLAREL.WebService.IMemberSession session, int employeeId);
        Zallenix.Loyalty.JALLAREL.WebService.RequestPaymentAuthorizationResult RequestPaymentAuthorization(int paymentAmount, Zallenix.Loyalty.JALLAREL.WebService.IMemberSession session, int employeeId);
        void VoidPayment(Zallenix.Loyalty.JALLAREL.WebService.IMemberSession session, int employeeId);
    }
}
