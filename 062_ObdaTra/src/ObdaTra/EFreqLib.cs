
namespace ObdaTra
{
    /// <summary>
    /// Reaches the eFreq web service for the connectivity monitor.
    /// </summary>
    class EFreqLib
    {
        private static EFreqLib _instance;

        public static EFreqLib GetInstance()
        {
            if (_instance == null)
            {
                _instance = new EFreqLib();
            }
            return _instance;
        }

        /// <summary>
        /// True when the eFreq web service answers its network check (the eFreq web service layer's test).
        /// </summary>
        public bool TestWebServiceConnection()
        {
            eFrequentShopperProvider.EFreqWSLayer layer = eFrequentShopperProvider.EFreqWSLayer.GetInstance();
            return layer != null && layer.TestWebServiceConnection();
        }
    }
}
