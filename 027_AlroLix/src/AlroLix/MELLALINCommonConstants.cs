namespace AlroLix
{
    public class MELLALINCommonConstants
    {
        public const string RemotingObjectUri = "ObdaTra.MELLALINBohProcessor.rem";
        public const string RemotingObjectFeatureName = "EvreRioLoyalty";
        /// <summary>
        /// With ConfigurationHelper's format, this base name maps to EvreRioConfig.xml.
        /// </summary>
        public const string ConfigurationFileName = "EvreRio";
        public const string PluginName = "TelteTor";
        public const string DefaultStoreAndForwardDirectory = "MellaLinStoreAndForward";
    }
}
