/*
 * Declares the delegate types for the loyalty events in this namespace. All but four are marked
 * Serializable, and only two return a value.
 */
using TelteBex;

namespace DaltaDex
{
    [System.Serializable]
    public delegate void AssignAbortDelegate(AssignAbortArgs args);

    [System.Serializable]
    public delegate void AssignCompleteDelegate(AssignCompleteArgs args);

    [System.Serializable]
    public delegate void LookupAbortDelegate(LookupAbortArgs args);

    [System.Serializable]
    public delegate void eFreqActionAbortDelegate(ZallenixLoyaltyResult result);

    [System.Serializable]
    public delegate void eFreqFOHScreenChangeDelegate(eFreqFOHActivityArgs args);

    [System.Serializable]
    public delegate void eFreqMemberReportDelegate(eFreqMemberReportArgs args);

    /// <summary>
    /// This delegate returns bool so the handler can answer the raiser. With several subscribers,
    /// only the last handler's return value reaches the caller.
    /// </summary>
    [System.Serializable]
    public delegate bool LookupCompleteDelegate(LookupCompleteArgs args);

    public delegate void LoyaltyCallbackDelegate(LoyaltyCallbackRequest request);

    [System.Serializable]
    public delegate void LoyaltyCheckChangedDelegate(int termId, int checkId);

    /// <summary>
    /// managerId is an out parameter, so each handler must assign it. With several subscribers, the
    /// value from the last handler invoked is the one the caller sees.
    /// </summary>
    [System.Serializable]
    public delegate void LoyaltyManagerJITDelegate(int termId, out int managerId);

    [System.Serializable]
    public delegate void LoyaltyMessageDelegate(int termId, string messageToShow);

    public delegate void LoyaltyOperationResult(string reqId, LoyaltyResult result);

    [System.Serializable]
    public delegate void LoyaltyVoucherPrintDelegate(int termId, string voucherText);

    public delegate void OpenUrlDelegate(int termId, OpenUrlEventInfo details);

    /// <summary>
    /// This delegate also returns bool, and the same last-handler rule applies when more than one
    /// handler is attached.
    /// </summary>
    [System.Serializable]
    public delegate bool ProposedRewardsDelegate(ProposedRewardsArgs args);

    public delegate void RefreshCheckDelegate(int termId, int checkId);

    /// <summary>
    /// The handler gets the sender and a RemoteConnectionChangedEventArgs, in the standard event
    /// pattern.
    /// </summary>
    [System.Serializable]
    public delegate void RemoteConnectionStatusDelegate(object sender, RemoteConnectionChangedEventArgs args);

    [System.Serializable]
    public delegate void StoreConfigurationUpdatedDelegate();
}
