using Aloha;
using System;

namespace IxtaRo.OfflineManagement
{
    /// <summary>
    /// At the restart of a check, the Loyalty Client module needs to be able to determine whether or not
    /// an activity occured while Loyalty was offline.  TXServer does not have the ability to determine what activity
    /// or most of what data was active before the custer node/application failure.  The solution is to store per-check
    /// activity flags to identify what the device/node was doing to check.  To do this in such a way as to find which
    /// cluster node the check was associated with before the application failure requires a flag that is associated
    /// with the Aloha CheckId.
    /// 
    /// NOTE: Neither NRF nor the Aloha Enteprise Loyalty Cube publishes TransactionIds for use by external modules.
    /// Attempts to get the Trans from NRF run the risk of not identifying the correct loyalty "check" during WalkIn/WalkOut
    /// scenarios since the check is not available while Loyalty is active.    
    /// </summary>
    public interface IOfflineCheckFlagsManager
    {
        /// <summary>
        /// Provides a way to cache check data, not attempted to retrieve it using CheckInfo() over and over again.
        /// This object will be disposed when any Walkin or WalkOut is triggred.  This provides for (1) the first time
        /// an operation is being performed against a check the actual data will be provided from CheckInfo(), which will
        /// then be cached while check-specific operatios are being performed, then re-cached if WalkIn is triggered.
        /// </summary>
        IDisposable CacheCheckData(CheckDto checkData);
        /// <summary>
        /// Same as the CheckDto overload but the data must first be fetched by check id; dispose
        /// the result to drop the cache.
        /// </summary>
        IDisposable CacheCheckData(uint checkId);

        /// <summary>
        /// Identifies a check as being one that was tagged during a normal "Online" operation.  A check tagged 
        /// as "Online" means that the TXServer was communicating with the host while it was completing an operation
        /// related to the ClaimId/TxSequenceId against said check.  With Loyalty Offline it is determine to be a calculated
        /// value, rather than being retrieved from TXserver or Host.
        /// </summary>
        bool GetCheckOnlineFlag(uint checkId);

        /// <summary>
        /// Identifies a card as being one that was tagged during a normal "Online" operation.  A card tagged 
        /// as "Online" means that the TXServer was communicating with the host while it was completing an operation
        /// related to the ClaimId/TxSequenceId against said check.  With Loyalty Offline it is determine to be a calculated
        /// value, rather than being retrieved from TXserver or Host.  NOTE: When a card was tagged "Offline", at least one
        /// previous operation to updated or reverse the offline entry must be performed in the operations prior to 
        /// attempting to find the correct operation to cancel/delete the assignment.  This is performed by the FENVIVIA and
        /// Aloha Loyalty Objects and must not be found or stored externally to the LoyaltyObject.
        /// </summary>
        bool GetCardAssignedOnlineFlag(uint checkId, string cardNumber);

        /// <summary>
        /// Sets the flag when needed.
        /// </summary>
        void SetCheckOnlineFlag(uint checkId, bool value);

        /// <summary>
        /// Sets the flag when needed.
        /// </summary>
        void SetCardAssignedOnlineFlag(uint checkId, string cardNumber, bool value);

        /// <summary>
        /// TXServer caches Tender Media results, including AllowOverwrite.  This means that Tender Media, which can only be determined
        /// at a Pay-Total/Tender Media operation, needs to determine if the "AllowOverwrite" is altered during the life cycle
        /// of the check.  If so, the TXserver cache needs to be cleared when the Tender Media is closed.
        /// </summary>
        void PurgeOverwriteFlags(uint checkId);
    }
}
