namespace Fenvivia.Ixtafen.Loyalty.Server.Api
{
    /// <summary>
    /// Who the client posts as: company, store and terminal, and the module and source names sent
    /// with every transaction. LoyaltyApi checks that all are set.
    /// </summary>
    internal sealed class LoyaltyApiOptions
    {
        public string Company { get; set; }
        public int StoreId { get; set; }
        public string Terminal { get; set; }
        public string Module { get; set; }
        public string Source { get; set; }

        /// <summary>
        /// ApiFactory sets only company, store and terminal, so the module is this client library
        /// and the source is the machine it runs on.
        /// </summary>
        public LoyaltyApiOptions()
        {
            Module = typeof(LoyaltyApiOptions).Assembly.GetName().Name;
            Source = System.Environment.MachineName;
        }
    }
}
