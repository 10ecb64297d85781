/*
 * Holds the fixed English texts that the loyalty parts show on screen or report: one member-lookup
 * text, plus the eFrequency client's captions, prompts, offline messages and error messages.
 * Because each is a const, its value is copied into every calling assembly when that assembly is
 * built, so a changed text reaches a caller only after the caller is rebuilt.
 */
namespace TelteBex
{
    /// <summary>Texts the loyalty parts show or report.</summary>
    public static class LoyaltyConstants
    {
        /// <summary>062 reports a member lookup with no rows as aborted with this text.</summary>
        public const string NoMemberMatcheSearchCriteria = "No member matches the search criteria";

        /// <summary>The eFrequency client's (054) default screen and message texts; efreq.ini overrides some of them.</summary>
        public const string AssignMemberCaptionText = "Assign Loyalty Member";
        public const string MemberReportCaptionText = "Loyalty Member Report";
        public const string SwipeMemberCardText = "Swipe or enter member card:";
        public const string AssigningOnRefundCheckNotAllowed = "A loyalty member cannot be assigned to a refund check.";
        public const string AtgConnectNotAvailableMessage = "The POS connection is not available. Please try again.";
        /// <summary>
        /// Line1 and Line2 read as one two-line message: first that the connection is not ready,
        /// then a prompt to retry.
        /// </summary>
        public const string AtgNotReadyMessageLine1 = "The POS connection is not ready yet.";
        public const string AtgNotReadyMessageLine2 = "Please try again in a moment.";
        public const string CardIsInUse = "This card is already in use.";
        /// <summary>
        /// This text ends in a colon, as LabelValidationCode does, so it reads as a label ahead of
        /// a value.
        /// </summary>
        public const string ClaimIDMessageText = "Claim ID:";
        /// <summary>
        /// DefaultFirstName and DefaultLastName together read "Loyalty Member".
        /// </summary>
        public const string DefaultFirstName = "Loyalty";
        public const string DefaultLastName = "Member";
        public const string FailedScanBarcodeMagCardMessage = "The card could not be read. Please scan or swipe it again.";
        public const string FailedToProcessCardTryAgain = "Failed to process the card. Please try again.";
        public const string LabelEnterValidationCode = "Enter Validation Code";
        public const string LabelValidationCode = "Validation Code:";
        public const string LoyaltyOfflineContactSupport = "Loyalty is offline. Please contact support.";
        /// <summary>
        /// Unlike LoyaltyOfflineContactSupport, this text and ProcessingLoyaltyOfflineMessage tell
        /// the user the card will be processed later rather than refused.
        /// </summary>
        public const string LoyaltyOfflineDefaultMessage2 = "Loyalty is offline; the card will be processed later.";
        public const string LoyaltyOfflineMemberLookupError = "Member lookup is not available while loyalty is offline.";
        public const string LoyaltyOfflineMemberReportError = "The member report is not available while loyalty is offline.";
        /// <summary>
        /// This is not an offline text: it covers a report request that failed, while the constant
        /// above covers loyalty being offline.
        /// </summary>
        public const string LoyaltyOfflineMemberReportError2 = "The member report could not be retrieved. Please try again later.";
        public const string MemberMoveError = "The loyalty member could not be moved to the other check.";
        public const string ProcessingLoyaltyOfflineMessage = "Loyalty is offline; the card will be processed when it is back online.";
    }
}
