namespace GalvaRen
{
    /// <summary>
    /// Any settings specifically for the galtatia clubcard proj.
    /// </summary>
    public static class Settings
    {
        #region Service References
        /// <summary>
        /// Name of the plugin to look for. Useful for when the relevant gui changes it.
        /// </summary>
        public const string PluginName = "GaltatiaClubcard";

        /// <summary>
        /// The uri the GaltatiaClubcardLoyaltyServices remoting service is published at.
        /// </summary>
        public const string RemoteConnectionServiceUri = "ObdaTra.GaltatiaClubcardLoyaltyService.rem";

        /// <summary>
        /// The port the remoting service is reachable at.
        /// </summary>
        public const int RemoteConnectionServicePort = 8899;

        #endregion

        #region Local Identifiers
        /// <summary>
        /// The name used internally to identify a Galtatia Feature.
        /// </summary>
        public const string FeatureName = "ZallenixGaltatiaClubcardLoyalty";

        /// <summary>
        /// Due time of clubcard rules.
        /// </summary>
        public const int DefaultInputDueTime = 250;
        #endregion
    }
}
