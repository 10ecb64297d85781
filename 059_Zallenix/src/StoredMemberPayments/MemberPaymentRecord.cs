using Zallenix.Loyalty.JALLAREL;
using Zallenix.Loyalty.JALLAREL.WebService;
using TelteBex;

namespace StoredMemberPayments
{
    /// <summary>
    /// The POS payment id and member number kind stored for a check's member.
    /// </summary>
    internal class MemberPaymentRecord
    {
        // Fields
        /// <summary>The kind of member number.</summary>
        private MemberNumberKind numberKind;

        /// <summary>The stored POS payment id.</summary>
        private long posPaymentId;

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

        /// <summary>Gets or sets the stored POS payment id.</summary>
        public long GetPosPaymentId()
        {
            return posPaymentId;
        }

        /// <summary>
        /// Stored as a long with no check, so zero and negative ids are kept as given.
        /// </summary>
        public void SetPosPaymentId(long value)
        {
            posPaymentId = value;
        }
        /// <summary>
        /// A new instance starts with payment id 0 and the default number kind until both setters are called.
        /// </summary>
        public MemberPaymentRecord()
        {
        }
    }
}
