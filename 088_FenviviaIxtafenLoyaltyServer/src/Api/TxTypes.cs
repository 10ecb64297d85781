/*
 * Defines the data exchanged with the loyalty server and uses inheritance so that shared keys are
 * declared once. TxRequest gives every request its bag export. TxAssignmentRequest adds the key of
 * one assignment, which the assign, accept, close, delete and transfer-credit requests reuse.
 * TxCardRequest adds the card number for requests about a card alone. Several responses derive
 * from TxAssignResponse and so carry the same texts, rewards, standings and profile. Constructors
 * create the nested objects and lists, so a caller can fill them straight away without null
 * checks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Fenvivia.Ixtafen.Loyalty.Common.DataTypes;
using Fenvivia.Ixtafen.Loyalty.Common.Extensions;
using Fenvivia.Ixtafen.Loyalty.Common.PropBag;

namespace Fenvivia.Ixtafen.Loyalty.Server.Api
{
    // The transaction requests and responses of ILoyaltyApi. Property names are the field names of
    // the server's property bags: a request goes out as a bag of its public properties
    // (PropertyBagSerializer) and a response is filled from the bag the server returns. Numbers
    // that come back from the server are int, because the bag reads them as unsigned 32-bit values.

    #region Requests

    /// <summary>
    /// Base of every request: exports its public properties as a property bag.
    /// </summary>
    public abstract class TxRequest : IBagExportable
    {
        /// <summary>
        /// EFreqSocketServer.CreatePost calls ToBag on a post's transaction parameters and nests
        /// the returned bag under the "parameters" entry of the POST. Derived requests add only
        /// properties, never their own export.
        /// </summary>
        public PropertyBag ToBag()
        {
            // The explicit this is required because ToPropertyBag is an extension method, and C#
            // only finds an extension method on the current instance through a receiver.
            return this.ToPropertyBag();
        }
    }

    /// <summary>
    /// Identifies one loyalty assignment: the card on a check on a business date.
    /// </summary>
    public abstract class TxAssignmentRequest : TxRequest
    {
        /// <summary>
        /// These four properties together name one assignment. Nothing here requires them to be
        /// set, so when left unset they hold the C# defaults: 0, null and DateTime.MinValue.
        /// </summary>
        public int assignmentIndex { get; set; }
        public string cardNumber { get; set; }
        public int checkID { get; set; }
        public DateTime dateOfBusiness { get; set; }
    }

    /// <summary>
    /// Opens an assignment. Besides the key, it names the company and store and carries the check
    /// itself in checkDetail. The three managerOverride values are ints, not bools.
    /// </summary>
    public class TxAssignRequest : TxAssignmentRequest
    {
        public string companyId { get; set; }
        public int storeId { get; set; }
        public string magStripe { get; set; }
        public int managerOverrideMagCardOnly { get; set; }
        public int managerOverrideMaxChecks { get; set; }
        public int managerOverrideSeries { get; set; }
        public CheckDetail checkDetail { get; set; }

        public TxAssignRequest()
        {
            // checkDetail starts as an empty CheckDetail with an empty item list, so callers set
            // its fields and add items instead of building it.
            checkDetail = new CheckDetail();
        }
    }

    /// <summary>
    /// Answers an assignment's offered rewards: rewards taken go in rewardsAccepted, and refused
    /// ones go in rewardsRejected, each with its rejectionReason.
    /// </summary>
    public class TxAcceptRequest : TxAssignmentRequest
    {
        public string companyId { get; set; }
        public int storeId { get; set; }
        public bool autoAssign { get; set; }
        public List<AcceptedReward> rewardsAccepted { get; set; }
        public List<RejectedReward> rewardsRejected { get; set; }

        public TxAcceptRequest()
        {
            rewardsAccepted = new List<AcceptedReward>();
            rewardsRejected = new List<RejectedReward>();
        }
    }

    /// <summary>
    /// Adds a discard flag and the four close fields of TxCloseRequest to an accept request, so one
    /// request carries both the reward decisions and the closing totals. The close fields are
    /// declared again here, not shared, so a change to one class must be repeated in the other.
    /// </summary>
    public class TxCompleteAssignmentRequest : TxAcceptRequest
    {
        public int employeeID { get; set; }
        public int tableID { get; set; }
        public decimal gcTenderAmount { get; set; }
        public decimal revisedCheckTotal { get; set; }
        public bool discard { get; set; }
    }

    /// <summary>
    /// Closes an assignment with the check's final figures. Unlike TxCompleteAssignmentRequest, it
    /// has no company, store or reward lists.
    /// </summary>
    public class TxCloseRequest : TxAssignmentRequest
    {
        public int employeeID { get; set; }
        public int tableID { get; set; }
        public decimal gcTenderAmount { get; set; }
        public decimal revisedCheckTotal { get; set; }
    }

    /// <summary>
    /// Carries only the inherited assignment key.
    /// </summary>
    public class TxDeleteRequest : TxAssignmentRequest
    {
    }

    /// <summary>
    /// Names a card and a business date but no check or index, so it derives from TxRequest and not
    /// from TxAssignmentRequest.
    /// </summary>
    public class TxReportRequest : TxRequest
    {
        public string cardNumber { get; set; }
        public DateTime dateOfBusiness { get; set; }
    }

    /// <summary>
    /// Moves an assignment to another for the same card. Both keys are spelled out with old and new
    /// prefixes, and because the class derives from TxRequest, no unprefixed assignmentIndex,
    /// checkID or dateOfBusiness exists beside them.
    /// </summary>
    public class TxTransferRequest : TxRequest
    {
        public string cardNumber { get; set; }
        public int oldAssignmentIndex { get; set; }
        public int oldCheckID { get; set; }
        public DateTime oldDateOfBusiness { get; set; }
        public int newAssignmentIndex { get; set; }
        public int newCheckID { get; set; }
        public DateTime newDateOfBusiness { get; set; }
    }

    /// <summary>
    /// Carries only the inherited assignment key; its response, TxTransferCreditResponse, returns
    /// only the card number.
    /// </summary>
    public class TxTransferCreditRequest : TxAssignmentRequest
    {
    }

    /// <summary>
    /// A request about a card rather than an assignment.
    /// </summary>
    public abstract class TxCardRequest : TxRequest
    {
        /// <summary>
        /// The one field shared by all card requests. The derived classes below that add nothing
        /// carry just this number.
        /// </summary>
        public string cardNumber { get; set; }
    }

    public class TxGetOpenAssignmentsRequest : TxCardRequest
    {
    }

    public class TxGetMemberProfileRequest : TxCardRequest
    {
    }

    public class TxAddMemberProfileRequest : TxCardRequest
    {
    }

    public class TxAdjustCreditRequest : TxCardRequest
    {
    }

    public class TxGetBonusPlanStandingsRequest : TxCardRequest
    {
        public bool availableItemsReturn { get; set; }
        public bool purchasedItemsReturn { get; set; }
    }

    /// <summary>
    /// Presents one coupon; coupon starts as an empty CouponInfo with an empty item list.
    /// </summary>
    public class TxApplyCouponRequest : TxRequest
    {
        public string messageFlag { get; set; }
        public bool queued { get; set; }
        public CouponInfo coupon { get; set; }

        public TxApplyCouponRequest()
        {
            coupon = new CouponInfo();
        }
    }

    /// <summary>
    /// Unlike TxApplyCouponRequest, this takes a list of coupons, starting empty, so several
    /// coupons go in one request.
    /// </summary>
    public class TxResetCouponRequest : TxRequest
    {
        public string messageFlag { get; set; }
        public bool queued { get; set; }
        public List<CouponInfo> coupons { get; set; }

        public TxResetCouponRequest()
        {
            coupons = new List<CouponInfo>();
        }
    }

    public class TxProcessDynamicCompRedemptionRequest : TxCardRequest
    {
    }

    public class TxProcessDynamicCompDepositRequest : TxCardRequest
    {
    }

    public class TxDynamicCompBalanceRequest : TxCardRequest
    {
    }

    /// <summary>
    /// Not a card request: it asks by store alone.
    /// </summary>
    public class TxGetDynamicCompConfigRequest : TxRequest
    {
        public int storeId { get; set; }
    }

    #endregion

    #region Request parts

    /// <summary>
    /// The check as the client sends it when opening an assignment: header ids, the open time, the
    /// total and the items.
    /// </summary>
    public class CheckDetail
    {
        public int currencyDesignator { get; set; }
        public int dayPartID { get; set; }
        public int employeeID { get; set; }
        public string employeeNickname { get; set; }
        public TimeOfDay openTime { get; set; }
        public int queueID { get; set; }
        public int revenueCenterID { get; set; }
        public int tableDefID { get; set; }
        public int tableID { get; set; }
        public decimal total { get; set; }
        /// <summary>
        /// Items form a flat list. CheckItem has no child list, so any relation between items is
        /// carried by ids such as parentCheckItemID.
        /// </summary>
        public List<CheckItem> checkItems { get; set; }

        public CheckDetail()
        {
            checkItems = new List<CheckItem>();
        }
    }

    public class CheckItem
    {
        public int checkItemID { get; set; }
        public int parentCheckItemID { get; set; }
        public int itemID { get; set; }
        public int orderModeID { get; set; }
        public TimeOfDay orderTime { get; set; }
        public decimal price { get; set; }
        public decimal discountPrice { get; set; }
        public bool comp { get; set; }
        public bool promo { get; set; }
        public int splitFactor { get; set; }
        public bool splitPrimary { get; set; }
    }

    /// <summary>
    /// A coupon presented on a check, with the items it is for.
    /// </summary>
    public class CouponInfo
    {
        public string cardNumber { get; set; }
        public int checkID { get; set; }
        public DateTime dateOfBusiness { get; set; }
        public int employeeID { get; set; }
        public DateTime timeStamp { get; set; }
        /// <summary>
        /// Each entry is a CouponItem object holding one itemID, not a bare int, despite the list's
        /// name. The list starts empty.
        /// </summary>
        public List<CouponItem> itemIDs { get; set; }

        public CouponInfo()
        {
            itemIDs = new List<CouponItem>();
        }
    }

    public class CouponItem
    {
        public int itemID { get; set; }
    }

    /// <summary>
    /// Goes out in TxAcceptRequest.rewardsRejected. Its ids are long while RewardDetails uses int
    /// for the same names, so values copied from a received reward widen without loss.
    /// </summary>
    public class RejectedReward
    {
        public long hstRewardProgramID { get; set; }
        public long iteration { get; set; }
        public long rewardProgramID { get; set; }
        public long tierID { get; set; }
        public string rejectionReason { get; set; }
    }

    #endregion

    #region Responses

    /// <summary>
    /// The texts and rewards the server returns for an assignment or a report.
    /// </summary>
    public class TxAssignResponse
    {
        /// <summary>
        /// Also the base of TxReportResponse, TxGetBonusPlanStandingsResponse and
        /// TxGetMemberProfileResponse. Those add nothing, so the report, standings and profile
        /// answers share every field here.
        /// </summary>
        public string cardNumber { get; set; }
        public int maximumRewardsToAccept { get; set; }
        public bool printAsVoucher { get; set; }
        public bool printRewardCheckText { get; set; }
        public string headCheckText { get; set; }
        public string rejectedHeadCheckText { get; set; }
        public string tailCheckText { get; set; }
        public string rejectedTailCheckText { get; set; }
        public string memberText { get; set; }
        public string voucherText { get; set; }
        public string immediateVoucherText { get; set; }
        public string otherVoucherText { get; set; }
        public string reportText { get; set; }
        public List<RewardDetails> rewards { get; set; }
        public List<BonusPlanStanding> bonusPlanStandings { get; set; }
        public WSMemberProfile profile { get; set; }

        /// <summary>
        /// rewards and bonusPlanStandings start empty, while profile stays null until set. So
        /// profile needs a null check where the lists do not, unless they are replaced.
        /// </summary>
        public TxAssignResponse()
        {
            rewards = new List<RewardDetails>();
            bonusPlanStandings = new List<BonusPlanStanding>();
        }
    }

    public class TxReportResponse : TxAssignResponse
    {
    }

    public class TxGetBonusPlanStandingsResponse : TxAssignResponse
    {
    }

    public class TxLookupResponse
    {
        /// <summary>
        /// Unlike the other responses, the results come as a DataTable, and the property name is
        /// capitalized.
        /// </summary>
        public DataTable Results { get; set; }
    }

    public class TxGetOpenAssignmentsResponse
    {
        public string cardNumber { get; set; }
        public string reportText { get; set; }
        public List<OpenAssignment> openAssignments { get; set; }

        public TxGetOpenAssignmentsResponse()
        {
            // openAssignments starts empty.
            openAssignments = new List<OpenAssignment>();
        }
    }

    /// <summary>
    /// An assignment the server still holds open for a card; status is a LoyaltyStatus value
    /// (1 opened, 2 pending, 3 accepted, ...).
    /// </summary>
    public class OpenAssignment
    {
        /// <summary>
        /// The check is named checkNumber here while requests use checkID. Since property names are
        /// bag field names, neither can be renamed to match the other.
        /// </summary>
        public int assignmentIndex { get; set; }
        public int checkNumber { get; set; }
        public DateTime dateOfBusiness { get; set; }
        public int status { get; set; }
        public int storeId { get; set; }
        public DateTime assignmentTime { get; set; }
    }

    public class TxGetMemberProfileResponse : TxAssignResponse
    {
    }

    public class TxAddMemberProfileResponse
    {
        /// <summary>
        /// This and the next five responses carry only the card number;
        /// TxGetDynamicCompConfigResult carries only the store id.
        /// </summary>
        public string cardNumber { get; set; }
    }

    public class TxAdjustCreditResponse
    {
        public string cardNumber { get; set; }
    }

    public class TxTransferCreditResponse
    {
        public string cardNumber { get; set; }
    }

    public class TxProcessDynamicCompRedemptionResult
    {
        public string cardNumber { get; set; }
    }

    public class TxProcessDynamicCompDepositResult
    {
        public string cardNumber { get; set; }
    }

    public class TxDynamicCompStatus
    {
        public string cardNumber { get; set; }
    }

    public class TxGetDynamicCompConfigResult
    {
        public int storeId { get; set; }
    }

    public class StoreConfiguration
    {
        /// <summary>
        /// This class has no constructor, so series and seriesRange stay null until filled, unlike
        /// the lists of the other classes here.
        /// </summary>
        public List<SeriesInfo> series { get; set; }
        public List<SeriesRangeInfo> seriesRange { get; set; }
    }

    /// <summary>
    /// A card series (card number prefix) the store accepts.
    /// </summary>
    public class SeriesInfo
    {
        public string prefix { get; set; }
        public bool requireManagerApproval { get; set; }
        public long singleUseFlag { get; set; }
    }

    /// <summary>
    /// The card numbers a series covers, without the prefix.
    /// </summary>
    public class SeriesRangeInfo
    {
        public string rangePrefix { get; set; }
        public long rangeStartNumber { get; set; }
        public long rangeEndNumber { get; set; }
    }

    #endregion

    #region Response parts

    /// <summary>
    /// The member's profile as the server keeps it.
    /// </summary>
    public class WSMemberProfile
    {
        public bool profileExists { get; set; }
        public int memberAccountId { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string company { get; set; }
        public string address1 { get; set; }
        public string address2 { get; set; }
        public string city { get; set; }
        public string stateProvince { get; set; }
        public string postalCode { get; set; }
        public string country { get; set; }
        public string phoneNumber { get; set; }
        public string otherPhoneNumber { get; set; }
        public string emailAddress { get; set; }
        public string driversLicense { get; set; }
        /// <summary>
        /// Both dates are WSVanityDate objects and stay null until set.
        /// </summary>
        public WSVanityDate dateOfBirth { get; set; }
        public WSVanityDate anniversaryDate { get; set; }
        /// <summary>
        /// The thirty companyDefined fields are separate properties because each is its own bag
        /// field. There is no indexed access, so code that handles them all must name each one.
        /// </summary>
        public string companyDefined1 { get; set; }
        public string companyDefined2 { get; set; }
        public string companyDefined3 { get; set; }
        public string companyDefined4 { get; set; }
        public string companyDefined5 { get; set; }
        public string companyDefined6 { get; set; }
        public string companyDefined7 { get; set; }
        public string companyDefined8 { get; set; }
        public string companyDefined9 { get; set; }
        public string companyDefined10 { get; set; }
        public string companyDefined11 { get; set; }
        public string companyDefined12 { get; set; }
        public string companyDefined13 { get; set; }
        public string companyDefined14 { get; set; }
        public string companyDefined15 { get; set; }
        public string companyDefined16 { get; set; }
        public string companyDefined17 { get; set; }
        public string companyDefined18 { get; set; }
        public string companyDefined19 { get; set; }
        public string companyDefined20 { get; set; }
        public string companyDefined21 { get; set; }
        public string companyDefined22 { get; set; }
        public string companyDefined23 { get; set; }
        public string companyDefined24 { get; set; }
        public string companyDefined25 { get; set; }
        public string companyDefined26 { get; set; }
        public string companyDefined27 { get; set; }
        public string companyDefined28 { get; set; }
        public string companyDefined29 { get; set; }
        public string companyDefined30 { get; set; }
    }

    /// <summary>
    /// A member's date (birthday, anniversary) as text, which may leave out the year.
    /// </summary>
    public class WSVanityDate
    {
        public string date { get; set; }
    }

    /// <summary>
    /// One reward offered on an assignment.
    /// </summary>
    public class RewardDetails
    {
        /// <summary>
        /// The ids here are int, following the file's rule for numbers read from the server. A
        /// RejectedReward built from this reward copies them into longs.
        /// </summary>
        public int rewardProgramID { get; set; }
        public int hstRewardProgramID { get; set; }
        public int tierID { get; set; }
        public string tierName { get; set; }
        public int iteration { get; set; }
        /// <summary>
        /// Compare with the RewardType constants. The field is a plain int, so nothing stops other
        /// values from arriving.
        /// </summary>
        public int rewardType { get; set; }
        public int discountID { get; set; }
        public string discountText { get; set; }
        public bool discountUpToDiscountAmount { get; set; }
        public bool autoRejectReward { get; set; }
        public bool printOnVoucher { get; set; }
        public string checkText { get; set; }
        public string voucherText1 { get; set; }
        public List<CheckItemDiscount> checkItemDiscounts { get; set; }

        public RewardDetails()
        {
            // checkItemDiscounts starts empty.
            checkItemDiscounts = new List<CheckItemDiscount>();
        }
    }

    /// <summary>
    /// RewardDetails.rewardType values that discount the check.
    /// </summary>
    public static class RewardType
    {
        /// <summary>
        /// Percent is 0 and Amount is 1. A newly built RewardDetails has rewardType 0 and so reads
        /// as Percent until it is set.
        /// </summary>
        public const int Percent = 0;
        public const int Amount = 1;
    }

    public class QueuedReward
    {
        public int rewardProgramID { get; set; }
        public int tierID { get; set; }
        public string tierName { get; set; }
        /// <summary>
        /// The dates are nullable, so an absent date is null rather than DateTime.MinValue.
        /// </summary>
        public DateTime? issuedDate { get; set; }
        public DateTime? expirationDate { get; set; }
    }

    #endregion
}
