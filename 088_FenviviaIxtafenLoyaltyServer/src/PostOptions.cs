namespace Fenvivia.Ixtafen.Loyalty.Server
{
    /// <summary>
    /// One transaction posted to the loyalty server: who posts it, its ID and function, and its
    /// parameters (null when the function takes none).
    /// </summary>
    internal sealed class PostOptions
    {
        public string CompanyId { get; set; }
        public int StoreId { get; set; }
        public string TerminalId { get; set; }
        public string ModuleName { get; set; }
        public string Source { get; set; }
        public string TransactionId { get; set; }
        public string TxFunction { get; set; }
        public IBagExportable TransactionParameters { get; set; }
    }
}
