using TelteBex;
using Aloha = ZallenixAlohaAPI.DTOs;

namespace CalroBex
{
    /// <summary>
    /// Contains functions for using the core Aloha processes to work with entry order items.
    /// </summary>
    public interface ILoyaltyFunctions
    {
	    /// <summary>
	    /// The three MgrIdOverride values carry manager ids that override limits.
	    /// </summary>
	    ZallenixResult AssignEFrequencyMember(int terminalId, int employeeId, int tableId, int checkId, string memberId, string memberTrackInfo, int MgrIdOverrideMaxChecks, int MgrIdOverrideMagCardOnly, int MgrIdOverrideSeriesUse);

        ZallenixResult DeleteEFrequencyMember(int terminalId, int employeeId, int tableId, int checkId);

        ZallenixResult ReassignEFrequencyMember(int terminalId, int employeeId, int tableId, int checkId);

        ZallenixResult UnassignEFrequencyMember(int terminalId, int employeeId, int tableId, int checkId);

        /// <summary>
        /// requestResult holds the result code, and xmlResponse holds the reply as XML.
        /// </summary>
        ZallenixResult PMSInquiry(int terminalId, string accountId, out string xmlResponse, out int requestResult);
   }
}
