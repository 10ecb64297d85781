namespace TelteBex
{
    /// <summary>One terminal's outlet in a provider's outlet list (AtgSettings.GetTerminalOutlets).</summary>
    public class OutletDetail
    {
        public int TermId { get; set; }
        public string Outlet { get; set; }
    }
}
