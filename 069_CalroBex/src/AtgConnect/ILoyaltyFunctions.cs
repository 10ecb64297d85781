using TelteBex;

namespace AtgConnect
{
    /// <summary>
    /// Contains functions for using the core Aloha processes to work with entry order items.
    /// </summary>
    public interface ILoyaltyFunctions
    {
	    /// <summary>
	    /// The three MgrIdOverride values carry manager ids that override limits.
	    /// </summary>
	    AtgResult AssignEFrequencyMember(int terminalId, int employeeId, int tableId, int checkId, string memberId, string memberTrackInfo, int MgrIdOverrideMaxChecks, int MgrIdOverrideMagCardOnly, int MgrIdOverrideSeriesUse);

        AtgResult DeleteEFrequencyMember(int terminalId, int employeeId, int tableId, int checkId);

        AtgResult ReassignEFrequencyMember(int terminalId, int employeeId, int tableId, int checkId);

        AtgResult UnassignEFrequencyMember(int terminalId, int employeeId, int tableId, int checkId);

        /// <summary>
        /// requestResult holds the result code, and xmlResponse holds the reply as XML.
        /// </summary>
        AtgResult PMSInquiry(int terminalId, string accountId, out string xmlResponse, out int requestResult);
   }
}
