/*
 * Error codes shared by the plugin and the card service. Zero is success, -1 to -3 come from the
 * plugin's promotion configuration checks, and the -1000, -4000, -5000 and -200 bands come from
 * the service.
 */
namespace SyvaTix
{
    public enum ETeamCardErrorCode
    {
        Success = 0,

        #region TeamCardLoyalty Plugin Error Codes

        NoPromotionConfigFileFound = -1,

        MultiplePromotionConfigFilesFound = -2,

        PromotionConfigFileEmpty = -3,

        #endregion

        #region Team Card Service error codes

        UnexpectedError = -1001,

        ProblemConnectingToDatabase = -1002,

        InvalidCardNumber = -4001,

        InvalidMemberId = -4002,

        IncorrectCardForMember = -4003,

        InvalidData = -4004,

        InvalidOperation = -4005,

        AuthenticationFailureIncorrectUsernamePassword = -5001,

        AuthenticationFailureAccountDisabled = -5002,

        AuthenticationFailureOutOfHoursAccess = -5003,

        FunctionCallPermissionDenied = -5004,

        /// <summary>
        /// These are out of numeric order but still service codes; Settings lists this one, -1001
        /// and -1002 as temporary errors.
        /// </summary>
        ProblemRetriviengAccountBalance = -200,

        SuppliedCardNumberNotFound = -201,

        InsufficientPoints = -202,

        CardNotEnabledForLoyalty = -203

        #endregion
    }
}
