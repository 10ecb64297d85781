using Zallenix.Loyalty.JALLAREL;
using Zallenix.Loyalty.JALLAREL.WebService;
using TelteBex;

namespace MemberFlags
{
    /// <summary>
    /// Status flags of a member.
    /// </summary>
    internal class MemberStatusFlags
    {
        // Fields
        /// <summary>The kind of member number.</summary>
        private MemberNumberKind kind;

        /// <summary>True if the member is locked.</summary>
        private bool locked;

        // Properties
        /// <summary>Gets or sets the kind of member number.</summary>
        public MemberNumberKind GetKind()
        {
            return kind;
        }

        public void SetKind(MemberNumberKind value)
        {
            kind = value;
        }

        /// <summary>Gets a value indicating whether the member is locked.</summary>
        public bool IsLocked()
        {
            return locked;
        }

        /// <summary>
        /// Stored without any check, and nothing here ties the flag to the number kind.
        /// </summary>
        public void SetLocked(bool value)
        {
            locked = value;
        }
        /// <summary>
        /// A new instance starts unlocked with the default number kind until SetLocked and SetKind
        /// are called.
        /// </summary>
        public MemberStatusFlags()
        {
        }
    }
}
