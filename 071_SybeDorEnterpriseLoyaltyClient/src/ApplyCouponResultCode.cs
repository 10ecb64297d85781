using System;

namespace SybeDorEnterpriseLoyaltyClient
{
    public enum ApplyCouponResultCode
    {
        /// <summary>
        /// Given -1 so that Ok stays at 0 and the later members count up from 1.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// No error
        /// </summary>
        Ok,

        /// <summary>
        /// The card that is being applied is not yet active
        /// </summary>
        NotYetActive,

        /// <summary>
        /// Card has expired
        /// </summary>
        Expired,

        /// <summary>
        /// Card has already been used
        /// </summary>
        Used,

        /// <summary>
        /// Implicitly 4.
        /// </summary>
        Duplicate,

        /// <summary>
        /// Implicitly 5.
        /// </summary>
        Invalid,

        /// <summary>The coupon may not be used on this check.</summary>
        CouponNotAllowed,

        /// <summary>The check already has a coupon.</summary>
        OneCouponPerCheck,
    }

    [Serializable]
    public enum AssignOptions
    {
        /// <summary>
        /// The zero value, and the default for AssignCardToLoyalty.
        /// </summary>
        None = 0,

        /// <summary>
        /// Skip the max visit check when assigning a card
        /// </summary>
        SkipMaxVisitsCheck = 1,
    }

}
