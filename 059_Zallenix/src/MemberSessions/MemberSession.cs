/*
 * Holds a loyalty member's sign-in result together with the id and id kind used for that sign-in,
 * and reads the member's names, points, status and discounts from that result. The online flag is
 * set once at construction, and afterwards it can only be turned off. A session can be copied for
 * another id, or switched to the short code from its sign-in result. UpdatePoints writes a new
 * balance in, so later reads return that balance.
 */
namespace MemberSessions {
    using Zallenix.Loyalty.JALLAREL.WebService;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    internal class MemberSession : IMemberSession {
        /// <summary>
        /// Zero-length array that AvailableDiscounts returns when the sign-in result has no
        /// discount list, so callers get an empty list instead of null; because it is an array it
        /// is fixed-size, and adding to it throws NotSupportedException.
        /// </summary>
        private static readonly DiscountItem[] emptyDiscounts;
        private SignInLoyaltyMemberResult signInResult;
        private bool isOnline;
        private Zallenix.Loyalty.JALLAREL.MemberNumberKind memberIdType;
        private string memberId;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MemberSession(SignInLoyaltyMemberResult result, Zallenix.Loyalty.JALLAREL.MemberNumberKind idType, string id) {
            this.signInResult = result;
            this.MemberId = id;
            this.MemberIdType = idType;
            this.IsOnline = !"OFFLINE".Equals(result.AccountStatus, StringComparison.OrdinalIgnoreCase);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MemberSession(MemberSession other, Zallenix.Loyalty.JALLAREL.MemberNumberKind idType, string id) {
            this.signInResult = other.signInResult;
            this.MemberId = id;
            this.MemberIdType = idType;
            this.IsOnline = other.IsOnline;
        }

        public string ShortCode {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.signInResult.ShortCode;
        }

        public string FirstName {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.signInResult.FirstName;
        }

        public string LastName {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.signInResult.LastName;
        }

        /// <summary>
        /// String concatenation treats a null first or last name as empty, so a missing first name
        /// gives a name that starts with a space.
        /// </summary>
        public string FullName {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.FirstName + " " + this.LastName;
        }

        public int LoyaltyPointsBalance {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.signInResult.LoyaltyPointsBalance;
        }

        public bool IsOnline {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.isOnline;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set => this.isOnline = value;
        }

        public AccountStatus AccountStatus {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                string status;
                // The match is exact and case-sensitive: "ENROLLED" gives Enrolled, while null,
                // "enrolled" or any other text gives Unknown. A lower-case "offline" therefore
                // reads as Unknown here, even though the constructor marked that session offline.
                if ((status = this.signInResult.AccountStatus) != null) {
                    switch (status) {
                        case "ACTIVATED":
                            return AccountStatus.Activated;
                        case "ENROLLED":
                            return AccountStatus.Enrolled;
                        case "OFFLINE":
                            return AccountStatus.Offline;
                    }
                }
                return AccountStatus.Unknown;
            }
        }

        public IList<DiscountItem> AvailableDiscounts {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                if (this.signInResult.DiscountItems == null) {
                    return emptyDiscounts;
                }
                return this.signInResult.DiscountItems;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string CardTypeToString(MemberCardType cardType) {
            MemberCardType type = cardType;
            switch (type) {
                case MemberCardType.Loyalty:
                    return "LOYALTY";
                case MemberCardType.Gift:
                    return "GIFT";
                default:
                    return "unknown";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdatePoints(SubmitOrderResult orderResult, int checkId) {
            // If either object is null the balance stays unchanged; otherwise LoyaltyPointsBalance
            // returns the balance reported by the order from then on.
            if (this.signInResult != null && orderResult != null) {
                this.signInResult.LoyaltyPointsBalance = orderResult.LoyaltyPointsBalance;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SwitchToOffline() {
            // Nothing in this class sets the flag back to true, so once offline, this session
            // object stays offline.
            this.IsOnline = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SwitchToShortCodeLogin() {
            // The kind is set before the id, and the id becomes whatever ShortCode the sign-in
            // result holds, which may be null.
            this.MemberIdType = Zallenix.Loyalty.JALLAREL.MemberNumberKind.ShortCode;
            this.MemberId = this.ShortCode;
        }

        public Zallenix.Loyalty.JALLAREL.MemberNumberKind MemberIdType {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.memberIdType;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set => this.memberIdType = value;
        }

        public string MemberId {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => this.memberId;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set => this.memberId = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString() {
            return string.Format("MemberSession({0}, {1})", this.MemberId, this.MemberIdType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static MemberSession() {
            emptyDiscounts = new DiscountItem[0];
        }
    }
}
