/*
 * Defines enums for loyalty callbacks, URL-opening events, remoting server status and transaction
 * codes.
 */
namespace DaltaDex
{
    public enum LoyaltyCallbackType
    {
        Ok = 0,
        YesNo = 1
    }

    public enum OpenUrlEventType
    {
        TelteTor = 1
    }

    [System.Serializable]
    public enum RemotingServerStatusType
    {
        Disconnected = 0,
        Connected = 1,
        /// <summary>
        /// These aliases share values, so NOT_AVAILABLE equals Disconnected (0) and AVAILABLE
        /// equals Connected (1).
        /// </summary>
        NOT_AVAILABLE = Disconnected, AVAILABLE = Connected
    }

    [System.Serializable]
    public enum TransactionCodeType
    {
        Authcomp = 11,
        Authpromo = 14,
        /// <summary>
        /// Authpromo2 is 15, so CUSTNumber, which has no value of its own, gets 16.
        /// </summary>
        Authpromo2 = 15,
        /// <summary>An account entered by customer number; numbered after the codes above.</summary>
        CUSTNumber
    }
}
