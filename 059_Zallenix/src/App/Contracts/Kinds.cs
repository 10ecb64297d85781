namespace Zallenix.Loyalty.JALLAREL
{
    /// <summary>
    /// How a member number was entered: the three sign-in kinds of the loyalty host.
    /// </summary>
    public enum MemberNumberKind
    {
        PhoneNumber,
        LoyaltyCard,
        ShortCode
    }

    /// <summary>
    /// Whether a loyalty discount is spread over the lines (item level) or held as one order
    /// discount; GetCategory answers No for per-line links and Yes for one order item.
    /// </summary>
    internal enum DiscountScope
    {
        ItemLevel,
        OrderLevel,
        Item = ItemLevel,
        Order = OrderLevel,
        ItemDiscount = ItemLevel,
        OrderDiscount = OrderLevel,
        No = ItemLevel,
        Yes = OrderLevel
    }

    /// <summary>
    /// The price kind of a discount: the cache key writes 'f' or 'p', the reader maps them back.
    /// A discount without a price change is stored as a fixed price.
    /// </summary>
    internal enum PriceKind
    {
        FixedPercentage,
        PriceChange,
        None = FixedPercentage,
        FixedPrice = FixedPercentage,
        PercentagePrice = PriceChange
    }

    /// <summary>
    /// The class of POS object that attributes are stored on; only checks are supported.
    /// </summary>
    internal enum StorageClassId
    {
        Check,
        OPENCHECK = Check,
        EMN8Session = Check
    }

    /// <summary>
    /// Which column of the item (or combo) identifies it to the loyalty host.
    /// </summary>
    internal enum ItemIdColumn
    {
        Id,
        ChitName,
        ChitName2
    }

    internal enum ComboIdColumn
    {
        Id,
        Lowcode,
        Highcode
    }

    /// <summary>
    /// Input modes of the entry dialogs (the settings' ScreenInputType).
    /// </summary>
    internal enum DialogMode
    {
        Text,
        Numeric,
        AlphaNumeric
    }

    /// <summary>
    /// Where an input dialog takes its number from; flags, tested with &amp;.
    /// </summary>
    [System.Flags]
    internal enum InputSource
    {
        Keyboard = 1,
        MagCard = 2,
        CardSwipe = Keyboard | MagCard
    }
}

namespace Zallenix.Loyalty.JALLAREL.WebService
{
    /// <summary>
    /// The cache region a priced line belongs to; RegionalCache keeps regions 1 to 3.
    /// </summary>
    internal enum CacheRegion
    {
        None,
        Entry,
        Comp,
        Promotion,
        CompPromotions = Comp,
        SpendRuleRecalculations = Promotion
    }

    /// <summary>
    /// The member's account status as the sign-in result names it.
    /// </summary>
    public enum AccountStatus
    {
        Unknown,
        Activated,
        Enrolled,
        Offline,
        NotSignedIn
    }

    public enum MemberCardType
    {
        Loyalty,
        Gift
    }

    /// <summary>
    /// The HTTP verb of a REST method.
    /// </summary>
    public enum HttpMethod
    {
        Get,
        Post
    }
}

namespace App.DiscountKinds
{
    internal enum DiscountKind
    {
        Comp,
        Promo
    }
}

namespace DiscountRules
{
    /// <summary>
    /// A discount became applicable to the customer (active) or stopped being so.
    /// </summary>
    internal enum DiscountChange
    {
        Inactive,
        Active,
        CustomerNotApplicable = Inactive,
        CustomerApplicable = Active
    }
}

namespace StatusCodes
{
    /// <summary>
    /// Loyalty host status codes that the client tests for.
    /// </summary>
    internal enum ResultCode
    {
        Code10 = 10,
        Code11 = 11
    }
}

namespace App.LoginActions
{
    internal enum LoginAction
    {
        LogIn,
        LogOut
    }
}

namespace Zallenix.Loyalty.JALLAREL.Client
{
    /// <summary>
    /// The per-check values kept as check attributes (names in CheckSessionStorage).
    /// </summary>
    internal enum CheckSessionValue
    {
        OrderId,
        OrderReference,
        PosPaymentId,
        MemberAccount,
        MemberInfo,
        MobileMemberAccountBackup,
        DoNotSubmitFlag,
        StorageStamp
    }
}

namespace CheckSnapshots
{
    /// <summary>
    /// Which lists of a check a snapshot loads. RefreshStale is LoadAll's chain (entries,
    /// promotions, comps); All adds the payments.
    /// </summary>
    [System.Flags]
    internal enum CheckOptions
    {
        Entries = 1,
        Promotions = 2,
        Comps = 4,
        Payments = 8,
        RefreshStale = Entries | Promotions | Comps,
        All = RefreshStale | Payments
    }
}

namespace LoyaltyDiscounts
{
    /// <summary>
    /// Whether discounts found in an order are added to the result or removed from it.
    /// </summary>
    internal enum CollectMode
    {
        Add,
        Remove
    }
}
