/*
 * Compile-time constants for the card loyalty plugin. They cover the feature and plugin names, the
 * service endpoint, default storage directories, receipt footer templates with one template per
 * ETeamCardResult outcome, and the list of service error codes treated as temporary.
 */
namespace SyvaTix
{
    public static class Settings
    {
        #region ZallenixPluginCommon Settings

        public const string FeatureName = "ZallenixTeamCardLoyalty";
        public const string PluginName = "TeamCard";
        /// <summary>
        /// Endpoint name and port are const, so other assemblies copy these values when they
        /// compile; changing them means rebuilding those assemblies too.
        /// </summary>
        public const string RemoteConnectionServiceUri = "ObdaTra.TeamCardLoyaltyService.rem";
        public const int RemoteConnectionServicePort = 8899;

        public const int DefaultInputDueTime = 250;

        public const string DefaultPrintingStoreDirectory = "TeamCardPrinting";

        public const string DefaultStoreAndForwardDirectory = "TeamCardStoreAndForward";

        public const string PrintingCheckClosed = "<PRINTCENTERED>--- Check Closed ---</PRINTCENTERED>";

        /// <summary>
        /// Placeholders are written as $Token$, and $NewLine$ is a line break. A token followed
        /// directly by a break therefore shows a doubled dollar, as in $TeamCardNumber$$NewLine$.
        /// </summary>
        public const string DefaultPrintingFooterTextSuccess = "$NewLine$TEAMCARD$NewLine$Card number: $TeamCardNumber$$NewLine$Name: $TeamCardName$$NewLine$Points awarded: $TeamCardAwardPoints$, points redeemed: $TeamCardRedeemPoints$$NewLine$Balance: $TeamCardBalance$";
        public const string DefaultPrintingFooterTextOffline = "$NewLine$TEAMCARD$NewLine$Your discount will be$NewLine$processed as soon as possible.$NewLine$Please retain as proof of applicable discount.$NewLine$Card number: $TeamCardNumber$$NewLine$Name: $TeamCardName$$NewLine$Balance: $TeamCardBalance$, Points to award: $TeamCardAwardPoints$";
        public const string DefaultPrintingFooterTextFail = "$NewLine$TEAMCARD$NewLine$There was en error in processing the transaction.$NewLine$No points will be awarded or redeemed.";

        #endregion

       
        /// <summary>
        /// Holds -1001, -1002 and -200, the service errors grouped as temporary; any other nonzero
        /// code is not in the list.
        /// </summary>
        public static readonly int[] TeamCardTemporaryErrorCodes = new[]
                                                                       {
                                                                           (int)ETeamCardErrorCode.UnexpectedError,
                                                                           (int)
                                                                           ETeamCardErrorCode.ProblemConnectingToDatabase,
                                                                           (int)
                                                                           ETeamCardErrorCode.ProblemRetriviengAccountBalance
                                                                       };
    }
}
