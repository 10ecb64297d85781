using Zallenix.Loyalty.JALLAREL;
using Zallenix.Loyalty.JALLAREL.WebService;
using System;

namespace DiscountChangeEvents
{
    /// <summary>
    /// Arguments for discount change events.
    /// </summary>
    internal struct DiscountChangeEventArgs
    {
        /// <summary>
        /// Initializes a new instance of <see cref="DiscountChangeEventArgs"/>.
        /// </summary>
        /// 
        /// <param name="discountId">The id of the comp or promotion.</param>
        /// <param name="kind">The kind of discount.</param>
        /// <param name="state">The discount change state.</param>
        public DiscountChangeEventArgs(int discountId, App.DiscountKinds.DiscountKind kind, DiscountRules.DiscountChange state)
        {
            // DiscountId is stored as given, with no check on its sign or range.
            DiscountId = discountId;
            Kind = kind;
            State = state;
        }

        /// <summary>
        /// The factories fix Kind and State to one of four combinations. CreatePromo and CreateComp
        /// give Inactive, and the CreateActive variants give Active.
        /// </summary>
        public static DiscountChangeEventArgs CreatePromo(int discountId)
        {
            return new DiscountChangeEventArgs(discountId, App.DiscountKinds.DiscountKind.Promo, DiscountRules.DiscountChange.Inactive);
        }

        public static DiscountChangeEventArgs CreateComp(int discountId)
        {
            return new DiscountChangeEventArgs(discountId, App.DiscountKinds.DiscountKind.Comp, DiscountRules.DiscountChange.Inactive);
        }

        public static DiscountChangeEventArgs CreateActivePromo(int discountId)
        {
            return new DiscountChangeEventArgs(discountId, App.DiscountKinds.DiscountKind.Promo, DiscountRules.DiscountChange.Active);
        }

        public static DiscountChangeEventArgs CreateActiveComp(int discountId)
        {
            return new DiscountChangeEventArgs(discountId, App.DiscountKinds.DiscountKind.Comp, DiscountRules.DiscountChange.Active);
        }

        /// <summary>
        /// Enums format by name, so the text reads like "DiscountChangeEventArgs: 5, Promo,
        /// Active".
        /// </summary>
        public override string ToString()
        {
            return String.Format(
                "DiscountChangeEventArgs: {0}, {1}, {2}",
                DiscountId,
                Kind,
                State
            );
        }

        // Fields
        /// <summary>The id of the comp or promotion.</summary>
        public int DiscountId;

        /// <summary>The kind of discount, either promotion or comp.</summary>
        public App.DiscountKinds.DiscountKind Kind;

        /// <summary>The discount change state.</summary>
        public DiscountRules.DiscountChange State;
    }
}
