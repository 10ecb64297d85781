using TelteBex;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SybeDorEnterpriseLoyaltyClient
{
    /// <summary>
    /// The type of member lookup to perform.
    /// </summary>
    [Serializable]
    public enum MemberLookupType
    {
        /// <summary>
        /// Generic results
        /// </summary>
        Generic,
        /// <summary>
        /// FirstName
        /// </summary>
        FirstName,
        /// <summary>
        /// LastName
        /// </summary>
        LastName,
        /// <summary>
        /// FirstThenLastName
        /// </summary>
        FirstThenLastName,
        /// <summary>
        /// Phone
        /// </summary>
        Phone,
        /// <summary>
        /// Email
        /// </summary>
        Email,

    }

    // loyalty -> pos callbacks

    /// <summary>
    /// Occurs when an operation is complete
    /// </summary>
    /// <param name="reqId">The id of the request corresponding to the completed operation </param>
    public delegate void LoyaltyOperationResult(string reqId, LoyaltyResult result);

    [Serializable]
    public enum ErrorCodes
    {
        /// <summary>
        /// No error
        /// </summary>
        OK = 0,

        /// <summary>
        /// Card number was invalid
        /// </summary>
        InvalidCardNumber = 256,

        /// <summary>
        /// The explicit values are not in numeric order. Values without an initializer take the
        /// previous value plus one.
        /// </summary>
        CardNumberNotYetActive = 1280,

        CardNumberExpired = 1536, 

        /// <summary>
        /// Invalid card number for series
        /// </summary>
        InvalidCardSeries = 512,
        
        /// <summary>
        /// Manager override is required use the card number
        /// </summary>
        ManagerOverrideRequired = 768,

        /// <summary>
        /// Manager override is required use the card number due to the max number of checks
        /// </summary>
        ManagerOverrideRequiredMaxChecks,

        /// <summary>
        /// Manager override is required ot use the card number because the user has not called for manual entry
        /// </summary>
        ManagerOverrideRequiredManualEntry,


        /// <summary>
        /// Manager override is required because the card number is part of a protected series
        /// </summary>
        ManagerOverrideRequiredCardSeries = 772,

        /// <summary>
        /// The store was not licensed
        /// </summary>
        StoreIsNotLicensed = 1024,

        MultipleOpenAssignments = 4176,

        /// <summary>
        /// The card has already been used to apply coupons on 
        /// </summary>
        DuplicateCardUsage = 32256,

        /// <summary>
        /// Coupon refusals of the loyalty server. Their values are chosen here (the server's own
        /// numbering is not in the project), each in its own 0xFF00 family.
        /// </summary>
        CouponAlreadyUsedForStore = 31488,
        NoCouponMatches = 31744,
        CouponNotAllowed = 32000,
        OneCouponPerCheck = 32512,


        /// <summary>
        /// Unknown error occured
        /// </summary>
        UnknownLoyaltyError = 0x7FFFFFF,

        /// <summary>
        /// Error occurrd and its is coming from ZALLENIX (Internal Software Fault)
        /// </summary>
        ZallenixError = 0x08FFFFFF,
    }

    /// <summary>
    /// Interface clients must implement to interface with 3RD PARTY LOYALTY SYSTEM.
    /// </summary>
    public interface ExternalLoyaltyInterface
    {
        /// <summary>
        /// Occurs when LoyaltyOperationResult
        /// </summary>
        event LoyaltyOperationResult LoyaltyOperationResultEvent;

        /// <summary>
        /// Occurs when ConfigurationUpdated
        /// </summary>
        event ConfigurationUpdated ConfigurationUpdated;


        //these results could come in to POS slowly, some will be synchronous looking sometimes. use events asynchronous for these



        //
        // loyalty-related operations
        //

        /// <summary>
        /// Request a the active configuration settings which are reported via ConfigurationUpdated.
        /// </summary>
        void RequestStoreConfiguration();



        /// <summary>
        /// Search for a member in the loyalty system
        /// </summary>
        void PerformLookUp(string reqId, string[] searchText, MemberLookupType lookupType = MemberLookupType.Generic);

        /// <summary>
        /// Returns the types of lookups that are supported
        /// </summary>
        MemberLookupType[] SupportedLookupTypes();

        /// <summary>
        /// Get the bonus plan standings of a member.
        /// </summary>
        /// <param name="reqId">Request related to this operation.</param>
        void GetBonusPlanStandings(string reqId, string memberId, bool availableItemsReturn, bool purchasedItemsReturn);

        #region Assignment operations
        //
        // assignment operations
        // any card methods here will need to verify that the check is in the correct state, and take appropriate action (prompt manager for over-ride or deny/prompt for re-enter based on context)
        //

        void AssignCard(string reqId, int checkId, string cardId, int empId, LoyaltyManagerApproval mgrApproval, IList<int> entries, bool redeemRewards);

        /// <summary>
        /// Takes raw mag-card data, while AssignCard takes a card id.
        /// </summary>
        void AssignMagCard(string reqId, int checkId, string magCard, int empId, LoyaltyManagerApproval mgrApproval, IList<int> entries, bool redeemRewards);

        void DeleteCard(string reqId, int checkId, string cardId, int empId, LoyaltyManagerApproval mgrApproval);

        void AcceptRewards(string reqId, int checkId, IList<LoyaltyAcceptedReward> acceptedRewards, IList<LoyaltyRejectedReward> rejectedAwards);
        void AddForgottenCard(string reqId, int checkId, int empId, LoyaltyManagerApproval mgrApproval, IList<int> entries);

        void ApplyCouponToCheck(string reqId, int checkId, int compTypeId, double amount, int employeeId, string cardNumber, IList<int> entryIds, bool queued);
        /// <summary>
        /// Returns its result directly, with no request id and no event.
        /// </summary>
        int RequestLoyaltyStatus(int checkId, string cardId);
        #endregion



        #region Member operations

        /// <summary>
        /// Get the member profile corresponding to the given card
        /// </summary>
        void GetMemberProfile(string reqId, string cardId);

        /// <summary>
        /// Get report related to card
        /// </summary>
        void GetReport(string reqId, string cardId);

        /// <summary>
        /// Assign a memberless check, uses the membership to track the activity and used by analytics to determine details off the card number. 
        /// </summary>
        void AssignMemberless(string reqId, int checkId, int employeeId);
        #endregion

        #region Check operations

        /// <summary>
        /// Synchronous call to fetch information about the cards assigned to a given check
        /// </summary>
        LoyaltyMemberCheckInfo[] GetLoyaltyCheckInfo(int checkId, int empId);
        #endregion

        #region Server - Callback
        /// <summary>
        /// The service raises this when it needs an Ok or Yes/No answer from the POS. The answer
        /// goes back through LoyaltyCallbackComplete.
        /// </summary>
        event LoyaltyCallbackDelegate LoyaltyCallbackEvent;
        void LoyaltyCallbackComplete(LoyaltyCallbackResponse response);
        #endregion
    }

    /// <summary>
    /// Interface for internal purposes
    /// </summary>
    public interface InternalLoyaltyInterface : ExternalLoyaltyInterface
    {   



        /// <summary>
        /// The optional parameter defaults to AssignOptions.None, which is 0.
        /// </summary>
        void AssignCardToLoyalty(string reqId, int checkId, string cardId, int empId, LoyaltyManagerApproval mgrApproval, AssignOptions options = AssignOptions.None);

        void AssignCardsToCheck(string reqId, int checkId, int empId, LoyaltyAssignmentInfo[] cardsInfos);
        string GetForgottenCardId(int checkId);
        void DeleteCardFromLoyalty(string reqId, int checkId, string cardId, int assignmentIndex);


        /// <summary>
        /// Takes the coupon as a LoyaltyCouponInfo instead of the separate arguments used by
        /// ApplyCouponToCheck.
        /// </summary>
        void ApplyCoupon(string reqId, int checkId, LoyaltyCouponInfo coupon, string messageFlag, bool queued);

        void ResetCoupon(string reqId, int checkId, LoyaltyCouponInfo coupon, string messageFlag, bool queued);

        void CarryoverCard(string reqId, int checkId, string cardId);
        #region Dynamic Comp
        void GetDynamicCompConfig(string reqId);
        void GetDynamicCompBalance(string reqId, string cardId);
        void ProcessDynamicComp(string reqId, string cardId, decimal amount, int reasonId);
        #endregion
    }

    /// <summary>
    /// Type of callback.
    /// </summary>
    public enum LoyaltyCallbackType
    {
        /// <summary>
        /// When an Ok on a message 
        /// </summary>
        Ok,
        /// <summary>
        /// A prompt that takes a yes or no answer. The answer is reported through ApprovalStatus.
        /// </summary>
        YesNo,
    }

    /// <summary>
    /// Event that occurs when callback is required.
    /// </summary>
    /// <param name="request">Request for the callback</param>
    public delegate void LoyaltyCallbackDelegate(LoyaltyCallbackRequest request);

}
