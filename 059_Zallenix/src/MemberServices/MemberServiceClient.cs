using Zallenix.Loyalty.JALLAREL;
using Zallenix.Loyalty.JALLAREL.WebService;
using TelteBex;
using App.PosConfiguration;
using App.Providers;
using Errors;
using LoyaltyServices;
using MemberSessions;

namespace MemberServices
{
    /// <summary>
    /// Implementation of the <see cref="IMemberService"/> interface creating sign-in sessions and 
    /// registering members with the loyalty web service.
    /// </summary>
    internal class MemberServiceClient : LoyaltyServiceBase, IMemberService
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MemberServiceClient"/> class.
        /// </summary>
        /// <param name="aProviderHub">The provider hub used by the service.</param>
        /// <param name="aConfiguration">The POS configuration used by the service.</param>
        /// <param name="aLog">A log object to which communication with the web service is written.</param>
        public MemberServiceClient(IProviderHub aProviderHub, IPosConfiguration aConfiguration, ILogWriter aLog)
            : base(aProviderHub, aConfiguration, aLog)
        {
        }

        /// <summary>
        /// Creates a member sign-in session based on the provided credentials and loyalty account type.
        /// </summary>
        /// <param name="employeeId">The identifier of the processing employee.</param>
        /// <returns>A <see cref="IMemberSession"/> object.</returns>
        private IMemberSession SignIn(string phoneNumber, string loyaltyCard, string shortCode, MemberNumberKind memberNumberKind, int employeeId)
        {
            // Through the public sign-in methods exactly one credential is non-null, and the other
            // two stay null.
            SignInLoyaltyMemberRequest request = new SignInLoyaltyMemberRequest
                {
                    PhoneNumber = phoneNumber,
                    LoyaltyCardNumber = loyaltyCard,
                    ShortCode = shortCode,
                };

            SignInLoyaltyMemberResult result = SendRequest<SignInLoyaltyMemberResult>(request, employeeId, null);

            // Any non-zero status raises ServiceResultException, so callers never receive a
            // session for a failed sign-in.
            if (result.StatusCode != 0)
            {
                throw new ServiceResultException(result);
            }

            // The session records the credential that was used: the first non-null of phone
            // number, card number and short code.
            var memberSession = new MemberSession(result, memberNumberKind, phoneNumber ?? loyaltyCard ?? shortCode);

            return memberSession;
        }


        public void RegisterMember(string cardNumber, string email, string mobil, int employeeId)
        {
            // Members registered here always get the placeholder name "Valued Member". Only card,
            // email and phone come from the caller.
            RegisterLoyaltyMemberRequest request = new RegisterLoyaltyMemberRequest()
                {
                    CardNumber = cardNumber,
                    FirstName = "Valued",
                    LastName = "Member",
                    Email = email,
                    PhoneNumber = mobil
                };

            RegisterLoyaltyMemberResult result = SendRequest<RegisterLoyaltyMemberResult>(request, employeeId, null);

            // Success returns nothing. Any non-zero status throws ServiceResultException with the
            // result attached.
            if (result.StatusCode != 0)
            {
                throw new ServiceResultException(result);
            }
        }

        /// <summary>
        /// Creates a member sign-in session based on a phone number.
        /// </summary>
        /// <param name="phoneNumber">The member's phone number used to sign in.</param>
        /// <param name="employeeId">The identifier of the performing employee.</param>
        /// <returns>A <see cref="IMemberSession"/> object.</returns>
        public IMemberSession SignInWithPhoneNumber(string phoneNumber, int employeeId)
        {
            // Passing the member number kind alongside the credential lets the session report how
            // the member signed in.
            return SignIn(phoneNumber, null, null, MemberNumberKind.PhoneNumber, employeeId);
        }

        /// <summary>
        /// Creates a member sign-in session based on the member's loyalty card number.
        /// </summary>
        /// <param name="loyaltyCard">The member's loyalty card number used to sign in.</param>
        /// <param name="employeeId">The identifier of the performing employee.</param>
        /// <returns>A <see cref="IMemberSession"/> object.</returns>
        public IMemberSession SignInWithLoyaltyCard(string loyaltyCard, int employeeId)
        {
            return SignIn(null, loyaltyCard, null, MemberNumberKind.LoyaltyCard, employeeId);
        }

        /// <summary>
        /// Creates a member sign-in session based on the member's loyalty short code.
        /// </summary>
        /// <param name="shortCode">The member's loyalty short code used to sign in.</param>
        /// <param name="employeeId">The identifier of the performing employee.</param>
        /// <returns>A <see cref="IMemberSession"/> object.</returns>
        public IMemberSession SignInWithShortCode(string shortCode, int employeeId)
        {
            return SignIn(null, null, shortCode, MemberNumberKind.ShortCode, employeeId);
        }
    }
}
