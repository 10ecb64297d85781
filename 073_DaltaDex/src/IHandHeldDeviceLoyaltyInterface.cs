using System.Collections.Generic;
using TelteBex;

namespace DaltaDex
{
    /// <summary>
    /// The events below match the handler signatures of the DaltaDex.Wrappers classes. Remote
    /// clients subscribe through those wrappers rather than directly.
    /// </summary>
    public interface IHandHeldDeviceLoyaltyInterface : SybeDorCommon.SybeDorServiceBase
    {
        #region events
        /// <summary>
        /// Text is shown on the given terminal only.
        /// </summary>
        event LoyaltyMessageDelegate LoyaltyMessageEvent;
        /// <summary>
        /// The subscriber supplies the manager id through the out parameter. Through the wrapper,
        /// no subscriber yields 0.
        /// </summary>
        event LoyaltyManagerJITDelegate LoyaltyManagerJITEvent;
        /// <summary>
        /// Only ids are passed, so a subscriber must fetch the changed check itself.
        /// </summary>
        event LoyaltyCheckChangedDelegate LoyaltyCheckChangedEvent;
        /// <summary>
        /// The voucher is passed as ready-to-print text for the given terminal.
        /// </summary>
        event LoyaltyVoucherPrintDelegate LoyaltyVoucherPrintEvent;
        #endregion

        /// <summary>
        /// This should handle a totals card request by participants.  It should return a totals result back to the POS
        /// </summary>
        /// <param name="terminalId">The terminal attempting to process the transaction.</param>
        /// <param name="employeeId">The employee related to the terminal.</param>
        /// <param name="checkId">The check ID the transaction is attempting to totals on.</param>
        /// <param name="cardNumber">The card number to attempting to be processed.</param>
        /// <returns></returns>

        AssignResult AssignCard(int terminalId, int employeeId, int checkId, int seatNum, string cardNumber);

        /// <summary>
        /// Set or clears the session data.
        /// </summary>
        /// <param name="session">Data for the session passed between calls.</param>
        void SetSessionData(SessionData session);

        /// <summary>
        /// Retrieves a specific session based on the terminal id and the check id.
        /// </summary>
        /// <param name="terminalId">Terminal id associated with the session.</param>
        /// <param name="checkId">Check id associated with the session.</param>
        /// <returns>Information about the session.</returns>
        SessionData GetSessionData(int terminalId, int checkId);

        /// <summary>
        /// Retrieves the id of the first open item on the check for the active session.
        /// </summary>
        /// <returns>The id of the first item.</returns>
        int GetOpenItemId();

        /// <summary>
        /// Searches for loyalty members that match the search criteria supplied. If search term is empty or null,
        /// function returns all members up to a maximmun.
        /// </summary>
        /// <param name="termId">Terminal id making the call.</param>
        /// <param name="checkId">Check id related to the call.</param>
        /// <param name="memberName">Member name to search for.</param>
        /// <param name="memberPhone">Phone number to search for.</param>
        /// <param name="memberEmail">Email address to search for.</param>
        /// <param name="maxResults">Maxiumum nuber of entries to return. A value of 0 returns all matching entries.</param>
        /// <returns>List of LoyaltyMembers that fit the criteria up to te max results allowed. If no matches are found
        ///  an empty list is returned.</returns>
        IList<LoyaltyMember> FindLoyaltyMembers(int termId,int checkId, string memberName, string memberPhone, string memberEmail, int maxResults);
    }
}
