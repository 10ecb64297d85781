/*
 * Signs a member in by loyalty card, phone number or short code, the three MemberNumberKind
 * values, and each call returns a session. RegisterMember takes a card, email and mobile number.
 */
using Zallenix.Loyalty.JALLAREL;
using TelteBex;
using App.PosConfiguration;
using App.Providers;
using Errors;
using LoyaltyServices;
using MemberSessions;

namespace Zallenix.Loyalty.JALLAREL.WebService
{
    internal interface IMemberService
    {
        void RegisterMember(string cardNumber, string email, string mobil, int employeeId);
        IMemberSession SignInWithLoyaltyCard(string loyaltyCard, int employeeId);
        IMemberSession SignInWithPhoneNumber(string phoneNumber, int employeeId);
        IMemberSession SignInWithShortCode(string shortCode, int employeeId);
    }
}
