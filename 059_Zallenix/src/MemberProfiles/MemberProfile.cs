using Zallenix.Loyalty.JALLAREL;
using Zallenix.Loyalty.JALLAREL.WebService;
using System.Collections.Generic;

namespace MemberProfiles
{
    /// <summary>
    /// A plain holder of a member's profile. No setter checks its input, so negative points, balance
    /// or check id are kept as given.
    /// </summary>
    internal class MemberProfile
    {
        // Fields
        private string name;
        /// <summary>
        /// A new instance starts with zero points, balance and check id, a null name, and active false.
        /// </summary>
        private int loyaltyPoints;
        private int pointsBalance;
        private int checkId;
        /// <summary>
        /// The lists are held by reference. GetDiscounts and GetDiscountCodes return the very list
        /// passed to the setter, so changes made by any holder show here. Both are null until set.
        /// </summary>
        private IList<DiscountItem> discounts;
        private MemberNumberKind numberKind;
        private AccountStatus status;
        /// <summary>
        /// active and status are stored separately and never reconciled here, so setting one leaves
        /// the other unchanged.
        /// </summary>
        private bool active;
        private IList<DiscountCodeItem> discountCodes;

        // Properties
        /// <summary>Gets or sets the member name.</summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        // Methods
        /// <summary>Gets the loyalty points.</summary>
        public int GetLoyaltyPoints()
        {
            return loyaltyPoints;
        }

        public void SetLoyaltyPoints(int value)
        {
            loyaltyPoints = value;
        }

        /// <summary>Gets the points balance.</summary>
        public int GetPointsBalance()
        {
            return pointsBalance;
        }

        public void SetPointsBalance(int value)
        {
            pointsBalance = value;
        }

        /// <summary>Gets the check id.</summary>
        public int GetCheckId()
        {
            return checkId;
        }

        public void SetCheckId(int value)
        {
            checkId = value;
        }

        /// <summary>Gets or sets the associated discounts.</summary>
        public IList<DiscountItem> GetDiscounts()
        {
            return discounts;
        }

        public void SetDiscounts(IList<DiscountItem> value)
        {
            discounts = value;
        }

        /// <summary>Gets the kind of member number.</summary>
        public MemberNumberKind GetNumberKind()
        {
            return numberKind;
        }

        public void SetNumberKind(MemberNumberKind value)
        {
            numberKind = value;
        }

        /// <summary>Gets or sets account status.</summary>
        public AccountStatus GetStatus()
        {
            return status;
        }

        public void SetStatus(AccountStatus value)
        {
            status = value;
        }

        /// <summary>Gets or sets whether or not the member is active.</summary>
        public bool IsActive()
        {
            return active;
        }

        public void SetActive(bool value)
        {
            active = value;
        }

        /// <summary>Gets or sets the associated discount codes.</summary>
        public IList<DiscountCodeItem> GetDiscountCodes()
        {
            return discountCodes;
        }

        public void SetDiscountCodes(IList<DiscountCodeItem> value)
        {
            discountCodes = value;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="MemberProfile"/>.
        /// </summary>
        public MemberProfile()
        {
        }
    }
}
