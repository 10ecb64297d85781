using Zallenix.Loyalty.JALLAREL;
using Zallenix.Loyalty.JALLAREL.WebService;
using TelteBex;

namespace MemberBalances
{
    /// <summary>
    /// A member's balance.
    /// </summary>
    internal class MemberBalance
    {
        // Fields
        /// <summary>The kind of member number.</summary>
        private MemberNumberKind numberKind;

        /// <summary>The member balance.</summary>
        private long balance;

        // Properties
        /// <summary>Gets or sets the kind of member number.</summary>
        public MemberNumberKind GetNumberKind()
        {
            return numberKind;
        }

        public void SetNumberKind(MemberNumberKind value)
        {
            numberKind = value;
        }

        /// <summary>Gets or sets the member balance.</summary>
        public long GetBalance()
        {
            return balance;
        }

        /// <summary>
        /// Stored as a long with no check, so zero and negative balances are kept as given.
        /// </summary>
        public void SetBalance(long value)
        {
            balance = value;
        }
        /// <summary>
        /// A new balance starts at 0 with the default number kind until both setters are called.
        /// </summary>
        public MemberBalance()
        {
        }
    }
}
